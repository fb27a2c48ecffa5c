/*
 * Lets managed code both call and implement a COM interface that reads and writes a scheduled
 * task's registration details: nine properties, eight held as BSTR strings and one,
 * SecurityDescriptor, as a VARIANT. A caller holds a pointer to this struct. Its single field
 * points at a method table laid out as Vtbl, and the wrapper methods pin their managed arguments
 * and forward them as raw pointers to overloads of the same name. In the other direction, the
 * static get_ and put_ methods are entry points that native code calls through a table of the same
 * layout. Each one resolves the native pointer back to a managed Interface object, reads or writes
 * one property, and turns any failure into an HRESULT. The order of the Vtbl fields and of the
 * Interface members follows one slot layout, so neither can be reordered without the other.
 */
using System.Runtime.Versioning;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.Variant;

namespace Windows.Win32.System.TaskScheduler;

[Guid("416D8B73-CB41-4EA1-805C-9BE9A5AC4A74")]
[SupportedOSPlatformAttribute("windows6.0.6000")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct IRegistrationInfo : IVTable<Windows.Win32.System.TaskScheduler.IRegistrationInfo, Windows.Win32.System.TaskScheduler.IRegistrationInfo.Vtbl>, IVTable, IComIID
{
    /// <summary>
    /// This must stay the first and only field. A pointer to this struct is used as the native
    /// interface pointer, so its first pointer-sized slot has to hold the address of the method
    /// table laid out as Vtbl.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// Holds the interface identifier as a ready-made Guid value, so a lookup by identifier needs
    /// no string parsing. It must keep the same value as the Guid attributes on this struct and on
    /// Interface, and all three have to change together.
    /// </summary>
    internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x416D8B73, 0xCB41, 0x4EA1, 0x80, 0x5C, 0x9B, 0xE9, 0xA5, 0xAC, 0x4A, 0x74);

    /// <summary>
    /// Generic form of QueryInterface: the requested interface is named by the type argument
    /// instead of by a Guid pointer, and the untyped result is cast to T*. The caller must check
    /// the returned HRESULT before using ppvObject, because the pointer is passed back as is
    /// whether the call succeeded or not.
    /// </summary>
    internal unsafe Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
    {
        // The identifier comes from the type metadata of T, which is its Guid attribute when it
        // has one. It is held in a local so that its address can be passed to the native call.
        var id = typeof(T).GUID;
        // Receives the untyped interface pointer from the native call, so ppvObject is assigned
        // only after that call has returned.
        void* pObject;
        var __result = QueryInterface(&id, &pObject);
        // The cast does no checking. It is correct only because the native side answered a request
        // made with the identifier of T.
        ppvObject = (T*)pObject;
        // The HRESULT is returned instead of thrown, so a failed query, such as asking for an
        // interface the object lacks, is left for the caller to handle.
        return __result;
    }

    /// <summary>
    /// A priority of 1 makes overload resolution prefer this out-parameter form over any other
    /// overload that a call would fit equally well.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetTypeInfoCount(out uint pctinfo)
    {
        // Pinning the caller's variable lets native code write the count straight into it. The pin
        // ends when the block exits, so the pointer must not be kept beyond it.
        fixed (uint* pctinfoLocal = &pctinfo)
        {
            GetTypeInfoCount(pctinfoLocal);
        }
    }

    /// <summary>
    /// Span-based form of GetIDsOfNames. It asks for the dispatch id of each name in rgszNames, to
    /// be written into rgDispId at the same index, after pinning both spans and the riid value.
    /// </summary>
    internal unsafe void GetIDsOfNames(in global::System.Guid riid, global::System.ReadOnlySpan<Windows.Win32.Foundation.PWSTR> rgszNames, uint lcid, global::System.Span<int> rgDispId)
    {
        // All three pins have to hold until the native call returns, which is why both the length
        // check and the call sit inside the nested fixed statements.
        fixed (int* rgDispIdLocal = &rgDispId.GetPinnableReference())
        fixed (Windows.Win32.Foundation.PWSTR* rgszNamesLocal = &rgszNames.GetPinnableReference())
        fixed (global::System.Guid* riidLocal = &riid)
        {
            // The lengths must always match. With an empty span, the fixed statement pins a null
            // pointer, so an empty span is accepted only when the other span is empty too.
            if (rgszNames.Length != rgDispId.Length)
            {
                throw new global::System.ArgumentException();
            }

            // The element count passed to native code is rgDispId's length. For example, three
            // names with three ids pass 3, while two names with an empty id span, or three names
            // with two ids, throw before the call is made.
            GetIDsOfNames(riidLocal, rgszNamesLocal, (uint)rgDispId.Length, lcid, rgDispIdLocal);
        }
    }

    /// <summary>
    /// Full Invoke form: riid and pDispParams are taken by read-only reference, and the result, the
    /// exception details and the bad-argument index come back as out parameters. A priority of 1
    /// makes overload resolution prefer this form.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in Windows.Win32.System.Com.DISPPARAMS pDispParams, out Windows.Win32.System.Variant.VARIANT pVarResult, out Windows.Win32.System.Com.EXCEPINFO pExcepInfo, out uint puArgErr)
    {
        // Each parameter is pinned so that its address can go to native code, which writes
        // pVarResult, pExcepInfo and puArgErr directly into the caller's variables.
        fixed (uint* puArgErrLocal = &puArgErr)
        fixed (Windows.Win32.System.Com.EXCEPINFO* pExcepInfoLocal = &pExcepInfo)
        fixed (Windows.Win32.System.Variant.VARIANT* pVarResultLocal = &pVarResult)
        fixed (Windows.Win32.System.Com.DISPPARAMS* pDispParamsLocal = &pDispParams)
        fixed (global::System.Guid* riidLocal = &riid)
        {
            Invoke(dispIdMember, riidLocal, lcid, wFlags, pDispParamsLocal, pVarResultLocal, pExcepInfoLocal, puArgErrLocal);
        }
    }

    /// <summary>
    /// Short Invoke form, for calls where the result, the exception details and the bad-argument
    /// index are not wanted. Only the dispatch parameters and riid need pinning.
    /// </summary>
    internal unsafe void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in Windows.Win32.System.Com.DISPPARAMS pDispParams)
    {
        fixed (Windows.Win32.System.Com.DISPPARAMS* pDispParamsLocal = &pDispParams)
        fixed (global::System.Guid* riidLocal = &riid)
        {
            // Null is passed for the last three pointers, so the call gets nowhere to store a
            // result or error details, and nothing of that kind is written back.
            Invoke(dispIdMember, riidLocal, lcid, wFlags, pDispParamsLocal, null, null, null);
        }
    }

    /// <summary>
    /// Native entry point that reads Description from a managed implementation. Native code calls
    /// it through the method table with the interface pointer it holds, and the string comes back
    /// through pDescription. Because it is UnmanagedCallersOnly with stdcall, it can be reached
    /// only through an unmanaged function pointer and cannot be called directly from C#.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT get_Description(IRegistrationInfo* pThis, Windows.Win32.Foundation.BSTR* pDescription)
    {
        // The whole body sits in a try because an exception must not escape an
        // UnmanagedCallersOnly method. The catch turns any exception into an HRESULT.
        try
        {
            // Resolves the native this pointer to the managed object that implements Interface.
            // The result is checked first, and unwrapped is read only when that lookup succeeded.
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                // The failure code from the lookup is passed back unchanged, and pDescription is
                // left unwritten.
                return hr;
            }

            *pDescription = unwrapped.Description;
            // S_OK is returned only after the value has been stored through the pointer. Under COM
            // rules, a string handed out this way becomes the caller's to free.
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            // The exception's HResult becomes the method's result. For example, a property that
            // throws a COMException reports that exception's own error code to the native caller.
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Native entry point that sets Description. It uses the same unwrap, check and catch steps as
    /// the getter, but the new value arrives by value instead of through a pointer.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_Description(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR description)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            // The handle is passed on exactly as it was received. Under COM rules, a string given
            // as an in-parameter stays owned by the caller, so an implementation cannot rely on it
            // after this call returns.
            unwrapped.Description = description;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Same shape as get_Description, bound to the Author property. A change to the unwrap or error
    /// path of one entry point belongs in all eighteen of them.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_Author(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR* pAuthor)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pAuthor = unwrapped.Author;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Setter for Author. As with the other setters, a failed unwrap returns before the property is
    /// touched, so the object stays unchanged.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_Author(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR author)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.Author = author;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Reads Version. The text is passed through with no check on its format.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_Version(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR* pVersion)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pVersion = unwrapped.Version;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Writes Version. The BSTR goes straight to the property, so any validation is left to the
    /// implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_Version(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR version)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.Version = version;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Date is carried as a BSTR like the other strings. Nothing here parses it, so whatever text
    /// the implementation returns goes out unchanged.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_Date(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR* pDate)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pDate = unwrapped.Date;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Sets Date from the caller's string without parsing it; a badly formed value is caught only
    /// if the implementation throws, which becomes the returned HRESULT.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_Date(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR date)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.Date = date;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Reads Documentation through the same unwrap and catch path as the other getters.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_Documentation(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR* pDocumentation)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pDocumentation = unwrapped.Documentation;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Writes Documentation. Its slot comes right after the getter's in the table.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_Documentation(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR documentation)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.Documentation = documentation;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Reads XmlText. The parameter is named pText while the property is named XmlText; both refer
    /// to the same accessor slot.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_XmlText(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR* pText)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pText = unwrapped.XmlText;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Writes XmlText. The text is passed on as received, and nothing here checks that it is well
    /// formed.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_XmlText(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR text)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.XmlText = text;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Reads URI. The getter returns whatever string the implementation holds.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_URI(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR* pUri)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pUri = unwrapped.URI;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Writes URI. The string is passed on with no checking or normalising here.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_URI(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR uri)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.URI = uri;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Unlike the other properties, this one is a VARIANT. The whole VARIANT struct is written
    /// through pSddl, so the implementation chooses which variant type the caller sees.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_SecurityDescriptor(IRegistrationInfo* pThis, global::Windows.Win32.System.Variant.VARIANT* pSddl)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pSddl = unwrapped.SecurityDescriptor;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// The VARIANT arrives by value, matching the Vtbl slot that takes a VARIANT rather than a
    /// pointer to one. Its type tag is not checked here.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_SecurityDescriptor(IRegistrationInfo* pThis, global::Windows.Win32.System.Variant.VARIANT sddl)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.SecurityDescriptor = sddl;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Reads Source, the last getter in slot order.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_Source(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR* pSource)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            *pSource = unwrapped.Source;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Writes Source, the last of the eighteen property entry points.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT put_Source(IRegistrationInfo* pThis, global::Windows.Win32.Foundation.BSTR source)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<IRegistrationInfo, global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface>(pThis, out global::Windows.Win32.System.TaskScheduler.IRegistrationInfo.Interface? unwrapped);
            if (hr.Failed)
            {
                return hr;
            }

            unwrapped.Source = source;
            return Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception e)
        {
            return (global::Windows.Win32.Foundation.HRESULT)e.HResult;
        }
    }

    /// <summary>
    /// Managed view of the same interface, for runtime COM interop and for implementers. Being
    /// dual, it gets IUnknown's three slots and IDispatch's four ahead of its members, so the first
    /// member starts at slot 8. Each property then takes two consecutive slots, get before set, in
    /// declaration order.
    /// </summary>
    [ComImport]
    [Guid("416D8B73-CB41-4EA1-805C-9BE9A5AC4A74")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal interface Interface
    {
        /// <summary>
        /// Slots 8 and 9.
        /// </summary>
        BSTR Description { get; set; }

        /// <summary>
        /// Slots 10 and 11.
        /// </summary>
        BSTR Author { get; set; }

        /// <summary>
        /// Slots 12 and 13.
        /// </summary>
        BSTR Version { get; set; }

        /// <summary>
        /// Slots 14 and 15.
        /// </summary>
        BSTR Date { get; set; }

        /// <summary>
        /// Slots 16 and 17.
        /// </summary>
        BSTR Documentation { get; set; }

        /// <summary>
        /// Slots 18 and 19.
        /// </summary>
        BSTR XmlText { get; set; }

        /// <summary>
        /// Slots 20 and 21.
        /// </summary>
        BSTR URI { get; set; }

        /// <summary>
        /// Slots 22 and 23. The getter writes through a VARIANT pointer, and the setter takes the
        /// VARIANT by value.
        /// </summary>
        VARIANT SecurityDescriptor { get; set; }

        /// <summary>
        /// Slots 24 and 25, the last ones, so a new member would have to be added after this one.
        /// </summary>
        BSTR Source { get; set; }
    }

    /// <summary>
    /// Native method table layout: one unmanaged stdcall function pointer per slot, in slot order,
    /// and each takes the interface pointer first. The number that ends each field name is its
    /// 1-based slot. For example, get_Source_24 is the 24th field, at byte offset 23 × 8 = 184 in a
    /// 64-bit process or 23 × 4 = 92 in a 32-bit one.
    /// </summary>
    internal unsafe struct Vtbl
    {
        /// <summary>
        /// IUnknown's three methods fill slots 1 to 3 and must come first.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, global::System.Guid*, void**, Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, uint> Release_3;
        /// <summary>
        /// IDispatch's four methods fill slots 4 to 7.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, uint*, Windows.Win32.Foundation.HRESULT> GetTypeInfoCount_4;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, uint, uint, Windows.Win32.System.Com.ITypeInfo**, Windows.Win32.Foundation.HRESULT> GetTypeInfo_5;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, global::System.Guid*, Windows.Win32.Foundation.PWSTR*, uint, uint, int*, Windows.Win32.Foundation.HRESULT> GetIDsOfNames_6;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, int, global::System.Guid*, uint, Windows.Win32.System.Com.DISPATCH_FLAGS, Windows.Win32.System.Com.DISPPARAMS*, Windows.Win32.System.Variant.VARIANT*, Windows.Win32.System.Com.EXCEPINFO*, uint*, Windows.Win32.Foundation.HRESULT> Invoke_7;
        /// <summary>
        /// First slot of this interface's own members. The getters take a BSTR pointer for the
        /// result, and the setters take the BSTR by value.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Description_8;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_Description_9;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Author_10;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_Author_11;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Version_12;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_Version_13;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Date_14;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_Date_15;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Documentation_16;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_Documentation_17;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_XmlText_18;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_XmlText_19;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_URI_20;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_URI_21;
        /// <summary>
        /// The two SecurityDescriptor slots use VARIANT in place of BSTR, in the same
        /// pointer-in-get and value-in-set pattern.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.System.Variant.VARIANT*, Windows.Win32.Foundation.HRESULT> get_SecurityDescriptor_22;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.System.Variant.VARIANT, Windows.Win32.Foundation.HRESULT> put_SecurityDescriptor_23;
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Source_24;
        /// <summary>
        /// Slot 25 is the last, which makes 25 function pointers in all.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<IRegistrationInfo*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.HRESULT> put_Source_25;
    }
}
