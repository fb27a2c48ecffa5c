/*
 * Runs one breathing session in a window that can shrink into a floating orb window and expand
 * back. Open reuses the single static instance or builds and shows a new one. The constructor
 * wires BreatheFlow's Changed and Ticked events to Render and Tick, queues app-wide appearance,
 * language and model changes onto this window's dispatcher, and gives the router delegates for
 * shrink, expand and close. Shrink animates the root visual, then hides the window and shows the
 * orb at OrbPlace; Expand hides the orb and remembers where it was. Closing the window runs
 * Closed, which disposes the flow, drops every subscription and clears the static and router
 * hooks.
 */
using Dalraro.App;
using Dalraro.App.Breathing;
using Dalraro.AppCore;
using Dalraro.Blocking.Platform;
using Dalraro.Data;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using static Dalraro.Localization.Copy;
using Window = Microsoft.UI.Xaml.Window;
using Microsoft.UI;
using Microsoft.UI.Composition;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.Graphics;
using WinRT.Interop;

// The native breathing window: one window holding the breathing view, which
// can shrink to a small floating orb window and expand back.
namespace Dalraro.App.Breathe;

internal sealed class BreatheWindow : IBreatheActions, IDisposable
{
    /// <summary>
    /// The one live window. Open reuses it while set, and Closed clears it only if it still points
    /// at the instance being closed.
    /// </summary>
    static BreatheWindow? s_open;
    /// <summary>
    /// Written when the orb is hidden by Expand, or on close if the orb is showing, and read by
    /// OrbPlace. Being static, it outlasts a closed window and applies to the next one.
    /// </summary>
    static PointInt32? s_orbAt;   // the floating orb's last place (in memory)

