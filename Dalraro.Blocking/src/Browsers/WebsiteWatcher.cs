using System.Globalization;
using Dalraro.Blocking.Platform;

namespace Dalraro.Blocking.Browsers;

// Keeps the rule that blocked websites can't just be opened. Looked
// after by every tick, seeing the front browser window by window.

/// <summary>A blocked website taken in hand, and how far that has got.</summary>
public sealed class WebsiteWatcher
{
    /// <summary>How long one look at the tab that doesn't show the page may take.</summary>
    public const long NavigateTimeoutMs = 1500;

    /// <summary>How long leaving the page may take before the window is given back.</summary>
    public const long LeaveTimeoutMs = 3000;

    /// <summary>After a visit moves on, how long its cover still takes the keyboard when shown.</summary>
    public const long KeyboardSettleMs = 2000;

    /// <summary>
    /// Consecutive looks that can't find the address field before a
    /// browser that could be covered is taken for one that can't be
    /// reached. One look misses now and then — the tab is mid-load, for
    /// instance.
    /// </summary>
    internal const int MissesBeforeUncovered = 3;

    /// <summary>The most pages parked in each window, counting the one about to begin, kept for going back to.</summary>
    internal const int MaxParkedPerWindow = 4;

    /// <summary>Visits not yet finished, by the reach being carried out.</summary>
    readonly Dictionary<Guid, WebsiteVisit> _visits = new();

    /// <summary>What a browser turned out to be, where it's been found out.</summary>
    readonly Dictionary<KnownBrowser, CoverageState> _learned = new();

    /// <summary>Consecutive looks, per front window, that couldn't find the address field.</summary>
    readonly Dictionary<nint, int> _misses = new();

    /// <summary>True between <see cref="Start"/> and <see cref="Stop"/>.</summary>
    public bool IsRunning { get; private set; }

    /// <summary>
    /// Whether staying off is put away with the window minimised too, so
    /// it can be seen it's gone. A preference in Options; before one
    /// exists, yes.
    /// </summary>
    public Func<bool> MinimiseOnStayOff { get; set; } = () => true;

    /// <summary>Why a window gets a room rather than a tab page — a setting; none before.</summary>
    public Func<nint, PixelRect?, RoomReason> RoomFor { get; set; } = (_, _) => RoomReason.None;

    /// <summary>Where an attempt and every step of it is written down, for the log; none in tests.</summary>
    public Action<string>? Log { get; set; }

    /// <summary>Where the diagnosis version of the log writes, for tracking down a step the session doesn't take; none but when that is on.</summary>
    public Action<string>? Trace { get; set; }

    /// <summary>The most recently written line, per window, so the log hears a window's situation once rather than at every look.</summary>
    readonly Dictionary<nint, string> _traced = new();

    /// <summary>
    /// Every collaborator comes in from outside, the clock included, so tests can drive time and
    /// the browser by hand.
    /// </summary>
    public WebsiteWatcher(IBrowserTabs tabs, IWebsiteCovers covers, TabPageServer pages,
        Func<IBlockingPolicy?> policy, Func<(nint Hwnd, KnownBrowser Browser)?> front,
        Func<long> clock)
    {
        _tabs = tabs;
        _covers = covers;
        _pages = pages;
        _policy = policy;
        _front = front;
        _clock = clock;
    }

    private readonly IBrowserTabs _tabs;
    private readonly IWebsiteCovers _covers;
    private readonly TabPageServer _pages;
    private readonly Func<IBlockingPolicy?> _policy;
    private readonly Func<long> _clock;
    private readonly Func<(nint Hwnd, KnownBrowser Browser)?> _front;

    /// <summary>The visits now, for reading.</summary>
    public IReadOnlyCollection<WebsiteVisit> Visits => _visits.Values;

    /// <summary>
    /// How a browser can be covered: what was found out about it, or else
    /// the catalog's default.
    /// </summary>
    public CoverageState Coverage(KnownBrowser browser)
        => _learned.TryGetValue(browser, out var found) ? found : BrowserCatalog.DefaultCoverage(browser);

    /// <summary>
    /// A kind of browser turned out to be one other than it was keeping to.
    /// </summary>
    public event EventHandler? CoverageChanged;

