/*
 * Builds seeded demo data for the app: an in-memory store plus matching blocking-health and
 * screen-time values, each shaped by the given Seed. Store saves app lists first, then blocks that
 * reference those lists' ids, then activity events, settings, screen time, and any focus session
 * or unlock grant the seed calls for. Every timestamp is derived from the supplied now and
 * calendar rather than the system clock. ScreenTime is public and is also called from Store.
 * Recorded builds a screen-time meter by passing it through successive Record calls and keeping
 * each returned value.
 */
using System.Collections.Immutable;
using Dalraro.Blocking;
using Dalraro.Data;
using Dalraro.Domain;

namespace Dalraro.AppCore;

internal sealed class SeedBuilder(Seed seed, DateTimeOffset now, DalraroCalendar calendar)
{
    private const string Browser = "msedge.exe";
    private const string Slack = "slack.exe";
    private const string Outlook = "Microsoft.OutlookForWindows";
    private const string Notepad = "Microsoft.WindowsNotepad";
    private const string WhatsApp = "5319275A.WhatsAppDesktop";

    /// <summary>
    /// Minute totals for past days. ScreenTime cycles through these by (back - 1) % 7, so back 1
    /// uses 186 and back 13 uses index 5, which is 192.
    /// </summary>
    private static readonly int[] PastDays = [186, 216, 126, 138, 168, 192, 150];

    /// <summary>
    /// Seeded setup dates from fourteen days before now. That is one day earlier than the thirteen
    /// past days of screen-time history.
    /// </summary>
    private DateTimeOffset Created => now - TimeSpan.FromDays(14);

    public MemoryStore Store()
    {
        var store = new MemoryStore();
        // The Empty seed gets no lists, blocks, events or settings at all.
        if (seed == Seed.Empty) { return store; }

        // Each list's creation time is one second after the previous list's, which gives the lists
        // a distinct creation order.
        var entertainment = AppList.FromReadyMade(ReadyMadeListId.Video, ReadyMadeListId.Video.DisplayName, Created);
        var games = AppList.FromReadyMade(ReadyMadeListId.Games, ReadyMadeListId.Games.DisplayName, Created.AddSeconds(1));
        var social = AppList.FromReadyMade(ReadyMadeListId.Social, ReadyMadeListId.Social.DisplayName, Created.AddSeconds(2));
        var news = AppList.FromReadyMade(ReadyMadeListId.News, ReadyMadeListId.News.DisplayName, Created.AddSeconds(3));
        var adult = AppList.FromReadyMade(ReadyMadeListId.Chat, ReadyMadeListId.Chat.DisplayName, Created.AddSeconds(4));
        var inbox = new AppList(
            "Inbox",
            new Look(IdentityColor.Sky, IdentitySymbol.Mail),
            Created.AddSeconds(5),
            [new AppRef(Outlook, "Outlook")],
            null,
            ["gmail.com"]);

        foreach (var list in (AppList[])[entertainment, games, social, news, adult, inbox]) { store.Save(list); }

        var blocks = new List<Block>();
        if (seed != Seed.Empty)
        {
            // Running, Unlock and SwitchedOff run Deep Work as Gentle, the rest as Firm; SwitchedOff
            // is also UltraHard.
            var limits = seed is Seed.Running or Seed.Unlock or Seed.SwitchedOff;
            // Deep Work is the first block added, so blocks[0] below refers to it.
            var deep = BlockTemplate.DeepWork.MakeBlock("Deep Work", [entertainment.Id, games.Id], Created)
                with { Mode = limits ? Mode.Gentle : Mode.Firm, UltraHard = seed is Seed.UltraHard or Seed.SwitchedOff };
            // The Next seed replaces Deep Work's template schedule with weekdays from 14:00 to
            // 17:00.
            if (seed == Seed.Next) { deep = deep with { Schedule = Schedule.Range(Days.Weekdays, new TimeOfDay(14, 0), new TimeOfDay(17, 0)) }; }
            blocks.Add(deep);
            // FirstDay ends up with only Deep Work; every other non-empty seed also gets Wind Down
            // and Weekend Off.
            if (seed != Seed.FirstDay)
            {
                blocks.Add(BlockTemplate.WindDown.MakeBlock("Wind Down", [entertainment.Id, social.Id], Created.AddMinutes(1)));
                blocks.Add(BlockTemplate.WeekendOff.MakeBlock("Weekend Off", [adult.Id], Created.AddMinutes(2)));
            }
        }
        // NothingThisWeek still saves every block, but with IsEnabled set to false.
        foreach (var block in blocks) { store.Save(seed == Seed.NothingThisWeek ? block with { IsEnabled = false } : block); }

        foreach (var activity in seed == Seed.FirstDay ? FirstMorning() : Week()) { store.Append(activity); }

        store.Set(WindowsSettings.Key, new WindowsSettings { FirstRunCompleted = true, StillRunningShown = true });
        // First use is one hour ago for FirstDay, which matches the FirstMorning breath 59 minutes
        // ago. Every other seed uses Created.
        store.Set<DateTimeOffset?>(AppModel.FirstUseKey, seed == Seed.FirstDay ? now - TimeSpan.FromHours(1) : Created);
        if (ScreenTime() is { } screen) { store.Set(Keys.ScreenTime, screen); }

        if (seed == Seed.Focus)
        {
            // Focus and TodayFocus both start a Fifty session twelve minutes ago. They differ only
            // in whether the social list is included.
            var session = new FocusSetup(FocusDuration.Fifty, [entertainment.Id, games.Id], Mode.Gentle).Session(now - TimeSpan.FromMinutes(12));
            store.Set(Keys.Focus, session);
        }

        if (seed == Seed.TodayFocus)
        {
            var session = new FocusSetup(FocusDuration.Fifty, [entertainment.Id, games.Id, social.Id], Mode.Gentle).Session(now - TimeSpan.FromMinutes(12));
            store.Set(Keys.Focus, session);
        }

        if (seed == Seed.Unlock && blocks.Count > 0)
        {
            // The grant ties Slack to Deep Work and began one minute ago with the Ten window. The
            // same grant is also appended as an Unlock activity.
            var grant = new UnlockGrant(UnlockTarget.ForApp(new AppId(Slack)), blocks[0].Id, now - TimeSpan.FromMinutes(1), UnlockWindow.Ten);
            store.Set(Keys.UnlockGrants, ImmutableArray.Create(grant));
            store.Set<UnlockWindow?>(AppModel.LastUnlockWindowKey, UnlockWindow.Ten);
            store.Append(new ActivityEvent.Unlock(grant));
        }

        return store;
    }

