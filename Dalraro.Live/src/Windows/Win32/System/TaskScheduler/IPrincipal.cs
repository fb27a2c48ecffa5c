using global::Windows.Win32.Foundation;

namespace Windows.Win32.System.TaskScheduler;

/// <summary>
///   <para>Describes the security context for the task.</para>
/// </summary>
/// <remarks>
///   <para>This security context in effect identifies a set of privileges that can be associated with a running task. When a task runs, it has all of the privileges as defined in the security context. For more information on privileges, see <a href="https://learn.microsoft.com/windows/desktop/SecBP/how-windows-privileges-and-rights-work">Privilege Constants</a>.</para>
/// </remarks>
[global::System.Runtime.InteropServices.GuidAttribute("D98D51E5-C9B4-496A-A9C1-18980261CF0F")]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe partial struct IPrincipal : IVTable<IPrincipal, IPrincipal.Vtbl>, IVTable, IComIID
{
    /// <summary>
    /// IID as a Guid value, matching the GuidAttribute on this struct and on Interface;
    /// QueryInterface callers compare against it byte for byte.
    /// </summary>
    internal static readonly global::System.Guid IID_Guid = new(0xD98D51E5, 0xC9B4, 0x496A, 0xA9, 0xC1, 0x18, 0x98, 0x02, 0x61, 0xCF, 0x0F);

    /// <summary>
    /// Must stay the first and only field: native callers treat a pointer to this struct as a COM
    /// object whose first word is the vtable pointer.
    /// </summary>
    private void** lpVtbl;

    /// <summary>
    /// The interface ID comes from typeof(T).GUID, so T must carry a GuidAttribute naming a COM
    /// interface. On failure ppvObject holds whatever the native call wrote, so check the HRESULT
    /// before using it.
    /// </summary>
    internal HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        global::System.Guid iid = typeof(T).GUID;
        void* local_ppvObject;
        HRESULT __result = QueryInterface(&iid, &local_ppvObject);
        ppvObject = (T*)local_ppvObject;
        return __result;
    }

    /// <summary>
    /// Priority 1 makes this out-parameter overload win over the raw pointer overload when both
    /// fit.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriorityAttribute(1)]
    internal void GetTypeInfoCount(out uint pctinfo)
    {
        fixed (uint* local_pctinfo = &pctinfo)
        {
            GetTypeInfoCount(local_pctinfo);
        }
    }

    internal void GetIDsOfNames(in global::System.Guid riid, global::System.ReadOnlySpan<global::Windows.Win32.Foundation.PWSTR> rgszNames, uint lcid, global::System.Span<int> rgDispId)
    {
        // Pinning an empty span gives a null pointer, which reaches the native method only when
        // both spans are empty.
        fixed (int* local_rgDispId = &rgDispId.GetPinnableReference())
        fixed (global::Windows.Win32.Foundation.PWSTR* local_rgszNames = &rgszNames.GetPinnableReference())
        fixed (global::System.Guid* local_riid = &riid)
        {
            // Lengths are always compared; the native call takes a single count for both arrays.
            if (rgszNames.Length != rgDispId.Length)
            {
                throw new global::System.ArgumentException();
            }

            // The count is rgDispId's length, which the check above makes rgszNames' too. For
            // example, 3 names and 3 IDs pass 3; 2 names and no IDs throw above.
            GetIDsOfNames(
                local_riid,
                local_rgszNames,
                (uint)rgDispId.Length,
                lcid,
                local_rgDispId);
        }
    }

    /// <summary>
    /// Priority 1 prefers this overload over the pointer form when a call could bind to either.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriorityAttribute(1)]
    internal void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, global::Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in global::Windows.Win32.System.Com.DISPPARAMS pDispParams, out global::Windows.Win32.System.Variant.VARIANT pVarResult, out global::Windows.Win32.System.Com.EXCEPINFO pExcepInfo, out uint puArgErr)
    {
        fixed (uint* local_puArgErr = &puArgErr)
        fixed (global::Windows.Win32.System.Com.EXCEPINFO* local_pExcepInfo = &pExcepInfo)
        fixed (global::Windows.Win32.System.Variant.VARIANT* local_pVarResult = &pVarResult)
        fixed (global::Windows.Win32.System.Com.DISPPARAMS* local_pDispParams = &pDispParams)
        fixed (global::System.Guid* local_riid = &riid)
        {
            Invoke(
                dispIdMember,
                local_riid,
                lcid,
                wFlags,
                local_pDispParams,
                local_pVarResult,
                local_pExcepInfo,
                local_puArgErr);
        }
    }

    /// <summary>
    /// For calls that need no result, exception info or argument error index; the native Invoke
    /// receives null for all three.
    /// </summary>
    internal void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, global::Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in global::Windows.Win32.System.Com.DISPPARAMS pDispParams)
    {
        fixed (global::Windows.Win32.System.Com.DISPPARAMS* local_pDispParams = &pDispParams)
        fixed (global::System.Guid* local_riid = &riid)
        {
            Invoke(
                dispIdMember,
                local_riid,
                lcid,
                wFlags,
                local_pDispParams,
                null,
                null,
                null
            );
        }
    }

    /// <summary>
    ///   <para>Describes the security context for the task.</para>
    /// </summary>
    /// <remarks>
    ///   <para>This security context in effect identifies a set of privileges that can be associated with a running task. When a task runs, it has all of the privileges as defined in the security context. For more information on privileges, see <a href="https://learn.microsoft.com/windows/desktop/SecBP/how-windows-privileges-and-rights-work">Privilege Constants</a>.</para>
    /// </remarks>
    [global::System.Runtime.InteropServices.ComImportAttribute]
    [global::System.Runtime.InteropServices.GuidAttribute("D98D51E5-C9B4-496A-A9C1-18980261CF0F")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    internal interface Interface
    {
        /// <summary>
        /// BSTR properties pass the native handle as is, with no conversion to string. Whoever
        /// implements or calls them works with the raw BSTR.
        /// </summary>
        global::Windows.Win32.Foundation.BSTR Id { get; set; }

        global::Windows.Win32.Foundation.BSTR DisplayName { get; set; }

        global::Windows.Win32.Foundation.BSTR UserId { get; set; }

        TASK_LOGON_TYPE LogonType { get; set; }

        global::Windows.Win32.Foundation.BSTR GroupId { get; set; }

        TASK_RUNLEVEL_TYPE RunLevel { get; set; }
    }

    /// <summary>
    /// Slot order is the native vtable layout: the three IUnknown slots, then four IDispatch slots,
    /// then a get/put pair for each property in declaration order. Reordering, inserting or
    /// removing a field shifts every later slot and calls the wrong native function.
    /// </summary>
    internal unsafe struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::System.Guid*, void**, HRESULT> QueryInterface_1;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, uint> AddRef_2;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, uint> Release_3;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, uint*, HRESULT> GetTypeInfoCount_4;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, uint, uint, global::Windows.Win32.System.Com.ITypeInfo**, HRESULT> GetTypeInfo_5;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::System.Guid*, global::Windows.Win32.Foundation.PWSTR*, uint, uint, int*, HRESULT> GetIDsOfNames_6;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, int, global::System.Guid*, uint, global::Windows.Win32.System.Com.DISPATCH_FLAGS, global::Windows.Win32.System.Com.DISPPARAMS*, global::Windows.Win32.System.Variant.VARIANT*, global::Windows.Win32.System.Com.EXCEPINFO*, uint*, HRESULT> Invoke_7;

        /// <summary>
        /// The numeric suffix is the slot index counted from zero. Property accessors begin at 8,
        /// right after the seven IUnknown and IDispatch slots.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR*, HRESULT> get_Id_8;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR, HRESULT> put_Id_9;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR*, HRESULT> get_DisplayName_10;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR, HRESULT> put_DisplayName_11;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR*, HRESULT> get_UserId_12;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR, HRESULT> put_UserId_13;

        /// <summary>
        /// LogonType sits between UserId and GroupId here, as it does in Interface. The vtable
        /// order follows the native interface, not alphabetical or grouped order.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<IPrincipal*, TASK_LOGON_TYPE*, HRESULT> get_LogonType_14;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, TASK_LOGON_TYPE, HRESULT> put_LogonType_15;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR*, HRESULT> get_GroupId_16;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, global::Windows.Win32.Foundation.BSTR, HRESULT> put_GroupId_17;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, TASK_RUNLEVEL_TYPE*, HRESULT> get_RunLevel_18;

        internal delegate* unmanaged[Stdcall]<IPrincipal*, TASK_RUNLEVEL_TYPE, HRESULT> put_RunLevel_19;

    }
}
