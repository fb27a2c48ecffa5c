// Stand-in for the CsWin32 source generator's declarations that blocking (Dalraro.Blocking) uses beyond Dalraro.Live's
// checked-in PInvoke.cs: the window-event codes and the COM apartment calls.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32;

internal static partial class PInvoke
{
    internal const uint EVENT_SYSTEM_MINIMIZESTART = 0x0016;
    internal const uint EVENT_SYSTEM_MINIMIZEEND = 0x0017;
    internal const uint EVENT_OBJECT_DESTROY = 0x8001;
    internal const uint EVENT_OBJECT_SHOW = 0x8002;
    internal const uint EVENT_OBJECT_HIDE = 0x8003;
    internal const uint EVENT_OBJECT_LOCATIONCHANGE = 0x800B;
    internal const uint EVENT_OBJECT_NAMECHANGE = 0x800C;
    internal const uint EVENT_OBJECT_UNCLOAKED = 0x8018;

    [DllImport("OLE32.dll", ExactSpelling = true)]
    private static extern unsafe HRESULT CoInitializeEx(void* pvReserved, COINIT dwCoInit);

    internal static unsafe HRESULT CoInitializeEx(COINIT dwCoInit) => CoInitializeEx(null, dwCoInit);

    [DllImport("OLE32.dll", ExactSpelling = true)]
    internal static extern void CoUninitialize();
}
