using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.Variant;
namespace Windows.Win32.System.TaskScheduler
{
	// IRunningTask Struct
	[Guid("653758FB-7B9A-4F1E-A471-BEEB8E9B834E")]
	[SupportedOSPlatform("windows6.0.6000")]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IRunningTask
		: IVTable<IRunningTask, IRunningTask.Vtbl>, IComIID
	{
		internal static readonly Guid IID_Guid = new Guid(0x653758FB, 0x7B9A, 0x4F1E, 0xA4, 0x71, 0xBE, 0xEB, 0x8E, 0x9B, 0x83, 0x4E);

		private void** lpVtbl;

		// IUnknown.QueryInterface
		internal HRESULT QueryInterface<T>(out T* ppvObject)
			where T : unmanaged
		{
			Guid __iid = typeof(T).GUID;
			void* __ppvObject;
			HRESULT __result = QueryInterface(&__iid, &__ppvObject);
			ppvObject = (T*)__ppvObject;
			return __result;
		}

		// IDispatch.GetTypeInfoCount
		[OverloadResolutionPriority(1)]
		internal void GetTypeInfoCount(out uint pctinfo)
		{
			fixed(uint* __pctinfo = &pctinfo)
			GetTypeInfoCount(__pctinfo);
		}

		// IDispatch.GetIDsOfNames
		internal void GetIDsOfNames(in Guid riid, ReadOnlySpan<PWSTR> rgszNames, uint lcid, Span<int> rgDispId)
		{
			fixed(int* __rgDispId = &rgDispId.GetPinnableReference())
			fixed(PWSTR* __rgszNames = &rgszNames.GetPinnableReference())
			fixed(Guid* __riid = &riid)
			{
				if(rgszNames.Length != rgDispId.Length)
				throw new ArgumentException();
				GetIDsOfNames(__riid, __rgszNames, (uint)rgDispId.Length, lcid, __rgDispId);
			}
		}

		// IDispatch.Invoke
		[OverloadResolutionPriority(1)]
		internal void Invoke(int dispIdMember, in Guid riid, uint lcid, DISPATCH_FLAGS wFlags, in DISPPARAMS pDispParams, out VARIANT pVarResult, out EXCEPINFO pExcepInfo, out uint puArgErr)
		{
			fixed(uint* __puArgErr = &puArgErr)
			fixed(EXCEPINFO* __pExcepInfo = &pExcepInfo)
			fixed(VARIANT* __pVarResult = &pVarResult)
			fixed(DISPPARAMS* __pDispParams = &pDispParams)
			fixed(Guid* __riid = &riid)
			Invoke(dispIdMember, __riid, lcid, wFlags, __pDispParams, __pVarResult, __pExcepInfo, __puArgErr);
		}

		internal void Invoke(int dispIdMember, in Guid riid, uint lcid, DISPATCH_FLAGS wFlags, in DISPPARAMS pDispParams)
		{
			fixed(DISPPARAMS* __pDispParams = &pDispParams)
			fixed(Guid* __riid = &riid)
			Invoke(dispIdMember, __riid, lcid, wFlags, __pDispParams, null, null, null);
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_Name(IRunningTask* pThis, BSTR* pName)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pName = __object.Name;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_InstanceGuid(IRunningTask* pThis, BSTR* pGuid)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pGuid = __object.InstanceGuid;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_Path(IRunningTask* pThis, BSTR* pPath)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pPath = __object.Path;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_State(IRunningTask* pThis, TASK_STATE* pState)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pState = __object.State;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_CurrentAction(IRunningTask* pThis, BSTR* pName)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pName = __object.CurrentAction;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT Stop(IRunningTask* pThis)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				return __object.Stop();
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT Refresh(IRunningTask* pThis)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				return __object.Refresh();
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_EnginePID(IRunningTask* pThis, uint* pPID)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRunningTask, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pPID = __object.EnginePID;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[ComImport]
		[Guid("653758FB-7B9A-4F1E-A471-BEEB8E9B834E")]
		[InterfaceType(ComInterfaceType.InterfaceIsDual)]
		[SupportedOSPlatform("windows6.0.6000")]
		internal interface Interface
		{
			BSTR Name
			{
				get;
			}

			BSTR InstanceGuid
			{
				get;
			}

			BSTR Path
			{
				get;
			}

			TASK_STATE State
			{
				get;
			}

			BSTR CurrentAction
			{
				get;
			}

			[PreserveSig]
			HRESULT Stop();

			[PreserveSig]
			HRESULT Refresh();

			uint EnginePID
			{
				get;
			}
		}

		// Vtbl type for IRunningTask
		[StructLayout(LayoutKind.Sequential)]
		internal partial struct Vtbl
		{
			internal delegate* unmanaged[Stdcall]<IRunningTask*, Guid*, void**, HRESULT> QueryInterface_1;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, uint> AddRef_2;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, uint> Release_3;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, uint*, HRESULT> GetTypeInfoCount_4;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, uint, uint, ITypeInfo**, HRESULT> GetTypeInfo_5;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, Guid*, PWSTR*, uint, uint, int*, HRESULT> GetIDsOfNames_6;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, int, Guid*, uint, DISPATCH_FLAGS, DISPPARAMS*, VARIANT*, EXCEPINFO*, uint*, HRESULT> Invoke_7;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, BSTR*, HRESULT> get_Name_8;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, BSTR*, HRESULT> get_InstanceGuid_9;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, BSTR*, HRESULT> get_Path_10;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, TASK_STATE*, HRESULT> get_State_11;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, BSTR*, HRESULT> get_CurrentAction_12;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, HRESULT> Stop_13;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, HRESULT> Refresh_14;
			internal delegate* unmanaged[Stdcall]<IRunningTask*, uint*, HRESULT> get_EnginePID_15;
		}
	}
}