    private List<ActivityEvent> Week()
    {
        var events = new List<ActivityEvent>();
        string[] apps = [Slack, "discord.exe", WhatsApp];
        int[] rounds = [3, 4, 2, 5, 3, 2];
        var today = calendar.Day(now);

        for (var back = 0; back < 7; back++)
        {
            // Each day's rounds start at 09:00, which is 32,400 seconds after the start of the
            // day.
            var morning = calendar.StartOfDay(today.AddDays(-back)) + TimeSpan.FromSeconds(32_400);
            // Today gets 4 rounds. Earlier days take rounds[back - 1], so yesterday gets 3 and six
            // days back gets 2.
            var count = back == 0 ? 4 : rounds[back - 1];
            for (var round = 0; round < count; round++)
            {
                var at = morning + TimeSpan.FromSeconds(round * 2_400);
                // Rounds are 40 minutes apart, and any round not yet reached is dropped. For
                // example, if now is 10:00, today keeps 09:00 and 09:40 and stops at 10:20.
                if (at >= now) { break; }
                events.Add(new ActivityEvent.ReachedFor(UnlockTarget.ForApp(new AppId(apps[round % apps.Length])), at));
                // Round parity picks the breath length and duration (even: One, 60; odd: Three,
                // 180); round % 3 picks Calmer, Same, then no mood.
                events.Add(new ActivityEvent.Breath(new BreathRecord(new SessionKey(BreathStyle.Calm, round % 2 == 0 ? BreathLength.One : BreathLength.Three), BreathEntry.Breathe, at.AddSeconds(5), round % 2 == 0 ? 60 : 180, true, round % 3 == 0 ? Mood.Calmer : round % 3 == 1 ? Mood.Same : null)));
                // Every round also logs a picker stay-off 200 seconds after the reach. The second
                // round adds a check-in 20 minutes after it.
                events.Add(new ActivityEvent.StayedOff(StayedOffSource.Picker, at.AddSeconds(200)));
                if (round == 1) { events.Add(new ActivityEvent.StayedOff(StayedOffSource.CheckIn, at.AddSeconds(1200))); }
            }
        }
        return events;
    }

