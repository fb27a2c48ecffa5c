using System.Collections.Immutable;
using System.Text.Json;
using Dalraro.Domain;

namespace Dalraro.Tests;

public class DomainTests
{
    // Monday 2 March 2026, 10:00 UTC.
    internal static readonly DateTimeOffset Monday10 = new(2026, 3, 2, 10, 0, 0, TimeSpan.Zero);
    /// <summary>
    /// UTC with weeks starting Monday, so Monday10's wall time is its local time.
    /// </summary>
    internal static readonly DalraroCalendar Utc = new(TimeZoneInfo.Utc, DayOfWeek.Monday);
    private static readonly AppId Slack = new("slack.exe");

    /// <summary>
    /// The trusted instant counts from an hour before Monday10. At(Monday10) gives 1h, and
    /// At(Monday10 + 8h) gives 9h.
    /// </summary>
    private static Moment At(DateTimeOffset wall) => new(wall, new TrustedInstant(wall - Monday10 + TimeSpan.FromHours(1)));

    private static (Block Block, AppList List) WorkBlock(Mode mode = Mode.Firm)
    {
        var list = AppList.FromReadyMade(ReadyMadeListId.Chat, "Chat", Monday10);
        var block = new Block("Deep Work", new Look(IdentityColor.Sky, IdentitySymbol.Book),
            Schedule.Range(Days.Weekdays, new TimeOfDay(9, 0), new TimeOfDay(12, 0)), Monday10, [list.Id], mode: mode);
        return (block, list);
    }

    private static BlockPlan Plan(BlockInput input, DateTimeOffset wall) => BlockPlanner.Plan(input, At(wall), Utc);

    [Fact]
    public void ABlockShieldsItsListsOnlyInsideItsSchedule()
    {
        var (block, list) = WorkBlock();
        var input = new BlockInput([block], [list]);

        var inside = Plan(input, Monday10);
        Assert.False(inside.IsOpen(Slack));
        Assert.Equal(Strictness.Firm, inside.Strictness);
        Assert.True(inside.IsOpen(new AppId("notepad.exe")));
        Assert.IsType<NowStatus.Blocks>(StatusResolver.Now(inside, [block], null, At(Monday10), Utc));
        // The next change is the block's end at 12:00, two hours on.
        Assert.Equal(Monday10.AddHours(2), BlockPlanner.NextWallChange(input, Monday10, Utc));

        // 18:00 is after the 9 to 12 range.
        var evening = Plan(input, Monday10.AddHours(8));
        Assert.True(evening.IsOpen(Slack));
        Assert.IsType<NowStatus.NextBlock>(StatusResolver.Now(evening, [block], null, At(Monday10.AddHours(8)), Utc));
        // Saturday is no weekday.
        Assert.True(Plan(input, Monday10.AddDays(5)).IsOpen(Slack));
    }

    [Fact]
    public void AGrantOpensAGentleBlockAndAFocusSessionBlocksUntilItsEnd()
    {
        var (block, list) = WorkBlock(Mode.Gentle);
        // A five-minute grant from 10:00. Slack is open at 10:01 and closed again at 10:06.
        var grant = new UnlockGrant(UnlockTarget.ForApp(Slack), block.Id, Monday10, UnlockWindow.Five);
        var plan = Plan(new BlockInput([block], [list], grants: [grant]), Monday10.AddMinutes(1));
        Assert.True(plan.IsOpen(Slack));
        Assert.False(Plan(new BlockInput([block], [list], grants: [grant]), Monday10.AddMinutes(6)).IsOpen(Slack));

        // The focus runs from 15:00 for 25 minutes. It blocks at 15:24 and is open at 15:25, so
        // the end is not included.
        var focus = new FocusSetup(FocusDuration.TwentyFive, [list.Id]).Session(Monday10.AddHours(5));
        var input = new BlockInput([], [list], focus);
        Assert.False(Plan(input, Monday10.AddHours(5).AddMinutes(24)).IsOpen(Slack));
        Assert.True(Plan(input, Monday10.AddHours(5).AddMinutes(25)).IsOpen(Slack));
        // Ending early at its start opens Slack at once.
        Assert.True(Plan(input with { Focus = focus with { EndedEarlyAt = Monday10.AddHours(5) } }, Monday10.AddHours(5).AddMinutes(1)).IsOpen(Slack));
    }

