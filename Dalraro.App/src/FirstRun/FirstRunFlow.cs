using System.Collections.Immutable;
using Dalraro.App.Breathing;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Windows.Foundation;
using WinUIDispatcher = Microsoft.UI.Dispatching.DispatcherQueue;

namespace Dalraro.App.FirstRun;

/// <summary>Drives the first breath: breathe, show your browsers and your
/// notifications, pick your blocks, see the warning.
/// The step is the state.</summary>
internal sealed class FirstRunFlow : IDisposable
{
    private static readonly FirstRunStep[] Order =
    [
        FirstRunStep.Breathe,
        FirstRunStep.ThisPc,
        FirstRunStep.Orb,
        FirstRunStep.Notifications,
        FirstRunStep.FirstBlock,
        FirstRunStep.Done,
    ];

    private readonly AppModel _model;
    private readonly WinUIDispatcher _ui;
    private readonly List<ReadyMadeListId> _lists;
    private DispatcherQueueTimer? _rest;

    public event EventHandler? Changed;
    public event EventHandler? Ticked;

    /// <summary>Starts at the given step, with the Deep Work template's lists picked and the
    /// mode new blocks take.</summary>
    public FirstRunFlow(AppModel model, WinUIDispatcher ui, FirstRunStep start)
    {
        _model = model;
        _ui = ui;
        _lists = [.. BlockTemplate.DeepWork.SuggestedLists];
        Mode = model.Settings.NewBlockMode;
        Step = start;
    }

    public AppModel Model => _model;
    public FirstRunStep Step { get; private set; }
    public BreathPlayer? Player { get; private set; }
    /// <summary>
    /// This is true only while a breath session exists and has not finished. Once it finishes it
    /// turns false, even during the rest before the step moves on.
    /// </summary>
    public bool IsBreathing => Step == FirstRunStep.Breathe && Player?.Session is { IsFinished: false };
    public bool BreathFinished { get; private set; }
    public bool CanClose => Step != FirstRunStep.Breathe;

    // First Block. The whole block is three taps — the name they see first is
    // filled in, the lists are picked, Save — and every one of those can be left
    // alone. Nothing here writes anything until they press Save.
    public string? Name { get; private set; }
    public Mode Mode { get; private set; }
    public IReadOnlyList<ReadyMadeListId> Lists => _lists;

    /// <summary>Starts the one-minute breath, once.</summary>
    public void Begin()
    {
        // Begin runs once only. Once a Player exists, Begin and Skip do nothing, so the breath is
        // neither restarted nor skipped halfway.
        if (Step != FirstRunStep.Breathe || Player is not null)
            return;
        var player = new BreathPlayer(SessionKey.Default, BreathEntry.FirstRun, _model, _ui);
        player.Ticked += (_, _) => Ticked?.Invoke(this, EventArgs.Empty);
        player.Ended += (_, record) => BreathEnded(record);
        Player = player;
        Changed?.Invoke(this, EventArgs.Empty);
        player.Start();
    }

    public void Skip()
    {
        // Only before the breath has begun.
        if (Step != FirstRunStep.Breathe || Player is not null)
            return;
        Move(FirstRunStep.ThisPc);
    }

    /// <summary>Ends the breath ahead of its last hold.</summary>
    public void EndBreath()
    {
        if (!IsBreathing)
            return;
        Player?.End();
    }

    private void BreathEnded(BreathRecord record)
    {
        BreathFinished = record.Completed;
        // A breath ended early moves on at once, with no rest.
        if (!record.Completed)
        {
            Move(FirstRunStep.ThisPc);
            return;
        }

        // After a completed breath, wait a short rest before moving on. The Tick checks the step
        // again because Skip, Next or Move may already have left Breathing.
        _rest = _ui.CreateTimer();
        _rest.Interval = DalraroTokens.Durations.WinBreatheRestBeforeAfter;
        _rest.IsRepeating = false;
        _rest.Tick += (_, _) =>
        {
            if (Step == FirstRunStep.Breathe)
                Move(FirstRunStep.ThisPc);
        };
        _rest.Start();
    }

    public void Next()
    {
        // Leaving the checklist applies the start-with-Windows choice if it is
        // not in effect yet.
        if (Step == FirstRunStep.ThisPc && !_model.StartsWithWindows && _model.Settings.StartWithWindows)
            _model.SetStartWithWindows(true);

        var index = Array.IndexOf(Order, Step);
        // Steps already satisfied are passed over, so a user whose widget is already always
        // visible never sees Orb. If every later step is satisfied, or the current step is the
        // last, this lands on Done.
        var next = Order.Skip(index + 1)
            .FirstOrDefault(step => !IsSatisfied(step), FirstRunStep.Done);
        Move(next);
    }

