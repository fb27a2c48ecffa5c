// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.UI.WindowsAndMessaging):
// the window-class and message types a hidden window and its message loop use.
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.WindowsAndMessaging;

internal struct POINT
{
    internal int x;
    internal int y;
}

internal struct MSG
{
    internal HWND hwnd;
    internal uint message;
    internal WPARAM wParam;
    internal LPARAM lParam;
    internal uint time;
    internal POINT pt;
}

internal enum PEEK_MESSAGE_REMOVE_TYPE : uint
{
    PM_REMOVE = 1,
}

[Flags]
internal enum QUEUE_STATUS_FLAGS : uint
{
    QS_ALLINPUT = 0x04FF,
}

[Flags]
internal enum MSG_WAIT_FOR_MULTIPLE_OBJECTS_EX_FLAGS : uint
{
    MWMO_INPUTAVAILABLE = 0x0004,
}

internal unsafe struct WNDCLASSEXW
{
    internal uint cbSize;
    internal uint style;
    internal delegate* unmanaged[Stdcall]<HWND, uint, WPARAM, LPARAM, LRESULT> lpfnWndProc;
    internal int cbClsExtra;
    internal int cbWndExtra;
    internal HINSTANCE hInstance;
    internal HICON hIcon;
    internal HCURSOR hCursor;
    internal nint hbrBackground;
    internal PCWSTR lpszMenuName;
    internal PCWSTR lpszClassName;
    internal HICON hIconSm;
}

/// <summary>
/// Empty in this stub, unlike CsWin32's generated WINDOW_STYLE, which names the WS_ styles.
/// </summary>
[Flags]
internal enum WINDOW_STYLE : uint
{
}

[Flags]
internal enum WINDOW_EX_STYLE : uint
{
    WS_EX_TOPMOST = 0x00000008,
    WS_EX_TOOLWINDOW = 0x00000080,
    WS_EX_APPWINDOW = 0x00040000,
}
