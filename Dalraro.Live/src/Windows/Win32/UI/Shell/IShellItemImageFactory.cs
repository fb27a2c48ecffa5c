using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.Shell;

namespace Windows.Win32.UI.Shell
{
    [SupportedOSPlatform("windows6.0.6000")]
    [SuppressMessage("CsWin32", "SYSLIB1096:ConvertClosedSignatureInterfacetoGeneratedComInterface", Justification = "They're not regular interfaces")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    [Guid("BCC18B79-BA16-442F-80C4-8A59C30C463B")]
    internal unsafe partial struct IShellItemImageFactory : IVTable<IShellItemImageFactory, IShellItemImageFactory.Vtbl>, IVTable, IComIID
    {
        internal static readonly Guid IID_Guid = new Guid(0xBCC18B79, 0xBA16, 0x442F, 0x80, 0xC4, 0x8A, 0x59, 0xC3, 0x0C, 0x46, 0x3B);

        private void** lpVtbl;

        internal struct Vtbl
        {
            internal unsafe delegate* unmanaged[Stdcall]<IShellItemImageFactory*, Guid*, void**, HRESULT> QueryInterface_1;
            internal unsafe delegate* unmanaged[Stdcall]<IShellItemImageFactory*, uint> AddRef_2;
            internal unsafe delegate* unmanaged[Stdcall]<IShellItemImageFactory*, uint> Release_3;
            internal unsafe delegate* unmanaged[Stdcall]<IShellItemImageFactory*, SIZE, SIIGBF, HBITMAP*, HRESULT> GetImage_4;
        }

        [ComImport]
        [SupportedOSPlatform("windows6.0.6000")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("BCC18B79-BA16-442F-80C4-8A59C30C463B")]
        internal interface Interface
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT GetImage(SIZE size, SIIGBF flags, HBITMAP* phbm);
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
        private static HRESULT GetImage(IShellItemImageFactory* pThis, SIZE size, SIIGBF flags, HBITMAP* phbm)
        {
            try
            {
                var __hr = ComHelpers.UnwrapCCW<IShellItemImageFactory, IShellItemImageFactory.Interface>(pThis, out var ____ccwTarget);
                if (__hr.Failed)
                {
                    return __hr;
                }

                return ____ccwTarget.GetImage(size, flags, phbm);
            }
            catch (Exception __exception__)
            {
                return __exception__.HResult;
            }
        }

        [OverloadResolutionPriority(1)]
        internal unsafe void GetImage(SIZE size, SIIGBF flags, out DeleteObjectHBITMAPSafeHandle phbm)
        {
            phbm = new DeleteObjectHBITMAPSafeHandle((nint)0, true);
            HBITMAP phbmLocal;
            GetImage(size, flags, &phbmLocal).ThrowOnFailure();
            Marshal.InitHandle(phbm, (nint)phbmLocal.Value);
        }
    }
}