    private bool IsSatisfied(FirstRunStep step) => step switch
    {
        FirstRunStep.Orb => _model.OrbVisibility == OrbVisibility.Shown,
        FirstRunStep.FirstBlock => !_model.Blocks.IsEmpty,
        _ => false,
    };

    private void Move(FirstRunStep step)
    {
        // Any pending rest timer is stopped, so a late Tick cannot pull the flow back to ThisPc.
        _rest?.Stop();
        Step = step;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Opens the taskbar settings and moves on.</summary>
    public void OpenTaskbarSettings()
    {
        _model.OpenWindowsSettings(WindowsSettingsPage.Taskbar);
        Next();
    }

    public void SetName(string? name) => Name = Block.ClampName(name);

    public void Toggle(ReadyMadeListId list)
    {
        // Toggle adds the list if it was absent and removes it if present. A list is therefore
        // never held twice.
        if (!_lists.Remove(list))
            _lists.Add(list);
        Changed?.Invoke(this, EventArgs.Empty);
    }

    public void SetMode(Mode mode)
    {
        if (mode == Mode)
            return;
        Mode = mode;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Saves the block and moves on to the next step.</summary>
    public bool SaveBlock()
    {
        // Nothing to block and it would never run — so nothing is asked for.
        if (Step != FirstRunStep.FirstBlock)
            return false;
        // With no lists picked, the block would have nothing to block, so nothing is saved.
        if (_lists.Count == 0)
            return false;
        var picked = _lists.Select(list => _model.ReadyMadeList(list).Id).ToList();
        // A blank or whitespace-only name falls back to the default block name. Otherwise the name
        // is trimmed.
        var name = string.IsNullOrWhiteSpace(Name) ? Copy.FirstRun.BlockName : Name.Trim();
        // The Deep Work template supplies the schedule. Only the name, the lists and the chosen
        // Mode come from this page.
        var block = BlockTemplate.DeepWork.MakeBlock(name, picked, _model.Now.Wall) with { Mode = Mode };
        // A non-null result from Save means the block was not saved. The flow then stays on
        // FirstBlock and reports false.
        if (_model.Save(block) is not null)
            return false;
        Next();
        return true;
    }

    /// <summary>Stops any wait and marks the first run as done.</summary>
    public void Finish()
    {
        _rest?.Stop();
        _model.CompleteFirstRun();
    }

    // MARK: Everything the pages read

    public FirstRunState State()
    {
        var player = Player;
        // A moment is read only while a player exists and the step is still Breathe.
        BreathMoment? moment = player is not null && Step == FirstRunStep.Breathe
            ? BreathMoment.Of(player.Session!)
            : null;
        return State(_model, Step, Lists, Mode, Name, BreathFinished, moment, IsBreathing);
    }

    public static FirstRunState State(
        AppModel model,
        FirstRunStep step,
        IReadOnlyList<ReadyMadeListId> lists,
        Mode mode,
        string? name,
        bool breathFinished,
        BreathMoment? moment,
        bool breathing)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(lists);
        var zone = model.Env.Calendar.TimeZone;
        var now = model.Now.Wall;
        // The end-of-breath wording assumes captions whenever sound is off, even if captions are
        // not switched on.
        var ends = model.CaptionsOn || !model.Settings.SoundOn
            ? Copy.Pause.CaptionsOn
            : Copy.Pause.CaptionsOff;

        var state = new FirstRunState
        {
            Step = step,
            Breathing = breathing,
            CanClose = step != FirstRunStep.Breathe,
            Meta = Copy.FirstRun.BreathMeta(ends, model.Settings.SoundOn ? Copy.Pause.SoundOn : Copy.Pause.SoundOff),
            Clock = Formats.Time(now, zone),
            Date = TimeZoneInfo.ConvertTime(now, zone).ToString("d", Formats.Region),
        };

        switch (step)
        {
            // Breathing with no moment falls through to the base state. The order of case labels
            // does not affect which one matches.
            case FirstRunStep.Breathe when moment != null:
                return state with
                {
                    Moment = moment,
                    PlayerLabel = Copy.Pause.PlayerLabel(1, Formats.N((int)Math.Round(moment.Progress * 100))),
                };
            default:
                break;
            case FirstRunStep.ThisPc:
                return state with { BreathFinished = breathFinished, Needs = Needs(model) };
            case FirstRunStep.Notifications:
                // The sample notification shows a time ten minutes after now.
                return state with { SampleBody = Copy.Notifications.OneMinuteBody(Copy.FirstRun.SampleApp, Formats.Time(now.AddMinutes(10), zone)) };
            case FirstRunStep.FirstBlock:
                var schedule = BlockTemplate.DeepWork.Schedule;
                // A fixed UTC midnight, formatted in UTC, turns the schedule's minutes since
                // midnight into clock text with no time-zone or daylight shift. For example, 540
                // minutes prints as nine o'clock.
                var anchor = new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.Zero);
                return state with
                {
                    Name = name,
                    Mode = mode,
                    Schedule = Copy.FirstRun.Schedule(Copy.FirstRun.Weekdays, Formats.Time(anchor.AddMinutes(schedule.StartTime.MinutesSinceMidnight), TimeZoneInfo.Utc), Formats.Time(anchor.AddMinutes(schedule.EndTime.MinutesSinceMidnight), TimeZoneInfo.Utc)),
                    Lists = [.. lists.Select(id => (id, id.DisplayName))],
                    Others = [.. Enum.GetValues<ReadyMadeListId>().Where(id => !lists.Contains(id)).Select(id => (id, id.DisplayName))],
                    Found = Found(model, lists),
                };
            case FirstRunStep.Done:
                return state with { Keys = KeyNames(model.Settings.BreatheShortcut) };
        }

        return state;
    }

