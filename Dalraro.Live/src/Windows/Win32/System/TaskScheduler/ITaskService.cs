/*
 * Wraps the native task scheduler service object so managed code can call it through its function
 * table, and lets a managed object act as that service for native callers. The struct is just the
 * table pointer. The instance helpers pin or add-ref their arguments and call the pointer-based
 * members. The static UnmanagedCallersOnly methods take calls from native code, find the managed
 * Interface implementation behind the object pointer and forward to it. Results come back either
 * as returned HRESULTs or as values written through the caller's pointers, exceptions are kept
 * from crossing into native code, and the Vtbl field order fixes which slot each call uses.
 */
namespace Windows.Win32.System.TaskScheduler;

[global::System.Runtime.InteropServices.Guid("2FABA4C7-4DA9-4013-9697-20CC3FD40F85")]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct ITaskService : IVTable<ITaskService, ITaskService.Vtbl>, IVTable, IComIID
{
    /// <summary>
    /// Sole field, read as a pointer to the Vtbl, so a pointer to this struct may point directly at
    /// a native service object.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// Matches the Guid attribute on the struct, kept as a ready value of the interface identifier.
    /// </summary>
    internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x2FABA4C7, 0x4DA9, 0x4013, 0x96, 0x97, 0x20, 0xCC, 0x3F, 0xD4, 0x0F, 0x85);

    /// <summary>
    /// Dual imported interface describing the service members that follow the IDispatch ones; its
    /// declaration order must match Vtbl slots 8 to 16.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("2FABA4C7-4DA9-4013-9697-20CC3FD40F85")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal interface Interface
    {
        /// <summary>
        /// path is Optional, so a null BSTR may be passed; the folder pointer is written through
        /// ppFolder, and PreserveSig returns the HRESULT as is.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetFolder(
            [global::System.Runtime.InteropServices.Optional] Windows.Win32.Foundation.BSTR path,
            ITaskFolder** ppFolder);

        /// <summary>
        /// flags is an int here while NewTask takes a uint, matching each slot's signature in Vtbl;
        /// both methods return their object through the double pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetRunningTasks(
            int flags,
            IRunningTaskCollection** ppRunningTasks);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT NewTask(
            uint flags,
            ITaskDefinition** ppDefinition);

        /// <summary>
        /// All four arguments are VARIANTs passed by value, so each can carry a string or be empty;
        /// the HRESULT is returned, not thrown.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        Windows.Win32.Foundation.HRESULT Connect(
            Windows.Win32.System.Variant.VARIANT serverName,
            Windows.Win32.System.Variant.VARIANT user,
            Windows.Win32.System.Variant.VARIANT domain,
            Windows.Win32.System.Variant.VARIANT password);

        /// <summary>
        /// These getters have no PreserveSig, so the runtime returns their value directly and
        /// throws on a failing HRESULT; the three BSTR getters hand back raw BSTR values.
        /// </summary>
        Windows.Win32.Foundation.VARIANT_BOOL Connected { get; }

        Windows.Win32.Foundation.BSTR TargetServer { get; }

        Windows.Win32.Foundation.BSTR ConnectedUser { get; }

        Windows.Win32.Foundation.BSTR ConnectedDomain { get; }

        uint HighestVersion { get; }
    }

    /// <summary>
    /// typeof(T).GUID supplies the requested identifier, so T must carry the Guid attribute of the
    /// wanted interface; for example, QueryInterface&lt;ITaskFolderCollection&gt; requests that
    /// collection interface.
    /// </summary>
    internal unsafe Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        ppvObject = null;
        var __local_iid = typeof(T).GUID;
        void* __local_ppvObject;
        // The result arrives in a local void* and is cast to T*; the pointer is usable only when
        // the returned HRESULT succeeds.
        var __result = QueryInterface(&__local_iid, &__local_ppvObject);
        ppvObject = (T*)__local_ppvObject;
        return __result;
    }

    /// <summary>
    /// Preferred by overload resolution over the pointer form; SkipInit avoids zeroing a value the
    /// native side writes, and fixed pins it for the duration of the call.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetTypeInfoCount(
        out uint pctinfo)
    {
        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out pctinfo);
        fixed (uint* __local_pctinfo_native = &pctinfo)
        {
            GetTypeInfoCount(
                __local_pctinfo_native);
        }
    }

    /// <summary>
    /// Both spans must have the same length, and an empty one reaches native code as a null pointer.
    /// </summary>
    internal unsafe void GetIDsOfNames(
        in global::System.Guid riid,
        global::System.ReadOnlySpan<Windows.Win32.Foundation.PWSTR> rgszNames,
        uint lcid,
        global::System.Span<int> rgDispId)
    {
        // Example: three names and a three-slot rgDispId pass a count of 3, while three names and
        // two slots throw ArgumentException before native code is called.
        fixed (int* __local_rgDispId_native = &rgDispId.GetPinnableReference())
        fixed (Windows.Win32.Foundation.PWSTR* __local_rgszNames_native = &rgszNames.GetPinnableReference())
        fixed (global::System.Guid* __local_riid_native = &riid)
        {
            // The lengths of both spans must agree, and that length is passed as the count.
            if (rgszNames.Length != rgDispId.Length)
            {
                throw new global::System.ArgumentException();
            }
            GetIDsOfNames(
                __local_riid_native,
                __local_rgszNames_native,
                (uint)rgDispId.Length,
                lcid,
                __local_rgDispId_native);
        }
    }

    /// <summary>
    /// Pins every argument, including the three outs, so the callee can write the VARIANT result,
    /// the EXCEPINFO and the argument index straight into the caller's storage.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void Invoke(
        int dispIdMember,
        in global::System.Guid riid,
        uint lcid,
        Windows.Win32.System.Com.DISPATCH_FLAGS wFlags,
        in Windows.Win32.System.Com.DISPPARAMS pDispParams,
        out Windows.Win32.System.Variant.VARIANT pVarResult,
        out Windows.Win32.System.Com.EXCEPINFO pExcepInfo,
        out uint puArgErr)
    {
        // The outs are not pre-zeroed; after a failure they hold whatever the callee left in them.
        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out pVarResult);
        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out pExcepInfo);
        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out puArgErr);
        fixed (uint* __local_puArgErr_native = &puArgErr)
        fixed (Windows.Win32.System.Com.EXCEPINFO* __local_pExcepInfo_native = &pExcepInfo)
        fixed (Windows.Win32.System.Variant.VARIANT* __local_pVarResult_native = &pVarResult)
        fixed (Windows.Win32.System.Com.DISPPARAMS* __local_pDispParams_native = &pDispParams)
        fixed (global::System.Guid* __local_riid_native = &riid)
        {
            Invoke(
                dispIdMember,
                __local_riid_native,
                lcid,
                wFlags,
                __local_pDispParams_native,
                __local_pVarResult_native,
                __local_pExcepInfo_native,
                __local_puArgErr_native);
        }
    }

    /// <summary>
    /// Passes null for all three result pointers, so the call returns no value, exception details
    /// or argument index.
    /// </summary>
    internal unsafe void Invoke(
        int dispIdMember,
        in global::System.Guid riid,
        uint lcid,
        Windows.Win32.System.Com.DISPATCH_FLAGS wFlags,
        in Windows.Win32.System.Com.DISPPARAMS pDispParams)
    {
        fixed (Windows.Win32.System.Com.DISPPARAMS* __local_pDispParams_native = &pDispParams)
        fixed (global::System.Guid* __local_riid_native = &riid)
        {
            Invoke(
                dispIdMember,
                __local_riid_native,
                lcid,
                wFlags,
                __local_pDispParams_native,
                null,
                null,
                null);
        }
    }

    /// <summary>
    /// Takes the path as a SafeHandle whose handle is a BSTR, so the handle cannot be released
    /// while native code reads it; a null handle means no path.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetFolder(
        [global::System.Runtime.InteropServices.Optional] global::System.Runtime.InteropServices.SafeHandle path,
        ITaskFolder** ppFolder)
    {
        // Records whether DangerousAddRef actually took a reference, so finally releases only what
        // was taken, even if DangerousAddRef itself throws.
        bool __addref_path = false;
        try
        {
            Windows.Win32.Foundation.BSTR path_local;
            if (path is not null)
            {
                path.DangerousAddRef(ref __addref_path);
                // The raw handle is reinterpreted as the BSTR pointer, and it stays valid because
                // of the reference just added.
                path_local = (Windows.Win32.Foundation.BSTR)path.DangerousGetHandle();
            }
            else
            {
                // A null handle becomes a zero BSTR, which the Optional path parameter allows.
                path_local = (Windows.Win32.Foundation.BSTR)(nint)0;
            }

            // A failed lookup throws, so the caller never goes on with an unset folder pointer.
            this.GetFolder(path_local, ppFolder).ThrowOnFailure();
        }
        finally
        {
            // Runs on success, failure or exception alike, balancing the single DangerousAddRef so
            // the handle's reference count returns to where it started.
            if (__addref_path)
            {
                path.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Native entry for GetFolder on a managed service: pThis is resolved to its Interface
    /// implementation and that implementation's HRESULT is returned unchanged; ppFolder is left to
    /// the implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT GetFolder(ITaskService* pThis, [global::System.Runtime.InteropServices.Optional] Windows.Win32.Foundation.BSTR path, ITaskFolder** ppFolder)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            return __managed__this.GetFolder(path, ppFolder);
        }
        catch (global::System.Exception __exception__)
        {
            // Exceptions cannot be allowed to propagate to the native caller, so the exception's
            // HResult becomes the return value.
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// Same shape as GetFolder: a failing unwrap returns early, otherwise flags and the out pointer
    /// are passed unchanged and the managed result is forwarded.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT GetRunningTasks(ITaskService* pThis, int flags, IRunningTaskCollection** ppRunningTasks)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            return __managed__this.GetRunningTasks(flags, ppRunningTasks);
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// flags and ppDefinition are forwarded untouched; the definition pointer is written only by
    /// the implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT NewTask(ITaskService* pThis, uint flags, ITaskDefinition** ppDefinition)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            return __managed__this.NewTask(flags, ppDefinition);
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// The four VARIANTs are passed by value straight to the managed Connect, with no conversion or
    /// checking here.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT Connect(ITaskService* pThis, Windows.Win32.System.Variant.VARIANT serverName, Windows.Win32.System.Variant.VARIANT user, Windows.Win32.System.Variant.VARIANT domain, Windows.Win32.System.Variant.VARIANT password)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            return __managed__this.Connect(serverName, user, domain, password);
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// Property getters differ from the methods above: the managed value is written through the
    /// native out pointer and S_OK is returned, because the property itself carries no HRESULT.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get_Connected(ITaskService* pThis, Windows.Win32.Foundation.VARIANT_BOOL* pConnected)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            *pConnected = __managed__this.Connected;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// The BSTR from TargetServer is stored as is into pServer with no copy made here, so the
    /// caller receives exactly the value the implementation returned.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get_TargetServer(ITaskService* pThis, Windows.Win32.Foundation.BSTR* pServer)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            *pServer = __managed__this.TargetServer;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// Follows get_TargetServer; pUser is written only when both the unwrap and the getter succeed.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get_ConnectedUser(ITaskService* pThis, Windows.Win32.Foundation.BSTR* pUser)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            *pUser = __managed__this.ConnectedUser;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// Follows the other BSTR getters; an exception from ConnectedDomain leaves pDomain unwritten
    /// and returns that exception's HResult.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get_ConnectedDomain(ITaskService* pThis, Windows.Win32.Foundation.BSTR* pDomain)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            *pDomain = __managed__this.ConnectedDomain;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// HighestVersion is a plain uint copied into pVersion once the unwrap and the getter succeed.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get_HighestVersion(ITaskService* pThis, uint* pVersion)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskService, global::Windows.Win32.System.TaskScheduler.ITaskService.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            *pVersion = __managed__this.HighestVersion;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// Slot table for the service: slots 1 to 7 are IUnknown and IDispatch, slots 8 to 16 follow
    /// the Interface order, and each pointer's first parameter is the object. The numeric suffix is
    /// the slot counted from 1, so inserting or moving a field sends every later call to the wrong
    /// function.
    /// </summary>
    internal struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, uint> Release_3;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, uint*, global::Windows.Win32.Foundation.HRESULT> GetTypeInfoCount_4;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, uint, uint, global::Windows.Win32.System.Com.ITypeInfo**, global::Windows.Win32.Foundation.HRESULT> GetTypeInfo_5;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::System.Guid*, global::Windows.Win32.Foundation.PWSTR*, uint, uint, int*, global::Windows.Win32.Foundation.HRESULT> GetIDsOfNames_6;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, int, global::System.Guid*, uint, global::Windows.Win32.System.Com.DISPATCH_FLAGS, global::Windows.Win32.System.Com.DISPPARAMS*, global::Windows.Win32.System.Variant.VARIANT*, global::Windows.Win32.System.Com.EXCEPINFO*, uint*, global::Windows.Win32.Foundation.HRESULT> Invoke_7;
        /// <summary>
        /// Slots 8 to 11 are the methods that return their HRESULT directly, while slots 12 to 16
        /// are the property getters, each taking a pointer for its value.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::Windows.Win32.Foundation.BSTR, global::Windows.Win32.System.TaskScheduler.ITaskFolder**, global::Windows.Win32.Foundation.HRESULT> GetFolder_8;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, int, global::Windows.Win32.System.TaskScheduler.IRunningTaskCollection**, global::Windows.Win32.Foundation.HRESULT> GetRunningTasks_9;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, uint, global::Windows.Win32.System.TaskScheduler.ITaskDefinition**, global::Windows.Win32.Foundation.HRESULT> NewTask_10;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::Windows.Win32.System.Variant.VARIANT, global::Windows.Win32.System.Variant.VARIANT, global::Windows.Win32.System.Variant.VARIANT, global::Windows.Win32.System.Variant.VARIANT, global::Windows.Win32.Foundation.HRESULT> Connect_11;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::Windows.Win32.Foundation.VARIANT_BOOL*, global::Windows.Win32.Foundation.HRESULT> get_Connected_12;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::Windows.Win32.Foundation.BSTR*, global::Windows.Win32.Foundation.HRESULT> get_TargetServer_13;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::Windows.Win32.Foundation.BSTR*, global::Windows.Win32.Foundation.HRESULT> get_ConnectedUser_14;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, global::Windows.Win32.Foundation.BSTR*, global::Windows.Win32.Foundation.HRESULT> get_ConnectedDomain_15;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskService*, uint*, global::Windows.Win32.Foundation.HRESULT> get_HighestVersion_16;
    }
}
