// Stand-in for the CsWin32 source generator's declarations of the user32 window and message calls
// that the watcher (BrilaTec) makes. Dalraro.Live's checked-in PInvoke.cs declares some of them too, but it repeats
// TorviRen's service declarations, which the watcher also links, so the two can't stand in one assembly.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

internal static partial class PInvoke
{
    internal const uint WM_QUERYENDSESSION = 0x0011;
    internal const uint WM_ENDSESSION = 0x0016;

    [DllImport("USER32.dll", EntryPoint = "DefWindowProcW", ExactSpelling = true)]
    internal static extern LRESULT DefWindowProc(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern BOOL DestroyWindow(HWND hWnd);

    [DllImport("USER32.dll", EntryPoint = "RegisterClassExW", ExactSpelling = true, SetLastError = true)]
    internal static extern unsafe ushort RegisterClassEx(WNDCLASSEXW* param0);

    [DllImport("USER32.dll", EntryPoint = "CreateWindowExW", ExactSpelling = true, SetLastError = true)]
    internal static extern unsafe HWND CreateWindowEx(uint dwExStyle, PCWSTR lpClassName, PCWSTR lpWindowName, uint dwStyle,
        int X, int Y, int nWidth, int nHeight, HWND hWndParent, nint hMenu, HINSTANCE hInstance, void* lpParam);

    [DllImport("KERNEL32.dll", EntryPoint = "GetModuleHandleW", ExactSpelling = true, SetLastError = true)]
    internal static extern HINSTANCE GetModuleHandle(PCWSTR lpModuleName);

    [DllImport("USER32.dll", EntryPoint = "PeekMessageW", ExactSpelling = true)]
    internal static extern BOOL PeekMessage(out MSG lpMsg, HWND hWnd, uint wMsgFilterMin, uint wMsgFilterMax, PEEK_MESSAGE_REMOVE_TYPE wRemoveMsg);

    [DllImport("USER32.dll", ExactSpelling = true)]
    internal static extern BOOL TranslateMessage(in MSG lpMsg);

    [DllImport("USER32.dll", EntryPoint = "DispatchMessageW", ExactSpelling = true)]
    internal static extern LRESULT DispatchMessage(in MSG lpMsg);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern unsafe WAIT_EVENT MsgWaitForMultipleObjectsEx(uint nCount, HANDLE* pHandles, uint dwMilliseconds,
        QUEUE_STATUS_FLAGS dwWakeMask, MSG_WAIT_FOR_MULTIPLE_OBJECTS_EX_FLAGS dwFlags);
}