    [Fact]
    public void PauseContextAndCheckInFollowTheStrictnessThatHolds()
    {
        var (block, list) = WorkBlock(Mode.Gentle);
        var gentle = PauseContext.Make(Plan(new BlockInput([block], [list]), Monday10), UnlockTarget.ForApp(Slack), null);
        Assert.Equal(PauseVariant.Gentle, gentle.Variant);
        // A gentle block opens only after a completed breath. An incomplete one gets the
        // NeedsFullBreath footnote.
        Assert.True(CheckInOptions.Make(gentle, completed: true, UnlockWindow.Five).CanOpen);
        Assert.IsType<CheckInFootnote.NeedsFullBreath>(CheckInOptions.Make(gentle, completed: false, UnlockWindow.Five).Footnote);

        var firm = PauseContext.Make(Plan(new BlockInput([block.WithMode(Mode.Firm)], [list]), Monday10), UnlockTarget.ForWebsite("discord.com"), null);
        var options = CheckInOptions.Make(firm, completed: true, UnlockWindow.Five);
        // A firm block never opens from check-in. The footnote names its 12:00 end.
        Assert.False(options.CanOpen);
        Assert.Equal(new CheckInFootnote.EndsAt("Deep Work", Monday10.AddHours(2)), options.Footnote);

        // An app on no list is NotBlocked.
        Assert.Equal(PauseVariant.NotBlocked,
            PauseContext.Make(Plan(new BlockInput([block], [list]), Monday10), UnlockTarget.ForApp(new AppId("notepad.exe")), null).Variant);
    }

    [Fact]
    public void AGuardedBlockRefusesWeakeningEdits()
    {
        var (block, list) = WorkBlock();
        // Only a firm block, inside its schedule, is guarded.
        Assert.True(EditPolicy.IsGuarded(block, At(Monday10), Utc));
        Assert.False(EditPolicy.IsGuarded(block, At(Monday10.AddHours(8)), Utc));
        Assert.False(EditPolicy.IsGuarded(block.WithMode(Mode.Gentle), At(Monday10), Utc));

        var weaker = block.WithMode(Mode.Gentle) with { ListIds = [] };
        // Removing the list is reported before lowering the mode.
        Assert.Equal<Weakening>([new Weakening.RemovesList(list.Id), new Weakening.LowersMode()],
            EditPolicy.Weakenings(block, weaker, At(Monday10)));
        // Adding websites is no weakening.
        Assert.Empty(EditPolicy.Weakenings(block, block with { ExtraWebsites = ["x.com"] }, At(Monday10)));
        // A Monday-only night does not reach back over Monday's early hours, which only Sunday's night would.
        var early = block with { Schedule = Schedule.Range([DayOfWeek.Monday], new TimeOfDay(1, 0), new TimeOfDay(3, 0)) };
        Assert.Equal<Weakening>([new Weakening.ShortensSchedule()], EditPolicy.Weakenings(early,
            early with { Schedule = Schedule.Range([DayOfWeek.Monday], new TimeOfDay(22, 0), new TimeOfDay(6, 0)) }, At(Monday10)));

        // A name of only spaces is empty. The problems come in this order.
        var problems = (block with { Name = " ", ListIds = [] }).Problems(new Dictionary<Guid, AppList>(), 0, isNew: true);
        Assert.Equal<BlockProblem>([new BlockProblem.EmptyName(), new BlockProblem.NothingToBlock()], problems);
    }

