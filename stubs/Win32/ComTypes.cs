// Stand-in for part of the CsWin32 source generator's output: the COM automation types, task
// scheduler enums and shell structs that Dalraro.Live's checked-in COM interfaces name, and the interfaces
// they only pass on by pointer.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Com
{
    [Flags]
    internal enum DISPATCH_FLAGS : ushort
    {
    }

    internal unsafe struct DISPPARAMS
    {
        internal Variant.VARIANT* rgvarg;
        internal int* rgdispidNamedArgs;
        internal uint cArgs;
        internal uint cNamedArgs;
    }

    internal unsafe struct EXCEPINFO
    {
        internal ushort wCode;
        internal ushort wReserved;
        internal BSTR bstrSource;
        internal BSTR bstrDescription;
        internal BSTR bstrHelpFile;
        internal uint dwHelpContext;
        internal void* pvReserved;
        internal delegate* unmanaged[Stdcall]<EXCEPINFO*, HRESULT> pfnDeferredFillIn;
        internal int scode;
    }

    internal struct SAFEARRAYBOUND
    {
        internal uint cElements;
        internal int lLbound;
    }

    internal unsafe struct TYPEDESC
    {
        internal void* lptdesc;
        internal ushort vt;
    }

    [Flags]
    internal enum STGM : uint
    {
        STGM_READ = 0x00000000,
    }

    /// <summary>Type information; handed on by pointer, never called here.</summary>
    internal struct ITypeInfo
    {
    }

    /// <summary>A stream; handed on by pointer, never called here.</summary>
    internal struct IStream
    {
    }
}

namespace Windows.Win32.System.TaskScheduler
{
    internal enum TASK_LOGON_TYPE
    {
        TASK_LOGON_INTERACTIVE_TOKEN = 3,
    }

    internal enum TASK_RUNLEVEL_TYPE
    {
    }

    internal enum TASK_INSTANCES_POLICY
    {
    }

    internal enum TASK_COMPATIBILITY
    {
    }

    internal enum TASK_STATE
    {
    }

    /// <summary>A task's definition; handed on by pointer, never called here.</summary>
    internal struct ITaskDefinition
    {
    }

    /// <summary>The running instances of tasks; handed on by pointer, never called here.</summary>
    internal struct IRunningTaskCollection
    {
    }

    /// <summary>A task's idle settings; handed on by pointer, never called here.</summary>
    internal struct IIdleSettings
    {
    }

    /// <summary>A task's network settings; handed on by pointer, never called here.</summary>
    internal struct INetworkSettings
    {
    }

    /// <summary>A registered task: its XML, read through its table of methods.</summary>
    [Guid("9c86f320-dee3-4dd1-b972-a303f26b061e")]
    internal unsafe struct IRegisteredTask
    {
        private void** lpVtbl;

        internal uint Release() => ((delegate* unmanaged[Stdcall]<IRegisteredTask*, uint>)lpVtbl[2])((IRegisteredTask*)global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref this));

        /// <summary>The task's definition as XML (get_Xml, slot 21).</summary>
        internal BSTR Xml
        {
            get
            {
                BSTR xml;
                ((delegate* unmanaged[Stdcall]<IRegisteredTask*, BSTR*, HRESULT>)lpVtbl[20])((IRegisteredTask*)global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref this), &xml).ThrowOnFailure();
                return xml;
            }
        }
    }
}

namespace Windows.Win32.Foundation
{
    internal struct SIZE
    {
        internal int cx;
        internal int cy;
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    internal enum SHOW_WINDOW_CMD
    {
    }
}

namespace Windows.Win32.Storage.FileSystem
{
    internal unsafe struct WIN32_FIND_DATAW
    {
        internal uint dwFileAttributes;
        internal global::System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
        internal global::System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
        internal global::System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
        internal uint nFileSizeHigh;
        internal uint nFileSizeLow;
        internal uint dwReserved0;
        internal uint dwReserved1;
        internal fixed char cFileName[260];
        internal fixed char cAlternateFileName[14];
    }
}

namespace Windows.Win32.UI.Shell
{
    [Flags]
    internal enum SIIGBF
    {
        SIIGBF_BIGGERSIZEOK = 0x01,
        SIIGBF_ICONONLY = 0x04,
    }

    internal enum KNOWNDESTCATEGORY
    {
    }
}

namespace Windows.Win32.UI.Shell.Common
{
    /// <summary>An item id list; handed on by pointer, never read here.</summary>
    internal struct ITEMIDLIST
    {
    }

    /// <summary>An array of COM objects; handed on by pointer.</summary>
    [Guid("92ca9dcd-5622-4bba-a805-5e9f541bd8c9")]
    internal struct IObjectArray
    {
    }
}