    public static void Open(AppModel model, Router router, SessionKey? session)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(router);
        // A second Open never builds another window: the existing one is brought forward, starting
        // the given session in its flow if there is one.
        if (s_open is { } open) { open.Bring(session); return; }
        s_open = new BreatheWindow(model, router, session);
        s_open.Show();
    }

    public static bool IsOpen => s_open is not null;

    readonly AppModel _model;
    readonly Router _router;
    readonly Window _window = new();
    readonly BreatheView _view;
    readonly BreatheFlow _flow;
    readonly Grid _root = new();
    readonly OverlappedPresenter _overlapped = OverlappedPresenter.Create();
    FloatingOrbWindow? _orb;
    BreatheLayout _layout;
    /// <summary>
    /// _floating is true from the start of Shrink until Expand. _closed is set once in Closed and
    /// makes Render, Tick, Shrink and Expand do nothing afterwards.
    /// </summary>
    bool _floating, _closed;

    private BreatheWindow(AppModel model, Router router, SessionKey? session)
    {
        _model = model;
        _router = router;
        _flow = new BreatheFlow(model, _window.DispatcherQueue, session);
        _view = new BreatheView(this);
        _root.Children.Add(_view);
        _window.Content = _root;
        _window.Title = Dalraro.Localization.Copy.BreatheWindow.WindowTitle;
        _window.ExtendsContentIntoTitleBar = true;
        _window.AppWindow.TitleBar.PreferredHeightOption = TitleBarHeightOption.Standard;
        _window.SetTitleBar(_view.TitleBar);
        _window.AppWindow.SetPresenter(_overlapped);
        _window.AppWindow.Changed += (_, e) =>
        { if (e.DidPresenterChange || e.DidSizeChange) Relayout(); };
        // The flow is told on Closing, before the window is gone; the rest of the teardown waits
        // for Closed.
        _window.AppWindow.Closing += (_, _) => _flow.Closed();
        // Text selections in this window are cleared when it closes.
        TextTeardown.ClearSelectionOnClose(_window);
        _window.Closed += (_, _) => Closed();
        _flow.Changed += (_, _) => Render();
        _flow.Ticked += (_, _) => Tick();
        Appearance.Changed += OnAppearance;
        Strings.LanguageChanged += OnLanguage;
        _model.PropertyChanged += OnModel;
        // These resolve s_open when called, not this, so they act on whichever window is open at
        // that moment and do nothing when none is.
        _router.ShrinkBreatheWindow = () => s_open?.Shrink(keyboard: false);
        _router.ExpandBreatheWindow = () => s_open?.Expand();
        _router.CloseBreatheWindow = () => s_open?.Close();
        Restyle();
        Render();
    }

    void OnAppearance(object? sender, EventArgs e) =>
        _window.DispatcherQueue.TryEnqueue(Restyle);

    void OnModel(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // A settings change re-renders only while the picker step is showing; on other steps it is
        // ignored.
        if (e.PropertyName == "Settings" && _flow.Step == BreatheStep.Picker)
            _window.DispatcherQueue.TryEnqueue(Render);
    }

    void OnLanguage(object? sender, EventArgs e) =>
        _window.DispatcherQueue.TryEnqueue(() =>
        { _window.Title = Dalraro.Localization.Copy.BreatheWindow.WindowTitle; Render(); });

    nint Handle => WindowNative.GetWindowHandle(_window);
    /// <summary>
    /// Uses the XAML root's rasterization scale once content is attached, and before that asks the
    /// platform for the scale of this window's handle.
    /// </summary>
    double Scale => _root.XamlRoot?.RasterizationScale ?? Dalraro.Blocking.Platform.Windows.Scale(Handle);

    // A 520 x 560 DIP window centered on the foreground window's monitor.
    void Show()
    {
        // Centers on the foreground window's monitor, falling back to this window's own handle
        // when there is no foreground window (0). At scale 1.5 the window is 780 x 840 px with a
        // 540 x 600 px minimum.
        var foreground = Dalraro.Blocking.Platform.Windows.Foreground();
        var handle = foreground != 0 ? foreground : Handle;
        var monitor = Dalraro.Blocking.Platform.Windows.Monitor(handle).Work;
        var scale = Dalraro.Blocking.Platform.Windows.Scale(handle);
        int size = (int)Math.Round(520 * scale);
        int height = (int)Math.Round(560 * scale);
        int left = monitor.Left + (monitor.Right - monitor.Left - size) / 2;
        int top = monitor.Top + (monitor.Bottom - monitor.Top - height) / 2;
        _overlapped.PreferredMinimumWidth = (int)Math.Round(360 * scale);
        _overlapped.PreferredMinimumHeight = (int)Math.Round(400 * scale);
        _window.AppWindow.MoveAndResize(new RectInt32(left, top, size, height));
        _window.Activate();
    }

    void Bring(SessionKey? session)
    {
        if (session is { } key) _flow.Start(key);
        if (_floating) { Expand(); return; }
        if (_overlapped.State == OverlappedPresenterState.Minimized) _overlapped.Restore();
        _window.Activate();
    }

    void Restyle()
    {
        _root.RequestedTheme = Appearance.IsDark ? ElementTheme.Dark : ElementTheme.Light;
        bool plain = Appearance.ReduceTransparency || Appearance.IsContrast;
        // Mica is kept when already set and created only once. Reduce Transparency or high
        // contrast removes it, and the root gets an opaque brush in its place.
        _window.SystemBackdrop = plain ? null : _window.SystemBackdrop ?? new MicaBackdrop();
        _root.Background = plain ? Palette.Brush("DalraroMicaBrush") : new SolidColorBrush(Colors.Transparent);
        var titleBar = _window.AppWindow.TitleBar;
        bool dark = Appearance.IsDark;
        var caption = Appearance.IsContrast ? Appearance.Contrast.WindowText : DalraroTokens.Colors.TextPrimary.For(dark).ToColor();
        titleBar.ButtonForegroundColor = caption; titleBar.ButtonHoverForegroundColor = caption;
        titleBar.ButtonPressedForegroundColor = caption;
        titleBar.ButtonInactiveForegroundColor = DalraroTokens.Colors.TextSecondary.For(dark).ToColor();
        titleBar.ButtonBackgroundColor = Colors.Transparent; titleBar.ButtonInactiveBackgroundColor = Colors.Transparent;
        titleBar.ButtonHoverBackgroundColor = DalraroTokens.Colors.HoverFill.For(dark).ToColor();
        titleBar.ButtonPressedBackgroundColor = DalraroTokens.Colors.PressedFill.For(dark).ToColor();
        Render();
    }

    void Relayout()
    {
        // Large applies only when maximized and the client area is at least 960 x 720 DIPs. For
        // example, 1920 x 1080 px at scale 1.5 gives 1280 x 720 DIPs, so Large; at scale 2.0 it
        // gives 960 x 540, so Window.
        var layout = BreatheLayout.Window;
        if (_window.AppWindow.Presenter.Kind == AppWindowPresenterKind.FullScreen)
            layout = BreatheLayout.FullScreen;
        else if (_overlapped.State == OverlappedPresenterState.Maximized)
        {
            var size = _window.AppWindow.ClientSize;
            double scale = Scale;
            if (size.Width / scale >= 960 && size.Height / scale >= 720) layout = BreatheLayout.Large;
        }
        // An unchanged layout returns early, so ordinary resizes do not re-render.
        if (layout == _layout) return;
        _layout = layout;
        Render();
    }

    private void Render()
    {
        if (_closed) return;
        _view.Following = _flow.IsBreathing;
        _view.Render(_flow.State(_layout));
        // The view follows the player session only while breathing and a player exists. The orb
        // view is drawn only when its window is shown.
        if (_flow.IsBreathing && _flow.Player is { } player)
            _view.Player.Follow(player.Session);
        if (_orb is { IsShown: true } orb)
        {
            orb.View.Following = _flow.IsBreathing;
            orb.View.Render(_flow.Floating());
            if (_flow.IsBreathing && _flow.Player is { } fp)
                orb.View.Follow(fp.Session);
        }
    }

    // The tick advances only the visible face: the orb while floating,
    // otherwise the window.
    private void Tick()
    {
        // Ticks without a player are ignored.
        if (_closed || _flow.Player is not { } player) return;
        if (_floating && _orb is { } orb)
        { orb.View.Render(_flow.Floating()); orb.View.Follow(player.Session); }
        else
        { _view.Render(_flow.State(_layout)); _view.Player.Follow(player.Session); }
    }

    // Shrink to the floating window: the content scales down toward the orb's
    // place and fades, then the orb window takes its place. Under Reduce
    // Motion only the fade runs.
    public void Shrink(bool keyboard)
    {
        if (_floating || _closed) return;
        // Full screen is left first, so the window is overlapped when it is hidden and later shown
        // again.
        if (_window.AppWindow.Presenter.Kind == AppWindowPresenterKind.FullScreen)
            _window.AppWindow.SetPresenter(_overlapped);
        // Set before the animation, so repeated Shrink calls return early, and an Expand during
        // the animation makes the completion handler bail out.
        _floating = true;
        _orb ??= new FloatingOrbWindow(this);
        // The orb's place is computed up front, so the scale animation's center and the orb's
        // final position agree.
        var at = OrbPlace();
        var origin = _window.AppWindow.Position;
        var size = _window.AppWindow.Size;
        var visual = ElementCompositionPreview.GetElementVisual(_root);
        var compositor = visual.Compositor;
        var ease = compositor.CreateCubicBezierEasingFunction(new System.Numerics.Vector2(0.37f, 0), new System.Numerics.Vector2(0.63f, 1));
        var duration = DalraroTokens.Durations.WinBreatheToFloating;
        var batch = compositor.CreateScopedBatch(Microsoft.UI.Composition.CompositionBatchTypes.Animation);
        if (!Appearance.ReduceMotion)
        {
            double scale = Scale;
            // The center is the orb's middle (its corner plus 80 DIPs) relative to the window's
            // origin, in DIPs, clamped into the root. At scale 1, with the window at (100,100) and
            // the orb at (1000,200), cx = 980 clamped to a 520 width = 520, and cy = 180.
            float cx = (float)Math.Clamp((at.X - origin.X + 160 * scale / 2) / scale, 0, _root.ActualWidth);
            float cy = (float)Math.Clamp((at.Y - origin.Y + 160 * scale / 2) / scale, 0, _root.ActualHeight);
            visual.CenterPoint = new System.Numerics.Vector3(cx, cy, 0);
            var grow = compositor.CreateVector3KeyFrameAnimation();
            // Shrinks the content to the 160 DIP orb width; a 520 DIP window gives a factor of
            // about 0.31. Math.Max keeps the divisor at least 1.
            float factor = (float)(160 / Math.Max(1, size.Width / scale));
            grow.InsertKeyFrame(1, new System.Numerics.Vector3(factor, factor, 1), ease);
            grow.Duration = duration;
            visual.StartAnimation("Scale", grow);
        }
        var fade = compositor.CreateScalarKeyFrameAnimation();
        fade.InsertKeyFrame(1, 0, ease);
        fade.Duration = duration;
        visual.StartAnimation("Opacity", fade);
        batch.End();
        // The completion runs on the dispatcher and stops if the window was expanded or closed
        // during the animation. Scale and opacity are reset after hiding, so the window comes back
        // full size.
        batch.Completed += (_, _) => _window.DispatcherQueue.TryEnqueue(() =>
        {
            if (!_floating || _closed) return;
            _window.AppWindow.Hide();
            visual.Scale = System.Numerics.Vector3.One;
            visual.Opacity = 1;
            // Render runs again after Show because Render draws the orb only once IsShown is true.
            Render();
            _orb!.Show(at, keyboard: keyboard);
            Render();
        });
    }

    // Expand back to the window.
    public void Expand()
    {
        if (!_floating || _closed) return;
        _floating = false;
        // The orb's position is saved before hiding, so the next Shrink puts it back there.
        if (_orb is { } orb) { s_orbAt = orb.Position; orb.Hide(); }
        var visual = ElementCompositionPreview.GetElementVisual(_root);
        // Resets the visual in case Expand interrupted the shrink animation halfway.
        visual.Scale = System.Numerics.Vector3.One;
        visual.Opacity = 1;
        _window.AppWindow.Show(activateWindow: true);
        _window.Activate();
        Render();
    }

    // Where the orb window appears: where it was (remembered in memory only),
    // kept inside that place's work area; else near the top-right of the main
    // window's current monitor.
    private PointInt32 OrbPlace()
    {
        if (s_orbAt is { } remembered)
        {
            // Keeps the remembered point inside its work area so the 160 DIP orb fits. Math.Max
            // keeps the clamp range valid when the area is narrower than the orb.
            var (work, scale) = FloatingOrbWindow.WorkAreaAt(remembered);
            int orb = (int)Math.Round(160 * scale);
            return new PointInt32(Math.Clamp(remembered.X, work.left, Math.Max(work.left, work.right - orb)),
                                  Math.Clamp(remembered.Y, work.top, Math.Max(work.top, work.bottom - orb)));
        }
        var monitor = Dalraro.Blocking.Platform.Windows.Monitor(Handle).Work;
        double scaleNow = Scale;
        // By default the orb sits 208 DIPs in from the right edge, a 48 DIP gap beside the 160 DIP
        // orb, and 120 DIPs below the top.
        return new PointInt32(monitor.Right - (int)Math.Round(208 * scaleNow),
                              monitor.Top + (int)Math.Round(120 * scaleNow));
    }

    // The orb right-click's End choice.
    public void EndFromOrb()
    {
        // While breathing, End stops the breath and returns to the window; otherwise it closes the
        // window.
        if (_flow.IsBreathing) { _flow.EndBreath(); Expand(); return; }
        Close();
    }

    // Closes the window; the cleanup runs when it has closed.
    public void Close()
    {
        if (_closed) return;
        // Only asks the window to close. The Closed handler does the cleanup, which keeps it on
        // one path whoever starts the close.
        _window.Close();
    }

    private void Closed()
    {
        if (_closed) return;
        _closed = true;
        _flow.Dispose();
        // The orb's position is remembered only if it was on screen.
        if (_orb is { } orb) { if (orb.IsShown) s_orbAt = orb.Position; orb.Close(); }
        Appearance.Changed -= OnAppearance;
        Strings.LanguageChanged -= OnLanguage;
        _model.PropertyChanged -= OnModel;
        // Static and router hooks are cleared only when this is still the registered window, so
        // they are not taken from a newer one.
        if (ReferenceEquals(s_open, this))
        {
            s_open = null;
            _router.ShrinkBreatheWindow = null;
            _router.ExpandBreatheWindow = null;
            _router.CloseBreatheWindow = null;
        }
    }

    public void Dispose()
    {
        // Close only requests closing, so the flow is also disposed here directly.
        Close();
        _flow.Dispose();
    }

    // === IBreatheActions ===
    public void SelectStyle(int index)
    { if (index >= 0 && index < BreatheState.Styles.Length) _flow.Select(BreatheState.Styles[index]); }
    /// <summary>
    /// Length indexes outside the Lengths array are ignored, as style indexes are above.
    /// </summary>
    public void SelectLength(int index)
    { if (index >= 0 && index < BreatheState.Lengths.Length) _flow.Select(BreatheState.Lengths[index]); }
    public void Begin() => _flow.Begin();
    public void ChangeSettings() => _router.Show(SettingsPane.Breathing);
    public void TogglePause() => _flow.TogglePause();
    public void ToggleCaptions() => _flow.ToggleCaptions();
    public void EndBreath() => _flow.EndBreath();
    public void ChooseMood(int? index) => _flow.ChooseMood(index);
    public void Done() => Close();
    public void AnotherMinute() => _flow.AnotherMinute();
    public void ToggleFullScreen()
    {
        // Ignored while floating. Otherwise it switches between the stored overlapped presenter,
        // which keeps its minimum size, and a new full-screen presenter.
        if (_floating) return;
        _window.AppWindow.SetPresenter(_window.AppWindow.Presenter.Kind == AppWindowPresenterKind.FullScreen
            ? _overlapped : FullScreenPresenter.Create());
    }
}
