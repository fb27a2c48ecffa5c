using System;
using Dalraro.Design;
using static Dalraro.Localization.Copy;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.Graphics;
using Windows.Win32.Foundation;
using WinRT.Interop;
using static Windows.Win32.PInvoke;

namespace Dalraro.App.Tray;

/// <summary>A window of its own to host a tray flyout. WinUI 3 has no tray API, so this hand-rolls
/// one: the caller places it, it stays on top, and it is dismissed when it loses focus. Its size
/// is taken from the laid-out content.</summary>
internal sealed class TrayPopup
{
    private readonly FrameworkElement _content;
    private readonly double _width;
    private readonly double _maxHeight;
    private readonly Window _window = new();
    private readonly Grid _host = new();

    public TrayPopup(FrameworkElement content, double width, double maxHeight = double.PositiveInfinity)
    {
        _content = content;
        _width = width;
        _maxHeight = maxHeight;
        _host.Children.Add(content);
        // The theme is set here as well as in Backdrop so the first layout already measures with
        // the right theme.
        _host.RequestedTheme = Appearance.IsDark ? ElementTheme.Dark : ElementTheme.Light;
        _window.Content = _host;
        var presenter = OverlappedPresenter.CreateForContextMenu();
        presenter.IsAlwaysOnTop = true;
        _window.AppWindow.SetPresenter(presenter);
        _window.AppWindow.IsShownInSwitchers = false;
        _window.Title = Core.Dalraro;
        _window.Activated += OnActivated;
        // Closing is cancelled so the window object survives; the popup is reused, and every close
        // goes through Hide.
        _window.AppWindow.Closing += (_, e) =>
        {
            e.Cancel = true;
            Hide();
        };
        // The handle is read after the presenter is set, and Corners needs it, so Corners runs
        // last.
        Hwnd = new HWND(WindowNative.GetWindowHandle(_window));
        Corners();
    }

    public HWND Hwnd { get; }
    public bool IsOpen { get; private set; }
    public DateTime LastClosed { get; private set; }

    public event EventHandler? Opened;
    public event EventHandler? Closed;

    private unsafe void Corners()
    {
        var round = Windows.Win32.Graphics.Dwm.DWM_WINDOW_CORNER_PREFERENCE.DWMWCP_ROUND;
        DwmSetWindowAttribute(Hwnd, Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE.DWMWA_WINDOW_CORNER_PREFERENCE, &round, sizeof(uint));
        // No border line (DWMWA_COLOR_NONE).
        uint none = 0xFFFFFFFE;
        DwmSetWindowAttribute(Hwnd, Windows.Win32.Graphics.Dwm.DWMWINDOWATTRIBUTE.DWMWA_BORDER_COLOR, &none, sizeof(uint));
    }

    /// <summary>The panel behind the content: acrylic, or a transparent canvas when transparency is
    /// reduced or the contrast theme is on.</summary>
    private void Backdrop()
    {
        _host.RequestedTheme = Appearance.IsDark ? ElementTheme.Dark : ElementTheme.Light;
        // At contrast or with transparency off: no blur behind the text.
        if (Appearance.ReduceTransparency || Appearance.IsContrast)
        {
            _window.SystemBackdrop = null;
            _host.Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Transparent);
            return;
        }
        // The acrylic is only created once; a later Show with transparency still allowed keeps the
        // existing backdrop.
        if (_window.SystemBackdrop is null)
        {
            _window.SystemBackdrop = new DesktopAcrylicBackdrop();
            _host.Background = null;
        }
    }

    /// <summary>`place` gets the scaled window size and says where its top-left corner should be.</summary>
    public void Show(double scale, Func<SizeInt32, PointInt32> place)
    {
        Backdrop();
        // Width is fixed and height unbounded, so DesiredSize gives the content's natural height
        // for that width.
        _content.Measure(new Size(_width, double.PositiveInfinity));
        // Height is rounded up and capped: content wanting 412.3 with a cap of 400 gives 400,
        // wanting 212.3 gives 213.
        var height = Math.Min(_maxHeight, Math.Ceiling(_content.DesiredSize.Height));
        // Sizes are in view units until here; at scale 1.5 a 360 by 213 popup becomes 540 by 320
        // pixels.
        var size = new SizeInt32((int)Math.Round(_width * scale), (int)Math.Round(height * scale));
        var position = place(size);
        _window.AppWindow.MoveAndResize(new RectInt32(position.X, position.Y, size.Width, size.Height));
        _window.AppWindow.Show(true);
        _window.Activate();
        // Activation alone does not put a tray window in front of a full-screen app.
        SetForegroundWindow(Hwnd);
        // IsOpen is set only after activation, so a Deactivated event raised while showing is
        // ignored by OnActivated.
        IsOpen = true;
        Opened?.Invoke(this, EventArgs.Empty);
    }

    public void Hide()
    {
        // Hide runs from both the Closing handler and deactivation, so a second call returns
        // without raising Closed again.
        if (!IsOpen)
        {
            return;
        }
        IsOpen = false;
        // LastClosed is in UTC, so anything comparing against it must use UTC too.
        LastClosed = DateTime.UtcNow;
        _window.AppWindow.Hide();
        Closed?.Invoke(this, EventArgs.Empty);
    }

    private void OnActivated(object sender, WindowActivatedEventArgs args)
    {
        if (args.WindowActivationState == WindowActivationState.Deactivated && IsOpen)
        {
            Hide();
        }
    }
}
