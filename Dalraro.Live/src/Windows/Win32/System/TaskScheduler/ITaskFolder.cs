/*
 * Describes a dual COM interface as an unmanaged struct whose only field points at a table of
 * stdcall function pointers: slots for IUnknown and IDispatch come first, then the folder and task
 * operations in a fixed order. Most managed-facing overloads take SafeHandles, spans or in and out
 * parameters, pin or add-ref them, and pass raw pointers and BSTR values on to the pointer
 * overloads. In the other direction, static entry points for native callers receive an ITaskFolder
 * pointer, resolve the managed object implementing the nested Interface, forward the call and turn
 * any thrown exception into an HRESULT. The nested Interface, the Vtbl slot order and the IID must
 * agree with one another, since native code finds each method only by its position in the table.
 */
#pragma warning disable CS1591

namespace Windows.Win32.System.TaskScheduler
{
    [global::System.Runtime.InteropServices.Guid("8CFAC062-A080-4C15-9A88-AA7C2AF80DFC")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct ITaskFolder : IVTable<ITaskFolder, ITaskFolder.Vtbl>, IVTable, IComIID
    {
        /// <summary>
        /// Interface identifier built from its numeric parts; it holds the same value as the Guid
        /// attribute on this struct and on Interface, and the three must stay equal, since
        /// Type.GUID reads the attribute while this field is a separate copy.
        /// </summary>
        internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x8CFAC062U, 0xA080, 0x4C15, 0x9A, 0x88, 0xAA, 0x7C, 0x2A, 0xF8, 0x0D, 0xFC);

        /// <summary>
        /// Sole instance field, so an ITaskFolder* has the same layout as a native COM interface
        /// pointer: the first pointer-sized value at the object's address is the address of its
        /// function table, laid out as Vtbl. A field added before it would shift that layout and
        /// break every call made through the pointer.
        /// </summary>
        private unsafe void** lpVtbl;

        /// <summary>
        /// Asks the object for another interface chosen by T. The IID comes from Type.GUID, which
        /// reads T's Guid attribute, so T must be an interop struct carrying the right Guid. The
        /// void* result is cast to T* and returned with the HRESULT, and on success the caller owns
        /// the reference it receives.
        /// </summary>
        internal unsafe Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject)
            where T : unmanaged
        {
            // A local in this frame lives on the stack, so its address can be taken without a
            // fixed block.
            global::System.Guid iid = typeof(T).GUID;
            void* pv;
            Windows.Win32.Foundation.HRESULT hr = QueryInterface(&iid, &pv);
            // The cast only reinterprets the pointer; nothing checks that pv really points at a T.
            ppvObject = (T*)pv;
            return hr;
        }

        /// <summary>
        /// OverloadResolutionPriority(1) makes the compiler choose this out-parameter form over a
        /// pointer form when both could bind, so callers can pass a plain uint variable.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void GetTypeInfoCount(out uint pctinfo)
        {
            // Pins the caller's out variable for the call, so the pointer stays valid even if the
            // variable lives inside a movable heap object.
            fixed (uint* pctinfoLocal = &pctinfo)
            {
                GetTypeInfoCount(pctinfoLocal);
            }
        }

