using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
namespace Windows.Win32.System.TaskScheduler;
#pragma warning disable IDE1006 // Naming rule violation: These words must begin with upper case characters

/// <summary>
/// Interface: Defines a task's additional settings. The settings define how Task Scheduler performs
/// assigned tasks on the local computer.
/// </summary>
[SupportedOSPlatform("windows6.0.6000")]
[Guid("8FD4711D-2D02-4C8C-87E3-EFF699DE127E")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe partial struct ITaskSettings : IVTable<ITaskSettings, ITaskSettings.Vtbl>, IVTable, IComIID
{
    private void** lpVtbl;

    internal HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        Guid iid = typeof(T).GUID;
        void* pvObject;
        HRESULT hr = QueryInterface(&iid, &pvObject);
        ppvObject = (T*)pvObject;
        return hr;
    }

    /// <summary>
    /// <para>The <c>GetTypeInfoCount</c> method obtains the number of type information interfaces that an object provides.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-gettypeinfocount">learn.microsoft.com</see>.</para>
    /// </summary>
    /// <param name="pctinfo">
    /// <para>A pointer to a location that receives the number of type information interfaces provided by the object.</para>
    /// <para>If the object provides type information, the number is 1; otherwise, the number is 0.</para>
    /// </param>
    /// <returns>
    /// <para>This method returns standard HRESULT values. Following are some possible return values.</para>
    /// <para>For information about error codes, see Structure of COM Error Codes.</para>
    /// </returns>
    /// <remarks>
    /// <para>A client calling <c>GetTypeInfoCount</c> can then retrieve type information for each object that supports type information.</para>
    /// <para>This method shouldn't include interfaces exposed by an object aggregated with it. Instead, the client should use each aggregatee's <c>IDispatch</c> method.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-gettypeinfocount">learn.microsoft.com</see>.</para>
    /// </remarks>
    [OverloadResolutionPriority(1)]
    internal void GetTypeInfoCount(out uint pctinfo)
    {
        fixed (uint* pctinfoLocal = &pctinfo)
        {
            GetTypeInfoCount(pctinfoLocal);
        }
    }

    /// <summary>
    /// <para>The <c>GetIDsOfNames</c> method maps a single member and an optional set of argument names to a corresponding set of integer DISPIDs, which can be used on subsequent calls to <c>Invoke</c>.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-getidsofnames">learn.microsoft.com</see>.</para>
    /// </summary>
    /// <param name="riid">
    /// <para>Reserved for future use. Must be <c>IID_NULL</c>.</para>
    /// </param>
    /// <param name="rgszNames">
    /// <para>Passed-in array of names to be mapped.</para>
    /// </param>
    /// <param name="lcid">
    /// <para>The locale context in which to interpret the names.</para>
    /// </param>
    /// <param name="rgDispId">
    /// <para>Caller-allocated array, each element of which contains an identifier (ID) corresponding to one of the names passed in the <i>rgszNames</i> array. The first element represents the member name. The subsequent elements represent each of the member's parameters.</para>
    /// </param>
    /// <returns>
    /// <para>This method returns standard HRESULT values. Following are some possible return values.</para>
    /// <para>For information about error codes, see Structure of COM Error Codes.</para>
    /// </returns>
    /// <remarks>
    /// <para>If the member is unknown, IDispatch::GetIDsOfNames returns DISP_E_UNKNOWNNAME. If one or more, but not all, of the parameters are unknown, GetIDsOfNames returns DISPID_UNKNOWN for each element of the <i>rgDispId</i> array that corresponds to an unknown parameter.</para>
    /// <para><b>Note</b>  The default dispatch identifier DISPID_VALUE is sometimes referred to as the default member. The DISPID for the default member of an Automation interface is DISPID_VALUE(0), which must be named Value.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-getidsofnames">learn.microsoft.com</see>.</para>
    /// </remarks>
    internal void GetIDsOfNames(in Guid riid, ReadOnlySpan<PWSTR> rgszNames, uint lcid, Span<int> rgDispId)
    {
        fixed (int* rgDispIdLocal = &rgDispId.GetPinnableReference())
        fixed (PWSTR* rgszNamesLocal = &rgszNames.GetPinnableReference())
        fixed (Guid* riidLocal = &riid)
        {
            if (rgszNames.Length != rgDispId.Length)
            {
                throw new ArgumentException();
            }

            uint cNames = (uint)rgDispId.Length;
            GetIDsOfNames(riidLocal, rgszNamesLocal, cNames, lcid, rgDispIdLocal);
        }
    }

    /// <summary>
    /// <para>The <c>Invoke</c> method provides access to properties and methods exposed by an object.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-invoke">learn.microsoft.com</see>.</para>
    /// </summary>
    /// <param name="dispIdMember">
    /// <para>Identifies the member.</para>
    /// </param>
    /// <param name="riid">
    /// <para>Reserved for future use. Must be <c>IID_NULL</c>.</para>
    /// </param>
    /// <param name="lcid">
    /// <para>The locale context in which to interpret arguments.</para>
    /// </param>
    /// <param name="wFlags">
    /// <para>Flags describing the context of the <i>Invoke</i> call.</para>
    /// </param>
    /// <param name="pDispParams">
    /// <para>Pointer to a structure containing an array of arguments, an array of argument DISPIDs for named arguments, and counts for the number of elements in the arrays.</para>
    /// </param>
    /// <param name="pVarResult">
    /// <para>Pointer to where the result is to be stored, or <c>NULL</c> if the caller expects no result.</para>
    /// <para>This argument is ignored if <b>DISPATCH_PROPERTYPUT</b> or <b>DISPATCH_PROPERTYPUTREF</b> is specified.</para>
    /// </param>
    /// <param name="pExcepInfo">
    /// <para>Pointer to a structure that contains exception information.</para>
    /// <para>This structure should be filled in if <c>DISP_E_EXCEPTION</c> is returned. Can be <c>NULL</c>.</para>
    /// </param>
    /// <param name="puArgErr">
    /// <para>The index within <b>rgvarg</b> of the first argument that has an error.</para>
    /// <para>Arguments are stored in <b>pDispParams-&gt;rgvarg</b> in reverse order, so the first argument is the one with the highest index in the array.</para>
    /// <para>This parameter is returned only when the resulting return value is DISP_E_TYPEMISMATCH or DISP_E_PARAMNOTFOUND. Can be <c>NULL</c>.</para>
    /// </param>
    /// <returns>
    /// <para>This method returns standard HRESULT values. Following are some possible return values.</para>
    /// <para>For information about error codes, see Structure of COM Error Codes.</para>
    /// </returns>
    /// <remarks>
    /// <para><c>Invoke</c> can access properties or invoke methods of the object.</para>
    /// <para>If you set <b>DISPATCH_METHOD</b> and <b>DISPATCH_PROPERTYGET</b>, and the member's signature indicates that it can return a result, the return type is determined by the placement of <b>VT_BYREF</b> in the return type.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-invoke">learn.microsoft.com</see>.</para>
    /// </remarks>
    [OverloadResolutionPriority(1)]
    internal void Invoke(
        int dispIdMember,
        in Guid riid,
        uint lcid,
        DISPATCH_FLAGS wFlags,
        in DISPPARAMS pDispParams,
        out Variant.VARIANT pVarResult,
        out EXCEPINFO pExcepInfo,
        out uint puArgErr)
    {
        fixed (uint* puArgErrLocal = &puArgErr)
        fixed (EXCEPINFO* pExcepInfoLocal = &pExcepInfo)
        fixed (Variant.VARIANT* pVarResultLocal = &pVarResult)
        fixed (DISPPARAMS* pDispParamsLocal = &pDispParams)
        fixed (Guid* riidLocal = &riid)
        {
            Invoke(dispIdMember, riidLocal, lcid, wFlags, pDispParamsLocal, pVarResultLocal, pExcepInfoLocal, puArgErrLocal);
        }
    }

    /// <summary>
    /// <para>The <c>Invoke</c> method provides access to properties and methods exposed by an object.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-invoke">learn.microsoft.com</see>.</para>
    /// </summary>
    /// <param name="dispIdMember">
    /// <para>Identifies the member.</para>
    /// </param>
    /// <param name="riid">
    /// <para>Reserved for future use. Must be <c>IID_NULL</c>.</para>
    /// </param>
    /// <param name="lcid">
    /// <para>The locale context in which to interpret arguments.</para>
    /// </param>
    /// <param name="wFlags">
    /// <para>Flags describing the context of the <i>Invoke</i> call.</para>
    /// </param>
    /// <param name="pDispParams">
    /// <para>Pointer to a structure containing an array of arguments, an array of argument DISPIDs for named arguments, and counts for the number of elements in the arrays.</para>
    /// </param>
    /// <returns>
    /// <para>This method returns standard HRESULT values. Following are some possible return values.</para>
    /// <para>For information about error codes, see Structure of COM Error Codes.</para>
    /// </returns>
    /// <remarks>
    /// <para><c>Invoke</c> can access properties or invoke methods of the object.</para>
    /// <para>If you set <b>DISPATCH_METHOD</b> and <b>DISPATCH_PROPERTYGET</b>, and the member's signature indicates that it can return a result, the return type is determined by the placement of <b>VT_BYREF</b> in the return type.</para>
    /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/oaidl/nf-oaidl-idispatch-invoke">learn.microsoft.com</see>.</para>
    /// </remarks>
    internal void Invoke(
        int dispIdMember,
        in Guid riid,
        uint lcid,
        DISPATCH_FLAGS wFlags,
        in DISPPARAMS pDispParams)
    {
        fixed (DISPPARAMS* pDispParamsLocal = &pDispParams)
        fixed (Guid* riidLocal = &riid)
        {
            Invoke(dispIdMember, riidLocal, lcid, wFlags, pDispParamsLocal, null, null, null);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_AllowDemandStart(ITaskSettings* pThis, VARIANT_BOOL* pAllowDemandStart)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pAllowDemandStart = @object.AllowDemandStart;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_AllowDemandStart(ITaskSettings* pThis, VARIANT_BOOL allowDemandStart)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.AllowDemandStart = allowDemandStart;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_RestartInterval(ITaskSettings* pThis, BSTR* pRestartInterval)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pRestartInterval = @object.RestartInterval;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_RestartInterval(ITaskSettings* pThis, BSTR restartInterval)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.RestartInterval = restartInterval;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_RestartCount(ITaskSettings* pThis, int* pRestartCount)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pRestartCount = @object.RestartCount;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_RestartCount(ITaskSettings* pThis, int restartCount)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.RestartCount = restartCount;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_MultipleInstances(ITaskSettings* pThis, TASK_INSTANCES_POLICY* pPolicy)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pPolicy = @object.MultipleInstances;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_MultipleInstances(ITaskSettings* pThis, TASK_INSTANCES_POLICY policy)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.MultipleInstances = policy;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_StopIfGoingOnBatteries(ITaskSettings* pThis, VARIANT_BOOL* pStopIfOnBatteries)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pStopIfOnBatteries = @object.StopIfGoingOnBatteries;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_StopIfGoingOnBatteries(ITaskSettings* pThis, VARIANT_BOOL stopIfOnBatteries)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.StopIfGoingOnBatteries = stopIfOnBatteries;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_DisallowStartIfOnBatteries(ITaskSettings* pThis, VARIANT_BOOL* pDisallowStart)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pDisallowStart = @object.DisallowStartIfOnBatteries;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_DisallowStartIfOnBatteries(ITaskSettings* pThis, VARIANT_BOOL disallowStart)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.DisallowStartIfOnBatteries = disallowStart;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_AllowHardTerminate(ITaskSettings* pThis, VARIANT_BOOL* pAllowHardTerminate)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pAllowHardTerminate = @object.AllowHardTerminate;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_AllowHardTerminate(ITaskSettings* pThis, VARIANT_BOOL allowHardTerminate)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.AllowHardTerminate = allowHardTerminate;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_StartWhenAvailable(ITaskSettings* pThis, VARIANT_BOOL* pStartWhenAvailable)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pStartWhenAvailable = @object.StartWhenAvailable;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_StartWhenAvailable(ITaskSettings* pThis, VARIANT_BOOL startWhenAvailable)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.StartWhenAvailable = startWhenAvailable;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_XmlText(ITaskSettings* pThis, BSTR* pText)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pText = @object.XmlText;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_XmlText(ITaskSettings* pThis, BSTR text)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.XmlText = text;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_RunOnlyIfNetworkAvailable(ITaskSettings* pThis, VARIANT_BOOL* pRunOnlyIfNetworkAvailable)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pRunOnlyIfNetworkAvailable = @object.RunOnlyIfNetworkAvailable;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_RunOnlyIfNetworkAvailable(ITaskSettings* pThis, VARIANT_BOOL runOnlyIfNetworkAvailable)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.RunOnlyIfNetworkAvailable = runOnlyIfNetworkAvailable;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_ExecutionTimeLimit(ITaskSettings* pThis, BSTR* pExecutionTimeLimit)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pExecutionTimeLimit = @object.ExecutionTimeLimit;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_ExecutionTimeLimit(ITaskSettings* pThis, BSTR executionTimeLimit)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.ExecutionTimeLimit = executionTimeLimit;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_Enabled(ITaskSettings* pThis, VARIANT_BOOL* pEnabled)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pEnabled = @object.Enabled;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_Enabled(ITaskSettings* pThis, VARIANT_BOOL enabled)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.Enabled = enabled;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_DeleteExpiredTaskAfter(ITaskSettings* pThis, BSTR* pExpirationDelay)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pExpirationDelay = @object.DeleteExpiredTaskAfter;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_DeleteExpiredTaskAfter(ITaskSettings* pThis, BSTR expirationDelay)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.DeleteExpiredTaskAfter = expirationDelay;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_Priority(ITaskSettings* pThis, int* pPriority)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pPriority = @object.Priority;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_Priority(ITaskSettings* pThis, int priority)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.Priority = priority;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_Compatibility(ITaskSettings* pThis, TASK_COMPATIBILITY* pCompatLevel)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pCompatLevel = @object.Compatibility;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_Compatibility(ITaskSettings* pThis, TASK_COMPATIBILITY compatLevel)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.Compatibility = compatLevel;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_Hidden(ITaskSettings* pThis, VARIANT_BOOL* pHidden)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pHidden = @object.Hidden;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_Hidden(ITaskSettings* pThis, VARIANT_BOOL hidden)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.Hidden = hidden;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_IdleSettings(ITaskSettings* pThis, IIdleSettings** ppIdleSettings)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *ppIdleSettings = @object.IdleSettings;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_IdleSettings(ITaskSettings* pThis, IIdleSettings* pIdleSettings)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.IdleSettings = pIdleSettings;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_RunOnlyIfIdle(ITaskSettings* pThis, VARIANT_BOOL* pRunOnlyIfIdle)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pRunOnlyIfIdle = @object.RunOnlyIfIdle;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_RunOnlyIfIdle(ITaskSettings* pThis, VARIANT_BOOL runOnlyIfIdle)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.RunOnlyIfIdle = runOnlyIfIdle;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_WakeToRun(ITaskSettings* pThis, VARIANT_BOOL* pWake)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *pWake = @object.WakeToRun;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_WakeToRun(ITaskSettings* pThis, VARIANT_BOOL wake)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.WakeToRun = wake;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_NetworkSettings(ITaskSettings* pThis, INetworkSettings** ppNetworkSettings)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *ppNetworkSettings = @object.NetworkSettings;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT put_NetworkSettings(ITaskSettings* pThis, INetworkSettings* pNetworkSettings)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<ITaskSettings, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            @object.NetworkSettings = pNetworkSettings;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>A <see cref="Guid"/> representing the GUID of the COM interface.</summary>
    internal static readonly Guid IID_Guid = new(0x8FD4711D, 0x2D02, 0x4C8C, 0x87, 0xE3, 0xEF, 0xF6, 0x99, 0xDE, 0x12, 0x7E);

    /// <summary>
    /// Virtual table for the <see cref="ITaskSettings"/> COM interface.
    /// </summary>
    internal struct Vtbl
    {
        /// <summary>Function pointer for the <see cref="QueryInterface{T}"/> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, Guid*, void**, HRESULT> QueryInterface_1;

        /// <summary>Function pointer for the <c>AddRef</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, uint> AddRef_2;

        /// <summary>Function pointer for the <c>Release</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, uint> Release_3;

        /// <summary>Function pointer for the <c>GetTypeInfoCount</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, uint*, HRESULT> GetTypeInfoCount_4;

        /// <summary>Function pointer for the <c>GetTypeInfo</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, uint, uint, ITypeInfo**, HRESULT> GetTypeInfo_5;

        /// <summary>Function pointer for the <c>GetIDsOfNames</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, Guid*, PWSTR*, uint, uint, int*, HRESULT> GetIDsOfNames_6;

        /// <summary>Function pointer for the <c>Invoke</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, int, Guid*, uint, DISPATCH_FLAGS, DISPPARAMS*, Variant.VARIANT*, EXCEPINFO*, uint*, HRESULT> Invoke_7;

        /// <summary>Function pointer for the <c>get_AllowDemandStart</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_AllowDemandStart_8;

        /// <summary>Function pointer for the <c>put_AllowDemandStart</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_AllowDemandStart_9;

        /// <summary>Function pointer for the <c>get_RestartInterval</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR*, HRESULT> get_RestartInterval_10;

        /// <summary>Function pointer for the <c>put_RestartInterval</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR, HRESULT> put_RestartInterval_11;

        /// <summary>Function pointer for the <c>get_RestartCount</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, int*, HRESULT> get_RestartCount_12;

        /// <summary>Function pointer for the <c>put_RestartCount</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, int, HRESULT> put_RestartCount_13;

        /// <summary>Function pointer for the <c>get_MultipleInstances</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, TASK_INSTANCES_POLICY*, HRESULT> get_MultipleInstances_14;

        /// <summary>Function pointer for the <c>put_MultipleInstances</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, TASK_INSTANCES_POLICY, HRESULT> put_MultipleInstances_15;

        /// <summary>Function pointer for the <c>get_StopIfGoingOnBatteries</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_StopIfGoingOnBatteries_16;

        /// <summary>Function pointer for the <c>put_StopIfGoingOnBatteries</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_StopIfGoingOnBatteries_17;

        /// <summary>Function pointer for the <c>get_DisallowStartIfOnBatteries</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_DisallowStartIfOnBatteries_18;

        /// <summary>Function pointer for the <c>put_DisallowStartIfOnBatteries</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_DisallowStartIfOnBatteries_19;

        /// <summary>Function pointer for the <c>get_AllowHardTerminate</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_AllowHardTerminate_20;

        /// <summary>Function pointer for the <c>put_AllowHardTerminate</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_AllowHardTerminate_21;

        /// <summary>Function pointer for the <c>get_StartWhenAvailable</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_StartWhenAvailable_22;

        /// <summary>Function pointer for the <c>put_StartWhenAvailable</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_StartWhenAvailable_23;

        /// <summary>Function pointer for the <c>get_XmlText</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR*, HRESULT> get_XmlText_24;

        /// <summary>Function pointer for the <c>put_XmlText</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR, HRESULT> put_XmlText_25;

        /// <summary>Function pointer for the <c>get_RunOnlyIfNetworkAvailable</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_RunOnlyIfNetworkAvailable_26;

        /// <summary>Function pointer for the <c>put_RunOnlyIfNetworkAvailable</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_RunOnlyIfNetworkAvailable_27;

        /// <summary>Function pointer for the <c>get_ExecutionTimeLimit</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR*, HRESULT> get_ExecutionTimeLimit_28;

        /// <summary>Function pointer for the <c>put_ExecutionTimeLimit</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR, HRESULT> put_ExecutionTimeLimit_29;

        /// <summary>Function pointer for the <c>get_Enabled</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_Enabled_30;

        /// <summary>Function pointer for the <c>put_Enabled</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_Enabled_31;

        /// <summary>Function pointer for the <c>get_DeleteExpiredTaskAfter</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR*, HRESULT> get_DeleteExpiredTaskAfter_32;

        /// <summary>Function pointer for the <c>put_DeleteExpiredTaskAfter</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, BSTR, HRESULT> put_DeleteExpiredTaskAfter_33;

        /// <summary>Function pointer for the <c>get_Priority</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, int*, HRESULT> get_Priority_34;

        /// <summary>Function pointer for the <c>put_Priority</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, int, HRESULT> put_Priority_35;

        /// <summary>Function pointer for the <c>get_Compatibility</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, TASK_COMPATIBILITY*, HRESULT> get_Compatibility_36;

        /// <summary>Function pointer for the <c>put_Compatibility</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, TASK_COMPATIBILITY, HRESULT> put_Compatibility_37;

        /// <summary>Function pointer for the <c>get_Hidden</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_Hidden_38;

        /// <summary>Function pointer for the <c>put_Hidden</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_Hidden_39;

        /// <summary>Function pointer for the <c>get_IdleSettings</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, IIdleSettings**, HRESULT> get_IdleSettings_40;

        /// <summary>Function pointer for the <c>put_IdleSettings</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, IIdleSettings*, HRESULT> put_IdleSettings_41;

        /// <summary>Function pointer for the <c>get_RunOnlyIfIdle</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_RunOnlyIfIdle_42;

        /// <summary>Function pointer for the <c>put_RunOnlyIfIdle</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_RunOnlyIfIdle_43;

        /// <summary>Function pointer for the <c>get_WakeToRun</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL*, HRESULT> get_WakeToRun_44;

        /// <summary>Function pointer for the <c>put_WakeToRun</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, VARIANT_BOOL, HRESULT> put_WakeToRun_45;

        /// <summary>Function pointer for the <c>get_NetworkSettings</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, INetworkSettings**, HRESULT> get_NetworkSettings_46;

        /// <summary>Function pointer for the <c>put_NetworkSettings</c> method.</summary>
        internal delegate* unmanaged[Stdcall]<ITaskSettings*, INetworkSettings*, HRESULT> put_NetworkSettings_47;
    }

    /// <inheritdoc cref="ITaskSettings"/>
    [ComImport]
    [Guid("8FD4711D-2D02-4C8C-87E3-EFF699DE127E")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal interface Interface
    {
        /// <summary>
        /// <para>Specifies whether the task can be started by using either the Run command or the Context menu.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_allowdemandstart">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL AllowDemandStart
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies how long the Task Scheduler will attempt to restart the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_restartinterval">learn.microsoft.com</see>.</para>
        /// </summary>
        BSTR RestartInterval
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies the number of times that the Task Scheduler will attempt to restart the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_restartcount">learn.microsoft.com</see>.</para>
        /// </summary>
        int RestartCount
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies the policy that defines how the Task Scheduler deals with multiple instances of the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_multipleinstances">learn.microsoft.com</see>.</para>
        /// </summary>
        TASK_INSTANCES_POLICY MultipleInstances
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies if the task will be stopped if the computer changes from AC (alternating current) to battery power.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_stopifgoingonbatteries">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL StopIfGoingOnBatteries
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Determines if the task will be started if the computer is running on battery power.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_disallowstartifonbatteries">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL DisallowStartIfOnBatteries
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies whether the instances of the task can be stopped by using the TerminateProcess function.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_allowhardterminate">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL AllowHardTerminate
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Enables Task Scheduler to run a task after the task's scheduled run time has expired.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_startwhenavailable">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL StartWhenAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Determines the format of the task's XML definition.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_xmltext">learn.microsoft.com</see>.</para>
        /// </summary>
        BSTR XmlText
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies whether a task will run only when a network is available.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_runonlyifnetworkavailable">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL RunOnlyIfNetworkAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies the amount of time allowed to complete the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_executiontimelimit">learn.microsoft.com</see>.</para>
        /// </summary>
        BSTR ExecutionTimeLimit
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies that the task is enabled.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_enabled">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies the amount of time after a task's scheduled time that the task will be deleted from the task folder after it is automatically deleted.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_deleteexpiredtaskafter">learn.microsoft.com</see>.</para>
        /// </summary>
        BSTR DeleteExpiredTaskAfter
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies the priority level of the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_priority">learn.microsoft.com</see>.</para>
        /// </summary>
        int Priority
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Sets the task's compatibility level.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_compatibility">learn.microsoft.com</see>.</para>
        /// </summary>
        TASK_COMPATIBILITY Compatibility
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies if the Task Scheduler UI application (taskschd.msc) will hide the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_hidden">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL Hidden
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Returns the idle setting of the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_idlesettings">learn.microsoft.com</see>.</para>
        /// </summary>
        IIdleSettings* IdleSettings
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies that the task will be started only if the computer is idle.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_runonlyifidle">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL RunOnlyIfIdle
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Specifies that Task Scheduler will wake the computer when it is time to run the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_waketorun">learn.microsoft.com</see>.</para>
        /// </summary>
        VARIANT_BOOL WakeToRun
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Returns the network profile for the task.</para>
        /// <para>For full documentation, see <see href="https://learn.microsoft.com/windows/win32/api/taskschd/nf-taskschd-itasksettings-get_networksettings">learn.microsoft.com</see>.</para>
        /// </summary>
        INetworkSettings* NetworkSettings
        {
            get;
            set;
        }
    }
}
