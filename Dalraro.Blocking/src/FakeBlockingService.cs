namespace Dalraro.Blocking;

/// <summary>The fake seam for the whole block path: the service's singleton, the
/// same records real code produces, and no UI Automation, no WinForms, no foreground booth. It does
/// no work on a timer; the tests drive <see cref="Refresh"/> themselves, the way the real tick would.</summary>
public sealed class FakeBlockingService : IBlockingService
{
    /// <summary>
    /// Five apps that reach different presentations: Skyward always gets a room for exclusive full
    /// screen, the rest a veil at the default window size.
    /// </summary>
    public static IReadOnlyList<FakeApp> DefaultApps { get; } =
    [
        new(new AppIdentity("slack.exe", "Slack", 4100), Windows: 2),
        new(new AppIdentity("discord.exe", "Discord", 4200)),
        new(new AppIdentity("5319275A.WhatsAppDesktop", "WhatsApp", 4300)),
        new(new AppIdentity("steam.exe", "Steam", 4400, Category: "games")),
        new(new AppIdentity("skyward.exe", "Skyward", 4500, Category: "games"), ExclusiveFullScreen: true),
    ];

    private BlockingHealth _health;
    private readonly Dictionary<Guid, Reach> _reaches = new();
    private readonly HashSet<string> _resting = new();
    private readonly HashSet<string> _minimised = new();

    public FakeBlockingService(IEnumerable<FakeApp>? apps = null, BlockingHealth? health = null)
    {
        // Copied into a list, so tests can add or change apps without touching DefaultApps.
        Apps = (apps ?? DefaultApps).ToList();
        _health = health ?? new BlockingHealth(
            [
                new(KnownBrowser.Edge, CoverageState.Covered, true),
                new(KnownBrowser.Chrome, CoverageState.Covered, true),
                new(KnownBrowser.Brave, CoverageState.Covered, true),
                new(KnownBrowser.Opera, CoverageState.Covered, true),
                new(KnownBrowser.Vivaldi, CoverageState.WindowRests, true),
                new(KnownBrowser.Firefox, CoverageState.NotCoveredYet, true),
            ],
            StartupState.Enabled,
            WatcherRegistered: true);
    }

    public List<FakeApp> Apps { get; }
    public IBlockingPolicy? Policy { get; set; }
    public List<string> Log { get; } = [];
    public BlockingHealth Health => _health;
    public event EventHandler<BlockingHealth>? HealthChanged;
    public IReadOnlyCollection<string> Resting => _resting;
    public IReadOnlyCollection<string> Minimised => _minimised;

    public void SetHealth(BlockingHealth health)
    {
        _health = health;
        HealthChanged?.Invoke(this, health);
    }

    public void Start() => Log.Add("start");
    public void Stop()
    {
        Log.Add("stop");
        // Only resting is cleared; minimised apps and open reaches remain after a stop.
        _resting.Clear();
    }
    public void RecheckHealth() => Log.Add("recheckHealth");

    /// <summary>One foreground sweep: apps still running that the policy rests hold their slot, apps
    /// that came back are let go.</summary>
    public void Refresh()
    {
        Log.Add("refresh");
        if (Policy is null) return;
        foreach (var app in Apps)
        {
            var decision = Policy.Decision(app.Identity);
            if (decision is not null)
            {
                // An app the user sent away with StayOff or CloseApp stays out of the resting set
                // until a new reach clears it.
                if (!_minimised.Contains(app.Identity.Id)) _resting.Add(app.Identity.Id);
            }
            else
            {
                // Resting is dropped as soon as the policy stops acting on the app, even if its
                // pause is still open.
                _resting.Remove(app.Identity.Id);
            }
        }
    }

    /// <summary>The singleton point a real foreground would have already passed: returns the reach the
    /// real path would build, or null when the app is unknown or the policy does not act on it.</summary>
    public Reach? SimulateReach(string appId, DateTimeOffset? at = null)
    {
        // Lookup ignores case, but every set below is keyed by the exact Id from the fixture.
        var app = Apps.FirstOrDefault(a => string.Equals(a.Identity.Id, appId, StringComparison.OrdinalIgnoreCase));
        if (app is null || Policy?.Decision(app.Identity) is null) return null; // allowed apps are untouched
        // A fresh reach ends the minimised hold, so the next refresh can rest the app again.
        _minimised.Remove(app.Identity.Id);

        // The first matching arm wins: administrator beats full screen, and either size under the
        // limit (for example 500 by 800) gives a small-window room.
        var (presentation, why) = app switch
        {
            { Elevated: true } => (Presentation.Room, RoomReason.Administrator),
            { ExclusiveFullScreen: true } => (Presentation.Room, RoomReason.ExclusiveFullScreen),
            { FullScreen: true } => (Presentation.Room, RoomReason.FullScreen),
            { Width: < 560 } or { Height: < 420 } => (Presentation.Room, RoomReason.SmallWindow),
            _ => (Presentation.Veil, RoomReason.None),
        };
        var reach = Reach.Create(new ReachTarget.App(app.Identity), presentation, at ?? DateTimeOffset.Now, why);
        _reaches[reach.Id] = reach;
        Policy.DidReach(reach);
        _resting.Add(app.Identity.Id);
        // The reason is only logged for a room, such as "reach skyward.exe Room
        // ExclusiveFullScreen"; a veil logs just the app and presentation.
        Log.Add($"reach {app.Identity.Id} {presentation}{(why is RoomReason.None ? "" : $" {why}")}");
        return reach;
    }

    /// <summary>The same point for a watched website: a browser not covered yet gives nothing, one
    /// whose window rests gets a window, and the others a tab.</summary>
    public Reach? SimulateWebsite(string host, KnownBrowser browser, DateTimeOffset? at = null)
    {
        if (Policy?.DecisionForWebsite(host, browser) is null) return null;
        // A browser missing from the health list counts as covered and gets a tab.
        var state = Health.Browsers.FirstOrDefault(b => b.Browser == browser)?.State ?? CoverageState.Covered;
        if (state is CoverageState.NotCoveredYet) return null;
        // Website reaches never enter the resting set, so Refresh and Finish leave that set alone
        // for them.
        var presentation = state is CoverageState.WindowRests ? Presentation.BrowserWindow : Presentation.TabPage;
        var reach = Reach.Create(new ReachTarget.Website(host, browser), presentation, at ?? DateTimeOffset.Now);
        _reaches[reach.Id] = reach;
        Policy.DidReach(reach);
        Log.Add($"website {host} {presentation}");
        return reach;
    }

    public IReadOnlyCollection<Reach> OpenReaches => _reaches.Values;

    public void Finish(Reach reach, PauseOutcome outcome)
    {
        // Removing an unknown or already finished reach does nothing, so finishing twice is
        // harmless.
        _reaches.Remove(reach.Id);
        if (reach.Target is not ReachTarget.App app)
        {
            Log.Add("finish website " + outcome.GetType().Name);
            return;
        }
        _resting.Remove(app.Identity.Id);
        // Other outcomes let the app go with no hold, so the next refresh can rest it again.
        if (outcome is PauseOutcome.StayOff or PauseOutcome.CloseApp) _minimised.Add(app.Identity.Id);
        Log.Add("finish " + app.Identity.Id + " " + outcome.GetType().Name);
    }

    /// <summary>One app in the fixture: the foreground window stood in for either way of being present.</summary>
    public sealed record FakeApp(
        AppIdentity Identity,
        int Windows = 1,
        int Width = 1100,
        int Height = 740,
        bool FullScreen = false,
        bool Elevated = false,
        bool ExclusiveFullScreen = false);
}