        /// <summary>
        /// Maps member names to dispatch IDs for this object's IDispatch side, one ID per name,
        /// written into rgDispId in the same order as the names.
        /// </summary>
        internal unsafe void GetIDsOfNames(in global::System.Guid riid, global::System.ReadOnlySpan<Windows.Win32.Foundation.PWSTR> rgszNames, uint lcid, global::System.Span<int> rgDispId)
        {
            // Empty spans are allowed: GetPinnableReference yields a null reference for them, so
            // with zero names both pointers are null and the count passed on is 0.
            fixed (int* rgDispIdLocal = &rgDispId.GetPinnableReference())
            {
                fixed (Windows.Win32.Foundation.PWSTR* rgszNamesLocal = &rgszNames.GetPinnableReference())
                {
                    // riid is an in parameter that may refer to a field of a heap object, which is
                    // why it is pinned like the spans rather than addressed directly.
                    fixed (global::System.Guid* riidLocal = &riid)
                    {
                        // Both spans must have the same length. Three names with two slots throws,
                        // and so do three names with an empty result span.
                        if (rgszNames.Length != rgDispId.Length)
                        {
                            throw new global::System.ArgumentException();
                        }

                        // Both spans are equal in length at this point, so the result span's
                        // length is the count.
                        uint count = (uint)rgDispId.Length;
                        // Arguments follow the native order of the GetIDsOfNames_6 slot, where the
                        // count comes before the locale; with two names, count 2 is passed ahead
                        // of lcid.
                        GetIDsOfNames(riidLocal, rgszNamesLocal, count, lcid, rgDispIdLocal);
                    }
                }
            }
        }

