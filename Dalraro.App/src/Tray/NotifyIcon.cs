namespace Dalraro.App.Tray;

using Dalraro.Design;
using Microsoft.UI.Dispatching;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Graphics;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

/// <summary>What the tray icon draws: its shape, the share of the ring left, the fix badge, and
/// the breath it is in, if any.</summary>
internal readonly record struct OrbIconState(
    OrbIconKind Kind, double Left, bool Fix, (double Scale, double Opacity)? Breath = null);

/// <summary>One gesture on the tray icon, with the point the taskbar gives for it.</summary>
internal sealed record TrayInvoke(TrayGesture Gesture, PointInt32 Anchor);

/// <summary>The tray icon and the hidden top-level window behind it. The same window takes the
/// global hotkeys, the arguments a second instance hands over, and the session's end.</summary>
internal sealed class NotifyIcon : IDisposable
{
    private const string ClassName = "Dalraro.TrayWindow";
    private const uint CallbackMessage = 0x8000 + 1; // WM_APP + 1
    private const uint WM_COPYDATA = 0x004A, WM_HOTKEY = 0x0312, WM_CONTEXTMENU = 0x007B, WM_LBUTTONDBLCLK = 0x0203;
    private const uint WM_QUERYENDSESSION = 0x0011;
    private const uint NIN_SELECT = 0x0400, NIN_KEYSELECT = 0x0401;
    private const uint NIM_ADD = 0, NIM_MODIFY = 1, NIM_DELETE = 2, NIM_SETVERSION = 4;
    private const uint NIF_MESSAGE = 0x1, NIF_ICON = 0x2, NIF_TIP = 0x4, NIF_SHOWTIP = 0x80, NIF_GUID = 0x20;

    /// <summary>The one icon of this process, for the window procedure.</summary>
    private static NotifyIcon? s_icon;
    private static uint s_taskbarCreated;

    private readonly Guid _guid;
    private readonly DispatcherQueueTimer _breath;
    private DateTime _breathStarted;
    private HWND _window;
    private HICON _shown;
    private OrbIconState _state;
    private string _tip = "";
    private bool _added;

    public event EventHandler<TrayInvoke>? Invoked;
    public event EventHandler<string[]>? ArgumentsReceived;
    public event EventHandler<int>? HotkeyPressed;
    public event EventHandler? SessionEnding;

    public NotifyIcon(Guid guid, DispatcherQueue ui)
    {
        _guid = guid;
        _breath = ui.CreateTimer();
        _breath.Interval = TimeSpan.FromMilliseconds(50);
        _breath.Tick += (_, _) => BreathTick();
    }

    public unsafe nint Handle => (nint)_window.Value;

    /// <summary>Creates the window on the calling (UI) thread and adds the icon. It is a top-level
    /// window that is never shown, so broadcasts such as TaskbarCreated reach it.</summary>
    public unsafe void Start()
    {
        s_icon = this;
        s_taskbarCreated = PInvoke.RegisterWindowMessage("TaskbarCreated");
        var module = PInvoke.GetModuleHandle((PCWSTR)null);
        fixed (char* name = ClassName)
        {
            var wc = new WNDCLASSEXW
            {
                cbSize = (uint)sizeof(WNDCLASSEXW),
                lpfnWndProc = &WindowProc,
                hInstance = new HINSTANCE(module.Value),
                lpszClassName = name,
            };
            PInvoke.RegisterClassEx(wc);
            _window = PInvoke.CreateWindowEx(0, name, name, 0, 0, 0, 0, 0, default, default, new HINSTANCE(module.Value), null);
        }
    }

    /// <summary>Draws the state and sets the tooltip, adding the icon the first time.</summary>
    public void Show(OrbIconState state, string tooltip)
    {
        _state = state;
        _tip = tooltip;
        Draw(_breath.IsRunning ? Breathing(DateTime.UtcNow - _breathStarted) : state);
    }

    /// <summary>One eleven-second breath of the icon (see OrbIconRenderer.BreathAt).</summary>
    public void BreatheOnce()
    {
        _breathStarted = DateTime.UtcNow;
        _breath.Start();
    }

    /// <summary>Sends the arguments to the instance that owns the tray window; false when there is
    /// none yet.</summary>
    public static unsafe bool HandOver(string[] args)
    {
        var window = PInvoke.FindWindowEx(default, default, ClassName, null);
        if (window.IsNull) return false;
        var text = string.Join('\0', args);
        fixed (char* chars = text)
        {
            var data = new COPYDATASTRUCT { cbData = (uint)(text.Length * sizeof(char)), lpData = chars };
            return PInvoke.SendMessage(window, WM_COPYDATA, 0, (nint)(&data)) != 0;
        }
    }

