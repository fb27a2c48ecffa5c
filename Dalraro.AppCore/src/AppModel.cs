using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Dalraro.Blocking;
using Dalraro.Data;
using Dalraro.Domain;
using Dalraro.Localization;
using Dalraro.Shared;

namespace Dalraro.AppCore;

/// <summary>
/// What Dalraro knows and what to do about it. The platform services hand the
/// raw facts here — which app is frontmost, what the guard and the startup
/// registration say — and this type holds the blocks, lists and Focus and
/// their rules.
/// </summary>
public sealed class AppModel : ObservableModel, IBlockingPolicy
{
    private readonly ImmutableHashSet<AppId> _alwaysOpen;
    private TrustedCheckpoint _checkpoint;
    private ScheduledWork? _nextRefresh;
    private ScheduledWork? _heartbeat;
    private bool _started;
    private DateTimeOffset? _firstUse;
    private Moment _now;
    private BlockingHealth _health;
    internal const int SilentRetry = 15;
    private bool _guardPromptOpen;
    private KeepAliveState? _lastKeepAlive;
    private bool _registeringWatcher;
    private DateTimeOffset? _bypassNotedAt;
    private DateTimeOffset? _switchNotifiedAt;
    private readonly GuardSync _guard = new();
    private readonly Dictionary<string, DalraroNotification> _scheduledNotifications = new();
    private Dictionary<string, DateTimeOffset> _uncoveredNotified = new();
    private readonly SwitchWatch _switchWatch = new();

    public AppModel(AppEnvironment env)
    {
        ArgumentNullException.ThrowIfNull(env);
        Env = env;
        _alwaysOpen = env.AlwaysOpen;
        _now = new Moment(env.Clocks.Now(), TrustedInstant.Zero);
        _health = env.Blocking.Health;
    }

    public AppEnvironment Env { get; }

    public ImmutableArray<Block> Blocks
    {
        get;
        private set => Set(ref field, value);
    } = [];

    public ImmutableArray<AppList> Lists
    {
        get;
        private set => Set(ref field, value);
    } = [];

    /// <summary>The last Focus started, until it's a day past its end.</summary>
    public FocusSession? Focus
    {
        get;
        private set => Set(ref field, value);
    }

    /// <summary>Unlocks granted and not yet over.</summary>
    public ImmutableArray<UnlockGrant> Grants
    {
        get;
        private set => Set(ref field, value);
    } = [];

    /// <summary>Occurrences ended early, so they don't come back; kept for three days.</summary>
    public ImmutableArray<EndedOccurrence> EndedOccurrences
    {
        get;
        private set => Set(ref field, value);
    } = [];

    /// <summary>Ultra Hard runs the planner has laid down.</summary>
    public ImmutableArray<UltraHardRun> Runs
    {
        get;
        private set => Set(ref field, value);
    } = [];

    /// <summary>What's shut and what's running, as the last <see cref="Refresh"/> computed.</summary>
    public BlockPlan Plan
    {
        get;
        private set => Set(ref field, value);
    } = BlockPlan.Empty;

    /// <summary>
    /// Now, as of the last refresh. Refreshed once a minute, and at the next
    /// boundary of the plan when that comes sooner.
    /// </summary>
    public Moment Now
    {
        get => _now;
        private set => Set(ref _now, value);
    }

    public ImmutableArray<ActivityEvent> Events
    {
        get;
        private set => Set(ref field, value);
    } = [];

    /// <summary>Screen time as recorded so far.</summary>
    public ScreenTime ScreenTime
    {
        get;
        private set => Set(ref field, value);
    } = new();

    /// <summary>When screen time was last written out, so a busy minute doesn't write every change.</summary>
    private DateTimeOffset _lastScreenTimeSave = DateTimeOffset.MinValue;

    private BreatheBreakTracker _breatheBreak = new();
    public WindowsSettings Settings
    {
        get;
        private set => Set(ref field, value);
    } = new();

    public BlockingHealth Health
    {
        get => _health;
        private set => Set(ref _health, value);
    }

    /// <summary>The Emergency Exits used, as the secure store keeps them.</summary>
    public EmergencyExitLedger Ledger
    {
        get;
        private set => Set(ref field, value);
    } = new(default, null);

    /// <summary>What the last Focus setup remembers for the next one.</summary>
    public FocusMemory FocusMemory
    {
        get;
        private set => Set(ref field, value);
    } = new(default, FocusDuration.Fifty, true);

    /// <summary>
    /// The Ultra Hard hold running now: until the latest Ultra Hard end, and
    /// started no later than now. Null while none is running.
    /// </summary>
    public UltraHardHold? UltraHardHold
    {
        get
        {
            var wall = Now.Wall;
            // The latest end is used among all Ultra Hard sources, not just one of them. With an
            // Ultra Hard block ending at 18:00 and another held until 21:00, the hold runs until
            // 21:00.
            var held = Plan.Sources
                .Where(source => source.Strictness == Strictness.UltraHard)
                .ToList();
            var stillHeld = held
                .Select(source => source.UltraHardUntil ?? source.Interval.End)
                .Where(end => end > wall)
                .ToList();
            if (stillHeld.Count == 0) return null;
            var longest = stillHeld.Max();
            // The start of the hold is the earlier of now and either the cap time minus the
            // longest allowed occurrence or, without a cap, the earliest start among the Ultra
            // Hard sources. It is never later than now. The guard receives this start together
            // with the end, and NotedInThisCommitment uses it to bound the current commitment.
            var cap = Plan.UltraHardCapAt is { } capAt
                ? capAt - UltraHardPolicy.MaximumOccurrence
                : held.Count > 0
                    ? held.Min(source => source.Interval.Start)
                    : wall;
            return new(longest, cap < wall ? cap : wall);
        }
    }

    /// <summary>The last unlock's length — what the next one suggests.</summary>
    public UnlockWindow LastUnlockWindow
    {
        get;
        private set => Set(ref field, value);
    } = UnlockWindows.Default;

    /// <inheritdoc cref="NotificationSetting"/>
    public NotificationSetting Notifications
    {
        get;
        private set => Set(ref field, value);
    } = NotificationSetting.Enabled;

    /// <summary>One small note a window is showing right now, or none.</summary>
    public Toast? Toast
    {
        get;
        set => Set(ref field, value);
    }

    public bool RelaunchedAfterEnd
    {
        get;
        private set => Set(ref field, value);
    }

    /// <summary>The Focus filter running from Windows' focus, or none.</summary>
    public FocusFilter? FocusFilter
    {
        get;
        private set => Set(ref field, value);
    }

    /// <summary>Supplies the veil's content for a reach; whoever hosts the model sets it.</summary>
    public Func<Reach, Microsoft.UI.Xaml.UIElement>? VeilContentFactory { get; set; }

    /// <summary>The same, for the resting veil.</summary>
    public Func<AppIdentity, BlockDecision, BlockDecision.Resting,
            Microsoft.UI.Xaml.UIElement>? RestingContentFactory { get; set; }

    /// <summary>Whether Dalraro registered its own shortcuts — or what kept one from it.</summary>
    public ShortcutRegistrations ShortcutRegistrations
    {
        get;
        private set => Set(ref field, value);
    } = new(null, null);

    public OrbVisibility OrbVisibility
    {
        get;
        private set => Set(ref field, value);
    } = OrbVisibility.Unknown;

    public event EventHandler? Refreshed;

    /// <summary>Start watching the screen. Dalraro keeps blocking until it quits.</summary>
    public void Start(bool relaunchedAfterEnd = false)
    {
        if (_started) return;
        _started = true;

        var store = Env.Store;
        Blocks = [.. store.LoadBlocks()];
        Lists = [.. store.LoadLists()];
        // Focus and the other state are loaded before any Refresh, so the first plan already
        // reflects them.
        Focus = store.Value(Keys.Focus);
        Grants = store.Value(Keys.UnlockGrants).OrEmpty();
        EndedOccurrences = store.Value(Keys.EndedOccurrences).OrEmpty();
        Runs = store.Value(Keys.UltraHardRuns).OrEmpty();
        _checkpoint = store.Value(Keys.TrustedCheckpoint);
        ScreenTime = store.Value(Keys.ScreenTime) ?? new();
        Settings = store.Value(WindowsSettings.Key) ?? new();
        FocusMemory = store.Value(Keys.FocusMemory) ?? new FocusMemory(default, FocusDuration.Fifty, true);
        FocusFilter = GentleOnly(store.Value(Keys.FocusFilter));
        LastUnlockWindow = store.Value(LastUnlockWindowKey) ?? UnlockWindows.Default;
        Ledger = Env.Secure.EmergencyExitLedger;
        _firstUse = store.Value(FirstUseKey);
        _bypassNotedAt = store.Value(BypassNotedKey);
        _switchNotifiedAt = store.Value(SwitchNotifiedKey);
        _uncoveredNotified = store.Value(UncoveredNotifiedKey) ?? new Dictionary<string, DateTimeOffset>();
        var now = Env.Clocks.Now();
        if (_firstUse is null)
        {
            _firstUse = now;
            store.Set(FirstUseKey, (DateTimeOffset?)now);
        }
        store.PruneEvents(now - TimeSpan.FromDays(90));
        ReloadEvents(now);

        // The policy is set before blocking starts, so every decision blocking asks for goes to
        // this model.
        Env.Blocking.Policy = this;
        Env.Blocking.HealthChanged += (_, health) => HealthChanged(health);
        Env.Setup.StartupStateChanged += (_, _) => LookAtStartupApps();
        Health = Env.Blocking.Health;
        Guard = Env.Setup.GuardState;
        OrbVisibility = Env.Setup.OrbVisibility;
        Notifications = Env.Notifier.Setting;
        Env.Updates.AutomaticChecks = Settings.AutomaticUpdateChecks;

        // The first refresh has to come before blocking starts and before relaunch is announced,
        // since both read the plan and QuitDecision.
        Refresh();
        RelaunchedAfterEnd = relaunchedAfterEnd;
        if (relaunchedAfterEnd) AnnounceRelaunch();
        Env.Blocking.Start();
        StartScreenTime();
        _heartbeat = Env.Scheduler.Every(TimeSpan.FromMinutes(1), Refresh);
    }

    /// <summary>About to quit: finish the screen time in progress, write the keep-alive, stop watching.</summary>
    public void PrepareToQuit()
    {
        FeedScreenTime(new ScreenTimeEvent.Stopped(Env.Clocks.Now()));
        Refresh();
        // Written as clean after the final refresh, so the watcher sees a deliberate quit along
        // with the last commitment.
        WriteKeepAliveState(clean: true);
        _heartbeat?.Cancel();
        _nextRefresh?.Cancel();
        StopLookingAtStartupApps();
        StopGuardBeat();
        Env.Sampler?.Stop();
        Env.Blocking.Stop();
    }

