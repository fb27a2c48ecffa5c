using Dalraro.Localization;
using Dalraro.Shared;

namespace Dalraro.AppCore;

/// <summary>
/// Keeps every snapshot it is given, so they can be looked at afterwards.
/// </summary>
public sealed class FakeWidgetPublisher : IWidgetPublisher
{
    public List<WidgetSnapshot> Published { get; } = new();

    public void Publish(WidgetSnapshot snapshot)
    {
        Published.Add(snapshot);
    }
}

/// <summary>
/// Writes each snapshot to the shared file and asks for a reload, no more
/// often than once per minimum gap.
/// </summary>
public sealed class SharedFileWidgetPublisher : IWidgetPublisher
{
    private readonly SharedFile<WidgetSnapshot> file;
    private readonly IScheduler scheduler;
    private readonly Action reload;
    private readonly TimeSpan _gap;
    private ScheduledWork? _coolingDown;
    private bool _reloadWaiting;

    public SharedFileWidgetPublisher(SharedFile<WidgetSnapshot> file, IScheduler scheduler,
        Action reload, TimeSpan? minimumGap = null)
    {
        this.file = file;
        this.scheduler = scheduler;
        this.reload = reload;
        _gap = minimumGap ?? TimeSpan.FromSeconds(5);
    }

    public void Publish(WidgetSnapshot snapshot)
    {
        ArgumentNullException.ThrowIfNull(snapshot);
        // A failed write is dropped and the reload still goes ahead, so the widget rereads
        // whatever the file last held.
        try
        {
            file.Write(snapshot);
        }
        catch (IOException) { }
        catch (UnauthorizedAccessException) { }

        // While cooling down, any number of publishes collapse into one waiting reload that runs
        // when the gap ends.
        if (_coolingDown is not null)
        {
            _reloadWaiting = true;
            return;
        }
        ReloadNow();
    }

    private void ReloadNow()
    {
        // Cleared before reloading, so a publish during the reload itself is remembered for the
        // next gap.
        _reloadWaiting = false;
        reload();
        // Every reload starts a fresh gap; with the default of 5 seconds, a run of publishes
        // reloads at most once every 5 seconds.
        _coolingDown = scheduler.After(_gap, Cooled);
    }

    private void Cooled()
    {
        _coolingDown = null;
        // A waiting reload starts another gap, so steady publishing reloads once per gap and not
        // faster.
        if (_reloadWaiting) ReloadNow();
    }
}

/// <summary>
/// Keeps the widget caught up with the model, publishing once its changes
/// have settled.
/// </summary>
public sealed class WidgetFeed
{
    private readonly AppModel _model;
    private readonly TimeSpan _settle;
    private readonly IScheduler _scheduler;

    // Set while a check is waiting, so many changes at once are one check at
    // the end of a short wait rather than one each.
    private ScheduledWork? _pending;
    private WidgetSnapshot? _lastContent;

    // A feed that has never started writes nothing, so building one is not
    // itself a question the extension needs to go and answer.
    private bool _started;

    public WidgetFeed(AppModel model, IScheduler? scheduler = null, TimeSpan? settle = null)
    {
        ArgumentNullException.ThrowIfNull(model);
        _model = model;
        _scheduler = scheduler ?? model.Env.Scheduler;
        _settle = settle ?? TimeSpan.FromMilliseconds(500);
    }

    public void Start()
    {
        if (_started) return;
        _started = true;
        // Subscribed only once, because the guard above stops a second Start adding another
        // handler.
        _model.Changed += (_, _) => Changing();
        PublishIfChanged();
    }

    /// <summary>
    /// On quitting, cancels any check still waiting and publishes a snapshot
    /// at once, whether or not it differs from the last one.
    /// </summary>
    public void PublishQuit()
    {
        // Cancelled first, so a check still waiting cannot publish after the quit snapshot.
        _pending?.Cancel();
        _pending = null;
        var now = _model.WidgetSnapshot(isRunning: false);
        // Stored so the published content is what later checks compare against.
        _lastContent = Content(now);
        _model.Env.Widgets.Publish(now);
    }

    // Publishes only when the content, with its times set aside, has changed.
    internal void PublishIfChanged()
    {
        var snapshot = _model.WidgetSnapshot();
        var content = Content(snapshot);
        // Records compare by value, so equal content is skipped; the first call always publishes
        // because the last content starts null.
        if (content == _lastContent) return;
        _lastContent = content;
        _model.Env.Widgets.Publish(snapshot);
    }

    // Waits for the model to settle before checking.
    private void Changing()
    {
        // A check already waiting covers this change too, since it reads the model only when it
        // runs.
        if (_pending is not null || !_started) return;
        // Cleared before publishing, so changes made while publishing schedule a new check.
        _pending = _scheduler.After(_settle, () => { _pending = null; PublishIfChanged(); });
    }

    // The snapshot with the times that move on their own cleared, so two
    // snapshots that differ only in those compare equal.
    internal static WidgetSnapshot Content(WidgetSnapshot snapshot)
    {
        var phases = snapshot.Phases;
        if (!phases.IsEmpty)
        {
            // Only the first phase's start is cleared; later phases keep theirs and still count as
            // a change.
            phases = phases.SetItem(0, phases[0] with { Start = DateTimeOffset.MinValue });
        }
        return snapshot with
        {
            WrittenAt = DateTimeOffset.MinValue,
            Horizon = DateTimeOffset.MinValue,
            Phases = phases
        };
    }
}
