using System.Runtime.InteropServices;
using global::Windows.Win32;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.Graphics.Gdi;
using global::Windows.Win32.Security;
using global::Windows.Win32.UI.Shell;
using global::Windows.Win32.UI.WindowsAndMessaging;

namespace Dalraro.Blocking.Platform;

/// <summary>
/// What blocking asks of the desktop's windows, by raw handle: who owns them, where they are, and
/// the few things done to them (minimise, bring to the front, ask to close).
/// </summary>
public static class Windows
{
    private const int GwOwner = 4;
    private const int GaRootOwner = 3;
    private const int GwlExStyle = -20;
    private const int SwMinimize = 6;
    private const int SwRestore = 9;
    private const uint WmClose = 0x0010;
    private const uint DwmwaExtendedFrameBounds = 9;
    private const uint DwmwaCloaked = 14;

    /// <summary>The window in front, or 0.</summary>
    public static nint Foreground() => PInvoke.GetForegroundWindow();

    public static int ProcessId(nint hwnd) => (int)PInvoke.GetWindowThreadProcessId(new HWND(hwnd), out uint pid) is 0 ? 0 : (int)pid;

    /// <summary>
    /// The process that draws the window: for a Store app framed by ApplicationFrameHost, the app
    /// in its core window rather than the host.
    /// </summary>
    public static int ContentProcessId(nint hwnd)
    {
        var pid = ProcessId(hwnd);
        if (ClassName(hwnd) != "ApplicationFrameWindow") return pid;
        foreach (var child in Children(hwnd))
        {
            if (ClassName(child) == "Windows.UI.Core.CoreWindow" && ProcessId(child) is var inner && inner != pid)
                return inner;
        }
        return pid;
    }

    public static unsafe string ClassName(nint hwnd)
    {
        Span<char> name = stackalloc char[256];
        var length = PInvoke.GetClassName(new HWND(hwnd), name);
        return length > 0 ? new string(name[..length]) : "";
    }

    /// <summary>Every top-level window, front to back.</summary>
    public static unsafe List<nint> TopLevel()
    {
        var found = new List<nint>();
        var handle = GCHandle.Alloc(found);
        try { EnumWindows(&Collect, GCHandle.ToIntPtr(handle)); }
        finally { handle.Free(); }
        return found;
    }