        /// <summary>
        /// Full Invoke for callers that want the result, exception details and the index of a bad
        /// argument. The IID and DISPPARAMS arrive by in reference and the three outputs by out,
        /// and all five are pinned in nested fixed blocks so their addresses hold until the pointer
        /// overload returns.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in Windows.Win32.System.Com.DISPPARAMS pDispParams, out Windows.Win32.System.Variant.VARIANT pVarResult, out Windows.Win32.System.Com.EXCEPINFO pExcepInfo, out uint puArgErr)
        {
            fixed (uint* puArgErrLocal = &puArgErr)
            {
                fixed (Windows.Win32.System.Com.EXCEPINFO* pExcepInfoLocal = &pExcepInfo)
                {
                    fixed (Windows.Win32.System.Variant.VARIANT* pVarResultLocal = &pVarResult)
                    {
                        fixed (Windows.Win32.System.Com.DISPPARAMS* pDispParamsLocal = &pDispParams)
                        {
                            fixed (global::System.Guid* riidLocal = &riid)
                            {
                                Invoke(dispIdMember, riidLocal, lcid, wFlags, pDispParamsLocal, pVarResultLocal, pExcepInfoLocal, puArgErrLocal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shorter Invoke for calls whose result is not needed: it takes no output parameters and
        /// so needs no storage for them.
        /// </summary>
        internal unsafe void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in Windows.Win32.System.Com.DISPPARAMS pDispParams)
        {
            fixed (Windows.Win32.System.Com.DISPPARAMS* pDispParamsLocal = &pDispParams)
            {
                fixed (global::System.Guid* riidLocal = &riid)
                {
                    // Null is passed for the result, exception-info and argument-error pointers,
                    // so nothing is written back to the caller.
                    Invoke(dispIdMember, riidLocal, lcid, wFlags, pDispParamsLocal, null, null, null);
                }
            }
        }

        /// <summary>
        /// Native-callable implementation of the Name getter for a managed object exposed to COM.
        /// UnmanagedCallersOnly means managed code cannot call it directly; it is reached only
        /// through a stdcall function pointer whose signature matches the get_Name_8 slot. The BSTR
        /// written through pName belongs to the native caller.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT get_Name(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR* pName)
        {
            try
            {
                // Finds the managed object behind pThis; if that fails, its HRESULT goes back to
                // the native caller unchanged and the managed object is never touched.
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                *pName = managed.Name;
                // S_OK is returned only after the write through pName, so a getter that throws
                // leaves pName unwritten.
                return Windows.Win32.Foundation.HRESULT.S_OK;
            }
            catch (global::System.Exception ex)
            {
                // No exception may leave an UnmanagedCallersOnly method, since the runtime cannot
                // unwind into native frames and ends the process instead; a thrown
                // InvalidOperationException, for instance, reaches the native caller as that
                // exception's HResult.
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Same pattern as get_Name for the Path getter and the get_Path_9 slot; a failure while
        /// unwrapping or in the getter is reported as an HRESULT and pPath is then left unwritten.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT get_Path(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR* pPath)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                *pPath = managed.Path;
                return Windows.Win32.Foundation.HRESULT.S_OK;
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing GetFolder that takes the path as a SafeHandle wrapping a BSTR. The handle
        /// is add-ref'd for the whole call so it cannot be released by another thread while native
        /// code reads the string, and the raw handle value is reinterpreted as a BSTR.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void GetFolder(global::System.Runtime.InteropServices.SafeHandle path, ITaskFolder** ppFolder)
        {
            // Records whether DangerousAddRef took a reference; it starts false so the finally
            // block knows whether a matching release is owed.
            bool pathAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR pathLocal;
                if (path != null)
                {
                    // DangerousAddRef sets the flag only once the count is raised; if the handle
                    // is already closed it throws ObjectDisposedException and the flag stays
                    // false.
                    path.DangerousAddRef(ref pathAddRef);
                    pathLocal = (Windows.Win32.Foundation.BSTR)path.DangerousGetHandle();
                }
                else
                {
                    // A null path throws before any reference is taken, so the finally block has
                    // nothing to release.
                    throw new global::System.ArgumentNullException(nameof(path));
                }

                // ThrowOnFailure is applied to the returned HRESULT, and the finally block still
                // releases the handle if it throws.
                this.GetFolder(pathLocal, ppFolder).ThrowOnFailure();
            }
            finally
            {
                // Releases exactly once and only when the add-ref succeeded, keeping the handle's
                // count balanced; a null path or a throwing add-ref leaves the flag false and
                // skips this.
                if (pathAddRef)
                {
                    path.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable GetFolder for the GetFolder_10 slot: after unwrapping, the path BSTR and
        /// ppFolder pointer pass through without copying or checks, and the managed HRESULT is
        /// returned as is.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT GetFolder(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR path, ITaskFolder** ppFolder)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.GetFolder(path, ppFolder);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Native-callable GetFolders for the GetFolders_11 slot; flags and the output pointer go
        /// to the managed implementation unchanged, and its HRESULT is the result.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT GetFolders(ITaskFolder* pThis, int flags, ITaskFolderCollection** ppFolders)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.GetFolders(flags, ppFolders);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing CreateFolder: the sub-folder name is an add-ref'd SafeHandle, while the
        /// sddl VARIANT is a struct passed by value and goes on as it is, with ppFolder passed
        /// through unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void CreateFolder(global::System.Runtime.InteropServices.SafeHandle subFolderName, Windows.Win32.System.Variant.VARIANT sddl, ITaskFolder** ppFolder)
        {
            bool nameAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR nameLocal;
                if (subFolderName != null)
                {
                    subFolderName.DangerousAddRef(ref nameAddRef);
                    nameLocal = (Windows.Win32.Foundation.BSTR)subFolderName.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(subFolderName));
                }

                this.CreateFolder(nameLocal, sddl, ppFolder);
            }
            finally
            {
                if (nameAddRef)
                {
                    subFolderName.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable CreateFolder for the CreateFolder_12 slot; the VARIANT arrives by value,
        /// matching the slot signature, and is handed to the managed implementation the same way.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT CreateFolder(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR subFolderName, Windows.Win32.System.Variant.VARIANT sddl, ITaskFolder** ppFolder)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.CreateFolder(subFolderName, sddl, ppFolder);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing DeleteFolder; it has no pointer parameters and so no unsafe modifier, yet
        /// the name still goes through the add-ref and release pair around the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal void DeleteFolder(global::System.Runtime.InteropServices.SafeHandle subFolderName, int flags)
        {
            bool nameAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR nameLocal;
                if (subFolderName != null)
                {
                    subFolderName.DangerousAddRef(ref nameAddRef);
                    nameLocal = (Windows.Win32.Foundation.BSTR)subFolderName.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(subFolderName));
                }

                this.DeleteFolder(nameLocal, flags);
            }
            finally
            {
                if (nameAddRef)
                {
                    subFolderName.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable DeleteFolder for the DeleteFolder_13 slot, forwarding name and flags and
        /// returning the managed HRESULT.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT DeleteFolder(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR subFolderName, int flags)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.DeleteFolder(subFolderName, flags);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing GetTask with the same null check, add-ref and release sequence as
        /// GetFolder; ppTask is supplied by the caller and passed through unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void GetTask(global::System.Runtime.InteropServices.SafeHandle path, IRegisteredTask** ppTask)
        {
            bool pathAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR pathLocal;
                if (path != null)
                {
                    path.DangerousAddRef(ref pathAddRef);
                    pathLocal = (Windows.Win32.Foundation.BSTR)path.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(path));
                }

                this.GetTask(pathLocal, ppTask);
            }
            finally
            {
                if (pathAddRef)
                {
                    path.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable GetTask for the GetTask_14 slot; a failed unwrap returns before the
        /// managed method runs, so ppTask is left as the caller set it.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT GetTask(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR path, IRegisteredTask** ppTask)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.GetTask(path, ppTask);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Native-callable GetTasks for the GetTasks_15 slot; flags is passed unchanged, and any
        /// exception from the managed call becomes an HRESULT.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT GetTasks(ITaskFolder* pThis, int flags, IRegisteredTaskCollection** ppTasks)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.GetTasks(flags, ppTasks);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing DeleteTask; name is the handle that is add-ref'd for the call, and flags
        /// goes through untouched.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal void DeleteTask(global::System.Runtime.InteropServices.SafeHandle name, int flags)
        {
            bool nameAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR nameLocal;
                if (name != null)
                {
                    name.DangerousAddRef(ref nameAddRef);
                    nameLocal = (Windows.Win32.Foundation.BSTR)name.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(name));
                }

                this.DeleteTask(nameLocal, flags);
            }
            finally
            {
                if (nameAddRef)
                {
                    name.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable DeleteTask for the DeleteTask_16 slot, returning the managed HRESULT or
        /// the unwrap failure.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT DeleteTask(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR name, int flags)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.DeleteTask(name, flags);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing RegisterTask with two SafeHandle strings, each guarded by its own add-ref
        /// flag. The three VARIANT arguments and the logon type are value types copied into the
        /// call, so only path and xmlText need holding for its duration.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void RegisterTask(global::System.Runtime.InteropServices.SafeHandle path, global::System.Runtime.InteropServices.SafeHandle xmlText, int flags, Windows.Win32.System.Variant.VARIANT userId, Windows.Win32.System.Variant.VARIANT password, TASK_LOGON_TYPE logonType, Windows.Win32.System.Variant.VARIANT sddl, IRegisteredTask** ppTask)
        {
            bool pathAddRef = false;
            // A separate flag is needed because the two add-refs can succeed or fail
            // independently; one shared flag could not tell the finally block which handles to
            // release.
            bool xmlAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR pathLocal;
                if (path != null)
                {
                    path.DangerousAddRef(ref pathAddRef);
                    pathLocal = (Windows.Win32.Foundation.BSTR)path.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(path));
                }

                Windows.Win32.Foundation.BSTR xmlLocal;
                if (xmlText != null)
                {
                    xmlText.DangerousAddRef(ref xmlAddRef);
                    xmlLocal = (Windows.Win32.Foundation.BSTR)xmlText.DangerousGetHandle();
                }
                else
                {
                    // A null xmlText throws after path was already add-ref'd: pathAddRef is true
                    // and xmlAddRef false, so the finally block releases path alone and both
                    // counts stay balanced.
                    throw new global::System.ArgumentNullException(nameof(xmlText));
                }

                this.RegisterTask(pathLocal, xmlLocal, flags, userId, password, logonType, sddl, ppTask);
            }
            finally
            {
                // Each release is guarded by its own flag; with both handles add-ref'd, path is
                // released first and then xmlText.
                if (pathAddRef)
                {
                    path.DangerousRelease();
                }

                if (xmlAddRef)
                {
                    xmlText.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable RegisterTask for the RegisterTask_17 slot; all eight arguments pass to
        /// the managed implementation in the slot's order, and its HRESULT is returned.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT RegisterTask(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR path, Windows.Win32.Foundation.BSTR xmlText, int flags, Windows.Win32.System.Variant.VARIANT userId, Windows.Win32.System.Variant.VARIANT password, TASK_LOGON_TYPE logonType, Windows.Win32.System.Variant.VARIANT sddl, IRegisteredTask** ppTask)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.RegisterTask(path, xmlText, flags, userId, password, logonType, sddl, ppTask);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing RegisterTaskDefinition; only path is a SafeHandle, while pDefinition is
        /// already a raw interface pointer, marked Optional, and goes on unchanged, so the caller
        /// must keep that object alive for the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void RegisterTaskDefinition(global::System.Runtime.InteropServices.SafeHandle path, [global::System.Runtime.InteropServices.Optional] ITaskDefinition* pDefinition, int flags, Windows.Win32.System.Variant.VARIANT userId, Windows.Win32.System.Variant.VARIANT password, TASK_LOGON_TYPE logonType, Windows.Win32.System.Variant.VARIANT sddl, IRegisteredTask** ppTask)
        {
            bool pathAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR pathLocal;
                if (path != null)
                {
                    path.DangerousAddRef(ref pathAddRef);
                    pathLocal = (Windows.Win32.Foundation.BSTR)path.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(path));
                }

                this.RegisterTaskDefinition(pathLocal, pDefinition, flags, userId, password, logonType, sddl, ppTask);
            }
            finally
            {
                if (pathAddRef)
                {
                    path.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable RegisterTaskDefinition for the RegisterTaskDefinition_18 slot;
        /// pDefinition is forwarded without a null check, leaving that case to the managed
        /// implementation.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT RegisterTaskDefinition(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR path, [global::System.Runtime.InteropServices.Optional] ITaskDefinition* pDefinition, int flags, Windows.Win32.System.Variant.VARIANT userId, Windows.Win32.System.Variant.VARIANT password, TASK_LOGON_TYPE logonType, Windows.Win32.System.Variant.VARIANT sddl, IRegisteredTask** ppTask)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.RegisterTaskDefinition(path, pDefinition, flags, userId, password, logonType, sddl, ppTask);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing GetSecurityDescriptor that returns the descriptor string inside a
        /// SysFreeStringSafeHandle, giving the BSTR a managed owner instead of a bare pointer.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal unsafe void GetSecurityDescriptor(int securityInformation, out SysFreeStringSafeHandle pSddl)
        {
            // The handle object is created before the call so pSddl is assigned on every path,
            // including when ThrowOnFailure throws; in that case it keeps handle value 0.
            pSddl = new SysFreeStringSafeHandle(0, true);
            // Stack local receiving the BSTR; its address is passed directly because stack locals
            // do not move.
            Windows.Win32.Foundation.BSTR sddlLocal;
            this.GetSecurityDescriptor(securityInformation, &sddlLocal).ThrowOnFailure();
            // Marshal.InitHandle stores the returned pointer into the existing handle object; this
            // runs only after a successful call, since a failure has already thrown.
            global::System.Runtime.InteropServices.Marshal.InitHandle(pSddl, (nint)sddlLocal.Value);
        }

        /// <summary>
        /// Native-callable GetSecurityDescriptor for the GetSecurityDescriptor_19 slot; pSddl is
        /// passed straight to the managed implementation and its HRESULT is returned.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT GetSecurityDescriptor(ITaskFolder* pThis, int securityInformation, Windows.Win32.Foundation.BSTR* pSddl)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.GetSecurityDescriptor(securityInformation, pSddl);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed-facing SetSecurityDescriptor; the SDDL BSTR is add-ref'd for the call and
        /// released afterwards, and a null handle throws ArgumentNullException with nothing to
        /// release.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        internal void SetSecurityDescriptor(global::System.Runtime.InteropServices.SafeHandle sddl, int flags)
        {
            bool sddlAddRef = false;
            try
            {
                Windows.Win32.Foundation.BSTR sddlLocal;
                if (sddl != null)
                {
                    sddl.DangerousAddRef(ref sddlAddRef);
                    sddlLocal = (Windows.Win32.Foundation.BSTR)sddl.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(sddl));
                }

                this.SetSecurityDescriptor(sddlLocal, flags);
            }
            finally
            {
                if (sddlAddRef)
                {
                    sddl.DangerousRelease();
                }
            }
        }

        /// <summary>
        /// Native-callable SetSecurityDescriptor for SetSecurityDescriptor_20, the last slot in
        /// Vtbl.
        /// </summary>
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe Windows.Win32.Foundation.HRESULT SetSecurityDescriptor(ITaskFolder* pThis, Windows.Win32.Foundation.BSTR sddl, int flags)
        {
            try
            {
                Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITaskFolder, ITaskFolder.Interface>(pThis, out ITaskFolder.Interface managed);
                if (hr.Failed)
                {
                    return hr;
                }

                return managed.SetSecurityDescriptor(sddl, flags);
            }
            catch (global::System.Exception ex)
            {
                return (Windows.Win32.Foundation.HRESULT)ex.HResult;
            }
        }

        /// <summary>
        /// Managed view of the same interface, used by the runtime to wrap a COM object and by the
        /// static entry points, which cast the unwrapped object to it. With InterfaceIsDual the
        /// IUnknown and IDispatch methods come first, so the members declared here must keep the
        /// same order as slots 8 to 20 of Vtbl.
        /// </summary>
        [global::System.Runtime.InteropServices.Guid("8CFAC062-A080-4C15-9A88-AA7C2AF80DFC")]
        [global::System.Runtime.InteropServices.ComImport]
        [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal interface Interface
        {
            /// <summary>
            /// Property getter without PreserveSig, so on a wrapped COM object a failing HRESULT
            /// surfaces as an exception rather than a value.
            /// </summary>
            Windows.Win32.Foundation.BSTR Name
            {
                get;
            }
            Windows.Win32.Foundation.BSTR Path
            {
                get;
            }
            /// <summary>
            /// PreserveSig keeps the HRESULT as the return value instead of turning failures into
            /// exceptions, which is why the entry points can return the managed result unchanged.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT GetFolder(Windows.Win32.Foundation.BSTR path, ITaskFolder** ppFolder);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT GetFolders(int flags, ITaskFolderCollection** ppFolders);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT CreateFolder(Windows.Win32.Foundation.BSTR subFolderName, Windows.Win32.System.Variant.VARIANT sddl, ITaskFolder** ppFolder);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            Windows.Win32.Foundation.HRESULT DeleteFolder(Windows.Win32.Foundation.BSTR subFolderName, int flags);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT GetTask(Windows.Win32.Foundation.BSTR path, IRegisteredTask** ppTask);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT GetTasks(int flags, IRegisteredTaskCollection** ppTasks);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            Windows.Win32.Foundation.HRESULT DeleteTask(Windows.Win32.Foundation.BSTR name, int flags);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT RegisterTask(Windows.Win32.Foundation.BSTR path, Windows.Win32.Foundation.BSTR xmlText, int flags, Windows.Win32.System.Variant.VARIANT userId, Windows.Win32.System.Variant.VARIANT password, TASK_LOGON_TYPE logonType, Windows.Win32.System.Variant.VARIANT sddl, IRegisteredTask** ppTask);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT RegisterTaskDefinition(Windows.Win32.Foundation.BSTR path, [global::System.Runtime.InteropServices.Optional] ITaskDefinition* pDefinition, int flags, Windows.Win32.System.Variant.VARIANT userId, Windows.Win32.System.Variant.VARIANT password, TASK_LOGON_TYPE logonType, Windows.Win32.System.Variant.VARIANT sddl, IRegisteredTask** ppTask);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe Windows.Win32.Foundation.HRESULT GetSecurityDescriptor(int securityInformation, Windows.Win32.Foundation.BSTR* pSddl);

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            Windows.Win32.Foundation.HRESULT SetSecurityDescriptor(Windows.Win32.Foundation.BSTR sddl, int flags);
        }

        /// <summary>
        /// Function table in native slot order; each field's numeric suffix is its position,
        /// counting from 1. Slots 1 to 3 are IUnknown, 4 to 7 IDispatch and 8 onward this
        /// interface; inserting, removing or reordering a field shifts every later slot and makes
        /// calls land on the wrong method.
        /// </summary>
        internal struct Vtbl
        {
            /// <summary>
            /// The first parameter of every slot is the interface pointer itself; QueryInterface
            /// takes the IID by pointer and returns the new interface through void**.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, global::System.Guid*, void**, Windows.Win32.Foundation.HRESULT> QueryInterface_1;

            /// <summary>
            /// AddRef and Release return the new reference count as uint rather than an HRESULT.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, uint> AddRef_2;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, uint> Release_3;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, uint*, Windows.Win32.Foundation.HRESULT> GetTypeInfoCount_4;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, uint, uint, Windows.Win32.System.Com.ITypeInfo**, Windows.Win32.Foundation.HRESULT> GetTypeInfo_5;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, global::System.Guid*, Windows.Win32.Foundation.PWSTR*, uint, uint, int*, Windows.Win32.Foundation.HRESULT> GetIDsOfNames_6;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, int, global::System.Guid*, uint, Windows.Win32.System.Com.DISPATCH_FLAGS, Windows.Win32.System.Com.DISPPARAMS*, Windows.Win32.System.Variant.VARIANT*, Windows.Win32.System.Com.EXCEPINFO*, uint*, Windows.Win32.Foundation.HRESULT> Invoke_7;

            /// <summary>
            /// First slot specific to this interface; get_Name and get_Path write a BSTR through a
            /// pointer, matching the static getters above.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Name_8;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> get_Path_9;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, ITaskFolder**, Windows.Win32.Foundation.HRESULT> GetFolder_10;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, int, ITaskFolderCollection**, Windows.Win32.Foundation.HRESULT> GetFolders_11;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, Windows.Win32.System.Variant.VARIANT, ITaskFolder**, Windows.Win32.Foundation.HRESULT> CreateFolder_12;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, int, Windows.Win32.Foundation.HRESULT> DeleteFolder_13;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, IRegisteredTask**, Windows.Win32.Foundation.HRESULT> GetTask_14;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, int, IRegisteredTaskCollection**, Windows.Win32.Foundation.HRESULT> GetTasks_15;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, int, Windows.Win32.Foundation.HRESULT> DeleteTask_16;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, Windows.Win32.Foundation.BSTR, int, Windows.Win32.System.Variant.VARIANT, Windows.Win32.System.Variant.VARIANT, TASK_LOGON_TYPE, Windows.Win32.System.Variant.VARIANT, IRegisteredTask**, Windows.Win32.Foundation.HRESULT> RegisterTask_17;

            /// <summary>
            /// RegisterTaskDefinition_18 differs from RegisterTask_17 only in its second argument,
            /// an ITaskDefinition* in place of the XML BSTR.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, ITaskDefinition*, int, Windows.Win32.System.Variant.VARIANT, Windows.Win32.System.Variant.VARIANT, TASK_LOGON_TYPE, Windows.Win32.System.Variant.VARIANT, IRegisteredTask**, Windows.Win32.Foundation.HRESULT> RegisterTaskDefinition_18;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, int, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> GetSecurityDescriptor_19;

            internal unsafe delegate* unmanaged[Stdcall]<ITaskFolder*, Windows.Win32.Foundation.BSTR, int, Windows.Win32.Foundation.HRESULT> SetSecurityDescriptor_20;
        }
    }
}