    /// <summary>The modifier names of a shortcut, then its last key.</summary>
    private static List<string> KeyNames(Hotkey? hotkey)
    {
        if (hotkey is null)
            return [];
        var names = new List<string>();
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Control)) names.Add(Copy.Keys.Ctrl);
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Alt)) names.Add(Copy.Keys.Alt);
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Shift)) names.Add(Copy.Keys.Shift);
        if (hotkey.Modifiers.HasFlag(HotkeyModifiers.Windows)) names.Add("Win");
        // The last entry of KeyNames is taken as the main key and follows the modifiers. For
        // example, Ctrl, Alt, B.
        names.Add(hotkey.KeyNames[^1]);
        return names;
    }

    private static List<FirstRunNeed> Needs(AppModel model)
    {
        // Only browsers whose coverage is Covered count as ready for website blocking.
        var noTrap = model.InstalledBrowsers
            .Where(b => b.State == CoverageState.Covered)
            .Select(b => b.Browser.DisplayName)
            .ToList();
        return
        [
            new("power", Copy.FirstRun.NeedStartup, Copy.FirstRun.NeedStartupDetail, model.StartsWithWindows ? Copy.FirstRun.On : Copy.FirstRun.Needed),
            new("orb", Copy.FirstRun.NeedOrb, Copy.FirstRun.NeedOrbDetail, model.OrbVisibility == OrbVisibility.Shown ? Copy.FirstRun.On : Copy.FirstRun.Recommended),
            new("globe", Copy.FirstRun.NeedWebsites, noTrap.Count > 0 ? Copy.FirstRun.NeedWebsitesDetail(Formats.List(noTrap)) : Copy.FirstRun.NoBrowsers, noTrap.Count > 0 ? Copy.FirstRun.Ready : Copy.FirstRun.Optional),
            new("bell", Copy.FirstRun.NeedNotifications, Copy.FirstRun.NeedNotificationsDetail, model.Notifications == NotificationSetting.Enabled ? Copy.FirstRun.On : Copy.FirstRun.Off),
        ];
    }

    /// <summary>What the picked lists would block: the installed apps found and
    /// the number of websites.</summary>
    private static string Found(AppModel model, IReadOnlyList<ReadyMadeListId> ids)
    {
        if (ids.Count == 0)
            return Copy.FirstRun.PickAList;

        var all = ids.Select(id => AppList.FromReadyMade(id, id.DisplayName, model.Now.Wall)).ToList();
        var apps = all.SelectMany(list => model.Env.Catalog.Installed(list))
            .Select(app => app.Name)
            .DistinctBy(name => name, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        // Websites are counted once across lists, ignoring case.
        var sites = all.SelectMany(list => list.Websites).Distinct(StringComparer.OrdinalIgnoreCase).Count();

        if (apps.Count == 0)
            return Copy.FirstRun.WebsitesOnly(sites);
        // Up to four apps are named in full. Beyond that, three are named and the rest counted.
        // For example, 7 apps show three names and "4 more".
        var list = apps.Count <= 4
            ? Formats.List(apps)
            : Copy.FirstRun.AndMore(string.Join(Copy.Lists.Separator, apps.Take(3)), Formats.N(apps.Count - 3));
        return Copy.FirstRun.Found(sites, list);
    }

    public void Dispose()
    {
        _rest?.Stop();
        // A breath still running is ended before the player is disposed.
        if (IsBreathing)
            Player?.End();
        Player?.Dispose();
    }
}
