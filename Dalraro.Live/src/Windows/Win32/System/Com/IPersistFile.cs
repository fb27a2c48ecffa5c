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
	/// <include file='IPersistFile.xml' path='doc/member[@name="IPersistFile.IPersistFile"]/*' />
	[Guid("0000010B-0000-0000-C000-000000000046")]
	[SupportedOSPlatform("windows5.0")]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IPersistFile : IVTable<IPersistFile, IPersistFile.Vtbl>, IVTable, IComIID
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
		private static unsafe HRESULT GetClassID(IPersistFile* pThis, global::System.Guid* pClassID)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistFile, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.GetClassID(pClassID);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT IsDirty(IPersistFile* pThis)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistFile, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.IsDirty();
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		/// <inheritdoc cref="Load(Windows.Win32.Foundation.PCWSTR,Windows.Win32.System.Com.STGM)" />
		[OverloadResolutionPriority(1)]
		internal void Load(string pszFileName, STGM dwMode)
		{
			fixed (char* pszFileName2 = pszFileName)
			{
				this.Load((PCWSTR)pszFileName2, dwMode);
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT Load(IPersistFile* pThis, PCWSTR pszFileName, STGM dwMode)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistFile, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.Load(pszFileName, dwMode);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		/// <inheritdoc cref="Save(Windows.Win32.Foundation.PCWSTR,Windows.Win32.Foundation.BOOL)" />
		[OverloadResolutionPriority(1)]
		internal void Save(string pszFileName, BOOL fRemember)
		{
			fixed (char* pszFileName2 = pszFileName)
			{
				this.Save((PCWSTR)pszFileName2, fRemember);
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT Save(IPersistFile* pThis, PCWSTR pszFileName, BOOL fRemember)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistFile, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.Save(pszFileName, fRemember);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		/// <inheritdoc cref="SaveCompleted(Windows.Win32.Foundation.PCWSTR)" />
		[OverloadResolutionPriority(1)]
		internal void SaveCompleted(string pszFileName)
		{
			fixed (char* pszFileName2 = pszFileName)
			{
				this.SaveCompleted((PCWSTR)pszFileName2);
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT SaveCompleted(IPersistFile* pThis, PCWSTR pszFileName)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistFile, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.SaveCompleted(pszFileName);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		/// <inheritdoc cref="GetCurFile(Windows.Win32.Foundation.PWSTR*)" />
		[OverloadResolutionPriority(1)]
		internal void GetCurFile(out PWSTR ppszFileName)
		{
			fixed (PWSTR* ppszFileName2 = &ppszFileName)
			{
				this.GetCurFile(ppszFileName2);
			}
		}

		[UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
		private static unsafe HRESULT GetCurFile(IPersistFile* pThis, PWSTR* ppszFileName)
		{
			try
			{
				HRESULT unwrapResult = ComHelpers.UnwrapCCW<IPersistFile, Interface>(pThis, out var unwrapped);
				return unwrapResult.Failed ? unwrapResult : unwrapped.GetCurFile(ppszFileName);
			}
			catch (global::System.Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x0000010B, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

		[ComImport]
		[Guid("0000010B-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[SupportedOSPlatform("windows5.0")]
		internal interface Interface : IPersist.Interface
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			new unsafe HRESULT GetClassID(global::System.Guid* pClassID);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			HRESULT IsDirty();

			[MethodImpl(MethodImplOptions.PreserveSig)]
			HRESULT Load(PCWSTR pszFileName, STGM dwMode);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			HRESULT Save(PCWSTR pszFileName, BOOL fRemember);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			HRESULT SaveCompleted(PCWSTR pszFileName);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe HRESULT GetCurFile(PWSTR* ppszFileName);
		}

		/// <summary>Defines the Virtual Table (Vtbl) for the custom interface.</summary>
		internal struct Vtbl
		{
			internal delegate* unmanaged[Stdcall]<IPersistFile*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, uint> AddRef_2;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, uint> Release_3;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, global::System.Guid*, HRESULT> GetClassID_4;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, HRESULT> IsDirty_5;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, PCWSTR, STGM, HRESULT> Load_6;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, PCWSTR, BOOL, HRESULT> Save_7;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, PCWSTR, HRESULT> SaveCompleted_8;
			internal delegate* unmanaged[Stdcall]<IPersistFile*, PWSTR*, HRESULT> GetCurFile_9;
		}
	}
}
