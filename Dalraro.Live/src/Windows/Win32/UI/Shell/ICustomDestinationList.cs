using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;

namespace Windows.Win32.UI.Shell
{
    [SupportedOSPlatform("windows6.1")]
    [SuppressMessage("CsWin32", "SYSLIB1096:ConvertClosedSignatureInterfacetoGeneratedComInterface", Justification = "They're not regular interfaces")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    [Guid("6332DEBF-87B5-4670-90C0-5E57B408A49E")]
    internal unsafe partial struct ICustomDestinationList : IVTable<ICustomDestinationList, ICustomDestinationList.Vtbl>, IVTable, IComIID
    {
        internal static readonly Guid IID_Guid = new Guid(0x6332DEBF, 0x87B5, 0x4670, 0x90, 0xC0, 0x5E, 0x57, 0xB4, 0x08, 0xA4, 0x9E);

        private void** lpVtbl;

        internal struct Vtbl
        {
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, Guid*, void**, HRESULT> QueryInterface_1;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, uint> AddRef_2;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, uint> Release_3;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, PCWSTR, HRESULT> SetAppID_4;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, uint*, Guid*, void**, HRESULT> BeginList_5;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, PCWSTR, IObjectArray*, HRESULT> AppendCategory_6;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, KNOWNDESTCATEGORY, HRESULT> AppendKnownCategory_7;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, IObjectArray*, HRESULT> AddUserTasks_8;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, HRESULT> CommitList_9;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, Guid*, void**, HRESULT> GetRemovedDestinations_10;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, PCWSTR, HRESULT> DeleteList_11;
            internal unsafe delegate* unmanaged[Stdcall]<ICustomDestinationList*, HRESULT> AbortList_12;
        }

        [ComImport]
        [SupportedOSPlatform("windows6.1")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("6332DEBF-87B5-4670-90C0-5E57B408A49E")]
        internal interface Interface
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT SetAppID(PCWSTR pszAppID);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT BeginList(uint* pcMinSlots, Guid* riid, void** ppv);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT AppendCategory(PCWSTR pszCategory, IObjectArray* poa);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT AppendKnownCategory(KNOWNDESTCATEGORY category);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT AddUserTasks(IObjectArray* poa);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT CommitList();
            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT GetRemovedDestinations(Guid* riid, void** ppv);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT DeleteList(PCWSTR pszAppID);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT AbortList();
        }

        internal unsafe HRESULT QueryInterface<T>(out T* ppvObject)
            where T : unmanaged
        {
            HRESULT __result;
            global::System.Guid __iid = typeof(T).GUID;
            void* __ppvObject;
            __result = QueryInterface(&__iid, &__ppvObject);
            ppvObject = (T*)__ppvObject;
            return __result;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT SetAppID(ICustomDestinationList* pThis, PCWSTR pszAppID)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.SetAppID(pszAppID);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        [OverloadResolutionPriority(1)]
        internal unsafe void SetAppID(string pszAppID)
        {
            fixed (char* pszAppIDLocal = pszAppID)
            {
                SetAppID((PCWSTR)pszAppIDLocal);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT BeginList(ICustomDestinationList* pThis, uint* pcMinSlots, Guid* riid, void** ppv)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.BeginList(pcMinSlots, riid, ppv);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        internal unsafe void BeginList<T>(out uint pcMinSlots, out T* ppv)
            where T : unmanaged
        {
            fixed (uint* pcMinSlotsLocal = &pcMinSlots)
            {
                global::System.Guid tmpRiid = typeof(T).GUID;
                void* ppvLocal;
                BeginList(pcMinSlotsLocal, &tmpRiid, &ppvLocal);
                ppv = (T*)ppvLocal;
            }
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT AppendCategory(ICustomDestinationList* pThis, PCWSTR pszCategory, IObjectArray* poa)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.AppendCategory(pszCategory, poa);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        [OverloadResolutionPriority(1)]
        internal unsafe void AppendCategory(string pszCategory, IObjectArray* poa)
        {
            fixed (char* pszCategoryLocal = pszCategory)
            {
                AppendCategory((PCWSTR)pszCategoryLocal, poa);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT AppendKnownCategory(ICustomDestinationList* pThis, KNOWNDESTCATEGORY category)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.AppendKnownCategory(category);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT AddUserTasks(ICustomDestinationList* pThis, IObjectArray* poa)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.AddUserTasks(poa);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT CommitList(ICustomDestinationList* pThis)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.CommitList();
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT GetRemovedDestinations(ICustomDestinationList* pThis, Guid* riid, void** ppv)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.GetRemovedDestinations(riid, ppv);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        internal unsafe void GetRemovedDestinations<T>(out T* ppv)
            where T : unmanaged
        {
            global::System.Guid tmpRiid = typeof(T).GUID;
            void* ppvLocal;
            GetRemovedDestinations(&tmpRiid, &ppvLocal);
            ppv = (T*)ppvLocal;
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT DeleteList(ICustomDestinationList* pThis, PCWSTR pszAppID)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.DeleteList(pszAppID);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        [OverloadResolutionPriority(1)]
        internal unsafe void DeleteList(string pszAppID)
        {
            fixed (char* pszAppIDLocal = pszAppID)
            {
                DeleteList((PCWSTR)pszAppIDLocal);
            }
        }

        [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
        private static HRESULT AbortList(ICustomDestinationList* pThis)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<ICustomDestinationList, ICustomDestinationList.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.AbortList();
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }
    }
}
