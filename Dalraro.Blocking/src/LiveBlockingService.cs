/*
 * Covers the windows of blocked apps, and browser tabs showing blocked sites, with cover windows,
 * driven by window events and a UI dispatcher queue. Start subscribes to window events, fills a
 * small cover pool and treats the current front window as newly arrived. Refresh walks the
 * top-level windows, adding resting covers for blocked apps and lifting them for allowed ones.
 * Present turns a front blocked app into a Reach shown over the window or in the single shared
 * room cover, and Finish undoes it by outcome. Website blocking is handed to WebsiteWatcher
 * through the Covers adapter, a one-second timer and a local tab page server, and runs only while
 * the policy blocks websites.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using Dalraro.Blocking.Browsers;
using Dalraro.Blocking.Platform;
using Dalraro.Blocking.Veil;
using Microsoft.UI.Dispatching;

namespace Dalraro.Blocking;

using Diagnostics = Dalraro.Blocking.Platform.Diagnostics;
using Windows = Dalraro.Blocking.Platform.Windows;

public sealed class LiveBlockingService : IBlockingService, IDisposable {
    /// <summary>
    /// Give parks at most this many released covers and closes the rest; Start pre-creates three.
    /// </summary>
    private const int PoolSize = 4;
    /// <summary>
    /// Limits are in scale-independent units: a frame of 1000x800 at scale 2 is 500x400, narrower
    /// than 560, so it gets a room instead of a tab page.
    /// </summary>
    private const double SmallWidth = 560;
    private const double SmallHeight = 420;
    private static readonly TimeSpan WatchInterval = TimeSpan.FromSeconds(1);

    private readonly DispatcherQueue _ui;
    private readonly WinEvents _events = new();
    /// <summary>
    /// Window handle to its cover. A cover whose Reach is null is resting; one with a Reach is
    /// presenting that reach for this window.
    /// </summary>
    private readonly Dictionary<nint, CoverWindow> _veils = [];
    private readonly Stack<CoverWindow> _pool = [];
    private readonly Dictionary<Guid, Reach> _reaches = [];
    /// <summary>
    /// Latest reach per app id, compared case-insensitively; OnForeground uses it to reuse a live
    /// reach rather than present a second one.
    /// </summary>
    private readonly Dictionary<string, Reach> _reachByApp = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// App ids opened with PauseOutcome.Open; OnShown leaves their new windows bare, and Refresh
    /// drops the id whenever it visits a window of that app.
    /// </summary>
    private readonly HashSet<string> _unlocked = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Identity per handle, with null results cached as well; entries are dropped on show and
    /// destroy so a reused handle is looked up again.
    /// </summary>
    private readonly Dictionary<nint, AppIdentity?> _identities = [];
    /// <summary>
    /// One cover shared by every room presentation, created lazily; it is never pooled, only
    /// released or closed.
    /// </summary>
    private CoverWindow? _room;
    private BlockingHealth _health = BlockingHealth.Unknown;
    private bool _started;

    private readonly SwitchableTabs _webTabs;
    private readonly WebsiteWatcher _web;
    private DispatcherQueueTimer? _webTimer;
    private IReadOnlySet<KnownBrowser>? _installed;
    private long _installedAt;
    private readonly TabPageServer _pages = new(null);
    /// <summary>
    /// Cover per website reach id, taken from the pool and returned with Give.
    /// </summary>
    private readonly Dictionary<Guid, CoverWindow> _webCovers = [];
    /// <summary>
    /// Reach ids whose tab page request has already been timed, so each is logged once.
    /// </summary>
    private readonly HashSet<Guid> _webDetected = [];
    /// <summary>
    /// Browser windows handed to the watcher; destroy and move events for these are forwarded to
    /// it.
    /// </summary>
    private readonly HashSet<nint> _webWindows = [];
    /// <summary>
    /// Handles already traced as rejected, so each window's reason is logged once.
    /// </summary>
    private readonly HashSet<nint> _webTraced = [];

    public LiveBlockingService(DispatcherQueue ui) {
        _ui = ui;
        _webTabs = new SwitchableTabs();
        // The lambdas read MinimiseOnStayOff and Log at call time, so assigning those properties
        // after construction still reaches the watcher.
        _web = new WebsiteWatcher(_webTabs, new Covers(this), _pages, () => Policy, FrontBrowser, WatchClock) {
            MinimiseOnStayOff = () => MinimiseOnStayOff(),
            RoomFor = RoomForBrowser,
            Log = line => Log?.Invoke(line),
        };
        _web.CoverageChanged += (_, _) => RecheckHealth();
        // Served may fire off the UI thread; the clock is read before enqueuing so the queue wait
        // is not counted in the delay.
        _pages.Served += reach => {
            var at = WatchClock();
            _ui.TryEnqueue(() => TabPageServed(reach, at));
        };
        _pages.Seen += (reach, length) => _ui.TryEnqueue(() => _web.PageSeen(reach, length));
    }

    public IBlockingPolicy? Policy { get; set; }
    public Func<bool> MinimiseOnStayOff { get; set; } = () => true;
    public Func<bool> Blur { get; set; } = () => true;
    public BlockingHealth Health => _health;
    public event EventHandler<BlockingHealth>? HealthChanged;
    public Func<BlockingHealth>? ReadHealth { get; set; }
    public event EventHandler<Reach>? CloseRequested;
    public event EventHandler<double>? VeilShown;

    public void Start() {
        // Repeated calls do nothing until Stop; an uncloaked window is handled exactly like a
        // shown one.
        if (_started) return;
        _started = true;
        _events.Foreground += OnForeground;
        _events.Shown += OnShown;
        _events.Uncloaked += OnShown;
        _events.Destroyed += OnDestroyed;
        _events.Moved += OnMoved;
        _events.NameChanged += OnNameChanged;
        _events.Start();
        for (var i = 0; i < 3; i++) _pool.Push(NewCover());
        RecheckHealth();
        Refresh();
        // The window already in front raised no foreground event, so it is presented here by hand.
        OnForeground(Windows.Foreground());
    }

    public void Stop() {
        if (!_started) return;
        _started = false;
        // Website teardown runs first so its covers go back through Give before the pool is
        // emptied and closed below.
        StopWebsites();
        _pages.Stop();
        _events.Dispose();
        // App covers are closed outright here, not pooled; _unlocked and _identities survive a
        // Stop.
        foreach (var veil in _veils.Values) veil.Close();
        _veils.Clear();
        while (_pool.TryPop(out var parked)) parked.Close();
        _room?.Close();
        _room = null;
        _reaches.Clear();
        _reachByApp.Clear();
    }

    public void Dispose() => Stop();

    public void RecheckHealth() {
        // A null reading leaves the current health in place.
        if (ReadHealth?.Invoke() is not { } next) return;
        // Browsers is compared separately, element by element, because record equality compares
        // that collection member by reference; only a real change raises HealthChanged.
        if (next with { Browsers = _health.Browsers } == _health
            && next.Browsers.SequenceEqual(_health.Browsers)) return;
        _health = next;
        HealthChanged?.Invoke(this, next);
    }

    private CoverWindow NewCover() {
        var cover = new CoverWindow("Dalraro");
        // Only a cover holding a reach forwards a close request; a resting cover raises nothing.
        cover.CloseRequested += (_, _) => {
            if (cover.Reach is { } reach) CloseRequested?.Invoke(this, reach);
        };
        return cover;
    }

    private CoverWindow Take() => _pool.TryPop(out var cover) ? cover : NewCover();

    private void Give(CoverWindow cover) {
        // The cover is released before parking, so a pooled cover holds no reach or window.
        cover.Release();
        if (_pool.Count < PoolSize) { _pool.Push(cover); return; }
        cover.Close();
    }

    private AppIdentity? Identify(nint hwnd) {
        if (_identities.TryGetValue(hwnd, out var known)) return known;
        var identity = AppIdentification.Identify(hwnd);
        _identities[hwnd] = identity;
        return identity;
    }

    private static bool IsDalraro(nint hwnd) => Windows.ProcessId(hwnd) == Environment.ProcessId;

    /// <summary>
    /// Windows of blocked apps get a resting cover, allowed apps lose theirs, and covers presenting
    /// a reach are left for Finish. Covers whose window was neither seen nor still exists are
    /// lifted, and a resting cover on the front window is promoted through OnForeground.
    /// </summary>
    public void Refresh() {
        if (!_started || Policy is not { } policy) return;
        RefreshWebsites();
        var seen = new HashSet<nint>();
        foreach (var hwnd in Windows.TopLevel()) {
            if (IsDalraro(hwnd) || !Windows.IsAppWindow(hwnd)) continue;
            if (Identify(hwnd) is not { } app) continue;
            seen.Add(hwnd);
            if (policy.Decision(app) is not { } decision) {
                _unlocked.Remove(app.Id);
                // Only a resting cover is lifted; a cover that presents a reach stays until that
                // reach finishes.
                if (_veils.TryGetValue(hwnd, out var left) && left.Reach is null) Lift(hwnd);
                continue;
            }
            if (_unlocked.Contains(app.Id))
                _unlocked.Remove(app.Id);
            if (!_veils.ContainsKey(hwnd))
                Rest(hwnd, app, decision, BlockDecision.Resting.Begun);
        }
        // The keys are copied because Lift removes from _veils; a window that still exists but was
        // not seen, say no longer an app window, keeps its cover.
        foreach (var gone in _veils.Keys.Where(h => !seen.Contains(h) && !Windows.Exists(h)).ToList()) Lift(gone);
        var front = Windows.Foreground();
        if (front != 0 && _veils.TryGetValue(front, out var mine) && mine.Reach is null) OnForeground(front);
    }

    private void Rest(nint hwnd, AppIdentity app, BlockDecision decision, BlockDecision.Resting situation) {
        if (Policy is not { } policy) return;
        // An existing cover is reused, so a presenting cover becomes resting by clearing its
        // Reach.
        if (!_veils.TryGetValue(hwnd, out var cover)) {
            cover = Take();
            _veils[hwnd] = cover;
        }
        cover.Reach = null;
        cover.Title = decision.Line(situation);
        cover.SetBlur(Blur());
        cover.SetContent(policy.RestingContent(app, decision, situation));
        cover.Cover(hwnd);
        // Events of this process are followed so later windows and moves of the app are seen.
        _events.FollowProcess(app.ProcessId);
    }

    private void Lift(nint hwnd) {
        if (!_veils.Remove(hwnd, out var cover)) return;
        Give(cover);
    }

    private void OnForeground(nint hwnd) {
        if (!_started || Policy is not { } policy || hwnd == 0 || IsDalraro(hwnd)) return;
        LookIfBrowser(hwnd);
        var owner = Windows.RootOwner(hwnd);
        // Owned dialogs are judged by their root owner, so a dialog cannot slip past its app's
        // block. This does not apply when the owner is Dalraro's own.
        if (owner != 0 && owner != hwnd && !IsDalraro(owner)) hwnd = owner;
        if (!Windows.IsAppWindow(hwnd)) return;
        if (Identify(hwnd) is not { } app) return;
        if (policy.Decision(app) is not { } decision) return;
        // A live reach for the app is reused: keyboard focus returns to its tab page cover on this
        // window or to the room. Otherwise the old reach is finished with no outcome, which rests
        // the app's windows again, and a fresh one is presented.
        if (_reachByApp.TryGetValue(app.Id, out var existing)) {
            if (existing.Presentation == Presentation.TabPage && _veils.TryGetValue(hwnd, out var half)
                && half.Reach?.Id == existing.Id) { half.TakeKeyboard(); return; }
            if (existing.Presentation == Presentation.Room && _room is not null) { _room.TakeKeyboard(); return; }
            FinishCore(existing, null);
        }
        Present(hwnd, app, decision);
    }

    private void Present(nint hwnd, AppIdentity app, BlockDecision decision) {
        var opened = _events.LastForegroundTimestamp;
        var reason = RoomReason.None;
        // Reasons are checked in order: elevated process, exclusive full screen in front, full
        // screen, then small window; any reason means a room.
        if (Windows.IsElevatedProcess(app.ProcessId)) reason = RoomReason.Administrator;
        else if (Windows.IsExclusiveFullScreenInFront()) reason = RoomReason.ExclusiveFullScreen;
        else if (Windows.IsFullScreen(hwnd)) reason = RoomReason.FullScreen;
        else {
            var frame = Windows.Frame(hwnd);
            var scale = Windows.Scale(hwnd);
            if (frame.Width / scale < SmallWidth || frame.Height / scale < SmallHeight) reason = RoomReason.SmallWindow;
        }
        var presentation = reason == RoomReason.None ? Presentation.TabPage : Presentation.Room;
        var reach = Reach.Create(new ReachTarget.App(app), presentation, DateTimeOffset.Now, reason);
        _reaches[reach.Id] = reach;
        _reachByApp[app.Id] = reach;
        Policy!.DidReach(reach);
        // An exclusive full-screen app would stay above the room, so all its windows are
        // minimised.
        if (reason == RoomReason.ExclusiveFullScreen) {
            foreach (var exclusive in Platform.AppIdentification.WindowsOf(app)) Windows.Minimize(exclusive);
        }
        if (presentation == Presentation.TabPage) {
            if (!_veils.TryGetValue(hwnd, out var cover)) {
                cover = Take();
                _veils[hwnd] = cover;
            }
            cover.Reach = reach;
            cover.Title = decision.RestingLine;
            cover.SetBlur(Blur());
            cover.SetContent(Policy!.VeilContent(reach));
            cover.Cover(hwnd);
            cover.TakeKeyboard();
            _events.FollowProcess(app.ProcessId);
            // Stopwatch ticks since the last foreground event, in ms: 5,000,000 ticks at a
            // 10,000,000 Hz frequency gives 500. Skipped when no timestamp was recorded.
            if (opened != 0) VeilShown?.Invoke(this, (Stopwatch.GetTimestamp() - opened) * 1000d / Stopwatch.Frequency);
            // The app's other windows get resting covers, and a cover there that still held a
            // reach is turned back to resting.
            foreach (var others in Platform.AppIdentification.WindowsOf(app).Where(w => w != hwnd)) {
                if (!_veils.TryGetValue(others, out var already) || already.Reach is not null)
                    Rest(others, app, decision, BlockDecision.Resting.OtherWindows);
            }
        } else {
            // The room ignores Blur and is not kept in _veils; it fills the work area of the
            // monitor under the window.
            if (_room is null) _room = NewCover();
            _room.Reach = reach;
            _room.Title = decision.RestingLine;
            _room.SetBlur(false);
            _room.SetContent(Policy!.VeilContent(reach));
            _room.FillWorkArea(Windows.Monitor(hwnd).Work);
            _room.TakeKeyboard();
        }
    }

    public void Finish(Reach reach, PauseOutcome? outcome) {
        ArgumentNullException.ThrowIfNull(reach);
        // Website reaches are claimed by the watcher; only reaches it refuses reach the app path.
        if (_web.Finish(reach, outcome)) return;
        FinishCore(reach, outcome);
    }

    private void FinishCore(Reach reach, PauseOutcome? outcome) {
        _reaches.Remove(reach.Id);
        // Reaches that do not target an app are only dropped from _reaches.
        if (reach.Target is not ReachTarget.App appTarget) return;
        var app = appTarget.Identity;
        // The per-app entry is removed only while it still points at this reach, so a newer reach
        // for the same app survives.
        if (_reachByApp.TryGetValue(app.Id, out var latest) && latest.Id == reach.Id) _reachByApp.Remove(app.Id);
        if (reach.Presentation == Presentation.Room && _room?.Reach?.Id == reach.Id) _room.Release();
        var windows = Platform.AppIdentification.WindowsOf(app);
        switch (outcome) {
            // Open unlocks the app and lifts every cover whose window identifies as it.
            case PauseOutcome.Open:
                _unlocked.Add(app.Id);
                foreach (var lifted in _veils.Keys.Where(h => Identify(h)?.Id == app.Id).ToList()) Lift(lifted);
                break;
            // Covers are lifted before close requests, so dying windows are not left under covers.
            case PauseOutcome.CloseApp:
                foreach (var dying in _veils.Keys.Where(h => Identify(h)?.Id == app.Id).ToList()) Lift(dying);
                foreach (var hwnd in windows) Windows.RequestClose(hwnd);
                break;
            // Any other outcome, null included, rests every window of the app again if the policy
            // still blocks it; StayOff also minimises them when MinimiseOnStayOff allows.
            default:
                if (Policy?.Decision(app) is { } decision)
                    foreach (var gated in windows) Rest(gated, app, decision, BlockDecision.Resting.OtherWindows);
                if (outcome is PauseOutcome.StayOff && MinimiseOnStayOff()) {
                    foreach (var window in windows) Windows.Minimize(window);
                }
                break;
        }
    }

    private void OnShown(nint hwnd) {
        // Windows that already have a cover are skipped, so a reshown window keeps its present
        // state.
        if (!_started || Policy is not { } policy || IsDalraro(hwnd) || _veils.ContainsKey(hwnd)
            || !Windows.IsAppWindow(hwnd)) return;
        // anyone may have replaced the process behind this window since the last look
        _identities.Remove(hwnd);
        var app = Identify(hwnd);
        if (app is null || _unlocked.Contains(app.Id)) return;
        if (policy.Decision(app) is { } decision)
            Rest(hwnd, app, decision, _reachByApp.ContainsKey(app.Id) ? BlockDecision.Resting.OtherWindows : BlockDecision.Resting.Begun);
    }

    private void OnDestroyed(nint hwnd) {
        _identities.Remove(hwnd);
        if (_veils.ContainsKey(hwnd)) Lift(hwnd);
        if (_webWindows.Remove(hwnd)) _web.WindowGone(hwnd);
    }

    /// <summary>
    /// Veils follow their window; browser windows also move their website covers.
    /// </summary>
    private void OnMoved(nint hwnd) {
        if (_veils.TryGetValue(hwnd, out var veil)) veil.Follow();
        if (_webWindows.Contains(hwnd)) FollowWebsite(hwnd);
    }

    /// <summary>
    /// The action runs later on the UI queue; whether it was queued is not reported.
    /// </summary>
    public void Post(Action action) => _ui.TryEnqueue(() => action());

    // Websites. Dalraro reads the address bar of the browser in front (never logged, never saved)
    // and covers a breath of the window rather than passing the whole screen over to Dalraro.

    public Func<TabPageLook>? TabPageLook { get; set; }
    public Action<string>? Log { get; set; }
    /// <summary>Milliseconds from Dalraro seeing a blocked site to the tab page being asked for —
    /// the part of the wait that is Dalraro's own.</summary>
    public event EventHandler<double>? TabChanged;
    public WebsiteWatcher Websites => _web;
    public TabPageServer TabPages => _pages;

    public IReadOnlyList<BrowserCoverage> Browsers() {
        var now = Environment.TickCount64;
        // The installed-browser list is read again only after 30,000 ms on TickCount64; every
        // KnownBrowser value gets one entry either way.
        if (_installed is null || now - _installedAt > 30000) {
            _installed = BrowserCatalog.Installed();
            _installedAt = now;
        }
        return [.. Enum.GetValues<KnownBrowser>().Select(browser => new BrowserCoverage(browser,
            _web.Coverage(browser), _installed.Contains(browser)))];
    }

    /// <summary>While some Block watches websites, browsers are watched; otherwise the watching
    /// stops and nothing is read.</summary>
    private void RefreshWebsites() {
        // A missing policy counts as not blocking websites.
        if (Policy?.BlocksWebsites ?? false) {
            StartWebsites();
            _web.Refresh();
        } else {
            StopWebsites();
        }
    }

    private void StartWebsites() {
        if (_web.IsRunning) return;
        // If the page server cannot start, watching stays off and the next Refresh tries again.
        try { _pages.Start(); }
        catch (SocketException failed) { Diagnostics.Report(failed); return; }
        // A new tab reader is made for each start, with its work and log lines posted to the UI
        // queue.
        _webTabs.Current = new UiaBrowserTabs(work => _ui.TryEnqueue(() => work()), line => _ui.TryEnqueue(() => Log?.Invoke(line)));
        (_webTimer ??= CreateWebTimer()).Start();
        _web.Start();
        Log?.Invoke(string.Create(System.Globalization.CultureInfo.InvariantCulture,
            $"websites: watching browsers (tab page on 127.0.0.1:{_pages.Port})"));
    }

    private DispatcherQueueTimer CreateWebTimer() {
        var timer = _ui.CreateTimer();
        timer.Interval = WatchInterval;
        timer.IsRepeating = true;
        timer.Tick += (_, _) => _web.Tick();
        return timer;
    }

    private void StopWebsites() {
        // The teardown below runs even when nothing was watching; only the log line depends on the
        // watcher running.
        if (_web.IsRunning) Log?.Invoke("websites: no Block with websites runs; browsers aren't read");
        _webTimer?.Stop();
        _web.Stop();
        foreach (var cover in _webCovers.Values) Give(cover);
        _webCovers.Clear();
        _webDetected.Clear();
        _webWindows.Clear();
        var tabs = _webTabs.Current;
        // The engine is detached before disposal, so calls through SwitchableTabs are refused from
        // then on.
        _webTabs.Current = null;
        tabs?.Dispose();
    }

    private void LookIfBrowser(nint hwnd) {
        if (!_web.IsRunning) return;
        if (BrowserOf(hwnd) is { } a) { _webWindows.Add(a.Window); _web.Look(a.Window, a.Browser); }
    }

    private void OnNameChanged(nint hwnd) {
        // Only the front window or a known browser window is looked at again when its name
        // changes.
        if (_started && _web.IsRunning && (hwnd == Windows.Foreground() || _webWindows.Contains(hwnd))) LookIfBrowser(hwnd);
    }

    private void FollowWebsite(nint window) {
        foreach (var visit in _web.Visits.Where(v => v.Window == window && v.Stage != VisitStage.Parked))
            if (_webCovers.TryGetValue(visit.Reach.Id, out var cover) && visit.Reach.Presentation != Presentation.Room) cover.Follow();
    }

    private (nint Window, KnownBrowser Browser)? FrontBrowser()
    {
        var front = Windows.Foreground();
        if (front == 0) return null;
        // When Dalraro's own cover has the focus, the browser behind that cover is still treated
        // as the front one. This keeps the watch from dropping its visit.
        if (IsDalraro(front)) {
            // our own page has the focus — the browser is still the one being watched
            var visit = _web.Visits.FirstOrDefault(v => _webCovers.TryGetValue(v.Reach.Id, out var cover) && cover.Handle == front);
            return visit is null ? null : (visit.Window, visit.Browser);
        }
        return BrowserOf(front);
    }

    /// <summary>The window behind <paramref name="hwnd"/> when it is a web browser Dalraro may read:
    /// not Dalraro's own, not owned or topmost, a real app window, with an executable Dalraro
    /// recognises and a window class that holds tabs.</summary>
    private (nint Window, KnownBrowser Browser)? BrowserOf(nint hwnd) {
        // Owned, topmost and non-app windows are never treated as browsers.
        if (hwnd == 0 || IsDalraro(hwnd) || Windows.Owner(hwnd) != 0 || Windows.IsTopmost(hwnd)
            || !Windows.IsAppWindow(hwnd)) return null;
        var id = Identify(hwnd);
        var known = id is not null ? BrowserCatalog.FromExecutable(id.Id) : null;
        if (known is not KnownBrowser browser) {
            // the executable is the proof, but the window class says what is refused, and that
            // is the thing worth knowing when a browser escapes
            var wanted = Windows.ClassName(hwnd);
            // Only these two class names are traced when the executable is unknown, once per
            // handle.
            if ((wanted == "Chrome_WidgetWin_1" || wanted == "MozillaWindowClass") && _webTraced.Add(hwnd)) _web.Trace?.Invoke($"0x{hwnd:X} ({wanted}): {id?.Id ?? "no app"}, not a browser Dalraro knows");
            return null;
        }
        if (!BrowserCatalog.IsTabWindowClass(browser, Windows.ClassName(hwnd))) {
            if (_webTraced.Add(hwnd)) _web.Trace?.Invoke($"{browser} 0x{hwnd:X}: not a tab window ({Windows.ClassName(hwnd)})");
            return null;
        }
        return (hwnd, browser);
    }

    private static RoomReason RoomForBrowser(nint window, PixelRect? content) {
        if (Windows.IsFullScreen(window)) return RoomReason.FullScreen;
        // A known content rectangle is measured instead of the whole frame, with the same limits
        // as apps.
        var frame = content ?? Windows.Frame(window);
        var scale = Windows.Scale(window);
        return frame.Width / scale < SmallWidth || frame.Height / scale < SmallHeight ? RoomReason.SmallWindow : RoomReason.None;
    }

    private void TabPageServed(Guid reach, long at) {
        // Only the first request for a reach is timed; both at and visit.Began are WatchClock
        // milliseconds.
        if (!_webDetected.Add(reach)) return;
        var visit = _web.Visits.FirstOrDefault(v => v.Reach.Id == reach);
        if (visit is null) return;
        double delay = at - visit.Began;
        Log?.Invoke(string.Create(System.Globalization.CultureInfo.InvariantCulture,
            $"{visit.Browser}: tab page requested {delay:F0} ms after Dalraro saw the blocked site"));
        TabChanged?.Invoke(this, delay);
    }

    /// <summary>Whole milliseconds on a monotonic clock — both sides of the measurement read it.</summary>
    internal static long WatchClock() => Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000);

    /// <summary>The breath on screen, and nothing else — the whole-app veil and minimising belong
    /// to <see cref="WebsiteWatcher"/>, which knows the browser and the reason.</summary>
    private sealed class Covers(LiveBlockingService service) : IWebsiteCovers {
        /// <summary>
        /// Reuses the reach's cover or takes one, registers the window for move and destroy events,
        /// and refreshes the tab page look before showing it.
        /// </summary>
        public void Present(WebsiteVisit visit, bool keyboard) {
            if (service.Policy is not { } policy) return;
            if (!service._webCovers.TryGetValue(visit.Reach.Id, out var cover)) {
                cover = service.Take();
                service._webCovers[visit.Reach.Id] = cover;
            }
            service._webWindows.Add(visit.Window);
            if (service.TabPageLook is { } ask) service._pages.Look = ask();
            cover.Reach = visit.Reach;
            // Falls back to the bare host when the policy gives no decision for it.
            cover.Title = policy.DecisionForWebsite(visit.Host, visit.Browser)?.RestingLine ?? visit.Host;
            // Blur is used only for whole browser window covers.
            cover.SetBlur(visit.Reach.Presentation == Presentation.BrowserWindow && service.Blur());
            cover.SetContent(policy.VeilContent(visit.Reach));
            Place(cover, visit);
            if (keyboard) cover.TakeKeyboard();
            service._events.FollowProcess(Windows.ProcessId(visit.Window));
            service.Log?.Invoke(string.Create(System.Globalization.CultureInfo.InvariantCulture,
                $"{visit.Browser}: the breath is up ({visit.Reach.Presentation}) {WatchClock() - visit.Began} ms after Dalraro saw the blocked site"));
        }

        public void Show(WebsiteVisit visit, bool keyboard) {
            if (!service._webCovers.TryGetValue(visit.Reach.Id, out var cover)) return;
            Place(cover, visit);
            // Focus is taken only when the cover is not already the foreground window.
            if (keyboard && Windows.Foreground() != cover.Handle) cover.TakeKeyboard();
        }

        public void Hide(WebsiteVisit visit) {
            // Hiding keeps the cover mapped to the reach; Lift below is what returns it to the
            // pool.
            if (service._webCovers.TryGetValue(visit.Reach.Id, out var cover)) cover.Hide();
        }

        public void Lift(WebsiteVisit visit) {
            if (!service._webCovers.Remove(visit.Reach.Id, out var cover)) return;
            service.Give(cover);
        }

        public void Minimize(nint window) => Windows.Minimize(window);

        private static void Place(CoverWindow cover, WebsiteVisit visit) {
            // A room fills the monitor work area, a tab page with a non-empty content area covers
            // just that area, and anything else, including a tab page without content, covers the
            // whole window.
            switch (visit.Reach.Presentation) {
                case Presentation.Room:
                    cover.FillWorkArea(Windows.Monitor(visit.Window).Work);
                    break;
                case Presentation.TabPage when visit.Content is { IsEmpty: false } content:
                    cover.CoverArea(visit.Window, content);
                    break;
                default:
                    cover.Cover(visit.Window);
                    break;
            }
        }
    }

    /// <summary>Forwards to the current engine; while there is none, every read is skipped and
    /// every navigation or command is refused.</summary>
    private sealed class SwitchableTabs : IBrowserTabs
    {
        public IBrowserTabs? Current { get; set; }
        /// <summary>
        /// With no engine the read is skipped and done is never called.
        /// </summary>
        public void Read(nint window, KnownBrowser browser, Action<TabReading?> done) => Current?.Read(window, browser, done);
        public void Navigate(nint window, KnownBrowser browser, string address, Action<NavigateResult, double> done)
        {
            // Without an engine navigation reports NoField with a time of 0.
            if (Current is { } tabs) tabs.Navigate(window, browser, address, done);
            else done(NavigateResult.NoField, 0);
        }
        public bool Bring(nint window) => Current?.Bring(window) ?? false;
        public bool Back(nint window, int steps) => Current?.Back(window, steps) ?? false;
        public bool CloseTab(nint window) => Current?.CloseTab(window) ?? false;
        public void Forget(nint window) => Current?.Forget(window);
        /// <summary>
        /// Current is cleared after disposal, so later calls are refused.
        /// </summary>
        public void Dispose() { Current?.Dispose(); Current = null; }
    }
}