    /// <summary>Every descendant window of <paramref name="hwnd"/>.</summary>
    public static unsafe List<nint> Children(nint hwnd)
    {
        var found = new List<nint>();
        var handle = GCHandle.Alloc(found);
        try { EnumChildWindows(hwnd, &Collect, GCHandle.ToIntPtr(handle)); }
        finally { handle.Free(); }
        return found;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
    private static int Collect(nint hwnd, nint list)
    {
        ((List<nint>)GCHandle.FromIntPtr(list).Target!).Add(hwnd);
        return 1;
    }

    public static bool Exists(nint hwnd) => hwnd != 0 && IsWindow(hwnd) != 0;

    public static bool IsVisible(nint hwnd) => IsWindowVisible(hwnd) != 0;

    /// <summary>A window that shows in the task bar and Alt+Tab: visible, not cloaked, not a tool window, and unowned unless it asks to be an app window.</summary>
    public static bool IsAppWindow(nint hwnd)
    {
        if (!IsVisible(hwnd) || IsCloaked(hwnd)) return false;
        var style = (WINDOW_EX_STYLE)(uint)GetWindowLongPtr(hwnd, GwlExStyle);
        if (style.HasFlag(WINDOW_EX_STYLE.WS_EX_TOOLWINDOW)) return false;
        return Owner(hwnd) == 0 || style.HasFlag(WINDOW_EX_STYLE.WS_EX_APPWINDOW);
    }

    public static bool IsTopmost(nint hwnd) =>
        ((WINDOW_EX_STYLE)(uint)GetWindowLongPtr(hwnd, GwlExStyle)).HasFlag(WINDOW_EX_STYLE.WS_EX_TOPMOST);

    public static nint Owner(nint hwnd) => GetWindow(hwnd, GwOwner);

    public static nint RootOwner(nint hwnd) => GetAncestor(hwnd, GaRootOwner);

    private static unsafe bool IsCloaked(nint hwnd)
    {
        uint cloaked = 0;
        return DwmGetWindowAttribute(hwnd, DwmwaCloaked, &cloaked, sizeof(uint)) >= 0 && cloaked != 0;
    }

    /// <summary>The window's rectangle as GetWindowRect gives it, shadow included.</summary>
    public static PixelRect WindowRect(nint hwnd) =>
        PInvoke.GetWindowRect(new HWND(hwnd), out var rect) ? From(rect) : default;

    /// <summary>The window's visible frame, without the invisible resize border.</summary>
    public static unsafe PixelRect Frame(nint hwnd)
    {
        RECT rect;
        return DwmGetWindowAttribute(hwnd, DwmwaExtendedFrameBounds, &rect, (uint)sizeof(RECT)) >= 0
            ? From(rect)
            : WindowRect(hwnd);
    }

    /// <summary>The bounds and work area of the monitor the window is mostly on.</summary>
    public static (PixelRect Bounds, PixelRect Work) Monitor(nint hwnd)
    {
        var info = new MONITORINFO { cbSize = (uint)Marshal.SizeOf<MONITORINFO>() };
        return PInvoke.GetMonitorInfo(MonitorFromWindow(hwnd, MONITOR_FROM_FLAGS.MONITOR_DEFAULTTONEAREST), ref info)
            ? (From(info.rcMonitor), From(info.rcWork))
            : (default, default);
    }

    /// <summary>The window covers its whole monitor.</summary>
    public static bool IsFullScreen(nint hwnd)
    {
        var frame = WindowRect(hwnd);
        var bounds = Monitor(hwnd).Bounds;
        return !bounds.IsEmpty && frame.Left <= bounds.Left && frame.Top <= bounds.Top
            && frame.Right >= bounds.Right && frame.Bottom >= bounds.Bottom;
    }

    /// <summary>A Direct3D app holds the screen exclusively, so no window can be put over it.</summary>
    public static bool IsExclusiveFullScreenInFront() =>
        PInvoke.SHQueryUserNotificationState(out var state).Succeeded
        && state == QUERY_USER_NOTIFICATION_STATE.QUNS_RUNNING_D3D_FULL_SCREEN;

    /// <summary>Physical pixels per device-independent unit for the window.</summary>
    public static double Scale(nint hwnd)
    {
        var dpi = PInvoke.GetDpiForWindow(new HWND(hwnd));
        return dpi == 0 ? 1 : dpi / 96d;
    }

    public static void Minimize(nint hwnd) => ShowWindow(hwnd, SwMinimize);

    /// <summary>Brings the window to the front, restoring it when minimised; whether it got there.</summary>
    public static bool TakeForeground(nint hwnd)
    {
        if (!Exists(hwnd)) return false;
        if (IsIconic(hwnd) != 0) ShowWindow(hwnd, SwRestore);
        PInvoke.SetForegroundWindow(new HWND(hwnd));
        return Foreground() == hwnd;
    }

    /// <summary>Asks the window to close, as its close button would.</summary>
    public static void RequestClose(nint hwnd) => PostMessage(hwnd, WmClose, 0, 0);

    /// <summary>Keeps <paramref name="window"/> above <paramref name="owner"/>, as an owned window is.</summary>
    public static void SetOwner(nint window, nint owner) => SetWindowLongPtr(window, -8, owner);

    /// <summary>The full path of the process's executable, or null when it can't be read.</summary>
    public static unsafe string? ExecutablePath(int pid)
    {
        var process = OpenProcess(ProcessQueryLimitedInformation, 0, (uint)pid);
        if (process == 0) return null;
        try
        {
            var buffer = stackalloc char[1024];
            uint size = 1024;
            return QueryFullProcessImageName(process, 0, buffer, &size) != 0 ? new string(buffer, 0, (int)size) : null;
        }
        finally { PInvoke.CloseHandle(new HANDLE(process)); }
    }

    /// <summary>The package a process runs from, or null for one that isn't packaged.</summary>
    public static unsafe string? PackageFullName(int pid)
    {
        var process = OpenProcess(ProcessQueryLimitedInformation, 0, (uint)pid);
        if (process == 0) return null;
        try
        {
            var buffer = stackalloc char[256];
            uint length = 256;
            return GetPackageFullName(process, &length, buffer) == 0 && length > 1 ? new string(buffer, 0, (int)length - 1) : null;
        }
        finally { PInvoke.CloseHandle(new HANDLE(process)); }
    }

    /// <summary>
    /// Whether the process runs elevated. One whose token can't be read from here is taken as
    /// elevated, since that is what keeps it out of reach.
    /// </summary>
    public static unsafe bool IsElevatedProcess(int pid)
    {
        var process = OpenProcess(ProcessQueryLimitedInformation, 0, (uint)pid);
        if (process == 0) return true;
        try
        {
            HANDLE token;
            if (!PInvoke.OpenProcessToken(new HANDLE(process), TOKEN_ACCESS_MASK.TOKEN_QUERY, &token)) return true;
            try
            {
                uint elevated = 0, size;
                return !PInvoke.GetTokenInformation(token, TOKEN_INFORMATION_CLASS.TokenElevation, &elevated, sizeof(uint), &size) || elevated != 0;
            }
            finally { PInvoke.CloseHandle(token); }
        }
        finally { PInvoke.CloseHandle(new HANDLE(process)); }
    }

    private static PixelRect From(RECT rect) => new(rect.left, rect.top, rect.right, rect.bottom);

    private const uint ProcessQueryLimitedInformation = 0x1000;

    [DllImport("USER32.dll")] private static extern unsafe int EnumWindows(delegate* unmanaged[Stdcall]<nint, nint, int> callback, nint state);
    [DllImport("USER32.dll")] private static extern unsafe int EnumChildWindows(nint parent, delegate* unmanaged[Stdcall]<nint, nint, int> callback, nint state);
    [DllImport("USER32.dll")] private static extern int IsWindow(nint hwnd);
    [DllImport("USER32.dll")] private static extern int IsWindowVisible(nint hwnd);
    [DllImport("USER32.dll")] private static extern int IsIconic(nint hwnd);
    [DllImport("USER32.dll")] private static extern nint GetWindow(nint hwnd, int command);
    [DllImport("USER32.dll")] private static extern nint GetAncestor(nint hwnd, int flags);
    [DllImport("USER32.dll", EntryPoint = "GetWindowLongPtrW")] private static extern nint GetWindowLongPtr(nint hwnd, int index);
    [DllImport("USER32.dll", EntryPoint = "SetWindowLongPtrW")] private static extern nint SetWindowLongPtr(nint hwnd, int index, nint value);
    [DllImport("USER32.dll")] private static extern HMONITOR MonitorFromWindow(nint hwnd, MONITOR_FROM_FLAGS flags);
    [DllImport("USER32.dll")] private static extern int ShowWindow(nint hwnd, int command);
    [DllImport("USER32.dll", EntryPoint = "PostMessageW")] private static extern int PostMessage(nint hwnd, uint message, nuint wParam, nint lParam);
    [DllImport("DWMAPI.dll")] private static extern unsafe int DwmGetWindowAttribute(nint hwnd, uint attribute, void* value, uint size);
    [DllImport("KERNEL32.dll")] private static extern nint OpenProcess(uint access, int inherit, uint pid);
    [DllImport("KERNEL32.dll", EntryPoint = "QueryFullProcessImageNameW")] private static extern unsafe int QueryFullProcessImageName(nint process, uint flags, char* name, uint* size);
    [DllImport("KERNEL32.dll")] private static extern unsafe int GetPackageFullName(nint process, uint* length, char* name);
}
