// Stand-in for the CsWin32 source generator's declarations of the Win32 calls the tray app (Dalraro.App) and
// blocking (Dalraro.Blocking) make beyond Dalraro.Live's checked-in PInvoke.cs: icons, the taskbar's place, monitors, DPI,
// window capture for the gallery, hot keys, the UI language, the popups' corners, the foreground and
// the tray icon's window and notify-icon calls.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Dwm;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.Storage.Xps;
using Windows.Win32.UI.HiDpi;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32.Graphics.Gdi
{
    /// <summary>
    /// MONITOR_DEFAULTTONULL (0) is missing here, though CsWin32's enum has it.
    /// </summary>
    internal enum MONITOR_FROM_FLAGS : uint
    {
        MONITOR_DEFAULTTOPRIMARY = 1,
        MONITOR_DEFAULTTONEAREST = 2,
    }
}

namespace Windows.Win32.UI.HiDpi
{
    internal enum MONITOR_DPI_TYPE
    {
        MDT_EFFECTIVE_DPI = 0,
    }
}

namespace Windows.Win32.Storage.Xps
{
    [Flags]
    internal enum PRINT_WINDOW_FLAGS : uint
    {
        PW_RENDERFULLCONTENT = 2,
    }
}

namespace Windows.Win32.UI.Input.KeyboardAndMouse
{
    [Flags]
    internal enum HOT_KEY_MODIFIERS : uint
    {
        MOD_ALT = 0x0001,
        MOD_CONTROL = 0x0002,
        MOD_SHIFT = 0x0004,
        MOD_WIN = 0x0008,
        MOD_NOREPEAT = 0x4000,
    }
}

namespace Windows.Win32.Graphics.Dwm
{
    internal enum DWMWINDOWATTRIBUTE
    {
        DWMWA_WINDOW_CORNER_PREFERENCE = 33,
        DWMWA_BORDER_COLOR = 34,
    }

    /// <summary>
    /// Only rounding is declared; CsWin32's enum also has DWMWCP_DEFAULT, DWMWCP_DONOTROUND and
    /// DWMWCP_ROUNDSMALL.
    /// </summary>
    internal enum DWM_WINDOW_CORNER_PREFERENCE
    {
        DWMWCP_ROUND = 2,
    }
}

namespace Windows.Win32.UI.Shell
{
    internal struct APPBARDATA
    {
        internal uint cbSize;
        internal HWND hWnd;
        internal uint uCallbackMessage;
        internal uint uEdge;
        internal RECT rc;
        internal LPARAM lParam;
    }

    internal unsafe struct NOTIFYICONDATAW
    {
        internal uint cbSize;
        internal HWND hWnd;
        internal uint uID;
        internal uint uFlags;
        internal uint uCallbackMessage;
        internal HICON hIcon;
        internal fixed char szTip[128];
        internal uint dwState;
        internal uint dwStateMask;
        internal fixed char szInfo[256];
        /// <summary>
        /// In Win32 this field is a union with uTimeout, which CsWin32 exposes through a union
        /// member rather than as uVersion.
        /// </summary>
        internal uint uVersion;
        internal fixed char szInfoTitle[64];
        internal uint dwInfoFlags;
        internal global::System.Guid guidItem;
        internal HICON hBalloonIcon;
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    internal enum SYS_COLOR_INDEX
    {
        COLOR_WINDOWTEXT = 8,
    }

    internal unsafe struct COPYDATASTRUCT
    {
        internal nuint dwData;
        internal uint cbData;
        internal void* lpData;
    }

