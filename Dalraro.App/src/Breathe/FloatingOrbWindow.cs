using Dalraro.App.Breathing;
using Dalraro.Breathing;
using Dalraro.Design;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.Graphics;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.HiDpi;
using WinRT.Interop;

// The small window the breathing window shrinks to: the orb alone, always on top,
// where the user last left it.
namespace Dalraro.App.Breathe;

internal sealed class FloatingOrbWindow
{
    private readonly Microsoft.UI.Xaml.Window _window = new();

    public FloatingOrbWindow(BreatheWindow owner)
    {
        View = new FloatingOrbView(owner);
        _window.Content = View;
        _window.Title = Dalraro.Localization.Copy.BreatheWindow.WindowTitle;
        var presenter = OverlappedPresenter.CreateForToolWindow();
        presenter.IsAlwaysOnTop = true;
        presenter.IsResizable = false;
        presenter.SetBorderAndTitleBar(false, false);
        _window.AppWindow.SetPresenter(presenter);
        _window.AppWindow.IsShownInSwitchers = false;
        // Closing from the system (Alt+F4) ends the way the orb's End does.
        _window.AppWindow.Closing += (_, e) => { e.Cancel = true; owner.EndFromOrb(); };
    }

    public FloatingOrbView View { get; }
    public bool IsShown { get; private set; }
    public PointInt32 Position => _window.AppWindow.Position;

    /// <summary>Shows the orb at a place in screen pixels; from the keyboard, focus goes to it.</summary>
    public void Show(PointInt32 at, bool keyboard)
    {
        var (_, scale) = WorkAreaAt(at);
        var size = (int)Math.Round(DalraroTokens.Sizes.FloatingOrb * scale);
        _window.AppWindow.MoveAndResize(new RectInt32(at.X, at.Y, size, size));
        _window.AppWindow.Show(activateWindow: keyboard);
        IsShown = true;
        if (keyboard) View.Focus(FocusState.Keyboard);
    }

    public void Hide()
    {
        IsShown = false;
        _window.AppWindow.Hide();
    }

    public void Close()
    {
        IsShown = false;
        _window.AppWindow.Destroy();
    }

    /// <summary>The work area, in pixels, of the monitor nearest a point, and that monitor's scale.</summary>
    public static unsafe (RECT Work, double Scale) WorkAreaAt(PointInt32 at)
    {
        var monitor = PInvoke.MonitorFromRect(new RECT { left = at.X, top = at.Y, right = at.X + 1, bottom = at.Y + 1 }, MONITOR_FROM_FLAGS.MONITOR_DEFAULTTONEAREST);
        var info = new MONITORINFO { cbSize = (uint)sizeof(MONITORINFO) };
        PInvoke.GetMonitorInfo(monitor, ref info);
        var dpi = PInvoke.GetDpiForMonitor(monitor, MONITOR_DPI_TYPE.MDT_EFFECTIVE_DPI, out uint x, out _).Succeeded ? x : 96;
        return (info.rcWork, dpi / 96.0);
    }
}

/// <summary>
/// The floating orb's face: the breath's orb, the line under it, and End (or Close) beside it,
/// shown while the pointer is over the orb or focus is in it. A click on the orb expands back to
/// the window.
/// </summary>
internal sealed class FloatingOrbView : UserControl
{
    private readonly BreatheWindow? _owner;
    private readonly BreathPlayerView _player = new() { Look = BreathPlayerLook.Floating };
    private readonly TextBlock _line = new() { TextAlignment = TextAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
    private readonly PlainButton _end = new() { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top };
    private bool _over;

    public FloatingOrbView(BreatheWindow? owner)
    {
        _owner = owner;
        _line.SetValue(Text.RoleProperty, "WinCaption");
        _line.Foreground = Palette.Brush("DalraroTextSecondaryBrush");
        var column = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Children = { _player, _line } };
        var root = new Grid
        {
            Width = DalraroTokens.Sizes.FloatingOrb,
            Height = DalraroTokens.Sizes.FloatingOrb,
            Background = Palette.Brush("DalraroMicaBrush"),
            CornerRadius = new CornerRadius(DalraroTokens.Sizes.FloatingOrb / 2),
            Children = { column, _end },
        };
        Content = root;
        IsTabStop = true;
        column.Tapped += (_, _) => _owner?.Expand();
        _end.Click += (_, _) => _owner?.EndFromOrb();
        PointerEntered += (_, _) => { _over = true; ShowControls(); };
        PointerExited += (_, _) => { _over = false; ShowControls(); };
        GotFocus += (_, _) => ShowControls();
        LostFocus += (_, _) => ShowControls();
        KeyDown += (_, e) =>
        {
            if (e.Key is Windows.System.VirtualKey.Enter or Windows.System.VirtualKey.Space) { _owner?.Expand(); e.Handled = true; }
            else if (e.Key == Windows.System.VirtualKey.Escape) { _owner?.EndFromOrb(); e.Handled = true; }
        };
        ShowControls();
    }

    /// <summary>While set, the window drives the player from the live session.</summary>
    public bool Following { get; set; }

    /// <summary>Keeps End in view without a pointer over the orb (the gallery's pictures).</summary>
    public bool ForcesControls
    {
        get;
        set { field = value; ShowControls(); }
    }

    public void Render(FloatingState state)
    {
        _line.Text = state.Line;
        _end.Content = state.EndLabel;
        AutomationProperties.SetName(this, state.Label);
        AutomationProperties.SetName(_end, state.EndLabel);
        if (!Following) _player.Show(state.Moment);
    }

    public void Follow(BreathSession session) => _player.Follow(session);

    private void ShowControls() =>
        _end.Visibility = ForcesControls || _over || FocusState != FocusState.Unfocused ? Visibility.Visible : Visibility.Collapsed;
}
