/*
 * Lets managed code call a native collection of task folders through its function table, and lets
 * a managed object serve that same table to native callers. The struct holds only the table
 * pointer, so a pointer to it can point straight at a native object. The out- and span-based
 * helpers pin their arguments and pass the addresses on to the pointer-based calls. The static
 * UnmanagedCallersOnly methods are the reverse path: native code calls them with the object
 * pointer, and they find the managed implementation of the nested Interface and forward to it,
 * turning any failure or exception into an HRESULT. The Vtbl field order fixes the slots both
 * paths depend on.
 */
namespace Windows.Win32.System.TaskScheduler;

[global::System.Runtime.InteropServices.Guid("79184A66-8664-423F-97F1-637356A5D812")]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct ITaskFolderCollection : IVTable<ITaskFolderCollection, ITaskFolderCollection.Vtbl>, IVTable, IComIID
{
    /// <summary>
    /// The only field, so the struct has the layout of a native COM object: its first word points
    /// at the function table, which is read as a Vtbl in slot order.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// Same identifier as the struct's Guid attribute, held as a ready-made value that can be
    /// passed by address without being rebuilt.
    /// </summary>
    internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x79184A66, 0x8664, 0x423F, 0x97, 0xF1, 0x63, 0x73, 0x56, 0xA5, 0xD8, 0x12);

    /// <summary>
    /// Managed view of the interface for the runtime's COM support; because it is dual and
    /// imported, its members must keep the same order as slots 8 to 10 in Vtbl.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("79184A66-8664-423F-97F1-637356A5D812")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    internal interface Interface
    {
        /// <summary>
        /// Without PreserveSig the runtime maps the native getter to this property, returning the
        /// out value directly and throwing on a failing HRESULT.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// PreserveSig keeps the HRESULT as the return value instead of turning it into an
        /// exception, and the folder comes back through ppFolder.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT get_Item(
            Windows.Win32.System.Variant.VARIANT index,
            ITaskFolder** ppFolder);

        /// <summary>
        /// Like Count, a failing HRESULT here becomes an exception; the value is a raw IUnknown
        /// pointer with no managed wrapper around it.
        /// </summary>
        unsafe Windows.Win32.System.Com.IUnknown* _NewEnum { get; }
    }

    /// <summary>
    /// Asks the object for the interface whose identifier is typeof(T).GUID, which for a struct T
    /// comes from its Guid attribute; for example, QueryInterface&lt;ITaskFolderCollection&gt;(out
    /// var p) requests the identifier held in IID_Guid.
    /// </summary>
    internal unsafe Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        ppvObject = null;
        var __local_iid = typeof(T).GUID;
        void* __local_ppvObject;
        // The native call writes through the address of a local void*, which is then cast to T*;
        // the HRESULT must be checked before the pointer is used.
        var __result = QueryInterface(&__local_iid, &__local_ppvObject);
        ppvObject = (T*)__local_ppvObject;
        return __result;
    }

    /// <summary>
    /// The priority attribute makes the compiler pick this out-based overload over the pointer one
    /// when a call could bind to either.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetTypeInfoCount(
        out uint pctinfo)
    {
        // SkipInit leaves pctinfo unzeroed because the native call writes it, and fixed pins it so
        // its address stays valid for the call.
        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out pctinfo);
        fixed (uint* __local_pctinfo_native = &pctinfo)
        {
            GetTypeInfoCount(
                __local_pctinfo_native);
        }
    }

    /// <summary>
    /// An empty span pins to a null pointer, so when both arrays are empty the native side sees
    /// null.
    /// </summary>
    internal unsafe void GetIDsOfNames(
        in global::System.Guid riid,
        global::System.ReadOnlySpan<Windows.Win32.Foundation.PWSTR> rgszNames,
        uint lcid,
        global::System.Span<int> rgDispId)
    {
        // All three arguments are pinned before the length check, but a mismatch still throws
        // before anything reaches native code; for example, two names need a two-element rgDispId,
        // 2 is passed as the count, and one ID is written per name.
        fixed (int* __local_rgDispId_native = &rgDispId.GetPinnableReference())
        fixed (Windows.Win32.Foundation.PWSTR* __local_rgszNames_native = &rgszNames.GetPinnableReference())
        fixed (global::System.Guid* __local_riid_native = &riid)
        {
            // The lengths must always match, because one count describes both arrays.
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
    /// Full form: pins the in arguments and the three outs, so the callee reads pDispParams and
    /// writes the result, exception details and bad-argument index directly into the caller's
    /// variables.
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
        // The outs are not pre-zeroed because the callee fills them; after a failing call they
        // hold whatever the callee left there.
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
    /// Short form: the callee gets null for pVarResult, pExcepInfo and puArgErr, so no value,
    /// exception details or argument index come back.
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
    /// Entry point for native callers reading Count on a managed object: pThis is resolved to its
    /// Interface implementation, and if that fails the HRESULT is returned unchanged and pCount is
    /// not touched.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get_Count(ITaskFolderCollection* pThis, int* pCount)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskFolderCollection, global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            *pCount = __managed__this.Count;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __exception__)
        {
            // An exception must not leave a method that is called from native code, so it is
            // caught here and its HResult is returned instead.
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// Unlike the count getter, the managed get_Item already returns an HRESULT, which is passed
    /// back as is; ppFolder is filled by the implementation, not here.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get_Item(ITaskFolderCollection* pThis, Windows.Win32.System.Variant.VARIANT index, ITaskFolder** ppFolder)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskFolderCollection, global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            return __managed__this.get_Item(index, ppFolder);
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// ppEnum is written only after both the unwrap and the getter succeed; an exception from
    /// _NewEnum leaves ppEnum unwritten and returns that exception's HResult.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe Windows.Win32.Foundation.HRESULT get__NewEnum(ITaskFolderCollection* pThis, Windows.Win32.System.Com.IUnknown** ppEnum)
    {
        try
        {
            var __result = ComHelpers.UnwrapCCW<ITaskFolderCollection, global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection.Interface>(pThis, out var __managed__this);
            if (__result.Failed)
            {
                return __result;
            }

            *ppEnum = __managed__this._NewEnum;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __exception__)
        {
            return (Windows.Win32.Foundation.HRESULT)__exception__.HResult;
        }
    }

    /// <summary>
    /// Function table laid out slot by slot: the suffix is the slot number counted from 1, slots 1
    /// to 7 hold the IUnknown and IDispatch methods, and each pointer takes the object itself as
    /// its first argument. Reordering or removing a field shifts every later slot, so calls would
    /// reach the wrong native function.
    /// </summary>
    internal struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, uint> Release_3;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, uint*, global::Windows.Win32.Foundation.HRESULT> GetTypeInfoCount_4;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, uint, uint, global::Windows.Win32.System.Com.ITypeInfo**, global::Windows.Win32.Foundation.HRESULT> GetTypeInfo_5;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, global::System.Guid*, global::Windows.Win32.Foundation.PWSTR*, uint, uint, int*, global::Windows.Win32.Foundation.HRESULT> GetIDsOfNames_6;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, int, global::System.Guid*, uint, global::Windows.Win32.System.Com.DISPATCH_FLAGS, global::Windows.Win32.System.Com.DISPPARAMS*, global::Windows.Win32.System.Variant.VARIANT*, global::Windows.Win32.System.Com.EXCEPINFO*, uint*, global::Windows.Win32.Foundation.HRESULT> Invoke_7;
        /// <summary>
        /// Slots 8 to 10 follow the order of the nested Interface members and share their
        /// signatures with the three static entry points above.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, int*, global::Windows.Win32.Foundation.HRESULT> get_Count_8;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, global::Windows.Win32.System.Variant.VARIANT, global::Windows.Win32.System.TaskScheduler.ITaskFolder**, global::Windows.Win32.Foundation.HRESULT> get_Item_9;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.System.TaskScheduler.ITaskFolderCollection*, global::Windows.Win32.System.Com.IUnknown**, global::Windows.Win32.Foundation.HRESULT> get__NewEnum_10;
    }
}
