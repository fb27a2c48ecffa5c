using System;
using System.Linq;
using Dalraro.App.Breathing;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using WinRT.Interop;
using Windows.Graphics;
using Windows.UI;

namespace Dalraro.App.FirstRun;

/// <summary>
/// The first-run window: a centred, fixed-size window that hosts a
/// <see cref="FirstRunView"/> over a <see cref="FirstRunFlow"/>.
/// </summary>
internal sealed class FirstRunWindow : IFirstRunActions, IDisposable
{
    /// <summary>
    /// At most one first-run window exists at a time; Open reuses it and Closed clears it.
    /// </summary>
    private static FirstRunWindow? s_open;

    private readonly Microsoft.UI.Xaml.Window _window = new();
    private readonly OverlappedPresenter _presenter = OverlappedPresenter.Create();
    private readonly AppModel _model;
    private readonly Router _router;
    private readonly FirstRunView _view;
    private readonly FirstRunFlow _flow;
    private bool _closed;

    public static void Open(AppModel model, Router router, FirstRunStep start = FirstRunStep.Breathe)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(router);
        // A second Open brings the existing window forward instead of making another, and its
        // start step is then ignored.
        if (s_open is { } open) { open._window.Activate(); return; }
        s_open = new FirstRunWindow(model, router, start);
        s_open.Show();
    }

    public static bool IsOpen => s_open is not null;

    private FirstRunWindow(AppModel model, Router router, FirstRunStep start)
    {
        _model = model;
        _router = router;
        // The flow gets this window's dispatcher queue, so its events arrive on the UI thread that
        // owns the view.
        _flow = new FirstRunFlow(model, _window.DispatcherQueue, start);
        _view = new FirstRunView(this);
        _window.Content = _view;
        _window.Title = Copy.FirstRun.WindowLabel;

        // Fixed size, minimise and close only; a border but no system title bar.
        _presenter.IsResizable = false;
        _presenter.IsMaximizable = false;
        _presenter.IsMinimizable = true;
        _presenter.SetBorderAndTitleBar(true, false);
        _window.AppWindow.SetPresenter(_presenter);
        // Closing fires for every route, including the system menu and Alt+F4, so the guard and
        // Finish live here rather than in Close.
        _window.AppWindow.Closing += (_, e) =>
        {
            // Refuse the close while the flow can't be left.
            if (!_flow.CanClose) { e.Cancel = true; return; }
            _flow.Finish();   // closed by any route, including Alt+F4
        };
        // Set up before Closed is hooked, so the selection is cleared as the window goes away.
        TextTeardown.ClearSelectionOnClose(_window);
        _window.Closed += (_, _) => Closed();

        _view.DragArea.SizeChanged += (_, _) => DragRegion();
        _view.DragArea.Loaded += (_, _) => DragRegion();
        _flow.Changed += (_, _) => Render();
        _flow.Ticked += (_, _) => Tick();
        Appearance.Changed += OnAppearance;
        Strings.LanguageChanged += OnLanguage;
        _model.PropertyChanged += OnModel;
        _window.Activated += (_, e) =>
        {
            // Any activation, whether by click or not, rechecks the system so the needs shown
            // reflect changes made while the window was in the background.
            if (e.WindowActivationState != WindowActivationState.Deactivated) _model.RecheckSystem();
        };
        Render();
    }

    /// <summary>
    /// Health, orb visibility, notifications and settings can change while this
    /// window sits open. On the UI thread, the step that lists the needs is
    /// repainted when the needs folded from them differ from the ones shown.
    /// </summary>
    private void OnModel(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only these four properties feed the needs list; every other change is ignored here.
        switch (e.PropertyName)
        {
            case nameof(AppModel.Health):
            case nameof(AppModel.OrbVisibility):
            case nameof(AppModel.Notifications):
            case nameof(AppModel.Settings):
                break;
            default:
                return;
        }
        // PropertyChanged may be raised off the UI thread, so the view is touched only inside the
        // enqueued callback.
        _window.DispatcherQueue.TryEnqueue(() =>
        {
            // The window may have closed or moved on by the time this runs, so both are checked
            // again.
            if (_closed || _flow.Step != FirstRunStep.ThisPc) return;
            // Equal needs mean there is nothing to repaint.
            if (!_view.State.Needs.SequenceEqual(_flow.State().Needs)) Render();
        });
    }

    private void OnAppearance(object? sender, EventArgs e) =>
        _window.DispatcherQueue.TryEnqueue(() =>
        {
            // The theme first: Render builds radios and copy under the current
            // one, so painting under the old would need a second pass.
            _view.RequestedTheme = Appearance.IsDark ? ElementTheme.Dark : ElementTheme.Light;
            Render();
        });
    private void OnLanguage(object? sender, EventArgs e) =>
        _window.DispatcherQueue.TryEnqueue(() =>
        {
            // The title bar reads once at construction; say it again.
            _window.Title = Copy.FirstRun.WindowLabel;
            Render();
        });

    private IntPtr Handle => WindowNative.GetWindowHandle(_window);

    private const double Width = 720, Height = 560;

    private void Show()
    {
        _view.RequestedTheme = Appearance.IsDark ? ElementTheme.Dark : ElementTheme.Light;

        // Centre on the monitor of the foreground window, or of this one when
        // there is none.
        IntPtr on = Dalraro.Blocking.Platform.Windows.Foreground();
        // A zero foreground handle means there is no foreground window to follow.
        IntPtr h = on != 0 ? on : Handle;
        (_, Dalraro.Blocking.PixelRect bounds) = Dalraro.Blocking.Platform.Windows.Monitor(h);
        double scale = Dalraro.Blocking.Platform.Windows.Scale(h);
        // Width and Height are in view pixels; MoveAndResize takes physical ones. At 150% scale,
        // 720 by 560 becomes 1080 by 840.
        int w = (int)Math.Round(Width * scale), height = (int)Math.Round(Height * scale);
        // Centring is done in physical pixels: a 1920-wide monitor at offset 0 with w 1080 gives a
        // left edge of 420.
        _window.AppWindow.MoveAndResize(new RectInt32(
            bounds.Left + (bounds.Right - bounds.Left - w) / 2,
            bounds.Top + (bounds.Bottom - bounds.Top - height) / 2, w, height));
        _window.Activate();
    }

    private void Render()
    {
        if (_closed) return;
        // Set before Render hands the player to the view.
        _view.Following = _flow.IsBreathing;
        _view.Render(_flow.State());
        // Following is set before Render, so the view is already in follow mode when the player's
        // session is attached.
        if (_flow.IsBreathing && _flow.Player is { } resume)
            _view.Player.Follow(resume.Session);
        // The router is told after every render, so its idea of whether the window can close
        // tracks the flow's.
        _router.SetFirstRunClosable?.Invoke(_flow.CanClose);
    }

    /// <summary>
    /// One beat of the breath: the state and the player, without the rest of
    /// <see cref="Render"/>.
    /// </summary>
    private void Tick()
    {
        // Ticks can still arrive after close or once breathing has stopped; those are dropped.
        if (_closed || _flow.Player is not { } player || !_flow.IsBreathing) return;
        _view.Render(_flow.State());
        _view.Player.Follow(player.Session);
    }

    private void DragRegion()
    {
        var v = _view.DragArea;
        // Before layout there is no XamlRoot or width, so the region waits for Loaded or
        // SizeChanged.
        if (v.XamlRoot?.RasterizationScale is not { } scale || v.ActualWidth <= 0) return;
        // The drag area is a caption, less the buttons at its right edge.
        const int inset = 92;
        // The caption rect is in physical pixels; at scale 1.25 and width 720 it spans (720 - 92)
        // * 1.25 = 785 px.
        var r = new RectInt32(0, 0, (int)Math.Round((v.ActualWidth - inset) * scale),
            (int)Math.Round(v.ActualHeight * scale));
        InputNonClientPointerSource.GetForWindowId(_window.AppWindow.Id)
            .SetRegionRects(NonClientRegionKind.Caption, [r]);
    }

    private void Closed()
    {
        // Closed can be reached twice, so teardown runs only once.
        if (_closed) return;
        _closed = true;
        _flow.Dispose();
        Appearance.Changed -= OnAppearance;
        Strings.LanguageChanged -= OnLanguage;
        _model.PropertyChanged -= OnModel;
        if (ReferenceEquals(s_open, this)) s_open = null;
    }

    // IFirstRunActions
    public void Dispose()
    {
        // Close refuses while the flow can't be left, so the flow is disposed directly as well.
        Close();
        _flow.Dispose();
    }
    public void Begin() => _flow.Begin();
    public void Skip() => _flow.Skip();
    public void EndBreath() => _flow.EndBreath();
    public void Next() => _flow.Next();
    public void OpenTaskbarSettings() => _flow.OpenTaskbarSettings();
    public void SaveBlock() => _flow.SaveBlock();
    public void SetName(string name) => _flow.SetName(name);
    public void Toggle(ReadyMadeListId list) => _flow.Toggle(list);
    public void SetMode(Mode mode) { _flow.SetMode(mode); }
    /// <summary>
    /// Finish runs first so that CanClose allows the Close that follows.
    /// </summary>
    public void Done() { _flow.Finish(); Close(); }

    public void OpenDalraro()
    {
        // Finish the flow, then hand over to the main window.
        _flow.Finish();
        Close();
        // The main window is shown only after this one is closed, so the two never overlap.
        _router.Show(new Dalraro.AppCore.Window.Main());
    }

    public void Minimize() => _presenter.Minimize();

    /// <summary>Closes the window unless the flow can't be left yet.</summary>
    public void Close()
    {
        // A closed window or a flow that can't be left makes this a no-op.
        if (_closed || !_flow.CanClose) return;
        _window.Close();
    }
}