    internal struct ICONINFO
    {
        internal BOOL fIcon;
        internal uint xHotspot;
        internal uint yHotspot;
        internal HBITMAP hbmMask;
        internal HBITMAP hbmColor;
    }
}

namespace Windows.Win32
{
    internal static partial class PInvoke
    {
        [DllImport("USER32.dll", ExactSpelling = true)] internal static extern uint GetSysColor(SYS_COLOR_INDEX nIndex);
        [DllImport("GDI32.dll", ExactSpelling = true)] internal static extern unsafe HBITMAP CreateBitmap(int nWidth, int nHeight, uint nPlanes, uint nBitCount, void* lpBits);
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)] internal static extern unsafe HICON CreateIconIndirect(ICONINFO* piconinfo);
        [DllImport("SHELL32.dll", ExactSpelling = true)] internal static extern nuint SHAppBarMessage(uint dwMessage, ref APPBARDATA pData);
        [DllImport("USER32.dll", ExactSpelling = true)] internal static extern HMONITOR MonitorFromRect(in RECT lprc, MONITOR_FROM_FLAGS dwFlags);
        [DllImport("USER32.dll", EntryPoint = "GetMonitorInfoW", ExactSpelling = true)] internal static extern BOOL GetMonitorInfo(HMONITOR hMonitor, ref MONITORINFO lpmi);
        [DllImport("SHCORE.dll", ExactSpelling = true)] internal static extern HRESULT GetDpiForMonitor(HMONITOR hmonitor, MONITOR_DPI_TYPE dpiType, out uint dpiX, out uint dpiY);
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)] internal static extern BOOL GetClientRect(HWND hWnd, out RECT lpRect);
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)] internal static extern BOOL GetWindowRect(HWND hWnd, out RECT lpRect);
        [DllImport("USER32.dll", ExactSpelling = true)] internal static extern BOOL ClientToScreen(HWND hWnd, ref global::System.Drawing.Point lpPoint);
        [DllImport("GDI32.dll", ExactSpelling = true)] internal static extern HDC CreateCompatibleDC(HDC hdc);
        [DllImport("GDI32.dll", ExactSpelling = true)] internal static extern HBITMAP CreateCompatibleBitmap(HDC hdc, int cx, int cy);
        [DllImport("GDI32.dll", ExactSpelling = true)] internal static extern HGDIOBJ SelectObject(HDC hdc, HGDIOBJ h);
        [DllImport("USER32.dll", ExactSpelling = true)] internal static extern BOOL PrintWindow(HWND hwnd, HDC hdcBlt, PRINT_WINDOW_FLAGS nFlags);
        [DllImport("GDI32.dll", ExactSpelling = true)] internal static extern BOOL DeleteDC(HDC hdc);
        [DllImport("USER32.dll", ExactSpelling = true)] internal static extern uint GetDpiForSystem();
        [DllImport("USER32.dll", ExactSpelling = true)] internal static extern uint GetDpiForWindow(HWND hwnd);
        [DllImport("KERNEL32.dll", ExactSpelling = true, SetLastError = true)] internal static extern unsafe BOOL SetProcessPreferredUILanguages(uint dwFlags, PCWSTR pwszLanguagesBuffer, uint* pulNumLanguages);
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)] internal static extern BOOL RegisterHotKey(HWND hWnd, int id, HOT_KEY_MODIFIERS fsModifiers, uint vk);
        [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)] internal static extern BOOL UnregisterHotKey(HWND hWnd, int id);
        [DllImport("dwmapi.dll", ExactSpelling = true)] internal static extern unsafe HRESULT DwmSetWindowAttribute(HWND hwnd, DWMWINDOWATTRIBUTE dwAttribute, void* pvAttribute, uint cbAttribute);
        [DllImport("USER32.dll", ExactSpelling = true)] internal static extern BOOL SetForegroundWindow(HWND hWnd);
        [DllImport("SHELL32.dll", EntryPoint = "Shell_NotifyIconW", ExactSpelling = true)] internal static extern BOOL Shell_NotifyIcon(uint dwMessage, in NOTIFYICONDATAW lpData);
        [DllImport("USER32.dll", EntryPoint = "FindWindowExW", ExactSpelling = true, CharSet = CharSet.Unicode)] internal static extern HWND FindWindowEx(HWND hWndParent, HWND hWndChildAfter, string lpszClass, string? lpszWindow);
        [DllImport("USER32.dll", EntryPoint = "SendMessageW", ExactSpelling = true)] internal static extern LRESULT SendMessage(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);
        [DllImport("USER32.dll", EntryPoint = "RegisterWindowMessageW", ExactSpelling = true, CharSet = CharSet.Unicode)] internal static extern uint RegisterWindowMessage(string lpString);
    }
}
