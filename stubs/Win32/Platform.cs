// Stand-in for part of the CsWin32 source generator's output: the enums and structs of the security,
// registry, power, shell, input and structured-storage namespaces that Dalraro.Live's checked-in PInvoke.cs
// and its callers use.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.Security
{
    [Flags]
    internal enum TOKEN_ACCESS_MASK : uint
    {
        TOKEN_QUERY = 0x00000008,
    }

    internal enum TOKEN_INFORMATION_CLASS
    {
        TokenElevation = 20,
    }
}

namespace Windows.Win32.System.Registry
{
    [Flags]
    internal enum REG_NOTIFY_FILTER : uint
    {
        REG_NOTIFY_CHANGE_NAME = 0x00000001,
        REG_NOTIFY_CHANGE_LAST_SET = 0x00000004,
    }
}

namespace Windows.Win32.System.Power
{
    internal enum REGISTER_NOTIFICATION_FLAGS : uint
    {
        DEVICE_NOTIFY_WINDOW_HANDLE = 0,
    }
}

namespace Windows.Win32.UI.Shell
{
    [Flags]
    internal enum KNOWN_FOLDER_FLAG : uint
    {
    }

    internal enum QUERY_USER_NOTIFICATION_STATE
    {
        QUNS_RUNNING_D3D_FULL_SCREEN = 3,
        QUNS_QUIET_TIME = 6,
    }
}

namespace Windows.Win32.UI.Input.KeyboardAndMouse
{
    internal struct LASTINPUTINFO
    {
        internal uint cbSize;
        internal uint dwTime;
    }
}

namespace Windows.Win32.System.Com
{
    internal enum COINIT : uint
    {
        COINIT_MULTITHREADED = 0x0,
    }

    /// <summary>A bind context; passed on, never called here.</summary>
    internal struct IBindCtx
    {
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    /// <summary>A tagged value: its type, and sixteen bytes of data.</summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    internal struct PROPVARIANT
    {
        [FieldOffset(0)] internal ushort vt;
        [FieldOffset(8)] internal unsafe char* pwszVal;
        [FieldOffset(8)] internal int lVal;
    }
}