    private List<ActivityEvent> FirstMorning() =>
        [new ActivityEvent.Breath(new BreathRecord(SessionKey.Default, BreathEntry.FirstRun, now - TimeSpan.FromMinutes(59), 60, true, null))];

    public BlockingHealth Health()
    {
        // Empty reports startup as not registered and passes false where every other seed passes
        // true.
        if (seed == Seed.Empty) { return new BlockingHealth([.. Browsers()], StartupState.NotRegistered, false); }
        var alert = seed == Seed.Error ? "Dalraro couldn't follow the window in front." : null;
        return new BlockingHealth([.. Browsers()], seed == Seed.StartupRemoved ? StartupState.NotRegistered : StartupState.Enabled, true, alert);
    }

    /// <summary>
    /// Four browsers are marked covered and two, Firefox and Vivaldi, are not yet covered.
    /// </summary>
    private static ImmutableArray<BrowserCoverage> Browsers() =>
    [
        new BrowserCoverage(KnownBrowser.Edge, CoverageState.Covered, true),
        new BrowserCoverage(KnownBrowser.Chrome, CoverageState.Covered, true),
        new BrowserCoverage(KnownBrowser.Brave, CoverageState.Covered, true),
        new BrowserCoverage(KnownBrowser.Opera, CoverageState.Covered, true),
        new BrowserCoverage(KnownBrowser.Firefox, CoverageState.NotCoveredYet, true),
        new BrowserCoverage(KnownBrowser.Vivaldi, CoverageState.NotCoveredYet, true),
    ];

    public ScreenTime? ScreenTime()
    {
        if (seed == Seed.Empty) { return null; }

        var meter = new ScreenTime();
        // FirstDay records a single 38-minute session (20 + 12 + 6) starting one hour ago.
        if (seed == Seed.FirstDay) { return Recorded(meter, now - TimeSpan.FromHours(1), [(Browser, 20), (Slack, 12), (Notepad, 6)]); }

        var today = calendar.Day(now);
        // History is recorded oldest first, from thirteen days back to yesterday, each day
        // starting at 09:00.
        for (var back = 13; back >= 1; back--)
        {
            var start = calendar.At(today.AddDays(-back), 9, 0);
            meter = Recorded(meter, start, Split(PastDays[(back - 1) % PastDays.Length]));
        }

        List<(string, int)> today_ = [(Browser, 58), (Slack, 31), (Outlook, 22), (Notepad, 14), (WhatsApp, 9)];

        // Uncovered inserts Firefox second in today's list, which raises today's total from 134 to
        // 146 minutes.
        if (seed == Seed.Uncovered) { today_.Insert(1, ("firefox.exe", 12)); }

        var plan = today_;
        var minutes = plan.Sum(entry => entry.Item2);
        // Starting minutes + 3 before now makes the session end three minutes before now. With 134
        // minutes it starts 137 minutes ago.
        return Recorded(meter, now - TimeSpan.FromMinutes(minutes + 3), plan);
    }

    /// <summary>
    /// Integer percentages round down, and WhatsApp takes the remainder so the parts add up to
    /// exactly the total. For 186 this gives 74, 46, 27, 18 and 21.
    /// </summary>
    private static List<(string, int)> Split(int minutes) =>
    [
        (Browser, minutes * 40 / 100),
        (Slack, minutes * 25 / 100),
        (Outlook, minutes * 15 / 100),
        (Notepad, minutes * 10 / 100),
        (WhatsApp, minutes - (minutes * 40 / 100) - (minutes * 25 / 100) - (minutes * 15 / 100) - (minutes * 10 / 100)),
    ];

    private ScreenTime Recorded(ScreenTime meter, DateTimeOffset start, IEnumerable<(string App, int Minutes)> plan)
    {
        var at = start;
        meter = meter.Record(new ScreenTimeEvent.Started(at), calendar);
        foreach (var (app, minutes) in plan)
        {
            // Each app becomes frontmost at the current time. One Activity per minute then
            // advances the clock, so the apps run back to back.
            meter = meter.Record(new ScreenTimeEvent.Frontmost(new AppId(app), at), calendar);
            for (var minute = 0; minute < minutes; minute++)
            {
                meter = meter.Record(new ScreenTimeEvent.Activity(at, at), calendar);
                at += TimeSpan.FromMinutes(1);
            }
        }
        // The session stops at the time reached after the last minute, and the meter returned by
        // this final Record call is the result.
        return meter.Record(new ScreenTimeEvent.Stopped(at), calendar);
    }
}