    private void BreathTick()
    {
        var elapsed = DateTime.UtcNow - _breathStarted;
        if (elapsed >= TimeSpan.FromSeconds(11))
        {
            _breath.Stop();
            Draw(_state);
            return;
        }
        Draw(Breathing(elapsed));
    }

    private OrbIconState Breathing(TimeSpan elapsed) => _state with { Breath = OrbIconRenderer.BreathAt(elapsed) };

    private unsafe void Draw(OrbIconState state)
    {
        if (_window.IsNull) return;
        var size = (int)Math.Round(16 * PInvoke.GetDpiForSystem() / 96.0);
        var tone = Appearance.IsContrast ? TaskbarTone.Contrast : Appearance.IsDark ? TaskbarTone.Dark : TaskbarTone.Light;
        var icon = OrbIconRenderer.ToIcon(OrbIconRenderer.Render(state, size, tone), size);
        var data = Data(NIF_MESSAGE | NIF_ICON | NIF_TIP | NIF_SHOWTIP);
        data.hIcon = icon;
        var tip = _tip.Length < 128 ? _tip : _tip[..127];
        for (var i = 0; i < tip.Length; i++) data.szTip[i] = tip[i];
        if (_added) PInvoke.Shell_NotifyIcon(NIM_MODIFY, data);
        else if (_added = PInvoke.Shell_NotifyIcon(NIM_ADD, data))
        {
            data.uVersion = 4; // NOTIFYICON_VERSION_4, set once on adding
            PInvoke.Shell_NotifyIcon(NIM_SETVERSION, data);
        }
        if (!_shown.IsNull) PInvoke.DestroyIcon(_shown);
        _shown = icon;
    }

    private unsafe NOTIFYICONDATAW Data(uint flags) => new()
    {
        cbSize = (uint)sizeof(NOTIFYICONDATAW),
        hWnd = _window,
        uFlags = flags | NIF_GUID,
        uCallbackMessage = CallbackMessage,
        guidItem = _guid,
    };

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    private static unsafe LRESULT WindowProc(HWND window, uint message, WPARAM wParam, LPARAM lParam)
    {
        var icon = s_icon;
        if (icon is not null && icon.Handle == (nint)window.Value)
        {
            switch (message)
            {
                case CallbackMessage:
                    // Version 4: the event in the low word of lParam, the anchor in wParam.
                    var anchor = new PointInt32((short)(wParam.Value & 0xFFFF), (short)(wParam.Value >> 16 & 0xFFFF));
                    TrayGesture? gesture = (uint)(lParam.Value & 0xFFFF) switch
                    {
                        NIN_SELECT or NIN_KEYSELECT => TrayGesture.Select,
                        WM_LBUTTONDBLCLK => TrayGesture.Open,
                        WM_CONTEXTMENU => TrayGesture.Menu,
                        _ => null,
                    };
                    if (gesture is { } g) icon.Invoked?.Invoke(icon, new TrayInvoke(g, anchor));
                    return default;
                case WM_HOTKEY:
                    icon.HotkeyPressed?.Invoke(icon, (int)wParam.Value);
                    return default;
                case WM_COPYDATA:
                    var data = (COPYDATASTRUCT*)lParam.Value;
                    var text = new string((char*)data->lpData, 0, (int)data->cbData / sizeof(char));
                    icon.ArgumentsReceived?.Invoke(icon, text.Length == 0 ? [] : text.Split('\0'));
                    return (LRESULT)1;
                case WM_QUERYENDSESSION:
                    icon.SessionEnding?.Invoke(icon, EventArgs.Empty);
                    return (LRESULT)1;
                case var created when created == s_taskbarCreated:
                    // Explorer restarted: the icon has to be added again.
                    icon._added = false;
                    icon.Draw(icon._state);
                    return default;
            }
        }
        return PInvoke.DefWindowProc(window, message, wParam, lParam);
    }

    public void Dispose()
    {
        _breath.Stop();
        if (_added) PInvoke.Shell_NotifyIcon(NIM_DELETE, Data(0));
        if (!_shown.IsNull) PInvoke.DestroyIcon(_shown);
        if (!_window.IsNull) PInvoke.DestroyWindow(_window);
        _window = default;
        if (ReferenceEquals(s_icon, this)) s_icon = null;
    }
}