    /// <summary>Recompute the block plan for now.</summary>
    public void Refresh()
    {
        // The trusted timeline moves forward from the saved checkpoint using both the monotonic
        // and the wall clock. The checkpoint is stored on every refresh, so the next launch
        // continues from it rather than from the wall clock alone.
        var step = TrustedTimeline.Advance(_checkpoint, Env.Clocks.Monotonic(), Env.Clocks.Now());
        _checkpoint = step.Checkpoint;
        Env.Store.Set(Keys.TrustedCheckpoint, step.Checkpoint);
        Now = step.Now;
        // Runs is planned from the applied step and written only when it differs. Ending an
        // occurrence early removes its runs from Runs before the refresh that follows.
        var plan = BlockPlanner.Plan(BlockInput.Applying(step), step.Now, Env.Calendar);
        if (!plan.Runs.SequenceEqual(Runs))
        {
            Runs = plan.Runs;
            Env.Store.Set(Keys.UltraHardRuns, Runs);
        }
        var now = step.Now.Wall;
        // Expired unlocks are removed and saved only when at least one expired, which saves a
        // write on most minutes.
        if (Grants.Any(grant => !grant.IsActive(now)))
        {
            Grants = [.. Grants.Where(grant => grant.IsActive(now))];
            Env.Store.Set(Keys.UnlockGrants, Grants);
        }
        // Ended occurrences are kept for three days after they ended and dropped after that. An
        // occurrence ended on Monday at 09:00 is gone from the first refresh after Thursday at
        // 09:00.
        if (EndedOccurrences.Any(ended => now - ended.EndedAt > TimeSpan.FromDays(3)))
        {
            EndedOccurrences = [.. EndedOccurrences
                .Where(ended => now - ended.EndedAt <= TimeSpan.FromDays(3))];
            Env.Store.Set(Keys.EndedOccurrences, EndedOccurrences);
        }
        // A Focus a day past its end is garbage, not history.
        if (Focus is { } old && old.End + TimeSpan.FromDays(1) < now)
        {
            Focus = null;
            Env.Store.Set(Keys.Focus, null);
        }
        var ledger = Ledger.Notice(now, Env.Calendar);
        if (ledger != Ledger)
        {
            Ledger = ledger;
            Env.Secure.EmergencyExitLedger = ledger;
        }
        // Blocking is only told to re-apply when the plan actually changed. The property is still
        // assigned either way, and Set decides whether observers hear about it.
        var changed = plan != Plan;
        Plan = plan;
        if (changed) Env.Blocking.Refresh();
        // Refresh drives the keep-alive, the guard sync through it, the startup watch,
        // notifications, screen time and the Breath check, so all of them follow the minute
        // heartbeat. ScheduleNextRefresh comes last so that it sees the plan, grants and Focus as
        // they are now.
        WriteKeepAliveState(clean: false);
        LookAtStartupApps();
        ScheduleNotifications();
        FeedScreenTime(null);
        CheckBreatheBreak();
        ScheduleNextRefresh();
        Refreshed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Re-pick the calendar after a time/zone change and re-run the math.</summary>
    public void TimeChanged()
    {
        if (!Env.IsSeeded)
        {
            TimeZoneInfo.ClearCachedData();
            Env.Calendar = DalraroCalendar.Current;
        }
        Refresh();
    }

    /// <summary>Merges the enabled blocks, open lists, current Focus, and unlocks into one input.</summary>
    public BlockInput BlockInput => new(
        Blocks, Lists, Focus, Grants, EndedOccurrences, Runs,
        alwaysOpen: _alwaysOpen, focusName: Copy.Core.Focus, focusFilter: FocusFilter,
        focusFilterName: Copy.WindowsFocus.Name);

    /// <summary>
    /// Sleeps until something the plan was computed for changes — a block
    /// starts or ends, an Ultra Hard commitment lapses, an unlock or a Focus
    /// runs out — when that comes before the minute heartbeat.
    /// </summary>
    private void ScheduleNextRefresh()
    {
        _nextRefresh?.Cancel();
        _nextRefresh = null;

        var wall = Now.Wall;
        var candidates = new List<TimeSpan>();

        if (BlockPlanner.NextWallChange(BlockInput, wall, Env.Calendar) is { } blockChange)
        {
            candidates.Add(blockChange - wall);
        }
        candidates.AddRange(Grants.Select(grant => grant.End - wall));
        if (Plan.UltraHardEndsIn is { } wallLeft)
        {
            candidates.Add(wallLeft);
        }
        if (Focus is { } focus && focus.End > wall)
        {
            candidates.Add(focus.End - wall);
        }

        // Only future boundaries count. Zero or past values, such as a grant ending exactly now,
        // are ignored, and with no candidates TimeSpan.MaxValue leaves it to the heartbeat.
        var next = candidates.Where(candidate => candidate > TimeSpan.Zero).DefaultIfEmpty(TimeSpan.MaxValue).Min();
        if (next >= TimeSpan.FromMinutes(1)) return; // the minute heartbeat covers it

        // Fifty milliseconds past so the boundary is definitely behind us.
        _nextRefresh = Env.Scheduler.After(next + TimeSpan.FromMilliseconds(50), Refresh);
    }

    public IReadOnlyDictionary<Guid, AppList> ListsById
    {
        get
        {
            // A hand-edited store can carry two records under one id; first wins.
            var map = new Dictionary<Guid, AppList>();
            // TryAdd keeps the first record for an id, so a later duplicate can't replace it.
            foreach (var list in Lists) map.TryAdd(list.Id, list);
            return map;
        }
    }

    /// <summary>What's open and what's shut, right now.</summary>
    public NowStatus NowStatus =>
        StatusResolver.Now(Plan, Blocks, Focus, Now, Env.Calendar, FocusFilter);

    public ImmutableDictionary<Guid, BlockStatus> BlockStatuses =>
        StatusResolver.BlockStatuses(Blocks, Plan, Now.Wall, Env.Calendar);

    public ImmutableArray<Block> SortedBlocks =>
        StatusResolver.Sorted(Blocks, BlockStatuses);

    public DayCounts Today => Counters.Counts(Events, Now.Wall, Env.Calendar);

    public InsightsSummary Insights(InsightsRange range) =>
        Dalraro.Domain.Insights.Summary(Events, range, Now.Wall, Env.Calendar, _firstUse);

    /// <summary>Whether the app can quit, and what still holds it.</summary>
    public QuitDecision QuitDecision => QuitPolicy.Evaluate(Plan, Now);

    /// <summary>Screen Time's numbers for today.</summary>
    public TimeSpan ScreenTimeToday => ScreenTime.Total(Now.Wall, Env.Calendar);

    public Block? Block(Guid id) => Blocks.FirstOrDefault(block => block.Id == id);

    public AppList? List(Guid id) => Lists.FirstOrDefault(list => list.Id == id);

    /// <summary>Emergency Exits left today.</summary>
    public int EmergencyExitsLeft => Ledger.Remaining(Now.Wall, Env.Calendar);

    /// <summary>Reload the last thirty-five days of activity from the store.</summary>
    internal void ReloadEvents(DateTimeOffset? at = null)
    {
        Events = [.. Env.Store.Events((at ?? Now.Wall) - TimeSpan.FromDays(35))];
    }

    internal void Record(ActivityEvent activity)
    {
        Env.Store.Append(activity);
        Events = Events.Add(activity);
    }

    private void HealthChanged(BlockingHealth health)
    {
        Health = health;
        Refreshed?.Invoke(this, EventArgs.Empty);
    }

    internal string Time(DateTimeOffset date) => Formats.Time(date, Env.Calendar.TimeZone);

    // MARK: - Mutations
    //
    // Every save and delete goes through here, never around it: a save may
    // weaken the running set (remove something, shorten a day, open a
    // Saturday...) and the guard says whether it's allowed.

    public EditRefusal? Save(Block block)
    {
        ArgumentNullException.ThrowIfNull(block);
        var isNew = !Blocks.Any(existing => existing.Id == block.Id);
        var problems = block.Problems(ListsById, Blocks.Length, isNew: isNew);
        if (!problems.IsEmpty) return new EditRefusal.Problems(problems);

        // The read-only and weakening checks apply only to an existing block. A new block cannot
        // weaken anything already running.
        if (Block(block.Id) is { } current)
        {
            if (EditPolicy.IsReadOnly(current, Now, Env.Calendar, EndedOccurrences, Runs))
                return new EditRefusal.ReadOnly();
            // A guarded block can still be saved when the edit only strengthens it. Only a
            // non-empty list of weakenings refuses the save.
            if (EditPolicy.IsGuarded(current, Now, Env.Calendar, EndedOccurrences, Runs)
                && EditPolicy.Weakenings(current, block, Now) is { IsEmpty: false } weakened)
                return new EditRefusal.Weakens(weakened);
        }

        // The name is clamped after validation and before the save, so the stored and displayed
        // name is always the clamped one.
        var saved = block with { Name = Dalraro.Domain.Block.ClampName(block.Name) };
        Blocks = isNew ? Blocks.Add(saved)
            : [.. Blocks.Select(existing => existing.Id == saved.Id ? saved : existing)];
        Env.Store.Save(saved);
        Refresh();
        if (!isNew)
        {
            Toast = Plan.Sources.FirstOrDefault(source => source.BlockId == saved.Id) is { } running
                ? new Toast(Copy.Toasts.BlockUpdatedActive(saved.Name, Time(running.Interval.End)))
                : new Toast(Copy.Toasts.BlockUpdated(saved.Name));
        }
        return null;
    }

    public EditRefusal? SetEnabled(Guid id, bool enabled)
    {
        if (Block(id) is not { } block) return null;
        return Save(block with { IsEnabled = enabled });
    }

    public EditRefusal? DeleteBlock(Guid id)
    {
        if (Block(id) is not { } block) return null;
        // Deleting a guarded block is refused outright. Unlike Save, there is no case where
        // deletion is allowed as a non-weakening change.
        if (EditPolicy.IsGuarded(block, Now, Env.Calendar, EndedOccurrences, Runs))
            return new EditRefusal.Weakens([new Weakening.Deletes()]);
        Blocks = Blocks.RemoveAll(existing => existing.Id == id);
        Env.Store.DeleteBlock(id);
        Refresh();
        return null;
    }

    public Block? Duplicate(Guid id)
    {
        // A duplicate is refused at eight blocks. The copy starts disabled with no pending Ultra
        // Hard turn-off, so duplicating never starts a new block.
        if (Block(id) is not { } block || Blocks.Length >= 8) return null;
        var copy = block with
        {
            Id = Guid.NewGuid(),
            Name = Dalraro.Domain.Block.ClampName(block.Name + " 2"),
            CreatedAt = Now.Wall,
            IsEnabled = false,
            UltraHardOff = null,
        };
        Blocks = Blocks.Add(copy);
        Env.Store.Save(copy);
        Refresh();
        return copy;
    }

    /// <summary>Whether the settings treat the block as guarded right now.</summary>
    public bool IsGuarded(Block block) =>
        EditPolicy.IsGuarded(block, Now, Env.Calendar, EndedOccurrences, Runs);

    /// <inheritdoc cref="EditPolicy.IsReadOnly"/>
    public bool IsReadOnly(Block block) =>
        EditPolicy.IsReadOnly(block, Now, Env.Calendar, EndedOccurrences, Runs);

    /// <summary>Schedule an Ultra Hard Block to stop at its end.</summary>
    public TurnOffDecision? TurnUltraHardOff(Guid id)
    {
        if (Block(id) is not { } block) return null;
        var decision = UltraHardPolicy.TurnOff(block, Now, Env.Calendar, Runs, EndedOccurrences);
        if (decision is TurnOffDecision.Scheduled { Pending: var pending })
        {
            var saved = block with { UltraHardOff = pending };
            Blocks = [.. Blocks.Select(existing => existing.Id == id ? saved : existing)];
            Env.Store.Save(saved);
            Refresh();
        }
        return decision;
    }

    // MARK: - Lists

    public EditRefusal? Save(AppList list)
    {
        ArgumentNullException.ThrowIfNull(list);
        var current = List(list.Id);
        // Only an edit that removes items from a list is checked against the guard. Adding to a
        // list in use is always allowed.
        if (current is not null && current.LosesItems(list))
        {
            if (EditPolicy.ListIsGuarded(current, Blocks, Focus, Now, Env.Calendar, Runs, FocusFilter))
                return new EditRefusal.ListInUse();
        }
        Lists = Lists.Any(existing => existing.Id == list.Id)
            ? [.. Lists.Select(existing => existing.Id == list.Id ? list : existing)]
            : Lists.Add(list);
        Env.Store.Save(list);
        Refresh();
        return null;
    }

    public EditRefusal? DeleteList(Guid id)
    {
        if (List(id) is not { } list) return null;
        if (!EditPolicy.ListCanBeDeleted(list, Blocks, Focus, Now, Env.Calendar, Runs, FocusFilter))
            return new EditRefusal.ListInUse();
        Lists = Lists.RemoveAll(existing => existing.Id == id);
        Env.Store.DeleteList(id);
        // A block keeps no reference to a list that's gone.
        foreach (var block in Blocks.Where(block => block.ListIds.Contains(id)).ToList())
        {
            var without = block with { ListIds = block.ListIds.Remove(id) };
            Blocks = [.. Blocks.Select(existing => existing.Id == block.Id ? without : existing)];
            Env.Store.Save(without);
        }
        Refresh();
        return null;
    }

    /// <summary>The ready-made list — found; or made, with the catalog's set, once.</summary>
    public AppList ReadyMadeList(ReadyMadeListId id)
    {
        // Found by its ready-made id rather than by name, so a renamed copy is still reused. No
        // refresh follows, because a new list is not yet in any block.
        if (Lists.FirstOrDefault(list => list.ReadyMade == id) is { } existing) return existing;
        var made = AppList.FromReadyMade(id, id.DisplayName, Now.Wall);
        Lists = Lists.Add(made);
        Env.Store.Save(made);
        return made;
    }

    /// <summary>The Blocks using a list — for asking before changing everything that list covers.</summary>
    public IReadOnlyList<Block> BlocksUsing(Guid list) =>
        EditPolicy.BlocksUsing(list, Blocks);

    // MARK: - Focus

    /// <summary>The setup a Focus would open with now — where enough remembered keeps it.</summary>
    public FocusSetup FocusSetup =>
        FocusSetup.Opening(FocusMemory, Blocks, Lists);

    public void StartFocus(FocusSetup setup)
    {
        ArgumentNullException.ThrowIfNull(setup);
        var session = setup.Session(Now.Wall);
        Focus = session;
        FocusMemory = FocusMemory.Remembering(setup);
        Env.Store.Set(Keys.Focus, session);
        Env.Store.Set(Keys.FocusMemory, FocusMemory);
        Refresh();
    }

    /// <summary>End a Gentle Focus early.</summary>
    public void StopGentleFocus()
    {
        if (Focus is not { Mode: Mode.Gentle } focus) return;
        Focus = focus with { EndedEarlyAt = Now.Wall };
        Env.Store.Set(Keys.Focus, Focus);
        Refresh();
    }

    /// <summary>
    /// Lift a Firm block or Firm Focus early, without using an Emergency Exit.
    /// Other strictness levels are left as they are.
    /// </summary>
    public void EndEarly(ActiveSource source)
    {
        ArgumentNullException.ThrowIfNull(source);
        // Only Firm is ended here. Gentle and Ultra Hard sources are ignored, and Ultra Hard must
        // go through UseEmergencyExit.
        if (source.Strictness != Strictness.Firm) return;
        End(source);
        Record(new ActivityEvent.EndedEarly(source.Name, Now.Wall));
        Toast = new Toast(Copy.Toasts.EndedEarly(source.Name));
        Refresh();
        AnnounceEnded(source);
    }

    /// <summary>
    /// Lift an Ultra Hard source early with one of the day's Emergency Exits.
    /// Returns false when the source isn't Ultra Hard or there are none left.
    /// </summary>
    public bool UseEmergencyExit(ActiveSource source)
    {
        ArgumentNullException.ThrowIfNull(source);
        if (source.Strictness != Strictness.UltraHard) return false;
        // The exit is taken from the ledger before anything ends. If none are left, the source
        // stays running and nothing is recorded.
        if (!Ledger.TryUse(Now.Wall, Env.Calendar, out var ledger)) return false;

        Ledger = ledger;
        Env.Secure.EmergencyExitLedger = ledger;
        End(source);
        Record(new ActivityEvent.EmergencyExit(source.Name, Now.Wall));
        Refresh();

        var toast = NextStart(source.BlockId) is { } next
            ? Copy.Toasts.EmergencyExit(source.Name, RelativeTime(next))
            : Copy.Toasts.EndedEarly(source.Name);
        Toast = new Toast(toast);
        AnnounceEnded(source);
        return true;
    }

    /// <summary>
    /// The shared part of ending early: a Block is remembered as ended for
    /// the rest of the occurrence — and its Ultra Hard runs dropped — and a
    /// Focus gets its end date.
    /// </summary>
    private void End(ActiveSource source)
    {
        if (Dalraro.Domain.EndEarly.EndedOccurrence(source, Now.Wall) is { } ended)
        {
            EndedOccurrences = EndedOccurrences.Add(ended);
            Env.Store.Set(Keys.EndedOccurrences, EndedOccurrences);
            // Ending a block occurrence drops its planned Ultra Hard runs as well, otherwise the
            // next plan would bring the hold back.
            Runs = Runs.RemoveAll(run =>
                run.Source.Kind == RunSourceKind.Block && run.Source.Id == ended.BlockId);
        }
        if (source.FocusId is { } focusId)
        {
            if (Focus is { } focus && focus.Id == focusId)
            {
                Focus = focus with { EndedEarlyAt = Now.Wall };
                Env.Store.Set(Keys.Focus, Focus);
                Runs = Runs.RemoveAll(run =>
                    run.Source.Kind == RunSourceKind.Focus && run.Source.Id == focusId);
            }
        }
        // Runs is saved unconditionally, since either branch, or neither, may have changed it.
        Env.Store.Set(Keys.UltraHardRuns, Runs);
    }

    /// <summary>Tell the user the source ended, and when its block comes back.</summary>
    private void AnnounceEnded(ActiveSource source)
    {
        var link = NextStart(source.BlockId) is { } next
            ? Copy.Notifications.EndedBody(RelativeTime(next))
            : Copy.Notifications.EndedBodyNoReturn;
        Env.Notifier.Schedule(new DalraroNotification(
            NotificationIds.Ended(source.BlockId),
            Copy.Notifications.EndedTitle(source.Name),
            link,
            null, new DalraroLink.Today(), false));
    }

    private DateTimeOffset? NextStart(Guid? blockId)
    {
        if (blockId is not { } id || Block(id) is not { } block) return null;
        return block.Schedule.NextOccurrence(Now.Wall, Env.Calendar)?.Start;
    }

    internal string RelativeTime(DateTimeOffset date)
    {
        var time = Time(date);
        var days = Env.Calendar.DaysBetween(Now.Wall, date);
        return days == 0 ? Copy.When.At(time)
            : days == 1 ? Copy.When.TomorrowAt(time)
            : Copy.When.OnDayAt(Formats.DayName(Env.Calendar.Weekday(date)), time);
    }

    // MARK: - Preferences

    /// <summary>One step bigger, up to the most — a preference, not a mode.</summary>
    public void BiggerText() => Update(settings =>
        settings with { TextZoom = Math.Min(WindowsSettings.MaximumTextZoom, settings.TextZoom + 2) });

    public void SmallerText() => Update(settings =>
        settings with { TextZoom = Math.Max(0, settings.TextZoom - 2) });

    public void ActualSizeText() => Update(settings => settings with { TextZoom = 0 });

    /// <summary>
    /// Set the Breath shortcut, or remove one. False — nothing changed — when
    /// the hotkey is Focus's.
    /// </summary>
    public bool SetBreatheShortcut(Hotkey? hotkey)
    {
        // The two shortcuts may never be equal. Null is always accepted, so a shortcut can be
        // cleared whatever the other one is.
        if (hotkey is not null && hotkey == Settings.FocusShortcut) return false;
        Update(settings => settings with { BreatheShortcut = hotkey });
        return true;
    }

    public bool SetFocusShortcut(Hotkey? hotkey)
    {
        if (hotkey is not null && hotkey == Settings.BreatheShortcut) return false;
        Update(settings => settings with { FocusShortcut = hotkey });
        return true;
    }

    /// <summary>Apply a change, persist it, and do what that setting means.</summary>
    public void Update(Func<WindowsSettings, WindowsSettings> change)
    {
        ArgumentNullException.ThrowIfNull(change);
        var previous = Settings;
        var next = change(previous);
        // The record comparison skips saving and every side effect for a change that changes
        // nothing.
        if (next == previous) return;
        Settings = next;
        Env.Store.Set(WindowsSettings.Key, next);
        if (next.AutomaticUpdateChecks != previous.AutomaticUpdateChecks)
            Env.Updates.AutomaticChecks = next.AutomaticUpdateChecks;
        if (next.FollowWindowsFocus != previous.FollowWindowsFocus
            || next.WindowsFocusLists != previous.WindowsFocusLists)
            FollowWindowsFocus();
        if (next.Language != previous.Language)
        {
            // The chosen language wins over the machine's.
            Strings.Use(Strings.Resolve(next.Language, Env.WindowsLanguages()));
            // Refresh rebuilds copy-based values such as the Focus name in the block input under
            // the new language.
            Refresh();
        }
        ScheduleNotifications();
        if (next.BlockUncoveredBrowsers != previous.BlockUncoveredBrowsers) Env.Blocking.Refresh();
        Refreshed?.Invoke(this, EventArgs.Empty);
    }

    // MARK: - Breath breaks

    /// <summary>
    /// Offer a Breath once enough screen time has gone by without one, when
    /// the setting allows it.
    /// </summary>
    private void CheckBreatheBreak()
    {
        var last = Events
            .LastOrDefault(activity => activity is ActivityEvent.Breath)?.Date;
        // The tracker observes every refresh even when the setting is off, so turning the setting
        // on later doesn't count screen time from long ago as unbroken.
        if (!_breatheBreak.Observe(
            ScreenTimeToday, Now.Wall, last, WindowsSettings.BreatheBreakAfter)) return;
        if (!Settings.BreatheBreak) return;
        var session = BreatheBreakSession;
        Env.Notifier.Schedule(new DalraroNotification(
            "breatheBreak",
            Copy.Notifications.BreakTitle,
            Copy.Notifications.BreakBody,
            null,
            new DalraroLink.Breathe(StyleName(session.Style), session.Length.Minutes),
            false));
    }

    /// <summary>The session a Breath break offers: the chosen style, the default length.</summary>
    public SessionKey BreatheBreakSession =>
        new(Settings.Style, BreathLength.One);

    internal static string StyleName(BreathStyle style) => style switch
    {
        BreathStyle.Reset => "reset",
        BreathStyle.Ground => "ground",
        _ => "calm",
    };

    // MARK: - Feeling

    /// <summary>
    /// Mark a Breath with how it felt; picking one again replaces it.
    /// </summary>
    public void SetMood(Mood? mood, BreathRecord record)
    {
        ArgumentNullException.ThrowIfNull(record);
        var updated = record with { Mood = mood };
        Env.Store.UpdateBreath(updated);
        Events =
        [
            .. Events.Select(activity => activity is ActivityEvent.Breath breath
                        && breath.Record?.Id == record.Id
                ? new ActivityEvent.Breath(updated) : activity),
        ];
    }

    public void Open(Reach reach, UnlockWindow window)
    {
        ArgumentNullException.ThrowIfNull(reach);
        var context = PauseContext(reach);
        // Only Gentle sources with a concrete target can be unlocked this way. Anything else
        // leaves the reach unfinished.
        if (context.Strictness != Strictness.Gentle || context.Target is not { } target) return;
        // The grant starts at the raw wall clock, not the trusted Now, so its end counts from the
        // moment it was granted.
        var grant = new UnlockGrant(target, context.BlockId, Env.Clocks.Now(), window, context.FocusId);
        Grants = Grants.Add(grant);
        Env.Store.Set(Keys.UnlockGrants, Grants);
        LastUnlockWindow = window;
        Env.Store.Set<UnlockWindow?>(LastUnlockWindowKey, window);
        Record(new ActivityEvent.Unlock(grant));
        Refresh();
        Env.Blocking.Finish(reach, new PauseOutcome.Open(grant.End));
    }

    /// <summary>Whether the veil shows captions, now.</summary>
    public bool CaptionsOn => Settings.Captions switch
    {
        CaptionsSetting.Always => true,
        CaptionsSetting.Off => false,
        _ => Env.IsSeeded || !Env.HeadphonesConnected(),
    };

    /// <summary>How long the last Breath taken from Pause was.</summary>
    public BreathLength LastPauseLength =>
        Events.OfType<ActivityEvent.Breath>()
            .Where(breath => breath.Record.Entry == BreathEntry.Pause)
            .MaxBy(breath => breath.Record.StartedAt)
            ?.Record.Session.Length ?? BreathLength.One;

    /// <summary>
    /// The Open-again offer: the last unlock for this target ended within
    /// <see cref="ReturnWindow"/>, and since then the user hasn't stayed off,
    /// hasn't taken a Breath from Pause, and reached for the target at most once.
    /// </summary>
    public UnlockGrant? UnlockJustEnded(Reach reach)
    {
        if (Target(reach) is not { } target) return null;
        var now = Env.Clocks.Now();
        var latest = Events.OfType<ActivityEvent.Unlock>()
            .Select(unlock => unlock.Grant)
            .Where(grant => grant.Target == target)
            .MaxBy(grant => grant.Start);
        // Offers the unlock again only when the latest grant for this target has ended and ended
        // at most five minutes ago.
        if (latest is null || latest.End > now || now - latest.End > ReturnWindow) return null;

        var returns = 0;
        foreach (var activity in Events.Where(activity => activity.Date >= latest.End))
        {
            switch (activity)
            {
                case ActivityEvent.ReachedFor { Target: { } reached }:
                    if (reached != target) continue;
                    // One reach for the same target since the unlock ended is allowed, since the
                    // offer follows it. A second reach cancels the offer.
                    ++returns;
                    continue;
                case ActivityEvent.StayedOff:
                    return null;
                case ActivityEvent.Breath { Record: { Entry: BreathEntry.Pause } }:
                    return null;
                default:
                    continue;
            }
        }
        if (returns > 1) return null;
        return latest;
    }

    // MARK: - Browsers

    /// <summary>Every browser Dalraro knows that's installed, covered or not — the list behind Browsers.</summary>
    public IReadOnlyList<BrowserCoverage> InstalledBrowsers =>
        [.. Health.Browsers.Where(coverage => coverage.Installed)];

    /// <summary>Installed browsers Dalraro can't cover yet.</summary>
    public ImmutableArray<KnownBrowser> UncoveredBrowsers =>
        [.. Health.Browsers
            .Where(coverage => coverage.Installed && coverage.State == CoverageState.NotCoveredYet)
            .Select(coverage => coverage.Browser)];

    public ImmutableArray<string> CoveredBrowserNames =>
        [.. Browsers.All
            .Where(browser => Health.Browsers.Any(coverage =>
                coverage.Browser == browser && coverage.Installed && coverage.State != CoverageState.NotCoveredYet))
            .Select(browser => browser.DisplayName)];

    // MARK: - Startup

    /// <summary>Whether Dalraro comes back when you log in, whatever the saved setting says.</summary>
    public bool StartsWithWindows =>
        Health.Startup == Dalraro.Blocking.StartupState.Enabled;

    public async Task SetStartWithWindows(bool on)
    {
        Update(settings => settings with { StartWithWindows = on });
        // Read what's true afterwards: the OS may have refused.
        await Env.Setup.SetStartWithWindows(on).ConfigureAwait(true);
        // Unregistering the watcher is skipped while quitting is refused, so turning startup off
        // can't let a commitment lapse.
        if (on || !QuitDecision.IsRefused) await Env.Setup.SetWatcher(on).ConfigureAwait(true);
        Env.Blocking.RecheckHealth();
    }

    public void RecheckNotifications() => Notifications = Env.Notifier.Setting;

    public void OpenWindowsSettings(WindowsSettingsPage page) => Env.Setup.Open(page);

    public void OpenLink(Uri link) => Env.Setup.Open(link);

    /// <summary>
    /// Re-read what happens outside the app — capabilities, notification
    /// permission, the Orb, the guard, the startup registration.
    /// </summary>
    public void RecheckSystem()
    {
        Env.Blocking.RecheckHealth();
        RecheckNotifications();
        RecheckOrb();
        CheckGuard();
        LookAtStartupApps();
    }

    public void RecheckOrb() => OrbVisibility = Env.Setup.OrbVisibility;

    /// <summary>Record which shortcuts could be registered.</summary>
    public void NoteShortcutRegistrations(ShortcutRegistrations registrations)
    {
        ArgumentNullException.ThrowIfNull(registrations);
        ShortcutRegistrations = registrations;
    }

    /// <summary>Every fixable breakage Dalraro has noticed — computed; nothing here enforces.</summary>
    public ImmutableArray<Fix> Fixes
    {
        get
        {
            var fixes = ImmutableArray.CreateBuilder<Fix>();

            if (!Health.IsRunning) fixes.Add(Fix.BlockingFailed);
            if (SwitchedOff is not null) fixes.Add(Fix.SwitchedOff);
            else if (Health.Startup != Dalraro.Blocking.StartupState.Enabled) fixes.Add(Fix.StartupOff);
            if (UncoveredBrowserNotice is not null) fixes.Add(Fix.BrowserUncovered);
            if (Notifications != NotificationSetting.Enabled) fixes.Add(Fix.NotificationsOff);
            if (OrbHiddenNotice) fixes.Add(Fix.OrbHidden);

            return fixes.ToImmutable();
        }
    }

    /// <summary>The Firm or Ultra Hard source that locks settings now — the strictest, ending last.</summary>
    public ActiveSource? SettingsLock => Plan.Sources
        .Where(source => source.Strictness >= Strictness.Firm)
        .OrderByDescending(source => source.Strictness)
        .ThenByDescending(source => source.Interval.End)
        .FirstOrDefault();

    // MARK: - Updates

    /// <summary>Whether an update may be installed — never while quitting is refused.</summary>
    public bool CanInstallUpdate => !QuitDecision.IsRefused;

    public void CheckForUpdates() => Env.Updates.CheckNow();

    /// <summary>Quit and install an available update; false while quitting is refused or there's none.</summary>
    public bool InstallUpdate()
    {
        if (!CanInstallUpdate || Env.Updates.AvailableVersion is null) return false;
        PrepareToQuit();
        Env.Updates.Install();
        return true;
    }

    /// <summary>Until when an uninstall has to wait — none while no Ultra Hard hold runs.</summary>
    public DateTimeOffset? UninstallWaitsUntil => UltraHardHold?.Until;

    /// <summary>Mark first-run setup as done.</summary>
    public void CompleteFirstRun() => Update(settings => settings with { FirstRunCompleted = true });

    /// <summary>
    /// Erase everything: the rows, their history, remembered unlocks, ended
    /// occurrences, Focus memory and settings — and treat today as the first
    /// day of use. False while a Firm or Ultra Hard source locks settings.
    /// </summary>
    public bool ResetAllData()
    {
        // Reset is refused while any Firm or Ultra Hard source locks the settings. Erasing the
        // store would otherwise drop the commitment.
        if (SettingsLock is not null) return false;

        Env.Store.EraseEverything();
        Blocks = [];
        Lists = [];
        Focus = null;
        Grants = [];
        EndedOccurrences = [];
        Runs = [];
        Events = [];
        ScreenTime = new();
        FocusMemory = new FocusMemory(default, FocusDuration.Fifty, true);
        FocusFilter = null;
        LastUnlockWindow = UnlockWindows.Default;
        Settings = new();
        Env.Store.Set(WindowsSettings.Key, Settings);
        var now = Env.Clocks.Now();
        _firstUse = now;
        Env.Store.Set(FirstUseKey, (DateTimeOffset?)now);
        _bypassNotedAt = null;
        _switchNotifiedAt = null;
        _uncoveredNotified = new Dictionary<string, DateTimeOffset>();
        _breatheBreak = new();
        Refresh();
        // FirstUseDate has no setter, so its change is announced explicitly.
        Announce(nameof(FirstUseDate));
        return true;
    }

    /// <summary>When the source locking settings would let go.</summary>
    public string? SettingsLockUntil
    {
        get
        {
            if (SettingsLock is not { } source) return null;
            var end = source.UltraHardUntil ?? source.Interval.End;
            return Time(end);
        }
    }

    /// <summary>
    /// Write the keep-alive file: this process's id, whether its end was
    /// clean, until when a commitment keeps Dalraro running, and — for the
    /// watcher — that end relative to the boot. Skipped when nothing changed
    /// and the last write is less than five minutes old.
    /// </summary>
    internal void WriteKeepAliveState(bool clean)
    {
        DateTimeOffset? commitment = null;
        var ultraHard = false;
        if (QuitDecision is QuitDecision.Refused { Refusal: var refusal })
        {
            commitment = refusal.Until;
            ultraHard = refusal.IsUltraHard;
        }
        // Runs before the keep-alive comparison, so that the guard is synced on every refresh even
        // when the file write is skipped.
        GuardDalraro();

        var now = Now.Wall;
        var monotonic = Env.Clocks.Monotonic();
        var state = new KeepAliveState
        {
            ProcessId = Environment.ProcessId,
            AppPath = Env.Setup.AppPath,
            Clean = clean,
            CommitmentUntil = commitment,
            BootId = commitment is null ? null : monotonic.BootId,
            UntilSinceBoot = commitment is { } end ? monotonic.SinceBoot + (end - now) : null,
            UltraHard = ultraHard,
            UltraHardStarted = ultraHard ? UltraHardHold?.Started : null,
            BypassNoted = ultraHard && NotedInThisCommitment(_bypassNotedAt),
            UpdatedAt = now,
        };

        var last = _lastKeepAlive;
        if (last is not null && SameKeepAlive(last, state)
            && now - last.UpdatedAt < TimeSpan.FromMinutes(5)) return;
        // Remembered before the write is attempted. A failing write is therefore not retried on
        // every refresh, only after a change or after five minutes.
        _lastKeepAlive = state;
        try
        {
            Env.KeepAlive.Write(state);
        }
        catch (Exception error) when (error is IOException or UnauthorizedAccessException)
        {
            Env.Log($"The keep-alive file couldn't be written: {error.Message}");
        }
        // A commitment needs the watcher registered to be kept.
        if (commitment is not null && !Health.WatcherRegistered && !_registeringWatcher)
            _ = RegisterWatcher();
    }

    /// <summary>Register the watcher, once at a time.</summary>
    private async Task RegisterWatcher()
    {
        _registeringWatcher = true;
        try
        {
            await Env.Setup.SetWatcher(true).ConfigureAwait(true);
            Env.Blocking.RecheckHealth();
        }
        finally { _registeringWatcher = false; }
    }

    /// <summary>
    /// Compares everything except ProcessId and UpdatedAt. A repeated write from the same process
    /// is then skipped unless the meaning changed or five minutes have passed.
    /// </summary>
    private static bool SameKeepAlive(KeepAliveState last, KeepAliveState next) =>
        last.Clean == next.Clean
        && last.CommitmentUntil == next.CommitmentUntil
        && last.UltraHard == next.UltraHard
        && last.UltraHardStarted == next.UltraHardStarted
        && last.AppPath == next.AppPath
        && last.BootId == next.BootId
        && last.BypassNoted == next.BypassNoted
        // Same boot, so the two relative ends agree; this is the tighter test.
        && ((last.UntilSinceBoot ?? TimeSpan.Zero) - (next.UntilSinceBoot ?? TimeSpan.Zero)).Duration()
            < TimeSpan.FromSeconds(2);

    // MARK: - Returns, notifications, and the recap

    /// <summary>Tell the user that Dalraro came back while a commitment still holds it.</summary>
    private void AnnounceRelaunch()
    {
        if (QuitDecision is not QuitDecision.Refused { Refusal: { IsOpenEnded: false } refusal }) return;
        Env.Notifier.Schedule(new DalraroNotification(
            "relaunch",
            Copy.Notifications.RelaunchTitle,
            RelaunchText(refusal),
            null, new DalraroLink.Today(), false));
    }

    /// <summary>
    /// Schedule exactly the enabled notifications and cancel the rest.
    /// Three things are scheduled — one minute left, Focus done, the week's
    /// recap.
    /// </summary>
    internal void ScheduleNotifications()
    {
        var now = Now.Wall;
        var wanted = new List<DalraroNotification>();

        if (Settings.NotifyOneMinuteLeft)
        {
            // The one-minute warning is scheduled only for grants whose warning time is still
            // ahead. A grant with less than a minute left gets no warning.
            foreach (var grant in Grants.Where(grant => grant.OneMinuteWarning > now))
            {
                wanted.Add(new(
                    NotificationIds.OneMinute(grant.Id),
                    Copy.Notifications.OneMinuteTitle,
                    Copy.Notifications.OneMinuteBody(Name(grant.Target), Time(grant.End)),
                    grant.OneMinuteWarning, new DalraroLink.Today(),
                    Settings.OneMinuteThroughDoNotDisturb));
            }
        }

        // A Focus that ended early, or whose end has passed, drops out of the wanted set, and the
        // loop below cancels its pending Focus-done notification.
        if (Settings.NotifyFocusDone && Focus is { EndedEarlyAt: null } focus && focus.End > now)
        {
            var lists = focus.ListIds.Select(List).OfType<AppList>().Select(list => list.Name).ToList();
            var minutes = Formats.N(focus.Duration.Minutes);
            wanted.Add(new(
                NotificationIds.FocusDone(focus.Id),
                Copy.Notifications.FocusDoneTitle,
                lists.Count == 0
                    ? Copy.Notifications.FocusDoneBody(minutes)
                    : Copy.Notifications.FocusDoneBodyLists(minutes, Formats.List(lists)),
                focus.End, new DalraroLink.Today(), false));
        }

        if (Settings.NotifyWeeklyRecap && NextRecap() is { } recapDate)
        {
            // The recap covers the seven days before its own send time, not before now. The same
            // counts also decide whether the recap is sent at all.
            var week = Counters.Counts(Events, new TimeRange(recapDate - TimeSpan.FromDays(7), recapDate));
            // A recap of nothing isn't worth opening.
            if (week.Breaths > 0 || week.StayedOff > 0)
            {
                wanted.Add(new(
                    "recap", Copy.Notifications.RecapTitle,
                    Copy.Notifications.RecapBody(
                        Copy.Notifications.RecapBreaths(week.Breaths),
                        Copy.Notifications.RecapMinutes(week.MinutesBreathed),
                        Copy.Notifications.RecapTimes(week.StayedOff)),
                    recapDate, new DalraroLink.Insights(), false));
            }
        }

        // Only the difference from the previous scheduling goes to the notifier. Notifications no
        // longer wanted are cancelled, and each wanted one is sent again only when its content
        // differs, so refreshing every minute doesn't reschedule the same notifications.
        var wantedIds = wanted.Select(note => note.Id).ToHashSet();
        var stale = _scheduledNotifications.Keys.Where(id => !wantedIds.Contains(id)).ToList();
        if (stale.Count > 0)
        {
            Env.Notifier.Cancel(stale);
            foreach (var id in stale) _scheduledNotifications.Remove(id);
        }
        foreach (var note in wanted)
        {
            if (!_scheduledNotifications.TryGetValue(note.Id, out var scheduled) || scheduled != note)
            {
                Env.Notifier.Schedule(note);
                _scheduledNotifications[note.Id] = note;
            }
        }
    }

    /// <summary>The 18:00 on the coming Sunday — today, when it's still before six.</summary>
    private DateTimeOffset? NextRecap()
    {
        var day = Env.Calendar.Day(Now.Wall);
        // Looks at today and the next seven days. If it is Sunday after 18:00, today's candidate
        // is already past, and the loop reaches the Sunday a week later at offset seven.
        for (var back = 0; back <= 7; back++)
        {
            var candidate = day.AddDays(back);
            if (candidate.DayOfWeek != DayOfWeek.Sunday) continue;
            var date = Env.Calendar.At(candidate, 18, 0);
            if (date > Now.Wall) return date;
        }
        return null;
    }

    /// <summary>What an unlock is for: a website's host, or an app's name.</summary>
    public string Name(UnlockTarget target)
    {
        if (target.Website is { } host) return host;
        var id = target.App.GetValueOrDefault();
        return Env.Catalog.App(id)?.Name
            ?? Lists.SelectMany(list => list.Apps).FirstOrDefault(entry => entry.Id == id)?.Name
            ?? id.Value;
    }

    // MARK: - Browsers that aren't covered

    /// <summary>Which uncovered browser used today needs a warning, if any. Not a saved setting.</summary>
    public KnownBrowser? UncoveredBrowserNotice
    {
        get
        {
            // No notice while uncovered browsers are blocked outright, or while no source blocks
            // websites.
            if (Settings.BlockUncoveredBrowsers || !Plan.Sources.Any(source => source.Content.Websites.Length > 0)) return null;
            var usedToday = ScreenTimeAppsToday.Select(time => time.App).ToHashSet();
            return UncoveredBrowsers.Cast<KnownBrowser?>().FirstOrDefault(browser =>
                usedToday.Contains(browser!.Value.AppId));
        }
    }

    /// <summary>
    /// When an uncovered browser comes to the front while websites are
    /// blocked, notify once a day per browser.
    /// </summary>
    private void NoticeFrontmost(AppId? app)
    {
        if (app is not { } id) return;
        if (Browsers.Named(id) is not { } browser) return;
        if (Settings.BlockUncoveredBrowsers || !UncoveredBrowsers.Contains(browser)) return;
        if (Plan.Sources.FirstOrDefault(source => source.Content.Websites.Length > 0) is not { } source) return;

        var name = browser.DisplayName.ToLowerInvariant();
        var now = Env.Clocks.Now();
        // Keyed by the lowercase display name, so there is at most one notice per browser per
        // calendar day across restarts.
        if (_uncoveredNotified.TryGetValue(name, out var last) && Env.Calendar.IsSameDay(last, now)) return;
        _uncoveredNotified[name] = now;
        Env.Store.Set(UncoveredNotifiedKey, new Dictionary<string, DateTimeOffset>(_uncoveredNotified));

        Env.Notifier.Schedule(new DalraroNotification(
            NotificationIds.Uncovered(browser.DisplayName),
            Copy.Notifications.UncoveredTitle(browser.DisplayName),
            Copy.Notifications.UncoveredBody(source.Name, Formats.List(CoveredBrowserNames), browser.DisplayName),
            null, new DalraroLink.Settings("browsers"), false));
    }

    // MARK: - Screen time

    /// <summary>
    /// Start listening to what the screen is doing and fold it into the
    /// screen-time model.
    /// </summary>
    private void StartScreenTime()
    {
        FeedScreenTime(new ScreenTimeEvent.Started(Env.Clocks.Now()));
        Env.Sampler?.Start(fact =>
        {
            switch (fact)
            {
                case ActivityFact.Frontmost frontmost:
                    FeedScreenTime(new ScreenTimeEvent.Frontmost(frontmost.App, frontmost.At));
                    NoticeFrontmost(frontmost.App);
                    break;
                case ActivityFact.Input input:
                    // Input carries both the time it happened and now, so the model can tell how
                    // late the sample arrived.
                    FeedScreenTime(new ScreenTimeEvent.Activity(input.At, Env.Clocks.Now()));
                    break;
                case ActivityFact.Sleep sleep:
                    FeedScreenTime(new ScreenTimeEvent.Slept(sleep.At));
                    break;
                case ActivityFact.Wake wake:
                    FeedScreenTime(new ScreenTimeEvent.Woke(wake.At));
                    break;
                case ActivityFact.Locked locked:
                    FeedScreenTime(new ScreenTimeEvent.Locked(locked.At));
                    break;
                case ActivityFact.Unlocked unlocked:
                    FeedScreenTime(new ScreenTimeEvent.Unlocked(unlocked.At));
                    break;
            }
        });
    }

    /// <summary>Fold fresh facts and the wall clock into the screen-time model, and save what changed.</summary>
    internal void FeedScreenTime(ScreenTimeEvent? fact)
    {
        var updated = ScreenTime;
        if (fact is not null) updated = updated.Record(fact, Env.Calendar);
        var now = Env.Clocks.Now();
        updated = updated.Advance(now, Env.Calendar);
        ScreenTime = updated;
        // Stopping saves right away; everything else saves at most every five minutes.
        if (fact is ScreenTimeEvent.Stopped || now - _lastScreenTimeSave > TimeSpan.FromMinutes(5))
        {
            Env.Store.Set(Keys.ScreenTime, updated);
            _lastScreenTimeSave = now;
        }
    }

    // MARK: - The guard

    /// <summary>What the guard last told Dalraro.</summary>
    public GuardState Guard
    {
        get;
        private set => Set(ref field, value);
    } = GuardState.NotInstalled;

    internal GuardSync GuardSyncState => _guard;

    /// <summary>Whether the guard is running.</summary>
    public bool GuardsItself => Guard == GuardState.Running;

    /// <summary>Whether setting up the guard can be asked for here.</summary>
    public bool IsAdministrator => Env.Setup.IsAdministrator;

    /// <summary>Whether the guard is running, has been told the hold, and isn't being stood in for.</summary>
    public bool GuardHolds => GuardsItself && _guard.Told is not null && !_guard.Fallback;

    /// <summary>Whether the guard may be let go: only while no Ultra Hard hold runs.</summary>
    public bool CanLetGuardGo => UltraHardHold is null;

    /// <summary>Set up the guard, and read what's true afterwards.</summary>
    public async Task<GuardState> SetUpGuard()
    {
        Guard = GuardState.WaitingForAdministrator;
        _guardPromptOpen = true;
        GuardState state;
        try
        {
            state = await Env.Setup.SetUpGuard().ConfigureAwait(true);
        }
        // Whatever goes wrong, fall back on what the system says.
        catch (Exception error) when (error is InvalidOperationException or System.ComponentModel.Win32Exception
            or IOException)
        {
            Env.Log($"Setting up the guard: {error.Message}");
            state = Env.Setup.GuardState;
        }
        finally { _guardPromptOpen = false; }
        Guard = state;
        GuardDalraro();
        return state;
    }

    /// <summary>Check the guard now.</summary>
    public GuardState CheckGuard()
    {
        GuardDalraro();
        return Guard;
    }

    /// <summary>
    /// Let the guard go. False while an Ultra Hard hold runs.
    /// </summary>
    public async Task<bool> LetGuardGo()
    {
        if (!CanLetGuardGo) return false;
        _guard.Reset();
        var state = await Env.Setup.LetGuardGo().ConfigureAwait(true);
        Guard = state;
        GuardDalraro();
        return true;
    }

    /// <summary>
    /// The session is ending: a guard that was told a hold hears so, without
    /// waiting for an answer.
    /// </summary>
    public void SessionIsEnding()
    {
        if (Guard != GuardState.Running || _guard.Told is null) return;
        Env.Setup.GuardSessionEnding();
    }

    /// <summary>
    /// Match the guard to what's true: while an Ultra Hard hold runs, it's
    /// told the hold on a steady beat; once none runs, it's told the end.
    /// </summary>
    internal void GuardDalraro()
    {
        // While the setup prompt is open, its own answer wins.
        var state = Env.Setup.GuardState;
        // While SetUpGuard is awaiting the administrator prompt, the system's intermediate state
        // would overwrite WaitingForAdministrator. So the model's value is kept until the prompt
        // returns its own answer.
        if (state != Guard && !_guardPromptOpen) Guard = state;
        var hold = UltraHardHold;
        // Any state other than Running ends the conversation. Reset sets EndPending back to true,
        // so a guard that comes back later is told the end first unless a hold runs.
        if (Guard != GuardState.Running)
        {
            // The conversation ends: whatever was told no longer holds.
            if (_guard.Beat is not null || _guard.Told is not null || _guard.Fallback)
                _guard.Reset();
            return;
        }

        // A step is needed when a hold runs that the guard has neither been told nor refused. With
        // no hold, a step is needed while the guard still carries a told hold or an end hasn't
        // been delivered. EndPending starts true, so a fresh model tells a running guard the end
        // once even though it told it nothing.
        var needsBeat = hold is not null
            ? !hold.Matches(_guard.Told) && !hold.Matches(_guard.Refused)
            : _guard.Told is not null || _guard.EndPending;
        // The beat keeps running for as long as any hold exists, even one the guard already knows,
        // because Beat has to keep confirming that the guard still holds. Without a hold, the beat
        // runs only while an end still has to be delivered.
        if (hold is not null || needsBeat)
        {
            StartGuardBeat();
        }
        else
        {
            StopGuardBeat();
        }
        if (needsBeat) StepGuard();
    }

    /// <summary>
    /// Start a talk with the guard if none is running, or remember that one
    /// more is needed once it's over.
    /// </summary>
    internal void StepGuard()
    {
        // At most one RunGuardSteps loop runs at a time. A request that comes in during a step
        // sets Again instead of starting a second conversation, so begin, beat and end messages
        // can't interleave.
        if (_guard.Stepping)
        {
            _guard.Again = true;
            return;
        }
        _guard.Stepping = true;
        _guard.Step = RunGuardSteps();
    }

    /// <summary>One step after another until nothing more is asked for.</summary>
    private async Task RunGuardSteps()
    {
        try
        {
            do
            {
                // Again is cleared before the step, not after. A request that arrives while the
                // await is in flight then sets it back to true, and the loop runs one more step.
                _guard.Again = false;
                await GuardStep().ConfigureAwait(true);
            }
            while (_guard.Again);
        }
        finally
        {
            // Runs in finally so that an exception from a step cannot leave Stepping stuck at
            // true, which would make StepGuard swallow every later request.
            _guard.Stepping = false;
        }
    }

    /// <summary>
    /// Completes once no step is in flight; a step started while waiting is
    /// waited for too.
    /// </summary>
    internal async Task GuardSettled()
    {
        // Re-reads _guard.Step after each await, because StepGuard may have replaced it with a new
        // loop while the previous one was awaited. The slot is cleared only once no loop is
        // running, which ends the for loop.
        for (var step = _guard.Step; step is not null; step = _guard.Step)
        {
            await step.ConfigureAwait(true);
            if (!_guard.Stepping) _guard.Step = null;
        }
    }

    /// <summary>
    /// One step: with a hold, beat if the guard already knows it or tell it
    /// otherwise; without one, tell the guard the end when it was told
    /// anything or an end is pending.
    /// </summary>
    private async Task GuardStep()
    {
        if (Guard != GuardState.Running) return;
        if (UltraHardHold is { } hold)
        {
            if (hold.Matches(_guard.Told))
            {
                await Beat().ConfigureAwait(true);
            }
            else
            {
                await Tell(hold).ConfigureAwait(true);
            }
            return;
        }

        if (_guard.Told is null && !_guard.EndPending)
        {
            StopGuardBeat();
            return;
        }
        // A guard that doesn't answer the end is told again later.
        if (await Ask(() => Env.Setup.GuardEnd()).ConfigureAwait(true) == GuardReply.Silent)
        {
            _guard.EndPending = true;
            StopGuardBeat();
            return;
        }
        // The guard acknowledged the end, so the whole conversation state goes back to idle.
        // Refused is cleared too, so a later hold equal to a previously refused one gets asked
        // again.
        _guard.Told = null;
        _guard.Refused = null;
        _guard.EndPending = false;
        _guard.SilentBeats = 0;
        _guard.SkippedBegins = 0;
        StandDown();
        StopGuardBeat();
    }

    /// <summary>Tell the guard of a hold it hasn't been told.</summary>
    private async Task Tell(UltraHardHold hold)
    {
        // A guard that refused this hold isn't asked again until it changes.
        if (hold.Matches(_guard.Refused)) return;
        // While the guard is silent, only every SilentRetry-th begin is sent.
        if (_guard.SilentBeats > 0 && ++_guard.SkippedBegins < SilentRetry) return;
        // Resetting here makes the next silent stretch count a full SilentRetry skips again before
        // the next begin.
        _guard.SkippedBegins = 0;
        var answer = await Ask(() => Env.Setup.GuardBegin(Env.Setup.AppPath, hold.Until, hold.Started))
            .ConfigureAwait(true);
        switch (answer)
        {
            case GuardReply.Holding:
                _guard.Told = hold;
                _guard.Refused = null;
                _guard.SilentBeats = 0;
                _guard.EndPending = false;
                StandDown();
                break;
            case GuardReply.NotHolding:
                _guard.Told = null;
                _guard.Refused = hold;
                StandIn("it said no");
                break;
            default:
                _guard.Told = null;
                // A silent begin counts toward SilentBeats like a silent heartbeat. Later Tell
                // calls are then throttled by the check above.
                _guard.SilentBeats++;
                StandIn("it didn't answer");
                break;
        }
    }

    /// <summary>
    /// The steady beat: a guard still holding is fine; one that no longer
    /// holds is told again; three silent beats in a row fall back on the watcher.
    /// </summary>
    private async Task Beat()
    {
        var answer = await Ask(Env.Setup.GuardHeartbeat).ConfigureAwait(true);
        switch (answer)
        {
            case GuardReply.Holding:
                _guard.SilentBeats = 0;
                if (_guard.Fallback) StandDown();
                break;
            case GuardReply.NotHolding:
                // NotHolding means the guard dropped the hold, so Told is cleared and the hold is
                // sent again straight away. Tell still returns without sending when this same hold
                // was refused before.
                _guard.Told = null;
                _guard.SilentBeats = 0;
                if (UltraHardHold is { } hold) await Tell(hold).ConfigureAwait(true);
                break;
            default:
                _guard.SilentBeats++;
                // Three silent beats in a row at the two-second beat is about six seconds of
                // silence before the watcher takes over. A single missed beat does not switch to
                // the fallback. StandIn logs and announces only once per fallback.
                if (_guard.SilentBeats >= 3) StandIn("it stopped answering");
                break;
        }
    }

    /// <summary>
    /// The one place the guard is asked anything, so an unreachable guard
    /// reads as no answer.
    /// </summary>
    private async Task<GuardReply> Ask(Func<Task<GuardReply>> message)
    {
        try
        {
            return await message().ConfigureAwait(true);
        }
        catch (Exception error) when (error is IOException or TimeoutException
            or InvalidOperationException or UnauthorizedAccessException)
        {
            Env.Log($"The guard didn't answer: {error.Message}");
            return GuardReply.Silent;
        }
    }

    /// <summary>
    /// The guard isn't holding: the watcher alone keeps Dalraro running. Said
    /// once, not on every beat.
    /// </summary>
    private void StandIn(string why)
    {
        if (_guard.Fallback) return;
        _guard.Fallback = true;
        Env.Log($"The guard isn't holding Ultra Hard mode ({why}): the watcher alone keeps Dalraro running");
        Announce(nameof(GuardHolds));
    }

    /// <summary>The guard is holding again — back to it.</summary>
    private void StandDown()
    {
        if (!_guard.Fallback)
        {
            Announce(nameof(GuardHolds));
            return;
        }
        _guard.Fallback = false;
        Env.Log("The guard holds Ultra Hard mode again");
        Announce(nameof(GuardHolds));
    }

    private void StartGuardBeat()
    {
        if (_guard.Beat is null)
            _guard.Beat = Env.Scheduler.Every(GuardBeat, StepGuard);
    }

    private void StopGuardBeat()
    {
        _guard.Beat?.Cancel();
        _guard.Beat = null;
    }

    /// <summary>The day Dalraro was first opened, if it has been.</summary>
    public DateTimeOffset? FirstUseDate => _firstUse;

    /// <summary>The number of the day: 1 on day one. 0 before any use has been recorded.</summary>
    public int DaysOfUse => _firstUse is { } date
        ? Env.Calendar.DaysBetween(date, Now.Wall) + 1
        : 0;

    /// <summary>True on day one, so the app can say so.</summary>
    public bool IsFirstDay => DaysOfUse == 1;

    /// <summary>Whether Start has read the stores in.</summary>
    public bool IsLoaded => _started;

    /// <summary>The last 7 or 30 days, up to the end of today.</summary>
    public TimeRange RollingInterval(InsightsRange range)
    {
        var today = Env.Calendar.Day(Now.Wall);
        // For a week, this covers the six days before today plus today, up to the next midnight:
        // from Monday 00:00 to the following Monday 00:00 when today is Sunday.
        var days = range == InsightsRange.Week ? 7 : 30;
        return new(Env.Calendar.StartOfDay(today.AddDays(-(days - 1))),
            Env.Calendar.StartOfDay(today.AddDays(1)));
    }

    /// <summary>Insights over the last 7 or 30 days.</summary>
    public InsightsSummary RollingInsights(InsightsRange range)
    {
        var span = RollingInterval(range);
        var inside = Events.Where(activity => span.Contains(activity.Date)).ToList();
        // Summarised as a month so the buckets span 30 days, then trimmed to the last 7 or 30 so
        // the day totals match the range.
        var whole = Dalraro.Domain.Insights.Summary(inside, InsightsRange.ThirtyDays, Now.Wall, Env.Calendar, _firstUse);
        var days = range == InsightsRange.Week ? 7 : 30;
        var shown = whole.Days.ToImmutableArray().TakeLast(days).ToImmutableArray();
        return whole with
        {
            Days = shown,
            TotalDays = shown.Length,
            BreathingDays = shown.Count(day => day.Breaths > 0),
        };
    }

    /// <summary>The running source for a block, or else for a Focus — for ending it early.</summary>
    public ActiveSource? RunningSource(Guid? block, Guid? focus) =>
        Plan.Sources.FirstOrDefault(source =>
            block is { } blockId
                ? source.BlockId == blockId
                : focus is { } focusId && source.FocusId == focusId);

    /// <summary>When the day's stock of Emergency Exits refills.</summary>
    public DateTimeOffset EmergencyExitsReset => Ledger.NextReset(Now.Wall, Env.Calendar);

    /// <summary>
    /// When a source's block next begins, phrased relative to now; null when
    /// the source isn't a block or its schedule has no next occurrence.
    /// </summary>
    public string? NextStartPhrase(ActiveSource source)
    {
        ArgumentNullException.ThrowIfNull(source);
        if (source.BlockId is { } blockId
            && Block(blockId) is { } block
            && block.Schedule.NextOccurrence(source.Interval.Start, Env.Calendar) is { } occurrence)
        {
            return RelativeTime(occurrence.Start);
        }
        return null;
    }

    /// <summary>A date phrased relative to now — "at", "tomorrow at", or the day's name.</summary>
    public string RelativePhrase(DateTimeOffset date) => RelativeTime(date);

    /// <summary>The time of day of a date, in the calendar's zone.</summary>
    public string ClockTime(DateTimeOffset date) => Time(date);

    /// <summary>Stop and start the blocking layers again, then recheck and refresh.</summary>
    public void RetryBlocking()
    {
        Env.Blocking.Stop();
        Env.Blocking.Start();
        Env.Blocking.RecheckHealth();
        Refresh();
    }

    public Task TurnStartupBackOn() => TurnBackOnInStartupApps();

    /// <summary>The Orb is hidden and the notice about it hasn't been dismissed.</summary>
    public bool OrbHiddenNotice =>
        OrbVisibility == OrbVisibility.Hidden && !Settings.OrbNoticeDismissed;

    /// <summary>Dismiss the hidden-Orb notice.</summary>
    public void KeepOrbHidden() => Update(settings => settings with { OrbNoticeDismissed = true });

    /// <summary>
    /// The main window was closed with Dalraro running: say once that it keeps running.
    /// </summary>
    public void MainWindowClosed()
    {
        if (Settings.StillRunningShown) return;
        Update(settings => settings with { StillRunningShown = true });
        Env.Notifier.Schedule(new DalraroNotification(
            "stillRunning",
            Copy.Notifications.StillRunningTitle,
            Copy.Notifications.StillRunningBody,
            null, new DalraroLink.Main(), false));
    }

    // MARK: - Quick edits

    /// <summary>Put a list into a block.</summary>
    public EditRefusal? Add(Guid listId, Guid toBlock)
    {
        if (Block(toBlock) is not { } block || block.ListIds.Contains(listId) || List(listId) is null)
            return null;
        return Save(block with { ListIds = block.ListIds.Add(listId) });
    }

    /// <summary>Put an app into a list.</summary>
    public EditRefusal? Add(AppRef app, Guid toList)
    {
        ArgumentNullException.ThrowIfNull(app);
        if (List(toList) is not { } list || list.Contains(app.Id)) return null;
        return Save(list.WithApp(app));
    }

    /// <summary>Put a website into a list, up to forty items.</summary>
    public EditRefusal? AddWebsite(string website, Guid toList)
    {
        ArgumentNullException.ThrowIfNull(website);
        if (List(toList) is not { } list || list.Websites.Contains(website)
            || list.Websites.Length >= 40)
            return null;
        return Save(list with { Websites = list.Websites.Add(website) });
    }

    /// <summary>Turn a block Ultra Hard: Firm mode, Ultra Hard on, and no pending turn-off.</summary>
    public EditRefusal? TurnUltraHardOn(Guid id) =>
        Block(id) is { } block
            ? Save(block.WithMode(Mode.Firm) with { UltraHard = true, UltraHardOff = null })
            : null;

    /// <summary>What it could measure that day — <c>null</c> when it didn't run at all, which isn't "None".</summary>
    public TimeSpan? ScreenTimeOn(DateTimeOffset date)
    {
        var day = Env.Calendar.Day(date);
        var settled = ScreenTime.Settled(Now.Wall, Env.Calendar);
        return settled.IsMeasured(day) ? settled.Total(day) : null;
    }

    /// <summary>Today's apps and their screen time.</summary>
    public ImmutableArray<AppTime> ScreenTimeAppsToday =>
        ScreenTime.Settled(Now.Wall, Env.Calendar).Apps(Env.Calendar.Day(Now.Wall));

    public TimeSpan? ScreenTimeRecentAverage => ScreenTime.RecentAverage(Now.Wall, Env.Calendar);

    /// <summary>Start a Focus asked for from outside the app.</summary>
    public Outcome<FocusSession> StartFocusFromOutside(
        int minutes, IEnumerable<Guid> listIds, Mode mode)
    {
        ArgumentNullException.ThrowIfNull(listIds);
        if (RunningFocus is { } running)
            return Outcome.Refused<FocusSession>(Copy.Outside.FocusAlreadyRunning(Time(running.End)));

        // Ids of lists that no longer exist are dropped; when none are left,
        // the remembered lists are used.
        var known = listIds.Where(id => List(id) is not null).ToImmutableArray();
        var setup = new FocusSetup(NearestFocusDuration(minutes),
            known.IsEmpty ? FocusSetup.ListIds : known, mode,
            UltraHard: false, Arrive: false);
        // Unknown ids are dropped. With none left the remembered lists are used, and the setup is
        // still refused when nothing can be focused on.
        if (!setup.CanStart(ListsById))
            return Outcome.Refused<FocusSession>(Copy.Outside.NothingToFocusOn);
        StartFocus(setup);
        if (Focus is not { } session)
            return Outcome.Refused<FocusSession>(Copy.Outside.NothingToFocusOn);
        return Outcome.Success(session);
    }

    /// <summary>The preset Focus duration nearest to the minutes asked for.</summary>
    public static FocusDuration NearestFocusDuration(int minutes) =>
        Enum.GetValues<FocusDuration>()
            .MinBy(duration => Math.Abs(duration.Minutes - minutes));

    /// <summary>
    /// End the running Focus from outside: a Gentle one ends, a Firm or Ultra
    /// Hard one is refused with a toast.
    /// </summary>
    public Outcome<bool> EndFocusFromOutside()
    {
        if (RunningFocus is not { } focus) return Outcome.Success(false);
        var until = Time(focus.End);
        Outcome<bool> outcome = focus.Strictness switch
        {
            Strictness.Gentle => Outcome.Success(true),
            Strictness.Firm => Outcome.Refused<bool>(Copy.Outside.FirmRefusal(Copy.Core.Focus, until)),
            _ => Outcome.Refused<bool>(Copy.Outside.UltraHardRefusal(Copy.Core.Focus, until)),
        };
        if (outcome.Refusal is { } refusal) Toast = new Toast(refusal.Message);
        else StopGentleFocus();
        return outcome;
    }

    /// <summary>The Focus, while the plan is running it.</summary>
    public FocusSession? RunningFocus => Focus is { } focus
        && Plan.Sources.Any(source => source.FocusId == focus.Id) ? focus : null;

    /// <summary>Turn a block on or off from outside the app.</summary>
    public Outcome<String> SetBlockFromOutside(Guid id, bool on)
    {
        if (Block(id) is not { } block)
            return Outcome.Refused<String>(Copy.Outside.NoSuchBlock);
        if (block.IsEnabled == on)
            return Outcome.Success(on ? Copy.Outside.BlockAlreadyOn(block.Name) : Copy.Outside.BlockAlreadyOff(block.Name));

        if (!on)
        {
            var running = Plan.Sources.FirstOrDefault(running => running.BlockId == id);
            // A block that isn't running is judged by the strictness it would have now. Turning a
            // Firm or Ultra Hard block off is refused even between its occurrences.
            var strictness = running?.Strictness ?? block.Strictness(Now);
            if (strictness != Strictness.Gentle)
            {
                return Outcome.Refused<String>(strictness switch
                {
                    Strictness.Firm when running is { } currently =>
                        Copy.Outside.FirmRefusal(block.Name, Time(currently.Interval.End)),
                    Strictness.Firm => Copy.Outside.FirmBlockOff(block.Name),
                    _ when running is { } currently =>
                        Copy.Outside.UltraHardRefusal(block.Name,
                            Time(currently.UltraHardUntil ?? currently.Interval.End)),
                    _ => Copy.Outside.UltraHardBlockOff(block.Name),
                });
            }
        }
        // The editor's own rules decide here too.
        if (SetEnabled(id, on) is not null)
            return Outcome.Refused<String>(Copy.Outside.FirmBlockOff(block.Name));
        return Outcome.Success(on ? Copy.Outside.BlockOn(block.Name) : Copy.Outside.BlockOff(block.Name));
    }

    /// <summary>Whether some block runs now, or the named one does.</summary>
    public bool IsBlockRunning(Guid? id) => id is { } block
        ? Plan.Sources.Any(source => source.BlockId == block)
        : Plan.Sources.Any(source => source.BlockId is not null);

    /// <summary>
    /// Which block runs now, and until when — decided once for the shortcut's
    /// tooltip and its accessible name.
    /// </summary>
    public string BlockRunningLine(Guid? id)
    {
        if (id is not { } blockId)
            return IsBlockRunning(null) ? Copy.Outside.SomethingRunning : Copy.Outside.NothingRunning;
        var name = Block(blockId)?.Name ?? "";
        if (Plan.Sources.FirstOrDefault(source => source.BlockId == blockId) is not { } source)
            return Copy.Outside.NotRunning(name);
        return Copy.Outside.Running(name, Time(source.UltraHardUntil ?? source.Interval.End));
    }

    public string TodaysNumbersLine
    {
        get
        {
            // Uses the same recap wording as the weekly notification, so today's numbers read the
            // same way.
            var counts = Today;
            return Copy.Outside.TodaysNumbers(
                Copy.Notifications.RecapBreaths(counts.Breaths),
                Copy.Notifications.RecapMinutes(counts.MinutesBreathed),
                Copy.Notifications.RecapTimes(counts.StayedOff));
        }
    }

    // MARK: - Blocking policy

    public BlockDecision? Decision(AppIdentity app)
    {
        ArgumentNullException.ThrowIfNull(app);
        var id = new AppId(app.Id);
        AppCategory? category = app.Category is { } icon ? new AppCategory(icon) : null;
        // An open app is still blocked when it is an uncovered browser and the setting blocks
        // those while a plan blocks.
        if (Plan.IsOpen(id, category) && !BlocksUncoveredBrowser(id)) return null;
        var source = Plan.SourceFor(id, category);
        var detail = Copy.Blocking.BegunDetail(app.Name);
        if (source?.IsOpenEnded == true)
            return new(Copy.Blocking.RestingFocus(app.Name),
                Copy.Blocking.RestingFocusDetail, null, detail);
        // Without a source the time is left empty rather than the decision being dropped. The app
        // is still shown as resting.
        var until = source is null ? "" : Time(source.Interval.End);
        return new(Copy.Blocking.Resting(app.Name, until),
            Copy.Blocking.RestingDetail(until),
            source is null ? null : Copy.Blocking.Begun(source.Name, app.Name, until),
            detail);
    }

    public BlockDecision? DecisionForWebsite(string host, KnownBrowser browser)
    {
        ArgumentNullException.ThrowIfNull(host);
        if (Plan.IsOpen(host)) return null;
        var source = Plan.SourceForWebsite(host);
        return new(source?.IsOpenEnded == true
                ? Copy.Blocking.RestingFocus(host)
                : Copy.Blocking.Resting(host, source is null ? "" : Time(source.Interval.End)),
            null, null, null);
    }

    public bool BlocksWebsites => Plan.Sources.Any(source => source.Content.Websites.Length > 0);

    public void DidReach(Reach reach)
    {
        ArgumentNullException.ThrowIfNull(reach);
        Record(new ActivityEvent.ReachedFor(Target(reach), Env.Clocks.Now()));
    }

    /// <summary>The veil's content, from <see cref="VeilContentFactory"/>.</summary>
    public Microsoft.UI.Xaml.UIElement VeilContent(Reach reach) =>
        VeilContentFactory?.Invoke(reach)
        ?? throw new InvalidOperationException("The Pause feature hasn't supplied the veil's content.");

    /// <summary>The resting veil's content, from <see cref="RestingContentFactory"/>.</summary>
    public Microsoft.UI.Xaml.UIElement RestingContent(AppIdentity app, BlockDecision decision,
            BlockDecision.Resting situation) =>
        RestingContentFactory?.Invoke(app, decision, situation)
        ?? throw new InvalidOperationException("The Pause feature hasn't supplied the resting veil's content.");

    /// <summary>Whether an uncovered browser is blocked outright because the setting asks for it.</summary>
    private bool BlocksUncoveredBrowser(AppId id)
    {
        if (!Settings.BlockUncoveredBrowsers || !Plan.IsBlocking || Browsers.Named(id) is not { } browser)
            return false;
        return Health.Browsers.Any(coverage =>
            coverage.Browser == browser && coverage.State == CoverageState.NotCoveredYet);
    }

    public UnlockTarget? Target(Reach reach)
    {
        ArgumentNullException.ThrowIfNull(reach);
        return reach.Target switch
        {
            ReachTarget.App { Identity: var app } => UnlockTarget.ForApp(new AppId(app.Id)),
            ReachTarget.Website { Host: var host } => Plan.UnlockTargetForWebsite(host),
            _ => null,
        };
    }

    /// <summary>What's blocking the reached app or website, for Pause.</summary>
    public PauseContext PauseContext(Reach reach)
    {
        ArgumentNullException.ThrowIfNull(reach);
        AppCategory? category = reach.Target is ReachTarget.App { Identity.Category: { } icon }
            ? new AppCategory(icon) : null;
        return Dalraro.Domain.PauseContext.Make(Plan, Target(reach), category);
    }

    public CheckInOptions CheckInOptions(Reach reach, bool completed) =>
        Dalraro.Domain.CheckInOptions.Make(PauseContext(reach), completed, LastUnlockWindow);

    public void StayOff(Reach reach, StayedOffSource source)
    {
        ArgumentNullException.ThrowIfNull(reach);
        Record(new ActivityEvent.StayedOff(source, Env.Clocks.Now()));
        // Blocking reads MinimiseOnStayOff itself when it finishes the reach.
        Env.Blocking.Finish(reach, new PauseOutcome.StayOff());
    }

    /// <summary>Stay off by closing the blocked app.</summary>
    public void CloseBlockedApp(Reach reach, StayedOffSource source)
    {
        ArgumentNullException.ThrowIfNull(reach);
        Record(new ActivityEvent.StayedOff(source, Env.Clocks.Now()));
        Env.Blocking.Finish(reach, new PauseOutcome.CloseApp());
    }

    public void RecordBreath(BreathRecord record)
    {
        ArgumentNullException.ThrowIfNull(record);
        Record(new ActivityEvent.Breath(record));
    }

    // MARK: - Starting with Windows

    internal SwitchWatch SwitchWatchState => _switchWatch;

    /// <summary>Whether Dalraro was switched off from starting, and when.</summary>
    public SwitchedOffNotice? SwitchedOff
    {
        get;
        private set => Set(ref field, value);
    }

    /// <summary>Whether the guard ran under Ultra Hard and an administrator has stopped it since.</summary>
    public bool GuardStopped => _switchWatch.GuardWasOn && Guard == GuardState.StoppedByAdministrator;

    /// <summary>
    /// Re-read whether Dalraro still starts with Windows and the guard still
    /// runs. Watched while an Ultra Hard hold needs it, and for the rest of
    /// the day when the launch found Dalraro switched off.
    /// </summary>
    public void LookAtStartupApps()
    {
        var now = Env.Clocks.Now();
        // The switched-off-at-launch finding lasts only for the calendar day it was made on, after
        // which the watch may stop.
        if (_switchWatch.FoundAtLaunch is { } at && !Env.Calendar.IsSameDay(at, now))
            _switchWatch.FoundAtLaunch = null;

        var required = UltraHardHold is not null;
        // Without a hold or a launch finding there is nothing to watch, so the remembered state is
        // cleared. A later hold then starts without a previous reading and cannot report a
        // switch-off that happened before it.
        if (!required && _switchWatch.FoundAtLaunch is null)
        {
            // Nothing needs watching.
            StopLookingAtStartupApps();
            _switchWatch.Last = null;
            _switchWatch.GuardWasOn = false;
            SwitchedOff = null;
            return;
        }
        if (required) StartLookingAtStartupApps();
        else StopLookingAtStartupApps();

        (var apps, var by) = ReadBackgroundItems(required);
        var previous = _switchWatch.Last;
        // The last reading is kept only while a hold requires it. Outside a hold, the
        // Allowed-to-SwitchedOff comparison therefore never fires.
        _switchWatch.Last = required ? apps : null;
        // Once startup reads as anything other than switched off, the launch finding has been
        // resolved and is dropped.
        if (apps != BackgroundItems.SwitchedOff) _switchWatch.FoundAtLaunch = null;
        SwitchedOff = apps == BackgroundItems.SwitchedOff
            ? (required ? new(SwitchedOffWhen.WhileRunning, by)
                : _switchWatch.FoundAtLaunch is not null
                    ? new(SwitchedOffWhen.WhileClosed, by)
                    : null)
            : null;

        // A switch-off is noticed only as a change from a confirmed Allowed during a hold. An
        // Unknown reading, or switched off already at the first reading, never triggers it.
        if (required
            && previous == BackgroundItems.Allowed && apps == BackgroundItems.SwitchedOff)
            NoticeSwitchedOff(by);
        if (previous == BackgroundItems.SwitchedOff && apps == BackgroundItems.Allowed)
            NoticeSwitchedBackOn();
    }

    /// <summary>
    /// Register to start with Windows again; when that doesn't take, open the
    /// Startup Apps page.
    /// </summary>
    public async Task TurnBackOnInStartupApps()
    {
        // Only the immediate result decides whether Startup Apps opens. Health is rechecked
        // afterwards either way.
        if (await Env.Setup.SetStartWithWindows(true).ConfigureAwait(true) is not Dalraro.Blocking.StartupState.Enabled)
            Env.Setup.Open(WindowsSettingsPage.StartupApps);
        Env.Blocking.RecheckHealth();
        LookAtStartupApps();
    }

    /// <summary>
    /// What the startup registration and the guard say now. An administrator
    /// stopping a guard that ran under Ultra Hard counts as switched off.
    /// </summary>
    private (BackgroundItems, SwitchedOffBy) ReadBackgroundItems(bool running)
    {
        var startup = Env.Setup.StartupState;
        var guard = Env.Setup.GuardState;
        // While the setup prompt is open, its own answer wins.
        if (guard != Guard && !_guardPromptOpen) Guard = guard;
        // GuardWasOn latches during a hold, so that the guard later being stopped by an
        // administrator counts as a switch-off rather than a guard that was never set up.
        if (running && guard == GuardState.Running) _switchWatch.GuardWasOn = true;
        if (startup == Dalraro.Blocking.StartupState.TurnedOff)
            return (BackgroundItems.SwitchedOff, SwitchedOffBy.StartupApps);
        if (_switchWatch.GuardWasOn && guard == GuardState.StoppedByAdministrator)
            return (BackgroundItems.SwitchedOff, SwitchedOffBy.Administrator);
        // Without an allowed startup registration and without a running guard, the state is left
        // as Unknown rather than switched off, so it raises neither notice.
        if (startup != Dalraro.Blocking.StartupState.Enabled && guard != GuardState.Running)
            return (BackgroundItems.Unknown, SwitchedOffBy.StartupApps);
        return (BackgroundItems.Allowed, SwitchedOffBy.StartupApps);
    }

    /// <summary>Note the bypass, and tell the user once per commitment when startup was switched off.</summary>
    private void NoticeSwitchedOff(SwitchedOffBy by)
    {
        NoteBypass();
        if (by == SwitchedOffBy.StartupApps && !NotedInThisCommitment(_switchNotifiedAt))
        {
            var now = Env.Clocks.Now();
            _switchNotifiedAt = now;
            Env.Store.Set(SwitchNotifiedKey, (DateTimeOffset?)now);
            Env.Notifier.Schedule(new DalraroNotification(
                "startup.switchedOff",
                Copy.Notifications.StartupOffTitle,
                Copy.Notifications.StartupOffBody(UltraHardName),
                null, new DalraroLink.Today(), false));
        }
        WriteKeepAliveState(false);
        Env.Blocking.RecheckHealth();
    }

    /// <summary>Switched back on: withdraw the notice and recheck.</summary>
    private void NoticeSwitchedBackOn()
    {
        Env.Notifier.Cancel(["startup.switchedOff"]);
        GuardDalraro();
        Env.Blocking.RecheckHealth();
    }

    /// <summary>The name of the Ultra Hard commitment running now.</summary>
    private string UltraHardName =>
        QuitDecision is QuitDecision.Refused { Refusal.IsUltraHard: true, Refusal.Name: var name }
            ? name
        : Plan.Sources.FirstOrDefault(source => source.Strictness == Strictness.UltraHard)?.Name
            ?? Copy.Core.Focus;

    /// <summary>Re-read the startup state every few seconds while a hold needs it.</summary>
    private void StartLookingAtStartupApps()
    {
        if (_switchWatch.Timer is null)
            _switchWatch.Timer = Env.Scheduler.Every(StartupLook, LookAtStartupApps);
    }

    private void StopLookingAtStartupApps()
    {
        _switchWatch.Timer?.Cancel();
        _switchWatch.Timer = null;
    }

    /// <summary>Something got past Ultra Hard — recorded once per commitment.</summary>
    internal void NoteBypass()
    {
        if (!NotedInThisCommitment(_bypassNotedAt)) RecordBypass();
    }

    private void RecordBypass()
    {
        var now = Env.Clocks.Now();
        _bypassNotedAt = now;
        Env.Store.Set(BypassNotedKey, (DateTimeOffset?)now);
        Record(new ActivityEvent.UltraHardBypassed(now));
        // The next keep-alive write must not be skipped.
        _lastKeepAlive = null;
    }

    internal bool NotedInThisCommitment(DateTimeOffset? date)
    {
        if (date is not { } at) return false;
        // A commitment starts where the running hold started. With no hold running, the window
        // falls back to one maximum occurrence before now, so a note from an earlier commitment
        // older than that no longer counts as this one's.
        var started = UltraHardHold?.Started
            ?? Env.Clocks.Now() - UltraHardPolicy.MaximumOccurrence;
        return at >= started;
    }

    /// <summary>Check how the last process ended, from the keep-alive file.</summary>
    public void NoticeHowLastRunEnded(bool relaunchedByWatcher)
    {
        NoticeHowLastRunEnded(Env.KeepAlive.Read(), relaunchedByWatcher);
    }

    /// <inheritdoc cref="NoticeHowLastRunEnded(bool)"/>
    public void NoticeHowLastRunEnded(KeepAliveState? previous, bool relaunchedByWatcher)
    {
        var now = Env.Clocks.Now();
        // Only a previous run that the keep-alive file shows as bypassed is acted on. The bypass
        // is recorded again only if the old file hadn't noted it yet.
        if (previous is null || !previous.WasBypassed(relaunchedByWatcher, now)) return;

        // Setting the launch finding keeps the startup watch running and shows the while-closed
        // switch-off for the rest of today.
        _switchWatch.FoundAtLaunch = now;
        if (!previous.BypassNoted) RecordBypass();
    }

    // MARK: - The widget

    public static readonly TimeSpan WidgetHorizon = TimeSpan.FromHours(24);

    /// <summary>
    /// The plan as it changes over the next day: what shows now, then each
    /// moment it changes, so the widget needs nothing of Dalraro to show it.
    /// </summary>
    public WidgetSnapshot WidgetSnapshot(bool isRunning = true)
    {
        var current = Now.Wall;
        var horizon = current + WidgetHorizon;
        var phases = ImmutableArray.CreateBuilder<WidgetPhase>();
        phases.Add(new WidgetPhase(current, WidgetState(Plan, Now)));

        var input = BlockInput with { Runs = Plan.Runs };
        var moment = Now;
        var plan = Plan;
        // The 96 steps bound the loop even if boundaries come densely. The walk also stops at the
        // 24-hour horizon, or if a boundary doesn't move forward, so it can't spin on a
        // zero-length change.
        for (var step = 0; step < 96; step++)
        {
            var boundary = BlockPlanner.NextWallChange(input, moment.Wall, Env.Calendar);
            // An Ultra Hard end is a change that NextWallChange may not report, so the earlier of
            // the two becomes the next boundary.
            if (plan.UltraHardEndsIn is { } endsIn && endsIn > TimeSpan.Zero)
            {
                var cone = moment.Wall + endsIn;
                boundary = boundary is { } block && block < cone ? block : cone;
            }
            if (boundary is not { } at || at <= moment.Wall || at > horizon) break;

            // Each simulated step treats the previous simulated moment as the last trusted look,
            // with a steady clock. The planner then reasons about the projected time as if it had
            // been observed.
            input = input with
            {
                LastLook = moment.Trusted,
                ClockSteady = true,
            };
            // Projected moments are derived from the real Now plus an offset, so they carry its
            // trusted part forward. They are not built from the wall clock.
            moment = Now.Adding(at - current);
            plan = BlockPlanner.Plan(input, moment, Env.Calendar);
            input = input with { Runs = plan.Runs };
            var state = WidgetState(plan, moment);
            // A phase is added only when the visible state changes. Boundaries that change nothing
            // the widget shows are folded into the previous phase.
            if (state != phases[^1].State) phases.Add(new WidgetPhase(at, state));
        }

        return new WidgetSnapshot
        {
            WrittenAt = current,
            IsRunning = isRunning,
            BlockCount = Blocks.Length,
            Phases = phases.ToImmutable(),
            Horizon = horizon,
            Days = WidgetDays(),
            Breathe = new WidgetBreath(StyleName(Settings.Style), Settings.Length.Minutes),
            FocusMinutes = FocusSetup.Duration.Minutes,
            Lists = [.. Lists.Select(list => new WidgetList(list.Id, list.Name, WidgetLook(list.Look)))],
            Blocks = [.. Blocks.Select(block => new WidgetBlock(block.Id, block.Name,
                WidgetLook(block.Look), WidgetLevel(block.Strictness(Now)),
                block.IsEnabled, Plan.Sources.Any(source => source.BlockId == block.Id)))],
        };
    }

    /// <summary>What the widget shows for one plan at one moment.</summary>
    internal WidgetState WidgetState(BlockPlan plan, Moment moment)
    {
        switch (StatusResolver.Now(plan, Blocks, Focus, moment, Env.Calendar, FocusFilter))
        {
            case Dalraro.Domain.NowStatus.Blocks blocks:
            {
                var running = plan.Sources.FirstOrDefault(source => source.BlockId == blocks.PrimaryBlockId);
                var unlock = plan.Unlocks
                    .Where(grant => grant.IsActive(moment.Wall))
                    .MaxBy(grant => grant.Start);
                var primary = Block(blocks.PrimaryBlockId);
                var name = primary?.Name ?? blocks.Names.FirstOrDefault() ?? "";
                return new WidgetState.Block(new WidgetRunning(
                    name,
                    running?.Interval.Start ?? moment.Wall,
                    running?.UltraHardUntil ?? blocks.Until,
                    WidgetLevel(blocks.Strictness),
                    blocks.Names,
                    primary is null ? null : WidgetLook(primary.Look),
                    null,
                    unlock is null ? null : new WidgetUnlock(Name(unlock.Target), unlock.End)));
            }
            case Dalraro.Domain.NowStatus.Focus focus:
                return new WidgetState.Focus(new WidgetRunning(
                    Copy.Core.Focus,
                    focus.Session.StartedAt,
                    focus.Session.End,
                    WidgetLevel(focus.Session.Strictness),
                    null,
                    null,
                    ListNames(focus.Session.ListIds),
                    null));
            case Dalraro.Domain.NowStatus.FocusFilter filter:
                return new WidgetState.FocusFilter(new WidgetRunning(
                    filter.Name,
                    filter.Since,
                    null,
                    WidgetLevel(filter.Strictness),
                    null,
                    null,
                    ListNames(filter.ListIds),
                    null));
            case Dalraro.Domain.NowStatus.NextBlock next:
            {
                var block = Block(next.BlockId);
                var end = block?.Schedule.Occurrence(next.StartsAt, Env.Calendar)?.End
                    ?? next.StartsAt + TimeSpan.FromHours(1);
                return new WidgetState.Next(new WidgetUpcoming(
                    next.Name, WidgetLook(next.Look), next.StartsAt, end, WidgetLevel(next.Strictness)));
            }
            default:
                return Blocks.IsEmpty ? new WidgetState.NoBlocks() : new WidgetState.NothingScheduled();
        }
    }

    private IEnumerable<string> ListNames(IEnumerable<Guid> ids) =>
        ids.Select(List).OfType<AppList>().Select(list => list.Name);

    /// <summary>The last seven days' counts, oldest first.</summary>
    private ImmutableArray<WidgetDay> WidgetDays()
    {
        var today = Env.Calendar.Day(Now.Wall);
        return
        [
            .. Enumerable.Range(0, 7).Reverse().Select(back =>
            {
                // Each day is counted from its start in the calendar's zone, from six days back up
                // to today.
                var start = Env.Calendar.StartOfDay(today.AddDays(-back));
                var counts = Counters.Counts(Events, start, Env.Calendar);
                return new WidgetDay(start, counts.Breaths, counts.MinutesBreathed, counts.StayedOff);
            }),
        ];
    }

    private static WidgetLook WidgetLook(Look look) =>
        new(JsonNamingPolicy.CamelCase.ConvertName(look.Color.ToString()),
            JsonNamingPolicy.CamelCase.ConvertName(look.Symbol.ToString()));

    internal static Dalraro.Shared.WidgetLevel WidgetLevel(Strictness strictness) => strictness switch
    {
        Strictness.Gentle => Dalraro.Shared.WidgetLevel.Gentle,
        Strictness.Firm => Dalraro.Shared.WidgetLevel.Firm,
        _ => Dalraro.Shared.WidgetLevel.UltraHard,
    };

    // MARK: - Windows focus

    /// <summary>Whether Windows' own focus is on.</summary>
    public bool WindowsFocusOn
    {
        get;
        private set => Set(ref field, value);
    }

    /// <summary>Windows' focus turned on or off.</summary>
    public void WindowsFocusChanged(bool on)
    {
        WindowsFocusOn = on;
        FollowWindowsFocus();
    }

    /// <summary>
    /// Follow Windows' focus: while it's on and following is enabled, the
    /// picked lists run as a Gentle filter; otherwise the filter is cleared.
    /// </summary>
    private void FollowWindowsFocus()
    {
        var ids = Settings.WindowsFocusLists.Ids;
        if (WindowsFocusOn && Settings.FollowWindowsFocus && !ids.IsEmpty)
            SetFocusFilter(ids, Mode.Gentle);
        else
            ClearFocusFilter();
    }

    /// <summary>
    /// Run the named lists as the Focus filter. Ids of lists that don't exist
    /// are dropped; with none left, the filter is cleared.
    /// </summary>
    public void SetFocusFilter(IEnumerable<Guid> listIds, Mode mode)
    {
        ArgumentNullException.ThrowIfNull(listIds);
        // Duplicates and unknown ids are removed before the comparison, so an equal request leaves
        // the filter and its start time unchanged.
        var ids = listIds.Distinct().Where(id => List(id) is not null).ToImmutableArray();
        if (ids.IsEmpty)
        {
            ClearFocusFilter();
            return;
        }
        if (ids == FocusFilter?.ListIds && mode == FocusFilter.Mode) return;
        // Changing the lists or the mode of a running filter keeps its original start time.
        FocusFilter = new FocusFilter(ids, FocusFilter?.StartedAt ?? Now.Wall, mode);
        Env.Store.Set(Keys.FocusFilter, FocusFilter);
        Refresh();
    }

    public void ClearFocusFilter()
    {
        if (FocusFilter is null) return;
        FocusFilter = null;
        Env.Store.Set(Keys.FocusFilter, null);
        Refresh();
    }

    /// <summary>A stored filter is only ever Gentle.</summary>
    private static FocusFilter? GentleOnly(FocusFilter? filter) =>
        filter is null || filter.Mode == Mode.Gentle
            ? filter : filter with { Mode = Mode.Gentle };

    // MARK: - Why quitting is refused, in words

    /// <summary>The refusal's name and the wall-clock time it ends, in a form a person can act on.</summary>
    public string? QuitRefusalText
    {
        get
        {
            if (QuitDecision is not QuitDecision.Refused { Refusal: { IsOpenEnded: false } refusal }) return null;
            var until = Time(refusal.Until);
            return !refusal.IsUltraHard
                ? Copy.Blocking.QuitRefused(refusal.Name, until)
                : Copy.Blocking.QuitRefusedUltraHard(refusal.Name, until);
        }
    }

    internal string RelaunchText(QuitRefusal refusal)
    {
        var until = Time(refusal.Until);
        return !refusal.IsUltraHard
            ? Copy.Notifications.RelaunchBody(refusal.Name, until)
            : Copy.Notifications.RelaunchBodyUltraHard(refusal.Name, until);
    }

    /// <summary>The day Dalraro was first opened.</summary>
    internal static readonly StoredKey<DateTimeOffset?> FirstUseKey = new("firstUse", AppCoreJsonContext.Default.NullableDateTimeOffset);

    /// <summary>
    /// Stores the length of the last unlock, which the next unlock's check-in offers again. It is
    /// read back in Start and falls back to the default when nothing is stored.
    /// </summary>
    internal static readonly StoredKey<UnlockWindow?> LastUnlockWindowKey = new("lastUnlockWindow", AppCoreJsonContext.Default.NullableUnlockWindow);

    /// <summary>How often the guard is stepped while it needs to be.</summary>
    internal static readonly TimeSpan GuardBeat = TimeSpan.FromSeconds(2);

    /// <summary>How long after an unlock ends it may be opened again.</summary>
    internal static readonly TimeSpan ReturnWindow = TimeSpan.FromMinutes(5);

    internal static readonly StoredKey<Dictionary<string, DateTimeOffset>> UncoveredNotifiedKey = new("uncoveredNotified", AppCoreJsonContext.Default.DictionaryStringDateTimeOffset);

    /// <summary>How often the startup state is re-read while a hold needs it.</summary>
    internal static readonly TimeSpan StartupLook = TimeSpan.FromSeconds(3);

    internal static readonly StoredKey<DateTimeOffset?> BypassNotedKey = new("ultraHardBypassNoted", AppCoreJsonContext.Default.NullableDateTimeOffset);

    internal static readonly StoredKey<DateTimeOffset?> SwitchNotifiedKey = new("startupSwitchNotified", AppCoreJsonContext.Default.NullableDateTimeOffset);

    /// <summary>The model's record of the conversation with the guard.</summary>
    internal sealed class GuardSync
    {
        public UltraHardHold? Told { get; set; }
        public UltraHardHold? Refused { get; set; }
        /// <summary>
        /// Starts true so that a guard already running at launch is told the end once when no hold
        /// runs.
        /// </summary>
        public bool EndPending { get; set; } = true;
        public bool Fallback { get; set; }
        public int SilentBeats { get; set; }
        public int SkippedBegins { get; set; }
        public bool Stepping { get; set; }
        public bool Again { get; set; }
        public Task? Step { get; set; }
        public ScheduledWork? Beat { get; set; }

        /// <summary>The conversation is over: whatever was told no longer holds.</summary>
        public void Reset()
        {
            Beat?.Cancel();
            Beat = null;
            Told = null;
            Refused = null;
            Fallback = false;
            SilentBeats = 0;
            SkippedBegins = 0;
            EndPending = true;
        }
    }

    /// <summary>What the startup watch last saw, and its timer.</summary>
    internal sealed class SwitchWatch
    {
        public BackgroundItems? Last { get; set; }
        public bool GuardWasOn { get; set; }
        public DateTimeOffset? FoundAtLaunch { get; set; }
        public ScheduledWork? Timer { get; set; }
    }

    /// <summary>What the startup registration and the guard say together.</summary>
    internal enum BackgroundItems
    {
        Allowed,
        SwitchedOff,
        Unknown,
    }
}