    [Fact]
    public void ListsGainAndLoseItemsAndUltraHardListsNeedTheSafetyCheck()
    {
        var (block, list) = WorkBlock();
        var grown = list.WithApp(new AppRef("zoom.exe", "Zoom"));
        Assert.True(list.GainsItems(grown));
        Assert.False(list.LosesItems(grown));
        Assert.True(grown.LosesItems(list));
        // Adding an app already present returns the same instance.
        Assert.Same(grown, grown.WithApp(new AppRef("zoom.exe", "Zoom")));

        var ultra = block with { UltraHard = true };
        // A safety check is needed only when a list gains items and an ultra-hard block names it.
        // Losing items needs none.
        Assert.True(UltraHardPolicy.NeedsSafetyCheck(list, grown, [ultra], At(Monday10)));
        Assert.False(UltraHardPolicy.NeedsSafetyCheck(list, grown, [block], At(Monday10)));
        Assert.False(UltraHardPolicy.NeedsSafetyCheck(grown, list, [ultra], At(Monday10)));
    }

    [Fact]
    public void QuittingIsRefusedWhileAFirmSourceHoldsAndEmergencyExitsRunOut()
    {
        var (block, list) = WorkBlock();
        var refused = Assert.IsType<QuitDecision.Refused>(QuitPolicy.Evaluate(Plan(new BlockInput([block], [list]), Monday10), At(Monday10)));
        // The refusal lasts until the block's 12:00 end.
        Assert.Equal(Monday10.AddHours(2), refused.Refusal.Until);
        Assert.Equal(QuitDecision.Allow, QuitPolicy.Evaluate(Plan(new BlockInput([block.WithMode(Mode.Gentle)], [list]), Monday10), At(Monday10)));

        var ledger = new EmergencyExitLedger();
        // Two uses, on Monday and Tuesday, spend March's allowance. Wednesday's is refused, and
        // April starts full again.
        Assert.True(ledger.TryUse(Monday10, Utc, out ledger));
        Assert.True(ledger.TryUse(Monday10.AddDays(1), Utc, out ledger));
        Assert.False(ledger.TryUse(Monday10.AddDays(2), Utc, out _));
        Assert.Equal(0, ledger.Remaining(Monday10.AddDays(2), Utc));
        Assert.Equal(EmergencyExitLedger.PerMonth, ledger.Remaining(Monday10.AddMonths(1), Utc));
    }

    [Fact]
    public void CountsAndScreenTimeTotalTheDay()
    {
        var breath = new BreathRecord(SessionKey.Default, BreathEntry.Breathe, Monday10, 60, true);
        ActivityEvent[] events =
        [
            new ActivityEvent.Breath(breath),
            new ActivityEvent.Breath(breath with { Completed = false, SecondsBreathed = 30 }),
            new ActivityEvent.ReachedFor(UnlockTarget.ForApp(Slack), Monday10),
            new ActivityEvent.ReachedFor(UnlockTarget.ForApp(Slack), Monday10.AddSeconds(2)),
            new ActivityEvent.StayedOff(StayedOffSource.CheckIn, Monday10),
            new ActivityEvent.StayedOff(StayedOffSource.CheckIn, Monday10.AddDays(1)),
        ];
        // 90 is 60 + 30 seconds breathed. The Tuesday stay-off falls outside Monday.
        Assert.Equal(new DayCounts(2, 1, 90, 1, 0), Counters.Counts(events, Monday10, Utc));
        // The two reach-fors two seconds apart merge, so 6 events become 5.
        Assert.Equal(5, Counters.DeduplicatingReachFors(events).Count);

        var week = Insights.Summary([.. events, new ActivityEvent.EmergencyExit("Deep Work", Monday10)],
            InsightsRange.Week, Monday10, Utc, firstUse: Monday10.AddDays(-1));
        Assert.Equal(7, week.TotalDays);
        Assert.Equal(1, week.BreathingDays);
        // The week takes in both Monday's and Tuesday's stay-offs.
        Assert.Equal(2, week.StayedOff);
        Assert.Equal(1, week.EmergencyExits);
        Assert.Equal(new InsightsSummary.TargetCount(UnlockTarget.ForApp(Slack), 2), week.MostReachedFor.Single());
        Assert.True(week.HasEnoughData);

        var time = new ScreenTime()
            .Record(new ScreenTimeEvent.Started(Monday10), Utc)
            .Record(new ScreenTimeEvent.Frontmost(Slack, Monday10), Utc)
            .Record(new ScreenTimeEvent.Activity(Monday10.AddMinutes(1), Monday10.AddMinutes(1)), Utc)
            .Advance(Monday10.AddMinutes(10), Utc);
        // Input at 10:01 keeps the app earning for two minutes past it, and no longer.
        Assert.Equal(TimeSpan.FromMinutes(2), time.Total(Monday10, Utc));
        Assert.Equal<AppTime>([new AppTime(Slack, TimeSpan.FromMinutes(2))], time.Apps(DateOnly.FromDateTime(Monday10.Date)));
    }

