// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.UI.Shell and its
// Common and PropertiesSystem namespaces): the co-creatable jump-list classes and the two
// interfaces a jump list is built with, called through their tables of methods.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.Com.StructuredStorage;

namespace Windows.Win32.UI.Shell
{
    /// <summary>The jump list of an app (CLSID_DestinationList).</summary>
    internal static class DestinationList
    {
        private static readonly Guid CLSID = new("77f10cf0-3db5-4966-b520-b7c54fd35ed6");

        public static unsafe HRESULT CreateInstance<T>(out T* instance) where T : unmanaged =>
            PInvoke.CoCreateInstance(CLSID, null, CLSCTX.CLSCTX_INPROC_SERVER, out instance);
    }

    /// <summary>A collection of COM objects to hand a jump list (CLSID_EnumerableObjectCollection).</summary>
    internal static class EnumerableObjectCollection
    {
        private static readonly Guid CLSID = new("2d3468c1-36a7-43b6-ac24-d3f02fd9607a");

        public static unsafe HRESULT CreateInstance<T>(out T* instance) where T : unmanaged =>
            PInvoke.CoCreateInstance(CLSID, null, CLSCTX.CLSCTX_INPROC_SERVER, out instance);
    }
}

namespace Windows.Win32.UI.Shell.Common
{
    [Guid("5632b1a4-e38a-400a-928a-d4cd63230295")]
    internal unsafe struct IObjectCollection
    {
        private void** lpVtbl;

        internal uint Release() => ((delegate* unmanaged[Stdcall]<void*, uint>)lpVtbl[2])(Unsafe.AsPointer(ref this));

        internal void AddObject(IUnknown* punk) =>
            ((delegate* unmanaged[Stdcall]<void*, IUnknown*, HRESULT>)lpVtbl[5])(Unsafe.AsPointer(ref this), punk).ThrowOnFailure();
    }
}

namespace Windows.Win32.UI.Shell.PropertiesSystem
{
    [Guid("886d8eeb-8cf2-4446-8d02-cdba1dbdcf99")]
    internal unsafe struct IPropertyStore
    {
        private void** lpVtbl;

        internal uint Release() => ((delegate* unmanaged[Stdcall]<void*, uint>)lpVtbl[2])(Unsafe.AsPointer(ref this));

        internal void SetValue(in PROPERTYKEY key, in PROPVARIANT value)
        {
            fixed (PROPERTYKEY* k = &key)
            fixed (PROPVARIANT* v = &value)
                ((delegate* unmanaged[Stdcall]<void*, PROPERTYKEY*, PROPVARIANT*, HRESULT>)lpVtbl[6])(Unsafe.AsPointer(ref this), k, v).ThrowOnFailure();
        }

        internal void Commit() => ((delegate* unmanaged[Stdcall]<void*, HRESULT>)lpVtbl[7])(Unsafe.AsPointer(ref this)).ThrowOnFailure();
    }
}