    /// <summary>
    /// Telling what it already is changes nothing and raises no event, so listeners hear only real
    /// changes.
    /// </summary>
    void Learn(KnownBrowser browser, CoverageState state)
    {
        if (Coverage(browser) == state) return;

        _learned[browser] = state;
        Log?.Invoke($"{browser}: {state}");

        CoverageChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The service has been started; <see cref="Tick"/> is wired up to come around.</summary>
    public void Start()
    {
        if (IsRunning) return;

        IsRunning = true;
        // Ticked once at start so a blocked site already in front is taken in hand without waiting
        // a period.
        Tick(); // the window in front already may be a blocked site's
    }

    /// <summary>The service has been stopped; the waiting goes.</summary>
    public void Stop()
    {
        if (!IsRunning) return;

        IsRunning = false;
        // Copied first because Done removes from the dictionary being walked; every cover is
        // lifted on stop.
        foreach (var visit in _visits.Values.ToList()) Done(visit);

        _misses.Clear();
    }

    /// <summary>One look at <paramref name="window"/>.</summary>
    public void Look(nint window, KnownBrowser browser)
    {
        if (!IsRunning || window == 0) return;

        _tabs.Read(window, browser, Observe);
    }

    /// <summary>
    /// Periodic: visits that have waited too long are tried again, covered
    /// or let go of, and the front window is looked at.
    /// </summary>
    public void Tick()
    {
        if (!IsRunning) return;

        var now = _clock();

        // Copied because Navigate, CoverWindow and Done can each change or remove visits while
        // this runs.
        foreach (var visit in _visits.Values.ToList())
        {
            var waited = now - visit.Since;

            switch (visit.Stage)
            {
                case VisitStage.Navigating when waited > NavigateTimeoutMs:
                    // Two goes at sending the tab away; with NavigateTimeoutMs at 1500 that is
                    // about three seconds before the window is covered.
                    if (visit.Attempts < 2) Navigate(visit);
                    else CoverWindow(visit);    // nothing is changing in this window
                    break;

                // Leaving and Opening are given up after LeaveTimeoutMs whether or not the tab got
                // where it was sent.
                case VisitStage.Leaving or VisitStage.Opening when waited > LeaveTimeoutMs:
                    Done(visit);
                    break;
            }
        }

        var front = _front();
        if (front is not null) Look(front.Value.Hwnd, front.Value.Browser);
    }

    /// <summary>The tabs have changed: the front window is looked at again.</summary>
    public void Refresh()
    {
        var front = _front();
        if (IsRunning && front is not null) Look(front.Value.Hwnd, front.Value.Browser);
    }

    /// <summary>The blocked page was in front again, with the history it has.</summary>
    public void PageSeen(Guid reach, int historyLength)
    {
        if (!_visits.TryGetValue(reach, out var visit)) return;

        visit.HistoryLength = historyLength;

        // Only a visit still on its way is made to arrive; a parked or leaving one just has its
        // history noted.
        if (visit.Stage is VisitStage.Navigating or VisitStage.WaitingToNavigate)
            Arrive(visit);
    }

    /// <summary>A window has closed — everything the service knew about it falls away.</summary>
    public void WindowGone(nint window)
    {
        _misses.Remove(window);
        foreach (var visit in _visits.Values.Where(v => v.Window == window).ToList())
            Done(visit);

        _tabs.Forget(window);
    }

    /// <summary>What one look at a browser window found.</summary>
    public void Observe(TabReading reading)
    {
        // With no policy nothing is blocked, so a look does nothing, not even tracing or counting
        // misses.
        if (!IsRunning || _policy() is not { } policy) return;

        TraceReading(reading);

        if (!reading.Found)
        {
            Missed(reading.Browser, reading.Window);
            return;
        }

        // A found field clears the miss count, so misses only add up when consecutive.
        Found(reading.Browser, reading.Window);

        var here = _visits.Values.Where(v => v.Window == reading.Window).ToList();
        foreach (var visit in here)
            if (reading.Content is { } content && visit.Stage != VisitStage.Parked)
                visit.Content = content;

        var now = _clock();
        var tabPage = _pages.TryReadPage(reading.Address, out var pageReach);

        // Being typed into is left alone: covers over the tab are put away
        // until the typing stops, but not the one for the page being typed
        // on, nor a cover over the whole browser window.
        if (reading.Typing)
        {
            // Only tab covers are put away while typing; a cover over the whole window stays.
            foreach (var visit in here.Where(v => v.Stage == VisitStage.Shown
                && v.Reach.Presentation != Presentation.BrowserWindow
                && (!tabPage || !(pageReach == v.Reach.Id))))
            {
                _covers.Hide(visit);
                visit.Move(VisitStage.Parked, now);
            }
            return;
        }

        // The tab shows our own page; everything after that is about a
        // site the tab is on.
        if (tabPage)
        {
            OnTabPage(here, pageReach, reading, now);
            return;
        }

        var host = BrowserAddress.Host(reading.Address);
        var blocked = host is not null && policy.DecisionForWebsite(host, reading.Browser) is not null;

        // The first visit that settles the reading returns, so a visit already handling this site
        // stops a second one from being begun.
        foreach (var visit in here)
        {
            switch (visit.Stage)
            {
                case VisitStage.Navigating when host == visit.Host:
                    // Nothing is done until the tab shows the page or the tick's timeout fires.
                    return;     // getting there; the timeout is for the case it isn't

                case VisitStage.WaitingToNavigate when host == visit.Host:
                    Navigate(visit);
                    return;

                case VisitStage.Shown when visit.Reach.Presentation == Presentation.BrowserWindow:
                    if (host == visit.Host || blocked)
                    {
                        // The keyboard is taken only in the first KeyboardSettleMs after the visit
                        // moved, and only when its window is in front, so a cover shown later
                        // doesn't steal typing.
                        _covers.Show(visit, keyboard: now - visit.Since < KeyboardSettleMs && IsFront(visit.Window));
                        return;
                    }
                    // The window cover goes once the window is on a site that isn't blocked.
                    Done(visit);
                    continue;

                case VisitStage.Navigating or VisitStage.Shown:
                    _covers.Hide(visit);
                    visit.Move(VisitStage.Parked, now);
                    continue;

                // Still on a blocked site while leaving: another step back is taken.
                case VisitStage.Leaving when blocked:
                    KeepLeaving(visit, now);
                    return;

                case VisitStage.Leaving or VisitStage.Opening:
                    Done(visit);
                    continue;

                default:
                    continue;
            }
        }

        // From here on a new visit may be begun, and only for a blocked site.
        if (!blocked) return;

        var coverage = Coverage(reading.Browser);

        // The browser can't be covered yet, or this window is already being
        // taken off a site: nothing new is begun.
        if (coverage == CoverageState.NotCoveredYet
            || _visits.Values.Any(v => v.Window == reading.Window && v.Stage is VisitStage.Leaving
                or VisitStage.Opening))
            return;

        // Too many parked in this window: the oldest ones are let go of.
        foreach (var visit in _visits.Values
            .Where(v => v.Window == reading.Window && v.Stage == VisitStage.Parked)
            .OrderByDescending(v => v.Since).Skip(MaxParkedPerWindow - 1).ToList())
            Done(visit);

        // Blocked is only true when host is not null, so the null-forgiving here holds.
        Begin(policy, reading, host!, coverage, now);
    }

    /// <summary>Writes what one look found, once per change in a window's situation.</summary>
    void TraceReading(TabReading reading)
    {
        if (Trace is not { } trace) return;

        var site = _pages.TryReadPage(reading.Address, out _)
            ? "the tab page"
            : BrowserAddress.Host(reading.Address) ?? "no site";
        var line = $"{reading.Browser} 0x{reading.Window:X}: {(reading.Found ? "" : "no address field, ")}{(reading.Typing ? "typing, " : "")}{site}";

        // A line the same as last time for this window isn't written again.
        if (_traced.GetValueOrDefault(reading.Window) == line) return;

        _traced[reading.Window] = line;
        trace(line);
    }

    /// <summary>Our own page is what's showing in the tab.</summary>
    void OnTabPage(List<WebsiteVisit> here, Guid reach, TabReading reading, long now)
    {
        // One page per window: covers for other reaches in this window are
        // put away.
        foreach (var other in here.Where(v => v.Reach.Id != reach && v.Stage == VisitStage.Shown))
        {
            _covers.Hide(other);
            other.Move(VisitStage.Parked, now);
        }

        // A page for a reach from another window is ignored, so one window's page can't move
        // another's visit.
        if (!_visits.TryGetValue(reach, out var visit) || visit.Window != reading.Window) return;

        switch (visit.Stage)
        {
            case VisitStage.Navigating or VisitStage.WaitingToNavigate:
                Arrive(visit);
                return;

            case VisitStage.Parked:
                // Come back to: the page is shown again.
                Arrive(visit);
                return;

            case VisitStage.Shown:
                _covers.Show(visit, keyboard: now - visit.Since < KeyboardSettleMs && IsFront(visit.Window));
                return;

            case VisitStage.Leaving or VisitStage.Opening:
                // Still on the way out: resending after a while covers a key
                // not having landed.
                if (now - visit.Since > 1000 && visit.Attempts < 2)
                {
                    visit.Attempts++;
                    SendLeavingKeys(visit, now);
                }
                return;
        }
    }

    /// <summary>Start keeping <paramref name="host"/> off its tab in <paramref name="reading"/>'s window.</summary>
    void Begin(IBlockingPolicy policy, TabReading reading, string host, CoverageState coverage, long now)
    {
        // Asked before the presentation is chosen, since a room overrides how the browser can be
        // covered.
        var room = RoomFor(reading.Window, reading.Content);

        // A room takes precedence over the capability.
        var presentation = room != RoomReason.None ? Presentation.Room
            : coverage == CoverageState.WindowRests ? Presentation.BrowserWindow
            : Presentation.TabPage;

        var reach = Reach.Create(new ReachTarget.Website(host, reading.Browser), presentation,
            DateTimeOffset.Now, room);

        var visit = new WebsiteVisit(reach, reading.Window, reading.Browser, host,
            reading.Address ?? host, reading.Content, now);
        // Recorded before DidReach and the first navigate, so callbacks that come back at once
        // find the visit.
        _visits[reach.Id] = visit;

        Log?.Invoke($"{reading.Browser}: {host} is blocked: {presentation}"
            + (room == RoomReason.None ? "" : $" ({room})"));

        policy.DidReach(reach);

        if (presentation == Presentation.BrowserWindow)
        {
            // The whole window is covered at once, and the cover takes the
            // keyboard.
            visit.Move(VisitStage.Shown, now);
            visit.Presented = true;
            _covers.Present(visit, keyboard: true);
            return;
        }

        // The page is made live before the tab is sent to it, so the tab doesn't arrive at a page
        // not yet served.
        _pages.Live(reach.Id);
        Navigate(visit);
    }

    /// <summary>Send <paramref name="visit"/>'s window to its way off the site.</summary>
    void Navigate(WebsiteVisit visit)
    {
        var now = _clock();

        // Counted before sending; Tick compares this against two to decide between retrying and
        // covering the window.
        visit.Attempts++;
        visit.Move(VisitStage.Navigating, now);
        _tabs.Navigate(visit.Window, visit.Browser, _pages.PageFor(visit.Reach.Id),
            (result, ms) => Navigated(visit, result, ms));
    }

    void Navigated(WebsiteVisit visit, NavigateResult result, double ms)
    {
        // A callback for a visit that is done, or moved on meanwhile, is dropped.
        if (!_visits.ContainsKey(visit.Reach.Id) || visit.Stage != VisitStage.Navigating) return;

        Log?.Invoke(string.Create(CultureInfo.InvariantCulture,
            $"{visit.Browser}: changing the tab: {result} in {ms:F0} ms"));

        switch (result)
        {
            case NavigateResult.Sent:
                visit.Navigated = true;
                return;

            case NavigateResult.NotInFront:
                // Not in front isn't a failure: the count starts over and the visit waits until
                // its host is in front again.
                visit.Attempts = 0;
                visit.Move(VisitStage.WaitingToNavigate, _clock());
                return;

            case NavigateResult.Refused:
                // A browser that won't be navigated, after all. The window
                // is covered instead.
                Learn(visit.Browser, CoverageState.WindowRests);
                CoverWindow(visit);
                return;

            default:
                Done(visit);
                return;
        }
    }

    /// <summary>The blocked page is in front: its cover is shown.</summary>
    void Arrive(WebsiteVisit visit)
    {
        visit.Move(VisitStage.Shown, _clock());

        if (visit.Presented)
            _covers.Show(visit, keyboard: IsFront(visit.Window));
        else
        {
            visit.Presented = true;
            _covers.Present(visit, keyboard: IsFront(visit.Window));
        }
    }

    /// <summary>
    /// The tab can't be navigated: the whole browser window is covered
    /// instead, and the tab page for the reach is let go of.
    /// </summary>
    void CoverWindow(WebsiteVisit visit)
    {
        _pages.Forget(visit.Reach.Id);
        // The room reason is cleared too, since the window cover replaces any room.
        visit.Reach = visit.Reach with { Presentation = Presentation.BrowserWindow, RoomReason = RoomReason.None };
        visit.Move(VisitStage.Shown, _clock());
        visit.Presented = true;
        _covers.Present(visit, keyboard: true);
    }

    bool IsFront(nint window) => _front() is { } front && front.Hwnd == window;

    /// <summary>The carrier has said how a rule's go ended, or that there will never be a go.</summary>
    public bool Finish(Reach reach, PauseOutcome outcome)
    {
        ArgumentNullException.ThrowIfNull(reach);

        if (!_visits.TryGetValue(reach.Id, out var visit)) return false;

        var now = _clock();
        // Only a tab actually sent to the page can be led back or away; a window cover has nothing
        // to undo.
        var navigated = visit.Navigated && visit.Reach.Presentation != Presentation.BrowserWindow;

        Log?.Invoke($"{visit.Browser}: {outcome.GetType().Name} on {visit.Host} (history {visit.HistoryLength?.ToString(CultureInfo.InvariantCulture) ?? "unknown"})");

        switch (outcome)
        {
            case PauseOutcome.Open when navigated:
                // The tab is brought to the front and sent back to the
                // address it was on.
                visit.Attempts = 0;
                visit.Move(VisitStage.Opening, now);
                SendLeavingKeys(visit, now);
                return true;

            case PauseOutcome.StayOff or PauseOutcome.CloseApp when navigated:
                // Away from the blocked site: back through the history, or
                // the tab closed.
                visit.Attempts = 0;
                // Two history entries are taken as the blocked site and the page, so a history of
                // 5 gives 3 backs; unknown gives 2.
                visit.BacksLeft = visit.HistoryLength is { } history
                    ? Math.Max(0, history - 2)
                    : 2;
                visit.Move(VisitStage.Leaving, now);
                SendLeavingKeys(visit, now, close: outcome is PauseOutcome.CloseApp);
                return true;

            case PauseOutcome.StayOff or PauseOutcome.CloseApp when visit.Reach.Presentation == Presentation.BrowserWindow:
                if (MinimiseOnStayOff()) _covers.Minimize(visit.Window);
                Done(visit);
                return true;

            default:
                Done(visit);
                return true;
        }
    }

    /// <summary>The keys that take <paramref name="visit"/>'s tab off its site.</summary>
    void SendLeavingKeys(WebsiteVisit visit, long now, bool close = false)
    {
        // Watched again until the page is where it should be.
        visit.Since = now;

        bool went;
        if (visit.Stage == VisitStage.Opening)
        {
            went = _tabs.Bring(visit.Window);
            if (went) _tabs.Navigate(visit.Window, visit.Browser, visit.Address, (_, _) => { });
        }
        else
            went = close || visit.HistoryLength is 1
                ? _tabs.CloseTab(visit.Window)
                : _tabs.Back(visit.Window, 1);

        // A failed key is retried by the callers until the second attempt, then the visit is given
        // up.
        if (!went && visit.Attempts >= 2) Done(visit);
    }

    /// <summary>
    /// The tab is still on the blocked site while leaving: one step back
    /// through the history at a time, and the tab closed once none are left.
    /// </summary>
    void KeepLeaving(WebsiteVisit visit, long now)
    {
        // Steps at least 400 ms apart, giving each back time to land before the next.
        if (now - visit.Since < 400) return;

        visit.Since = now;

        if (visit.BacksLeft > 0)
        {
            visit.BacksLeft--;
            _tabs.Back(visit.Window, 1);
            return;
        }

        _tabs.CloseTab(visit.Window);
    }

    /// <summary>
    /// Done with: the visit is forgotten, its tab page let go of and its
    /// cover lifted.
    /// </summary>
    void Done(WebsiteVisit visit)
    {
        // Removing first makes Done safe to call twice; the page and cover are released only once.
        if (_visits.Remove(visit.Reach.Id))
        {
            _pages.Forget(visit.Reach.Id);
            _covers.Lift(visit);
        }
    }

    /// <summary><paramref name="window"/> looked like a browser but the field couldn't be found.</summary>
    void Missed(KnownBrowser browser, nint window)
    {
        // Only for browsers the catalog says can be learned about this way.
        if (!BrowserCatalog.LearnsFromMiss(browser)) return;

        // A missing entry counts as zero, so the first miss is one.
        var misses = _misses.GetValueOrDefault(window) + 1;
        _misses[window] = misses;

        if (misses >= MissesBeforeUncovered) Learn(browser, CoverageState.NotCoveredYet);
    }

    void Found(KnownBrowser browser, nint window)
    {
        _misses.Remove(window);

        // A browser once found is taken back into being covered as soon as the field is seen
        // again.
        if (Coverage(browser) == CoverageState.NotCoveredYet)
            Learn(browser, CoverageState.Covered);
    }
}
