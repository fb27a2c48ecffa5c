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
	/// <include file='IPersistStream.xml' path='doc/member[@name="IPersistStream.IPersistStream"]/*' />
	[Guid("00000109-0000-0000-C000-000000000046")]
	[SupportedOSPlatform("windows5.0")]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IPersistStream : IVTable<IPersistStream, IPersistStream.Vtbl>, IVTable, IComIID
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

		/// <inheritdoc cref="GetClassID(global::System.Guid*)" />
		[OverloadResolutionPriority(1)]
		internal void GetClassID(out global::System.Guid pClassID)
		{
			fixed (global::System.Guid* pClassID2 = &pClassID)
			{
				this.GetClassID(pClassID2);
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT GetClassID(IPersistStream* pThis, global::System.Guid* pClassID)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistStream, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.GetClassID(pClassID);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT IsDirty(IPersistStream* pThis)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistStream, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.IsDirty();
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT Load(IPersistStream* pThis, IStream* pStm)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistStream, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.Load(pStm);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT Save(IPersistStream* pThis, IStream* pStm, BOOL fClearDirty)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistStream, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.Save(pStm, fClearDirty);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		/// <inheritdoc cref="GetSizeMax(ulong*)" />
		[OverloadResolutionPriority(1)]
		internal void GetSizeMax(out ulong pcbSize)
		{
			fixed (ulong* pcbSize2 = &pcbSize)
			{
				this.GetSizeMax(pcbSize2);
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT GetSizeMax(IPersistStream* pThis, ulong* pcbSize)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistStream, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.GetSizeMax(pcbSize);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x00000109, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		[ComImport]
		[Guid("00000109-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[SupportedOSPlatform("windows5.0")]
		internal interface Interface : IPersist.Interface
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			new unsafe HRESULT GetClassID(global::System.Guid* pClassID);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			HRESULT IsDirty();

			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe HRESULT Load(IStream* pStm);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe HRESULT Save(IStream* pStm, BOOL fClearDirty);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe HRESULT GetSizeMax(ulong* pcbSize);
		}

		/// <summary>Defines the Virtual Table (Vtbl) for the custom interface.</summary>
		internal struct Vtbl
		{
			internal delegate* unmanaged[Stdcall]<IPersistStream*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
			internal delegate* unmanaged[Stdcall]<IPersistStream*, uint> AddRef_2;
			internal delegate* unmanaged[Stdcall]<IPersistStream*, uint> Release_3;
			internal delegate* unmanaged[Stdcall]<IPersistStream*, global::System.Guid*, HRESULT> GetClassID_4;
			internal delegate* unmanaged[Stdcall]<IPersistStream*, HRESULT> IsDirty_5;
			internal delegate* unmanaged[Stdcall]<IPersistStream*, IStream*, HRESULT> Load_6;
			internal delegate* unmanaged[Stdcall]<IPersistStream*, IStream*, BOOL, HRESULT> Save_7;
			internal delegate* unmanaged[Stdcall]<IPersistStream*, ulong*, HRESULT> GetSizeMax_8;
		}
	}
}
