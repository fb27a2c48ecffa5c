using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace BrilaTec.Platform;

internal sealed partial class ProcessWatch
{
    /// <summary>
    /// The hidden top-level window that hears the session end. A message-only window would not:
    /// WM_QUERYENDSESSION goes to top-level windows alone.
    /// </summary>
    private static unsafe HWND CreateWindow()
    {
        fixed (char* name = ClassName)
        {
            HINSTANCE instance = PInvoke.GetModuleHandle(default);
            var windowClass = new WNDCLASSEXW
            {
                cbSize = (uint)sizeof(WNDCLASSEXW),
                lpfnWndProc = &WindowProcedure,
                hInstance = instance,
                lpszClassName = name,
            };
            PInvoke.RegisterClassEx(&windowClass);
            // Never shown: no WS_VISIBLE, and no size.
            return PInvoke.CreateWindowEx(0, name, name, 0, 0, 0, 0, 0, HWND.Null, 0, instance, null);
        }
    }
}
