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
	// IRepetitionPattern Struct
	[Guid("7FB9ACF1-26BE-400E-85B5-294B9C75DFD6")]
	[SupportedOSPlatform("windows6.0.6000")]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IRepetitionPattern
		: IVTable<IRepetitionPattern, IRepetitionPattern.Vtbl>, IComIID
	{
		internal static readonly Guid IID_Guid = new Guid(0x7FB9ACF1, 0x26BE, 0x400E, 0x85, 0xB5, 0x29, 0x4B, 0x9C, 0x75, 0xDF, 0xD6);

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
		private static HRESULT get_Interval(IRepetitionPattern* pThis, BSTR* pInterval)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRepetitionPattern, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pInterval = __object.Interval;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT put_Interval(IRepetitionPattern* pThis, BSTR interval)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRepetitionPattern, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				__object.Interval = interval;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_Duration(IRepetitionPattern* pThis, BSTR* pDuration)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRepetitionPattern, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pDuration = __object.Duration;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT put_Duration(IRepetitionPattern* pThis, BSTR duration)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRepetitionPattern, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				__object.Duration = duration;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT get_StopAtDurationEnd(IRepetitionPattern* pThis, VARIANT_BOOL* pStop)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRepetitionPattern, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				*pStop = __object.StopAtDurationEnd;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = [ typeof(CallConvStdcall) ])]
		private static HRESULT put_StopAtDurationEnd(IRepetitionPattern* pThis, VARIANT_BOOL stop)
		{
			try
			{
				HRESULT __hr = ComHelpers.UnwrapCCW<IRepetitionPattern, Interface>(pThis, out Interface __object);
				if(__hr.Failed)
				return __hr;
				__object.StopAtDurationEnd = stop;
				return HRESULT.S_OK;
			}
			catch(Exception ex)
			{
				return (HRESULT)ex.HResult;
			}
		}

		[ComImport]
		[Guid("7FB9ACF1-26BE-400E-85B5-294B9C75DFD6")]
		[InterfaceType(ComInterfaceType.InterfaceIsDual)]
		[SupportedOSPlatform("windows6.0.6000")]
		internal interface Interface
		{
			BSTR Interval
			{
				get;
				set;
			}

			BSTR Duration
			{
				get;
				set;
			}

			VARIANT_BOOL StopAtDurationEnd
			{
				get;
				set;
			}
		}

		// Vtbl type for IRepetitionPattern
		[StructLayout(LayoutKind.Sequential)]
		internal partial struct Vtbl
		{
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, Guid*, void**, HRESULT> QueryInterface_1;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, uint> AddRef_2;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, uint> Release_3;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, uint*, HRESULT> GetTypeInfoCount_4;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, uint, uint, ITypeInfo**, HRESULT> GetTypeInfo_5;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, Guid*, PWSTR*, uint, uint, int*, HRESULT> GetIDsOfNames_6;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, int, Guid*, uint, DISPATCH_FLAGS, DISPPARAMS*, VARIANT*, EXCEPINFO*, uint*, HRESULT> Invoke_7;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, BSTR*, HRESULT> get_Interval_8;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, BSTR, HRESULT> put_Interval_9;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, BSTR*, HRESULT> get_Duration_10;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, BSTR, HRESULT> put_Duration_11;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, VARIANT_BOOL*, HRESULT> get_StopAtDurationEnd_12;
			internal delegate* unmanaged[Stdcall]<IRepetitionPattern*, VARIANT_BOOL, HRESULT> put_StopAtDurationEnd_13;
		}
	}
}
