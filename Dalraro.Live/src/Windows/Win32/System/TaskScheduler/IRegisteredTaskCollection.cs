/*
 * Presents a COM collection-of-registered-tasks object as a struct whose only field points at an
 * unmanaged function table laid out like Vtbl. The instance wrappers pin their ref, out and span
 * arguments with fixed and forward the raw pointers to the pointer-taking overloads. The static
 * stdcall entry points work the other way round. Native callers invoke them with a pointer to this
 * struct, they recover the managed object implementing Interface, and they turn its results or
 * exceptions into HRESULTs. IID_Guid and the Guid attributes all carry the same interface
 * identifier.
 */
using System.Runtime.InteropServices;


namespace Windows.Win32.System.TaskScheduler {
    [global::System.Runtime.InteropServices.Guid("86627EB4-42A7-41E4-A4D9-AC33A72F2D52")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IRegisteredTaskCollection
        : IVTable<IRegisteredTaskCollection, IRegisteredTaskCollection.Vtbl>,
            IVTable,
            IComIID
    {
        /// <summary>
        /// The struct's address is the COM object pointer, so this field must stay the first and
        /// only one. Reading it yields the table whose slots follow the Vtbl field order.
        /// </summary>
        private unsafe void** lpVtbl;
        internal unsafe Windows.Win32.Foundation.HRESULT QueryInterface<T>(
            out T* ppvObject
            )
            where T : unmanaged
        {
            // The requested interface is named by T's GUID, so T is expected to be an interface
            // struct whose Guid attribute identifies the wanted COM interface.
            var iid = typeof(T).GUID;
            void* ppv;
            var __retVal = QueryInterface(
                &iid,
                &ppv
            );
            // The pointer is cast whatever the call returned, so callers must check the HRESULT
            // before using ppvObject.
            ppvObject = (T*)ppv;
            return __retVal;
        }
        /// <summary>
        /// Priority 1 makes the compiler prefer this out-parameter form over a pointer-taking
        /// overload when both would accept the call.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(
            1
        )]
        internal unsafe void GetTypeInfoCount(
            out uint pctinfo
            )
        {
            // Pinning keeps pctinfo's storage from moving while native code writes the count
            // through the pointer.
            fixed (uint* pctinfoLocal = &pctinfo)
            GetTypeInfoCount(
                pctinfoLocal
            )
            ;
        }
        internal unsafe void GetIDsOfNames(in global::System.Guid riid, global::System.ReadOnlySpan<Windows.Win32.Foundation.PWSTR> rgszNames, uint lcid, global::System.Span<int> rgDispId)
        {
            // An empty span pins to a null reference, so native code then receives a null array
            // pointer together with a count of zero.
            fixed (int* rgDispIdLocal = &rgDispId.GetPinnableReference())
            fixed (Windows.Win32.Foundation.PWSTR* rgszNamesLocal = &rgszNames.GetPinnableReference())
            fixed (global::System.Guid* riidLocal = &riid)
            {
                // Rejects any length mismatch, an empty span beside a non-empty one included.
                if (rgszNames.Length != rgDispId.Length)
                {
                    // The exception is thrown before any native call, so a mismatch never reaches
                    // the COM object. For example, two names with a one-element ID buffer fail
                    // here.
                    throw new global::System.ArgumentException();
                }
                // After the check above both lengths agree, so the ID buffer's length is the count.
                GetIDsOfNames(
                    riidLocal,
                    rgszNamesLocal,
                    (uint)rgDispId.Length,
                    lcid,
                    rgDispIdLocal
                );
            }
        }
        /// <summary>
        /// This overload exposes every output of a dispatch call and outranks the raw pointer
        /// overload through priority 1.
        /// </summary>
        [global::System.Runtime.CompilerServices.OverloadResolutionPriority(
            1
        )]
        internal unsafe void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in Windows.Win32.System.Com.DISPPARAMS pDispParams, out Windows.Win32.System.Variant.VARIANT pVarResult, out Windows.Win32.System.Com.EXCEPINFO pExcepInfo, out uint puArgErr)
        {
            // The three out arguments are pinned as well as the inputs, because the native Invoke
            // writes the result, the exception details and the faulting argument index through
            // them.
            fixed (uint* puArgErrLocal = &puArgErr)
                        fixed (Windows.Win32.System.Com.EXCEPINFO* pExcepInfoLocal = &pExcepInfo)
            fixed (Windows.Win32.System.Variant.VARIANT* pVarResultLocal = &pVarResult)
            fixed (Windows.Win32.System.Com.DISPPARAMS* pDispParamsLocal = &pDispParams)
            fixed (global::System.Guid* riidLocal = &riid)
            Invoke(
                dispIdMember,
                riidLocal,
                lcid,
                wFlags,
                pDispParamsLocal,
                pVarResultLocal,
                pExcepInfoLocal,
                puArgErrLocal
            );
        }
        internal unsafe void Invoke(int dispIdMember, in global::System.Guid riid, uint lcid, Windows.Win32.System.Com.DISPATCH_FLAGS wFlags, in Windows.Win32.System.Com.DISPPARAMS pDispParams)
        {
            // Passing null for the result, exception info and argument-error pointers suits calls
            // whose outputs the caller ignores. The callee then has nowhere to report those
            // details.
            fixed (Windows.Win32.System.Com.DISPPARAMS* pDispParamsLocal = &pDispParams)
            fixed (global::System.Guid* riidLocal = &riid)
            Invoke(dispIdMember, riidLocal, lcid, wFlags, pDispParamsLocal, null, null, null);
        }

        /// <inheritdoc cref="Interface.Count" />
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe global::Windows.Win32.Foundation.HRESULT get_Count(global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection* pThis, int* pCount)
        {
            try
            {
                // UnwrapCCW maps the native this-pointer back to the managed implementation of
                // Interface. If it fails, its HRESULT is returned unchanged and pCount is never
                // written.
                var __hr = global::Windows.Win32.ComHelpers.UnwrapCCW<global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection, global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection.Interface>(pThis, out var __wrapper);
                if (__hr.Failed)
                {
                    return __hr;
                }

                *pCount = __wrapper.Count;
                // S_OK is returned only after the count has been stored through pCount.
                return global::Windows.Win32.Foundation.HRESULT.S_OK;
            }
            catch (global::System.Exception __ex)
            {
                // Converting the exception to its HResult keeps managed exceptions from escaping
                // into the native caller, which an UnmanagedCallersOnly method must not let
                // happen.
                return (global::Windows.Win32.Foundation.HRESULT)__ex.HResult;
            }
        }

        /// <inheritdoc cref="Interface.get_Item" />
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe global::Windows.Win32.Foundation.HRESULT get_Item(global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection* pThis, global::Windows.Win32.System.Variant.VARIANT index, global::Windows.Win32.System.TaskScheduler.IRegisteredTask** ppRegisteredTask)
        {
            try
            {
                // The same unwrap step as in get_Count guards every entry point before the
                // implementation is touched.
                var __hr = global::Windows.Win32.ComHelpers.UnwrapCCW<global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection, global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection.Interface>(pThis, out var __wrapper);
                if (__hr.Failed)
                {
                    return __hr;
                }

                // Interface.get_Item is marked PreserveSig, so the implementation's own HRESULT,
                // failures included, is passed straight back. The index VARIANT arrives by value.
                return __wrapper.get_Item(index, ppRegisteredTask);
            }
            catch (global::System.Exception __ex)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__ex.HResult;
            }
        }

        /// <inheritdoc cref="Interface._NewEnum" />
        [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
        private static unsafe global::Windows.Win32.Foundation.HRESULT get__NewEnum(global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection* pThis, global::Windows.Win32.System.Com.IUnknown** ppEnum)
        {
            try
            {
                var __hr = global::Windows.Win32.ComHelpers.UnwrapCCW<global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection, global::Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection.Interface>(pThis, out var __wrapper);
                // On failure ppEnum is left unwritten, just as pCount is in get_Count.
                if (__hr.Failed)
                {
                    return __hr;
                }

                *ppEnum = __wrapper._NewEnum;
                // The enumerator pointer from the _NewEnum property is stored as is. No
                // reference-count call is made in this method.
                return global::Windows.Win32.Foundation.HRESULT.S_OK;
            }
            catch (global::System.Exception __ex)
            {
                return (global::Windows.Win32.Foundation.HRESULT)__ex.HResult;
            }
        }

        /// <summary>
        /// The same identifier as the Guid attribute, built from its components so it can be used
        /// without reflection.
        /// </summary>
        internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x86627eb4, 0x42a7, 0x41e4, 0xa4, 0xd9, 0xac, 0x33, 0xa7, 0x2f, 0x2d, 0x52);

        /// <summary>
        /// Dual interface for managed implementations. Count and _NewEnum lack PreserveSig, so
        /// their failures surface as exceptions, which the entry points above convert. get_Item
        /// instead returns its HRESULT directly.
        /// </summary>
        [global::System.Runtime.InteropServices.ComImport]
        [global::System.Runtime.InteropServices.Guid("86627EB4-42A7-41E4-A4D9-AC33A72F2D52")]
        [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
        [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.0.6000")]
        internal interface Interface
        {
            /// <inheritdoc cref="Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection.get_Count" />
            int Count { get; }

            /// <inheritdoc cref="Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection.get_Item" />
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            unsafe global::Windows.Win32.Foundation.HRESULT get_Item(global::Windows.Win32.System.Variant.VARIANT index, global::Windows.Win32.System.TaskScheduler.IRegisteredTask** ppRegisteredTask);

            /// <inheritdoc cref="Windows.Win32.System.TaskScheduler.IRegisteredTaskCollection.get__NewEnum" />
            unsafe global::Windows.Win32.System.Com.IUnknown* _NewEnum { get; }
        }
        /// <summary>
        /// Slot order must match the native table: the three IUnknown methods, then the four
        /// IDispatch methods, then the three collection members. The numeric suffixes give each
        /// slot's position, so reordering fields would send calls to the wrong function.
        /// </summary>
        internal struct Vtbl
        {

            /// <summary>
            /// Slot 1 receives the interface ID pointer and an out pointer for the resulting
            /// interface.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, global::System.Guid*, void**, Windows.Win32.Foundation.HRESULT> QueryInterface_1;

            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, uint> AddRef_2;

            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, uint> Release_3;

            /// <summary>
            /// Slots 4 to 7 are the IDispatch methods, which the managed Invoke and GetIDsOfNames
            /// wrappers reach with pinned arguments.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, uint*, Windows.Win32.Foundation.HRESULT> GetTypeInfoCount_4;

            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, uint, uint, Windows.Win32.System.Com.ITypeInfo**, Windows.Win32.Foundation.HRESULT> GetTypeInfo_5;

            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, global::System.Guid*, Windows.Win32.Foundation.PWSTR*, uint, uint, int*, Windows.Win32.Foundation.HRESULT> GetIDsOfNames_6;

            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, int, global::System.Guid*, uint, Windows.Win32.System.Com.DISPATCH_FLAGS, Windows.Win32.System.Com.DISPPARAMS*, Windows.Win32.System.Variant.VARIANT*, Windows.Win32.System.Com.EXCEPINFO*, uint*, Windows.Win32.Foundation.HRESULT> Invoke_7;

            /// <summary>
            /// Slot 8 writes the count through an int pointer, matching the get_Count entry point
            /// above.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, int*, Windows.Win32.Foundation.HRESULT> get_Count_8;

            /// <summary>
            /// Slot 9 takes the index VARIANT by value, not by pointer, as the get_Item entry point
            /// does.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, Windows.Win32.System.Variant.VARIANT, IRegisteredTask**, Windows.Win32.Foundation.HRESULT> get_Item_9;

            /// <summary>
            /// Slot 10 returns the enumerator as an IUnknown pointer through its out parameter.
            /// </summary>
            internal unsafe delegate* unmanaged[Stdcall]<IRegisteredTaskCollection*, Windows.Win32.System.Com.IUnknown**, Windows.Win32.Foundation.HRESULT> get__NewEnum_10;

        }
    }
}