    public static TheoryData<ActivityEvent> Events() =>
    [
        new ActivityEvent.Breath(new BreathRecord(SessionKey.Default, BreathEntry.Pause, Monday10, 60, true, Mood.Calmer)),
        new ActivityEvent.Unlock(new UnlockGrant(UnlockTarget.ForWebsite("x.com"), Guid.NewGuid(), Monday10, UnlockWindow.Ten)),
        new ActivityEvent.ReachedFor(UnlockTarget.ForApp(Slack), Monday10),
        new ActivityEvent.ReachedFor(null, Monday10),
        new ActivityEvent.StayedOff(StayedOffSource.Picker, Monday10),
        new ActivityEvent.EndedEarly("Deep Work", Monday10),
        new ActivityEvent.EmergencyExit("Deep Work", Monday10),
        new ActivityEvent.UltraHardBypassed(Monday10),
    ];

    [Theory]
    [MemberData(nameof(Events))]
    public void EveryActivityEventSurvivesJson(ActivityEvent activity)
    {
        var json = JsonSerializer.Serialize(activity, DomainJsonContext.Default.ActivityEvent);
        // Each event carries a "kind" field that names its case.
        Assert.Contains("\"kind\":", json);
        Assert.Equal(activity, JsonSerializer.Deserialize(json, DomainJsonContext.Default.ActivityEvent));
    }

    [Fact]
    public void ABlockAndItsListSurviveJson()
    {
        var (block, list) = WorkBlock();
        block = block with { UltraHard = true, ExtraApps = [new AppRef("zoom.exe", "Zoom")], ExtraWebsites = ["x.com"] };
        var json = JsonSerializer.Serialize(block, DomainJsonContext.Default.Block);
        // The mode is written as a lowercase name.
        Assert.Contains("\"mode\":\"firm\"", json);
        Assert.Equal(block, JsonSerializer.Deserialize(json, DomainJsonContext.Default.Block));
        // A day that is no weekday name, a misspelt one or a number, is refused as bad JSON.
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize(json.Replace("\"monday\"", "\"mondey\""), DomainJsonContext.Default.Block));
        Assert.Throws<JsonException>(() => JsonSerializer.Deserialize(json.Replace("\"monday\"", "\"7\""), DomainJsonContext.Default.Block));
        Assert.Equal(list, JsonSerializer.Deserialize(JsonSerializer.Serialize(list, DomainJsonContext.Default.AppList), DomainJsonContext.Default.AppList));
    }

    [Fact]
    public void WebsitesAreCleanedParsedAndCoveredBySubdomain()
    {
        // Trimmed, and scheme, www, port, path and query dropped. The host is lowercased.
        Assert.Equal("example.com", Websites.Clean(" https://www.Example.com:8080/path?q=1 "));
        Assert.Null(Websites.Clean("not a site"));
        // Commas and spaces both separate entries. Anything that is not a site goes to rejected.
        var (domains, rejected) = Websites.Parse("youtube.com, news.ycombinator.com nonsense");
        Assert.Equal<string>(["youtube.com", "news.ycombinator.com"], domains);
        Assert.Equal<string>(["nonsense"], rejected);
        // A duplicate already present is skipped. Past the cap of 2, the rest goes to overflow.
        var (merged, overflow) = Websites.Merge(["a.com"], ["a.com", "b.com", "c.com"], 2);
        Assert.Equal<string>(["a.com", "b.com"], merged);
        Assert.Equal<string>(["c.com"], overflow);
        Assert.True(Websites.Covers("youtube.com", "m.youtube.com"));
        // Cover needs a whole label, so notyoutube.com is not a subdomain.
        Assert.False(Websites.Covers("youtube.com", "notyoutube.com"));
    }
}
