using System.Collections.Immutable;
using Dalraro.Blocking;
using Dalraro.Breathing;
using Dalraro.Data;
using Dalraro.Domain;
using Dalraro.Shared;

namespace Dalraro.AppCore;

/// <summary>
/// Everything a session needs around Dalraro.
///
/// Everything is an interface. The app builds the real one; tests build one
/// on fakes or from a <see cref="Seed"/>. Nothing here knows which.
///
/// <see cref="AlwaysOpen"/> is the set the block window never covers: Dalraro
/// itself, its watcher and guard, and the parts of Windows you need to get
/// back to work or into the machine.
/// </summary>
public sealed class AppEnvironment
{
    // Left null, these fall back to fakes.
    private ISystemSetup? setup;
    /// <summary>
    /// Each of these optional services is created on the first read when none was supplied, and the
    /// same instance is returned afterward.
    /// </summary>
    private IWidgetPublisher? widgets;
    private IUpdates? updates;
    private IKeepAliveStore? keepAlive;

    /// <summary>
    /// A machine built from a seed.
    /// </summary>
    public static AppEnvironment Seeded(Seed seed, SeedOptions? options = null) =>
        Seeds.Environment(seed, options);

    public required IClocks Clocks { get; init; }
    public required IDalraroStore Store { get; init; }
    public required ISecureStore Secure { get; init; }
    public required IBlockingService Blocking { get; init; }
    public required IAppCatalog Catalog { get; init; }
    public required INotifier Notifier { get; init; }
    public required IBreathingFactory Breathing { get; init; }
    public required IScheduler Scheduler { get; init; }

    /// <summary>
    /// Optional; null where there is none.
    /// </summary>
    public IActivitySampler? Sampler { get; init; }

    /// <summary>True when the stores came from a <see cref="Seed"/> rather than
    /// from real settings.</summary>
    public bool IsSeeded { get; init; }

    public ISystemSetup Setup
    {
        // When Blocking is not a FakeBlockingService, the fake setup receives null.
        get => setup ??= new FakeSystemSetup(Blocking as FakeBlockingService);
        init => setup = value;
    }

    public IWidgetPublisher Widgets
    {
        get => widgets ??= new FakeWidgetPublisher();
        init => widgets = value;
    }

    public IUpdates Updates
    {
        get => updates ??= new FakeUpdates();
        init => updates = value;
    }

    public IKeepAliveStore KeepAlive
    {
        // The default starts empty, which reads as no earlier process having left state behind.
        get => keepAlive ??= new MemoryKeepAliveStore();
        init => keepAlive = value;
    }

    /// <summary>
    /// Built fresh on every read, and it includes OwnAppId as currently set, so overriding that
    /// init property changes the set.
    /// </summary>
    public ImmutableHashSet<AppId> AlwaysOpen =>
        ImmutableHashSet.Create(
            new AppId(OwnAppId),
            new AppId("brilatec.exe"),
            new AppId("torviren.exe"),
            new AppId("explorer.exe"),
            new AppId("systemsettings.exe"),
            new AppId("windows.immersivecontrolpanel"),
            new AppId("taskmgr.exe"),
            new AppId("lockapp.exe"),        // lock screen — covering it locks you out
            new AppId("logonui.exe"),        // sign-in — same reasoning
            new AppId("consent.exe"),        // UAC — cover it and nothing can elevate
            new AppId("searchhost.exe"),     // Start — taskbar and window switching
            new AppId("startmenuexperiencehost.exe"),
            new AppId("shellexperiencehost.exe"),   // the taskbar itself
            new AppId("applicationframehost.exe"),  // hosts UWP windows we must reach
            new AppId("Microsoft.Windows.ShellExperienceHost"),
            new AppId("Microsoft.Windows.StartMenuExperienceHost"));

    /// <summary>
    /// Unlike the other properties, this is settable after construction.
    /// </summary>
    public DalraroCalendar Calendar { get; set; } = DalraroCalendar.Current;
    public double BreathSpeed { get; init; } = 1;
    public string OwnAppId { get; init; } = "dalraro.exe";
    public Func<bool> HeadphonesConnected { get; init; } = () => false;

    /// <summary>The Windows languages, in preference order. Defaults to the
    /// current UI culture.</summary>
    public Func<IReadOnlyList<string>> WindowsLanguages { get; init; } =
        () => [System.Globalization.CultureInfo.CurrentUICulture.Name];

    /// <summary>
    /// Diagnostics for the edges. Does nothing unless the app sets one.
    /// </summary>
    public Action<string> Log { get; init; } = _ => { };
}

/// <summary>
/// A breathing factory for tests: no audio, no announcements, and a clock
/// that runs at the given speed.
/// </summary>
public sealed class SilentBreathingFactory(SessionLibrary library, double speed = 1) : IBreathingFactory
{
    /// <summary>
    /// Null means there is no audio at all, not silence played through a device.
    /// </summary>
    public ISessionAudio? MakeAudio() => null;
    public IPhaseAnnouncer MakeAnnouncer() => new SilentAnnouncer();

    public SessionScript Script(SessionKey key, SessionVariant variant = default) =>
        library.Script(key, variant);

    public ISessionClock MakeClock() => new SpeedClock(speed);

    private sealed class SilentAnnouncer : IPhaseAnnouncer
    {
        public void Announce(BreathCue cue) { }
    }

    /// <summary>
    /// Scales the wall clock's reading; at speed 2, one real second reads as 2.
    /// </summary>
    private sealed class SpeedClock(double speed) : ISessionClock
    {
        private readonly WallClock _wall = new();
        public double Elapsed => _wall.Elapsed * speed;
        public void Start() => _wall.Start();
        public void Pause() => _wall.Pause();
        public void Resume() => _wall.Resume();
        public void Stop() => _wall.Stop();
    }
}
