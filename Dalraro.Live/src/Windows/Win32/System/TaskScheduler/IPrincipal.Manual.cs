/*
 * Native-callable entry points that let COM clients read and write the six properties of a managed
 * IPrincipal implementation. Each method takes the raw interface pointer and resolves it through
 * ComHelpers.UnwrapCCW to the object implementing Interface. A get_ method then writes the
 * property's value through the caller's pointer, and a put_ method assigns the passed value. Each
 * signature mirrors its get_ or put_ slot in Vtbl, with pThis first and an HRESULT reporting the
 * outcome. The methods keep no state of their own; a call touches only the object behind pThis.
 */
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::Windows.Win32.Foundation;

namespace Windows.Win32.System.TaskScheduler;

unsafe partial struct IPrincipal
{
    /// <summary>
    /// UnmanagedCallersOnly lets native code call this method through a stdcall function pointer.
    /// Its shape is pThis plus a BSTR pointer, returning HRESULT, which matches the get_Id_8 slot
    /// of Vtbl. Managed code cannot call such a method directly.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT get_Id(IPrincipal* pThis, BSTR* pId)
    {
        try
        {
            // UnwrapCCW resolves pThis to the managed Interface implementation. When it reports
            // failure, pThisImpl is not touched and that HRESULT goes back to the caller
            // unchanged.
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                // A failing HRESULT has its high bit set, so any negative value returns here. S_OK
                // (0) and other success codes, such as S_FALSE (1), continue to the property
                // access.
                return hr;
            }

            {
                *pId = pThisImpl.Id;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            // Exceptions from the unwrap or from the property are turned into their HResult,
            // because a managed exception escaping an UnmanagedCallersOnly method ends the
            // process. For example, an ArgumentException becomes E_INVALIDARG (0x80070057).
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT put_Id(IPrincipal* pThis, BSTR Id)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                // By COM convention, an incoming BSTR stays owned by the caller. An implementation
                // that keeps the value after this call returns needs its own copy.
                pThisImpl.Id = Id;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT get_DisplayName(IPrincipal* pThis, BSTR* pName)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                *pName = pThisImpl.DisplayName;
                // Reaching this return means the getter ran without throwing and *pName holds its
                // value. If the getter had thrown, *pName would be left as it was and the catch
                // would report the error instead.
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT put_DisplayName(IPrincipal* pThis, BSTR name)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                pThisImpl.DisplayName = name;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT get_UserId(IPrincipal* pThis, BSTR* pUser)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                *pUser = pThisImpl.UserId;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT put_UserId(IPrincipal* pThis, BSTR user)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                pThisImpl.UserId = user;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT get_LogonType(IPrincipal* pThis, TASK_LOGON_TYPE* pLogon)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                *pLogon = (TASK_LOGON_TYPE)pThisImpl.LogonType;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT put_LogonType(IPrincipal* pThis, TASK_LOGON_TYPE logon)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                // The enum arrives as whatever integer the native caller passed and is not
                // range-checked here. Any validation of the value happens only in the
                // implementation's setter.
                pThisImpl.LogonType = logon;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT get_GroupId(IPrincipal* pThis, BSTR* pGroup)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                *pGroup = pThisImpl.GroupId;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT put_GroupId(IPrincipal* pThis, BSTR group)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                pThisImpl.GroupId = group;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT get_RunLevel(IPrincipal* pThis, TASK_RUNLEVEL_TYPE* pRunLevel)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                *pRunLevel = (TASK_RUNLEVEL_TYPE)pThisImpl.RunLevel;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    static HRESULT put_RunLevel(IPrincipal* pThis, TASK_RUNLEVEL_TYPE runLevel)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IPrincipal, Interface>(pThis, out Interface pThisImpl);
            if (hr.Failed)
            {
                return hr;
            }

            {
                pThisImpl.RunLevel = runLevel;
                return HRESULT.S_OK;
            }
        }
        catch (global::System.Exception ex)
        {
            // The catch ends each of the twelve methods the same way, so no exception crosses back
            // into native code from this struct.
            return (HRESULT)ex.HResult;
        }
    }
}
