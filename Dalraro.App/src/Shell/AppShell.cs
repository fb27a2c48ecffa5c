/*
 * Builds and runs the whole app process around one AppModel. Start either hands a parseable seed
 * to StartSeeded, or wires the real services into an AppEnvironment, builds the model and hooks
 * the blocking service, updates, widgets, Windows focus and the tray onto it, then opens the first
 * window. The shell answers the tray's commands and the Router's window requests. Many callbacks
 * are created before _model is assigned, but they read the field only when they run. Quit and
 * ExitForUpdate both publish the quit state to widgets, ask them to reload, dispose every owned
 * service and then exit the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Dalraro.App.Breathe;
using Dalraro.App.FirstRun;
using Dalraro.App.Main;
using Dalraro.App.Pause;
using Dalraro.App.Tray;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Blocking.Browsers;
using Dalraro.Blocking.Platform;
using Dalraro.Data;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using static Dalraro.Localization.Copy;
using WindowsFocus = Dalraro.Live.WindowsFocus;
using Dalraro.Live;
using Dalraro.Shared;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Window = Dalraro.AppCore.Window;
using BlockDialogs = Dalraro.App.Main.BlockDialogs;
using BreatheWindow = Dalraro.App.Breathe.BreatheWindow;

namespace Dalraro.App.Shell;

/// <summary>
/// Assembles the process: the tray, the windows the tray and the breathing window open, and the
/// blocking service; it answers the tray's commands.
/// </summary>
internal sealed class AppShell : ITrayCommands, IDisposable
{
    /// <summary>
    /// Passed to every helper that picks a name (guard service and pipe, app user model id, widget
    /// reload event), so they all pick names from the same flag.
    /// </summary>
    private const bool Debug = false;
    private readonly DispatcherQueue _ui;
    private readonly LaunchOptions _options;
    private readonly LiveBlockingService _blocking;
    /// <summary>
    /// Keyed by reach id. Veil clears the dictionary before each add, so it holds at most one flow.
    /// Dispose disposes whatever is left.
    /// </summary>
    private readonly Dictionary<Guid, Pause.PauseFlow> _flows = new();
    /// <summary>
    /// Assigned in Start or StartSeeded. Lambdas built earlier read the field when they run, not
    /// when they are created.
    /// </summary>
    private AppModel _model = null!;
    private TrayController? _tray;
    private MainWindow? _main;
    private AppCatalog? _catalog;
    private ActivitySampler? _sampler;
    private SystemSetup? _setup;
    private Updates? _updates;
    private Shortcuts? _shortcuts;
    private WidgetFeed? _widgetFeed;
    private EventWaitHandle? _widgetReload;
    private WindowsFocus? _windowsFocus;

    /// <summary>
    /// The same id goes to SystemSetupOptions and to each TrayController built here.
    /// </summary>
    private static readonly Guid OrbGuid = new("b3a6f1d2-58c4-4f0e-9d27-7e1c4a90b5e1");
    public Router Router { get; } = new();

    public AppShell(LaunchOptions options, DispatcherQueue ui)
    {
        _options = options;
        _ui = ui;
        _blocking = new LiveBlockingService(ui);
    }

    public AppModel Model => _model;

    public void Start()
    {
        var seed = _options.Seed;
        // A seed that fails to parse falls through to the normal start, as if no seed had been
        // given.
        if (seed is not null && Seeds.TryParse(seed, out var scene))
        {
            StartSeeded(scene); // a seeded window for the screenshot harness; nothing platform-side
            return;
        }
        var clocks = new SystemClocks();
        // Every component below receives this logger, so their lines are dropped.
        Action<string> log = line => { }; // a tray app, so no console
        // The scheme the OS sends a click on and the one the notifier links with.
        var scheme = "dalraro";
        // With an empty process path, Ensure returns without writing the registry.
        Protocol.Ensure(scheme, Environment.ProcessPath ?? "");
        // Warm the app list while the process is still at the tray, so opening the Apps view finds
        // it answered.
        _catalog = new AppCatalog();
        // The refresh is not awaited; Start carries on while the catalog loads.
        _catalog.RefreshAsync();
        _sampler = new ActivitySampler(new ActivitySamplerOptions { Clocks = clocks });
        bool signing = true;
        // With signing set, the real SystemSetup is built; when it is null, environment.Setup
        // falls back to FakeSystemSetup.
        _setup = signing ? new SystemSetup(UiThread.Of(_ui), new SystemSetupOptions
        {
            OrbGuid = OrbGuid,
            GuardServiceName = GuardProtocol.ServiceName(Debug),
            GuardPipeName = GuardProtocol.PipeName(Debug),
            Log = log,
        }) : null;
        // The CanInstallUpdate delegate reads _model lazily, which matters because _model is only
        // assigned further down; ExitForUpdate is the exit Updates can trigger.
        _updates = new Updates(new UpdatesOptions { Language = Strings.Language, PublicKey = Release.UpdatePublicKey,
            Version = Release.Version, Build = Release.Build, Publisher = Release.Publisher, FeedBase = Release.FeedBase,
            Log = log },
            UiThread.Of(_ui),
            () => _model.CanInstallUpdate, ExitForUpdate);

        var scheduler = new DispatcherQueueScheduler(_ui);
        bool live = !_options.IsTestRun;
        // Only live runs open the reload event; with null, ReloadWidgets does nothing.
        _widgetReload = live ? WidgetReload.Open(Debug) : null;

        var environment = new AppEnvironment
        {
            Clocks = clocks,
            Store = new FileStore(FileStore.DefaultFolder()),
            Secure = new CredentialStore("Dalraro"),
            Blocking = _blocking,
            Notifier = new Notifier(new NotifierOptions
            {
                AppUserModelId = AppUserModel.Id(Debug),
                DisplayName = "Dalraro",
                LinkScheme = scheme,
                Clocks = clocks, Log = log,
            }),
            Breathing = new Breathing.LiveBreathingFactory(_ui),
            Scheduler = scheduler,
            Catalog = _catalog,
            Widgets = _options.IsTestRun
                ? new FakeWidgetPublisher()
                : new SharedFileWidgetPublisher(SharedFolder.Widgets(SharedFolder.Default()),
                    scheduler, ReloadWidgets, default(TimeSpan?)),
            Sampler = _sampler,
            Setup = _setup ?? (ISystemSetup)new FakeSystemSetup(),
            KeepAlive = new SharedKeepAliveStore(SharedFolder.KeepAlive(SharedFolder.Default())),
            Updates = _updates,
            WindowsLanguages = Settings.Language.WindowsLanguages,
            Log = log,
        };
        // The model calls Veil and Resting to get the screens the blocking service shows.
        _model = new AppModel(environment)
        {
            VeilContentFactory = Veil,
            RestingContentFactory = Resting,
        };

        _blocking.MinimiseOnStayOff = () => _model.Settings.MinimiseOnStayOff;
        _blocking.CloseRequested += (_, reach) => _model.CloseBlockedApp(reach, StayedOffSourceFor(reach));
        var setup = environment.Setup;
        // A fresh health snapshot is built on each read from the current browsers and setup state;
        // Failure is always null here.
        _blocking.ReadHealth = () => new BlockingHealth(
            _blocking.Browsers(),
            setup.StartupState,
            setup.WatcherRegistered,
            Failure: null);
        // A change in startup state triggers a health recheck, so ReadHealth is consulted again
        // instead of serving a stale answer.
        setup.StartupStateChanged += (_, __) => _blocking.RecheckHealth();
        _blocking.TabPageLook = TabPageLook;
        _blocking.Log = log;
        // Errors the blocking platform reports reach the same log.
        Dalraro.Blocking.Platform.Diagnostics.Error += ex => _blocking.Log?.Invoke($"blocking: {ex}");

        // The relaunch flag is read from the raw arguments and given to both NoticeHowLastRunEnded
        // and Start, in that order.
        bool relaunched = _options.Raw.Contains("--relaunched");
        _model.NoticeHowLastRunEnded(relaunched);
        _model.Start(relaunched);
        // The saved text size applies outside test runs, where --zoom sets it instead.
        if (live) Appearance.TextZoom = _model.Settings.TextZoom;
        // Subscribed before Start, so a ready event raised once Start runs reaches OnUpdateReady.
        _updates.ReadyToInstall += OnUpdateReady;
        _updates.Start();
        _widgetFeed = new WidgetFeed(_model);
        _widgetFeed.Start();
        if (live)
        {
            _windowsFocus = new WindowsFocus(UiThread.Of(_ui), log);
            _windowsFocus.Start(on => _model.WindowsFocusChanged(on));
            WriteJumpList(scheme, log);
            // The handler is queued onto the UI dispatcher, so the jump list and the widget reload
            // run there whatever thread raises the event.
            Strings.LanguageChanged += (_, __) => _ui.TryEnqueue(() =>
            {
                WriteJumpList(scheme, log);
                ReloadWidgets();
            });
        }
        // On a Settings change, the language file, text zoom (live only) and shortcuts are brought
        // up to date. Shortcuts get Update(false) here and Update(true) at startup.
        _model.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(AppModel.Settings))
            {
                // This is the one place a settings change reaches the written language file.
                Settings.Language.Write(_model.Settings.Language);
                if (live) Appearance.TextZoom = _model.Settings.TextZoom;
                _shortcuts?.Update(false);
            }
        };

        _tray = new TrayController(_model, this, OrbGuid, _ui);
        _tray.ArgumentsReceived += (_, a) => Handle(a);
        _tray.Start();
        // Shortcuts register against the tray icon's window handle, so they can only be built
        // after the tray has started.
        _shortcuts = new Shortcuts(_tray.Icon.Handle, _model);
        _shortcuts.Update(true);
        _tray.Icon.HotkeyPressed += (_, id) =>
        {
            // Hotkey 1 opens breathing, hotkey 2 starts focus; any other id is ignored.
            if (id == 1)
            {
                BreatheNow();
                return;
            }
            if (id == 2)
            {
                FocusNow();
            }
        };
        _tray.Icon.SessionEnding += (_, _) => _model.SessionIsEnding();
        // Suspension is forwarded to _shortcuts, which is assigned just above.
        Router.SetShortcutsSuspended = suspended => _shortcuts.Suspend(suspended);

        Router.OpenWindow = OpenWindow;
        // The check passes only when the dialog's answer is TurnOn; any other answer counts as
        // declined.
        FocusNowDialog.SafetyCheck = async (root, focusSetup) =>
            await BlockDialogs.SafetyCheckAsync(root, _model, Core.Focus, focusSetup.ListIds) == SafetyAnswer.TurnOn;

        // First run takes precedence over a link, and a link over the normal window. A background
        // launch without a link opens nothing and leaves only the tray.
        if (!_model.Settings.FirstRunCompleted)
        {
            FirstRunWindow.Open(_model, Router);
        }
        else if (LinkIn(_options.Raw) is { } link)
        {
            Router.Open(link, _model.Settings.Session);
        }
        else if (!_options.Background)
        {
            OpenDalraro();
        }
    }

    /// <summary>
    /// The seeded path builds no updates, setup, sampler, shortcuts or widget feed. Those fields
    /// stay null, so Dispose skips them, but _blocking.Stop still runs.
    /// </summary>
    private void StartSeeded(Seed scene)
    {
        _model = Seeds.Model(scene, new SeedOptions
        {
            Scheduler = new DispatcherQueueScheduler(_ui),
            SessionFolders = [Path.Combine(Breathing.LiveBreathingFactory.Root, "en")],
        });
        // The tray owns every window the scenes open, so it is built like the real path, minus the
        // hotkeys.
        _tray = new TrayController(_model, this, OrbGuid, _ui);
        _tray.Start();
        Router.OpenWindow = OpenWindow;
        FocusNowDialog.SafetyCheck = async (root, setup) =>
            await BlockDialogs.SafetyCheckAsync(root, _model, Core.Focus, setup.ListIds) == SafetyAnswer.TurnOn;

        if (!_model.Settings.FirstRunCompleted)
        {
            FirstRunWindow.Open(_model, Router);
        }
        else
        {
            OpenDalraro();
        }
    }

    /// <summary>The <see cref="AppModel.VeilContentFactory"/> answer: a new <see cref="PauseFlow"/>
    /// for the reach, after every earlier flow is abandoned.</summary>
    private UIElement Veil(Reach reach)
    {
        // Abandoning earlier flows first keeps a single veil flow alive; the new flow is
        // registered under its reach id.
        foreach (var earlier in _flows.Values)
        {
            earlier.Abandon();
        }
        _flows.Clear();

        var flow = new Pause.PauseFlow(reach, _model, _ui);
        _flows[reach.Id] = flow;
        return flow.View;
    }

    /// <summary>How the veil's browser tab page looks: its title and the window background of the
    /// current theme.</summary>
    private static TabPageLook TabPageLook()
    {
        bool dark = Appearance.IsDark;
        var background = Appearance.IsContrast
            ? Appearance.Contrast.Window
            : DalraroTokens.Colors.Bg.For(dark).ToColor();
        // Formatted with the invariant culture as uppercase two-digit hex, e.g. R=26, G=43, B=60
        // gives "#1A2B3C".
        string hex = string.Create(CultureInfo.InvariantCulture, $"#{background.R:X2}{background.G:X2}{background.B:X2}");
        return new TabPageLook(global::Dalraro.Localization.Copy.Pause.TabTitle, hex, dark, Strings.Language);
    }

    private static StayedOffSource StayedOffSourceFor(Reach reach)
    {
        return default;
    }

    /// <summary>The <see cref="AppModel.RestingContentFactory"/>: the resting screen the blocking
    /// service shows for a blocked app.</summary>
    private static UIElement Resting(AppIdentity app, BlockDecision decision, BlockDecision.Resting situation)
    {
        var view = new PauseView();
        // When begun, a null BegunLine falls back to RestingLine, but BegunDetail is used as is,
        // even if null.
        bool begun = situation == BlockDecision.Resting.Begun;
        view.Render(new PauseState
        {
            Step = PauseStep.Resting,
            RestingLine = begun ? decision.BegunLine ?? decision.RestingLine : decision.RestingLine,
            RestingDetail = begun ? decision.BegunDetail : decision.RestingDetail,
        });
        return view;
    }

    public void BreatheNow()
    {
        BreatheWindow.Open(_model, Router, _model.Settings.Session);
    }

    public void FocusNow()
    {
        OpenDalraro();
        Router.Show(Dalraro.AppCore.Page.Today, new Dialog.FocusNow());
    }

    public void EndFocusEarly()
    {
        // A Gentle focus ends at once, as Today's "End focus" does; a Firm one asks first.
        if (_model.RunningFocus is { Mode: Mode.Gentle })
        {
            _model.StopGentleFocus();
            return;
        }
        OpenDalraro();
        Router.Show(Dalraro.AppCore.Page.Today, new Dialog.EndEarly(null, _model.RunningFocus?.Id));
    }

    public void OpenSettings()
    {
        Router.Show(Dalraro.AppCore.Page.Settings);
        OpenDalraro();
    }

    public void OpenDalraroForPhone()
    {
        _model.OpenLink(DalraroSite.Phone);
    }

    /// <summary>
    /// The one action behind every "fix it" on Home.
    /// </summary>
    public void Fix()
    {
        // If both fixes are listed, only SwitchedOff is handled on this call; if neither is
        // listed, nothing happens.
        if (_model.Fixes.Contains(Dalraro.AppCore.Fix.SwitchedOff))
        {
            _model.TurnBackOnInStartupApps();
        }
        else if (_model.Fixes.Contains(Dalraro.AppCore.Fix.StartupOff))
        {
            _model.TurnStartupBackOn();
        }
    }

    /// <summary>
    /// What answers the <see cref="Router"/> when it asks for a window.
    /// </summary>
    private void OpenWindow(Window window)
    {
        // Breathe opens with the session key the request carries; any window kind not matched here
        // falls back to the main window.
        switch (window)
        {
            case Window.Breathe { Session: var key }:
                BreatheWindow.Open(_model, Router, key);
                break;
            case Window.FirstRun:
                FirstRunWindow.Open(_model, Router);
                break;
            default:
                OpenDalraro();
                break;
        }
    }

    public void OpenDalraro()
    {
        // Only one main window exists at a time; later calls reuse it and only re-activate it.
        if (_main is null)
        {
            _main = new MainWindow(_model, Router, Page);
            // Clearing the field lets the next OpenDalraro build a fresh window after the user
            // closes it.
            _main.Closed += (_, _) =>
            {
                _main = null;
                _model.MainWindowClosed();
            };
        }
        _main.Activate();
    }

    /// <summary>
    /// The factory MainWindow calls to build each page, sharing the model and router.
    /// </summary>
    private IMainPage Page(Page page) => Pages.Make(page, _model, Router);

    public void Quit()
    {
        // A refused quit returns with nothing torn down, so the process keeps running.
        if (_model.QuitDecision.IsRefused)
        {
            return;
        }
        _model.PrepareToQuit();
        // The order matters: quit placeholders are published, widgets reload, then services are
        // disposed (which closes the reload event) before the app exits.
        _widgetFeed?.PublishQuit();
        ReloadWidgets(); // after the quit placeholders are published
        Dispose();
        Application.Current.Exit();
    }

    private void OnUpdateReady(object? sender, UpdateReadyEventArgs e)
    {
        if (_updates is null) { return; }
        if (!_model.CanInstallUpdate)
        {
            return;
        }
        // Relaunch in the background only when the update was found at start and this launch was
        // itself a background one.
        _updates.RelaunchInBackground = e.AtStart && _options.Background;
        _model.InstallUpdate();
    }

    /// <summary>
    /// Unlike Quit, this exit consults no QuitDecision and calls no PrepareToQuit.
    /// </summary>
    private void ExitForUpdate()
    {
        _widgetFeed?.PublishQuit();
        ReloadWidgets();
        Dispose();
        Application.Current.Exit();
    }

    /// <summary>
    /// Arguments forwarded through the tray are treated like a launch: a link wins; otherwise a
    /// non-background launch opens the main window.
    /// </summary>
    public void Handle(IReadOnlyList<string> args)
    {
        if (LinkIn(args) is { } link)
        {
            Router.Open(link, _model.Settings.Session);
        }
        else if (!LaunchOptions.Parse(args).Background)
        {
            OpenDalraro();
        }
    }

    /// <summary>
    /// The first link among a launch's arguments, reading past those that are not links.
    /// </summary>
    private static DalraroLink? LinkIn(IReadOnlyList<string> args)
    {
        // For arguments like ["--relaunched", link], TryParse gives null for the first, so the
        // second, parsed link is returned; with no link, the result is null.
        return args.Select(DalraroLink.TryParse).FirstOrDefault(link => link is not null);
    }

    /// <summary>
    /// Asks the widgets to redraw from what the feed published. Without the reload event this does
    /// nothing.
    /// </summary>
    private void ReloadWidgets()
    {
        // Dispose sets the field to null, so calls after it do nothing.
        _widgetReload?.Set();
    }

    /// <summary>
    /// Writes the Jump List for the running executable.
    /// </summary>
    private static void WriteJumpList(string scheme, Action<string> log)
    {
        string? exe = Environment.ProcessPath;
        // A null or empty process path leaves the jump list unwritten.
        if (exe is null || exe.Length == 0)
        {
            return;
        }
        JumpList.Commit(AppUserModel.Id(Debug), exe, JumpList.Tasks(scheme), log);
    }

    public void Dispose()
    {
        // Flows are disposed before the services they might use; _widgetReload is set to null so
        // that a later ReloadWidgets is a no-op.
        foreach (var flow in _flows.Values)
        {
            flow.Dispose();
        }
        _flows.Clear();
        _shortcuts?.Dispose();
        _windowsFocus?.Dispose();
        _widgetReload?.Dispose();
        _widgetReload = null;
        _tray?.Dispose();
        _blocking.Stop();
        _sampler?.Dispose();
        _setup?.Dispose();
        _catalog?.Dispose();
        _updates?.Dispose();
    }
}
