using Dalraro.Blocking;
using Dalraro.Domain;
using Dalraro.Shared;

namespace Dalraro.AppCore;

/// <summary>
/// Watches what the person is doing and reports each fact as it is seen.
/// </summary>
public interface IActivitySampler
{
    /// <summary>
    /// The callback is given once at start and is called for each fact as it is seen.
    /// </summary>
    void Start(Action<ActivityFact> report);
    void Stop();
}

/// <summary>
/// The apps installed on this machine.
/// </summary>
public interface IAppCatalog
{
    InstalledApp App(AppId id);
    IReadOnlyList<InstalledApp> InstalledApps();
    InstalledApp AppAt(string path);
    IReadOnlyList<InstalledApp> Games();
    Task<byte[]> IconAsync(AppId id, int pixels);
}

public interface IClocks
{
    DateTimeOffset Now();
    MonotonicReading Monotonic();
}

public interface IKeepAliveStore
{
    KeepAliveState? Read();
    void Write(KeepAliveState state);
}

public interface INotifier
{
    NotificationSetting Setting { get; }
    void Schedule(DalraroNotification notification);
    void Cancel(IReadOnlyCollection<string> ids);
}

public interface IScheduler
{
    /// <summary>
    /// Both return the work so the caller can cancel it; After runs once, Every repeats.
    /// </summary>
    ScheduledWork After(TimeSpan delay, Action action);
    ScheduledWork Every(TimeSpan interval, Action action);
}

/// <summary>
/// What the app needs from Windows: starting with it, the guard service,
/// and opening settings pages and links.
/// </summary>
public interface ISystemSetup
{
    StartupState StartupState { get; }
    event EventHandler StartupStateChanged;
    Task<StartupState> SetStartWithWindows(bool on);
    bool WatcherRegistered { get; }
    Task SetWatcher(bool on);
    GuardState GuardState { get; }
    Task<GuardState> SetUpGuard();
    Task<GuardState> LetGuardGo();
    /// <summary>
    /// The guard is told the app, when the block ends and when it began; each call answers whether
    /// the guard is holding.
    /// </summary>
    Task<GuardReply> GuardBegin(string appPath, DateTimeOffset until, DateTimeOffset started);
    Task<GuardReply> GuardHeartbeat();
    Task<GuardReply> GuardEnd();
    void GuardSessionEnding();
    bool IsAdministrator { get; }
    OrbVisibility OrbVisibility { get; }
    void Open(WindowsSettingsPage page);
    void Open(Uri link);
    string AppPath { get; }
}

public interface IUpdates
{
    bool IsAvailable { get; }
    bool AutomaticChecks { get; set; }
    DateTimeOffset? LastChecked { get; }
    bool IsChecking { get; }
    string AvailableVersion { get; }
    event EventHandler Changed;
    void CheckNow();
    void Install();
}

public interface IWidgetPublisher
{
    /// <summary>
    /// Takes the whole status each time rather than a change to it.
    /// </summary>
    void Publish(WidgetSnapshot snapshot);
}
