using global::System;
using global::System.Diagnostics;

using global::System.Diagnostics.CodeAnalysis;

using global::System.Runtime.InteropServices;
using global::System.Runtime.Versioning;

using global::System.Runtime.CompilerServices;
using global::System.Text;
using global::System.CodeDom.Compiler;
using global::Windows.Win32.Foundation;

namespace Windows.Win32.System.Com
{
	/// <include file='IPersist.xml' path='doc/member[@name="IPersist.IPersist"]/*' />
	[Guid("0000010C-0000-0000-C000-000000000046")]
	[SupportedOSPlatform("windows5.0")]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IPersist : IVTable<IPersist, IPersist.Vtbl>, IVTable, IComIID
	{
		private void** lpVtbl;

		internal unsafe HRESULT QueryInterface<T>(out T* ppvObject)
			where T : unmanaged
		{
			global::System.Guid riid = typeof(T).GUID;
			void* ppv;
			HRESULT result = this.QueryInterface(&riid, &ppv);
			ppvObject = (T*)ppv;
			return result;
		}

		/// <inheritdoc cref="GetClassID(global::System.Guid*)"/>
		[OverloadResolutionPriority(1)]
		internal void GetClassID(out global::System.Guid pClassID)
		{
			fixed (global::System.Guid* pClassID2 = &pClassID)
			{
				this.GetClassID(pClassID2);
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT GetClassID(IPersist* pThis, global::System.Guid* pClassID)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersist, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.GetClassID(pClassID);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x0000010C, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		[ComImport]
		[Guid("0000010C-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[SupportedOSPlatform("windows5.0")]
		internal interface Interface
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe HRESULT GetClassID(global::System.Guid* pClassID);
		}

		/// <summary>Defines the Virtual Table (Vtbl) for the custom interface.</summary>
		internal struct Vtbl
		{
			internal delegate* unmanaged[Stdcall]<IPersist*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
			internal delegate* unmanaged[Stdcall]<IPersist*, uint> AddRef_2;
			internal delegate* unmanaged[Stdcall]<IPersist*, uint> Release_3;
			internal delegate* unmanaged[Stdcall]<IPersist*, global::System.Guid*, HRESULT> GetClassID_4;
		}
	}
}
