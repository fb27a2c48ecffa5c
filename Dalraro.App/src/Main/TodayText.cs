/*
 * Turns one AppModel snapshot into the finished wording of the Today page: a greeting and date,
 * notices for pending fixes, a card for whatever is running or coming next, an empty-state prompt,
 * the day's three counts, today's Blocks, a screen-time comparison and the top apps. Build
 * assembles the whole TodayState, and each private helper fills one section or supplies a shared
 * piece. Clock times go through Time into the calendar's zone. Strictness is turned into chip
 * words, spoken words and button actions by small switches that are kept case for case in step.
 */
using System.Collections.Immutable;
using System.Linq;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Copy = Dalraro.Localization.Copy;
using Dalraro.App.Tray;

namespace Dalraro.App.Main;

/// <summary>
/// What we say about the moment we're in — writing, not display.
/// </summary>
internal static class TodayText
{
    // How close to the recent average still counts as "about usual".
    private static readonly TimeSpan UsualMargin = TimeSpan.FromMinutes(15);

    /// <summary>
    /// Each property is filled on its own from the model, so the order inside the initializer
    /// carries no dependency, and a new section needs only its own helper.
    /// </summary>
    public static TodayState Build(AppModel model)
    {
        DalraroCalendar calendar = model.Env.Calendar;
        // The snapshot moment is moved into the calendar's zone so the greeting hour, the weekday
        // and the evening rule in Compare follow local time rather than whatever offset the value
        // carries.
        DateTimeOffset local = TimeZoneInfo.ConvertTime(model.Now.Wall, calendar.TimeZone);
        // The Now card's countdowns and progress are measured against this fresh clock reading,
        // not against the snapshot converted above.
        DateTimeOffset wall = model.Env.Clocks.Now();

        DayCounts counts = model.Today;
        // Only a running focus session gives the focus button a reason line; every other status
        // leaves it null.
        NowStatus.Focus? focus = model.NowStatus as NowStatus.Focus;

        // Empty is set only for NothingToday, a status for which Now returns null, so the empty
        // prompt and the Now card don't both appear. With no Blocks at all it offers to create
        // one, otherwise to start focusing. Each count gives no figure when it is zero and keeps
        // only its label. BreatheShortcut is null when the shortcut has no text, so the "from
        // anywhere" hint goes away with it.
        TodayState state = new()
        {
            Greeting = Greeting(local.Hour, model.IsFirstDay),
            Date = Copy.Today.Date(Formats.DayName(local.DayOfWeek),
                                    Formats.DayMonth(local)),

            FocusNow = Copy.Today.FocusNow,
            FocusNowReason = focus is null
                ? null
                : Copy.Today.FocusRunning(Time(model, focus.Session.End)),

            Notices = Notices(model),

            Now = Now(model, wall),

            Empty = model.NowStatus is NowStatus.NothingToday
                ? model.Blocks.IsEmpty
                    ? new TodayEmpty(Copy.Today.NoBlocksYet, Copy.Today.NoBlocksYetDetail,
                                      Copy.Today.NewBlock, TodayAction.NewBlock)
                    : new TodayEmpty(Copy.Today.NoBlocksThisWeek,
                                      Copy.Today.NoBlocksThisWeekDetail,
                                      Copy.Today.FocusNow, TodayAction.FocusNow)
                : null,

            Numbers =
            [
                new TodayNumber(counts.Breaths == 0 ? null : Formats.N(counts.Breaths),
                                Copy.Today.BreathsLabel(counts.Breaths)),
                new TodayNumber(counts.MinutesBreathed == 0
                                    ? null : Formats.N(counts.MinutesBreathed),
                                Copy.Today.MinBreathed),
                new TodayNumber(counts.StayedOff == 0 ? null : Formats.N(counts.StayedOff),
                                Copy.Today.StayedOff),
            ],
            NumbersSentence = NumbersSentence(counts),

            BreatheNow = Copy.Today.BreatheNow,
            BreatheKey = TrayController.ShortcutText(model.Settings.BreatheShortcut),
            BreatheShortcut = TrayController.ShortcutText(model.Settings.BreatheShortcut) is { } key
                ? Copy.Today.FromAnywhere(key)
                : null,

            BlocksTitle = Copy.Today.TodaysBlocks,
            Blocks = Day(model),

            ScreenTimeTitle = Copy.Today.ScreenTimeToday,
            ScreenTime = Formats.ScreenTime(model.ScreenTimeToday),
            ScreenTimeLine = Compare(model, local),
            Measured = Copy.Today.Measured,
            LearnMore = Copy.Today.LearnMore,

            WhereTitle = Copy.Today.WhereTimeWent,
            Apps = Apps(model),
        };
        return state;
    }

    /// <summary>
    /// Clock times on the page go through here so they are shown in the calendar's zone rather than
    /// in the offset carried by the value.
    /// </summary>
    private static string Time(AppModel model, DateTimeOffset @at)
        => Formats.Time(at, model.Env.Calendar.TimeZone);

    public static string Greeting(int hour, bool first)
    {
        // Hours 5–11 are morning and 12–17 afternoon; everything else, including 0–4 after
        // midnight, falls to evening, so 03:00 greets with evening. The first day picks the
        // first-day wording of the same slot.
        string when = hour switch
        {
            < 12 and >= 5  => first ? Copy.Today.FirstMorning : Copy.Today.Morning,
            >= 12 and < 18 => first ? Copy.Today.FirstAfternoon : Copy.Today.Afternoon,
            _              => first ? Copy.Today.FirstEvening : Copy.Today.Evening,
        };
        return when;
    }

    /// <summary>
    /// Gentle and Firm have their own chips; UltraHard and any other value share the ultra-hard
    /// chip.
    /// </summary>
    private static string ModeChip(Strictness strictness) => strictness switch
    {
        Strictness.Gentle   => Copy.Core.Gentle,
        Strictness.Firm     => Copy.Core.Firm,
        _                   => Copy.Core.FirmUltraHard,
    };

    /// <summary>
    /// Ultra-Hard is spoken with its own word; every other mode reads
    /// as its chip.
    /// </summary>
    private static string ModeSpoken(Strictness strictness)
        => strictness == Strictness.UltraHard ? Copy.Tray.UltraHardSpoken : ModeChip(strictness);

    /// <summary>
    /// How much of a session is left, as a fraction. Zero when the span
    /// is empty.
    /// </summary>
    private static double Left(DateTimeOffset start, DateTimeOffset end, DateTimeOffset now)
    {
        // Example: a session from 10:00 to 11:00 seen at 10:15 has 3600 s in total and 900 s gone,
        // giving 1 − 0.25 = 0.75. Before the start the raw value goes above 1 and after the end
        // below 0, so both ends are clamped.
        double total = (end - start).TotalSeconds;
        return total <= 0 ? 0 : Math.Clamp(1 - (now - start).TotalSeconds / total, 0, 1);
    }

    /// <summary>
    /// One notice for every pending fix, all at once; each stays until
    /// it's done.
    /// </summary>
    private static List<TodayNotice> Notices(AppModel model)
    {
        List<TodayNotice> notices = [];

        // Notices come out in the order of model.Fixes, one per fix; a fix value with no case
        // below adds nothing.
        foreach (Fix fix in model.Fixes)
        {
            switch (fix)
            {
                case Fix.BlockingFailed:
                    // A failed blocking gets a retry button and nothing else.
                    notices.Add(new TodayNotice(fix, Copy.Today.NoticeBlocking,
                                                Copy.Today.TryAgain));
                    break;

                case Fix.SwitchedOff:
                    // A stop made by the tray gets a plain notice; any
                    // other stop offers to turn it back on.
                    SwitchedOffNotice? switchedOff = model.SwitchedOff;
                    // A stop recorded as made by an administrator gets a notice with no button,
                    // and the break skips the turn-back-on notice below.
                    if (switchedOff is { By: SwitchedOffBy.Administrator })
                    {
                        notices.Add(new TodayNotice(fix, Copy.Today.NoticeHelperStopped));
                        break;
                    }

                    // When the stop details are missing, or the stop did not happen while the app
                    // was closed, the plain switched-off wording is used.
                    string word = switchedOff?.When == SwitchedOffWhen.WhileClosed
                        ? Copy.Today.NoticeSwitchedOffClosed
                        : Copy.Today.NoticeSwitchedOff;
                    notices.Add(new TodayNotice(fix, word, Copy.Today.TurnBackOn,
                                                OpensSettings: true));
                    break;

                case Fix.StartupOff:
                    notices.Add(new TodayNotice(fix, Copy.Today.NoticeStartup,
                                                Copy.Today.TurnBackOn, OpensSettings: true));
                    break;

                case Fix.BrowserUncovered:
                    // Without details of the uncovered browser this fix adds no notice at all.
                    if (model.UncoveredBrowserNotice is { } browser)
                    {
                        // The first source that blocks websites names the block.
                        string block = model.Plan.Sources
                                         .FirstOrDefault(source => !source.Content.Websites.IsEmpty)
                                         ?.Name ?? "";
                        ImmutableArray<string> covered = model.CoveredBrowserNames;
                        // When no browser is covered yet the notice speaks only of apps; otherwise
                        // it also lists the covered browsers by name.
                        string coveredAre = covered.IsEmpty
                            ? Copy.Today.NoticeUncoveredAppsOnly(browser.DisplayName, block)
                            : Copy.Today.NoticeUncovered(browser.DisplayName, block, Formats.List(covered));
                        notices.Add(new TodayNotice(fix, coveredAre, Copy.Today.WhichBrowsers));
                    }
                    break;

                case Fix.OrbHidden:
                    // This is the only notice with a second choice, letting the user keep the orb
                    // hidden.
                    notices.Add(new TodayNotice(fix, Copy.Today.NoticeOrbHidden,
                                                Copy.Today.OpenTaskbarSettings, OpensSettings: true,
                                                Copy.Today.KeepItHidden));
                    break;
            }
        }

        return notices;
    }

    /// <summary>
    /// Four statuses produce a card; any other, such as NothingToday, returns null and Build's
    /// empty state takes its place.
    /// </summary>
    private static TodayNow? Now(AppModel model, DateTimeOffset now)
    {
        NowStatus status = model.NowStatus;
        if (status is NowStatus.Blocks blocks)
        {
            // The Block's running source, when the plan has one, supplies the real start and any
            // Ultra-Hard end; the status alone gives only its planned end.
            ActiveSource? source = model.Plan.Sources
                .FirstOrDefault(s => s.BlockId == blocks.PrimaryBlockId);
            Look? look = model.Block(blocks.PrimaryBlockId)?.Look;
            // An Ultra-Hard end, when set, is taken in place of the status's end, and the card
            // counts down to it.
            DateTimeOffset until = source?.UltraHardUntil ?? blocks.Until;
            // Without a source the start is taken as now, so Left sees no time gone and the bar
            // shows full.
            DateTimeOffset started = source is null ? now : source.Interval.Start;
            string names = Formats.List(blocks.Names);
            string end = Time(model, until);
            // Of the unlocks active now, the one started most recently is shown; with none, Unlock
            // stays null.
            UnlockGrant? grant = model.Grants
                .Where(g => g.IsActive(now))
                .OrderByDescending(g => g.Start)
                .FirstOrDefault();

            // A Block without a look falls back to the book symbol in lavender, and only
            // Ultra-Hard gets a note, naming when the lock ends.
            return new TodayNow
            {
                Name = names,
                Line = Copy.Today.Until(end, Formats.Remaining(until - now)),
                Mode = ModeChip(blocks.Strictness),
                Sentence = Copy.Tray.NowSentence(names,
                                                  ModeSpoken(blocks.Strictness),
                                                  end,
                                                  Formats.Spoken(until - now)),
                Symbol = look.HasValue ? TrayController.Symbol(look.Value.Symbol) : "book",
                Colour = look.HasValue
                    ? TrayController.Colour(look.Value.Color)
                    : DalraroTokens.Colors.BlockLavender,
                Left = Left(started, until, now),
                Action = Action(blocks.Strictness, isFocus: false),
                ActionLabel = ActionLabel(blocks.Strictness, isFocus: false),
                Note = blocks.Strictness == Strictness.UltraHard
                    ? Copy.Today.UltraNote(end)
                    : null,
                Unlock = grant is null ? null : Unlock(model, grant, now),
                BlockId = blocks.PrimaryBlockId,
            };
        }

        // The focus card mirrors the Block card but reads everything from its session. FocusFilter
        // and NextBlock cards carry no progress, action or note, only a name, a line, a sentence
        // and a look.
        return status switch
        {
            NowStatus.Focus focus => new TodayNow
            {
                Name = Copy.Core.Focus,
                Line = Copy.Today.Until(Time(model, focus.Session.End),
                                         Formats.Remaining(focus.Session.End - now)),
                Mode = ModeChip(focus.Session.Strictness),
                Sentence = Copy.Tray.NowSentence(Copy.Core.Focus,
                                                  ModeSpoken(focus.Session.Strictness),
                                                  Time(model, focus.Session.End),
                                                  Formats.Spoken(focus.Session.End - now)),
                Symbol = "focus",
                Colour = DalraroTokens.Colors.ToggleOn,
                Left = Left(focus.Session.StartedAt, focus.Session.End, now),
                Action = Action(focus.Session.Strictness, isFocus: true),
                ActionLabel = ActionLabel(focus.Session.Strictness, isFocus: true),
                Note = focus.Session.Strictness == Strictness.UltraHard
                    ? Copy.Today.UltraNote(Time(model, focus.Session.End))
                    : FocusNote(model, focus.Session),
                FocusId = focus.Session.Id,
            },
            NowStatus.FocusFilter window => new TodayNow
            {
                Name = window.Name,
                Line = Copy.Today.WindowsFocusLine(
                         Formats.List(ListNames(model, window.ListIds))),
                Mode = ModeChip(window.Strictness),
                Sentence = Copy.Today.TitleDetail(window.Name,
                             Copy.Today.WindowsFocusLine(Formats.List(ListNames(model, window.ListIds)))),
                Symbol = "focus",
                Colour = DalraroTokens.Colors.ToggleOn,
            },
            NowStatus.NextBlock next => new TodayNow
            {
                Name = Copy.Today.NothingRunning,
                Line = Copy.Today.Next(next.Name, model.RelativePhrase(next.StartsAt)),
                Sentence = Copy.Today.TitleDetail(Copy.Today.NothingRunning,
                             Copy.Today.Next(next.Name, model.RelativePhrase(next.StartsAt))),
                Symbol = TrayController.Symbol(next.Look.Symbol),
                Colour = TrayController.Colour(next.Look.Color),
                BlockId = next.BlockId,
            },
            _ => null,
        };
    }

    /// <summary>
    /// Action and ActionLabel must keep the same cases so a button's label always matches what it
    /// does; Gentle is the only mode where focus and Block differ.
    /// </summary>
    private static TodayAction Action(Strictness strictness, bool isFocus) => strictness switch
    {
        Strictness.Gentle        => isFocus ? TodayAction.EndFocus : TodayAction.TurnOff,
        Strictness.Firm          => TodayAction.EndEarly,
        _                        => TodayAction.Emergency,
    };

    private static string ActionLabel(Strictness strictness, bool isFocus) => strictness switch
    {
        Strictness.Gentle   => isFocus ? Copy.Today.EndFocus : Copy.Today.TurnOff,
        Strictness.Firm     => Copy.Today.EndEarly,
        _                   => Copy.Today.Emergency,
    };

    /// <summary>
    /// What stays quiet during the session, and which running Block
    /// carries on — two sentences, not one.
    /// </summary>
    private static string? FocusNote(AppModel model, FocusSession session)
    {
        // Lists that can't be found or have no name are dropped, so the count below counts only
        // named lists.
        List<string> names = ListNames(model, session.ListIds);

        // One list takes the singular wording and two or more the plural, joined by Formats.List.
        string? quiet = names.Count switch
        {
            0 => null,
            1 => Copy.Today.StaysQuiet(names[0]),
            _ => Copy.Today.StayQuiet(Formats.List(names)),
        };

        // A running Block, if any.
        ActiveSource? runningOver = model.Plan.Sources
            .FirstOrDefault(s => s.BlockId is not null);
        // The first plan source tied to a Block is taken as the one carrying on, and its
        // Ultra-Hard end is preferred over its interval end.
        string? carries = runningOver is null
            ? null
            : Copy.Today.CarriesOn(runningOver.Name,
                                    Time(model, runningOver.UltraHardUntil ?? runningOver.Interval.End));

        // Both parts become two sentences, one part is used as it is, and neither gives no note.
        return (quiet, carries) switch
        {
            (not null, not null) => Copy.Today.TwoSentences(quiet, carries),
            (not null, null)     => quiet,
            (null, not null)     => carries,
            _                    => null,
        };
    }

    private static TodayUnlock Unlock(AppModel model, UnlockGrant grant, DateTimeOffset now)
    {
        string target = model.Name(grant.Target);
        // The same remaining span feeds the countdown and the spoken line, so both agree.
        TimeSpan remaining = grant.End - now;
        return new TodayUnlock(Copy.Today.UnlockOpen(target, Time(model, grant.End)),
                                Copy.Today.UnlockLeft(Formats.Countdown(remaining)),
                                Copy.Today.UnlockSentence(target, Formats.Spoken(remaining)));
    }

    /// <summary>
    /// OfType&lt;string&gt; drops the nulls left by missing lists or missing names.
    /// </summary>
    private static List<string> ListNames(AppModel model, IEnumerable<Guid> ids)
        => ids.Select(id => model.List(id)?.Name).OfType<string>().ToList();

    /// <summary>
    /// Today's three numbers (Breaths · min breathed · Stayed off) as
    /// one sentence.
    /// </summary>
    private static string NumbersSentence(DayCounts counts)
    {
        // Only when all three are zero does the single "nothing yet" line replace the sentence;
        // otherwise each zero slot takes its own "none" wording, so 3 breaths with 0 minutes still
        // reads as one full sentence.
        if (counts.Breaths == 0 && counts.MinutesBreathed == 0 && counts.StayedOff == 0)
        {
            return Copy.Today.NumbersNothingYet;
        }

        return Copy.Today.NumbersSentence(
            counts.Breaths == 0 ? Copy.Today.SpokenNoBreaths : Copy.Today.SpokenBreaths(counts.Breaths),
            counts.MinutesBreathed == 0 ? Copy.Today.SpokenNoMinutes : Copy.Today.SpokenMinutes(counts.MinutesBreathed),
            counts.StayedOff == 0 ? Copy.Today.SpokenNotStayedOff : Copy.Today.SpokenStayedOff(counts.StayedOff));
    }

    /// <summary>
    /// Rows cover enabled Blocks that are running now or whose schedule starts today, sorted by
    /// start time.
    /// </summary>
    private static List<TodayBlockRow> Day(AppModel model)
    {
        DalraroCalendar calendar = model.Env.Calendar;
        DateTimeOffset now = model.Now.Wall;
        DateOnly today = calendar.Day(now);

        // Running sources keyed by Block id; ToDictionary requires each running source to carry a
        // distinct BlockId and throws on a repeat.
        Dictionary<Guid, ActiveSource> running = model.Plan.Sources
            .Where(source => source.BlockId is not null)
            .ToDictionary(source => source.BlockId!.Value);

        List<(DateTimeOffset Start, TodayBlockRow Row)> rows = [];
        foreach (Block block in model.Blocks.Where(b => b.IsEnabled))
        {
            bool active = running.TryGetValue(block.Id, out ActiveSource? source);
            // A Block that is neither running nor starting today gets no row.
            if (!active && !block.Schedule.StartsOnDayOf(now, calendar))
            {
                continue;
            }

            // A running Block uses its actual occurrence; otherwise, or when none is found, the
            // start is today's start time and the end adds NominalMinutes, so a 09:00 start with
            // 90 nominal minutes ends at 10:30.
            TimeRange? occurrence = active ? block.Schedule.Occurrence(now, calendar) : null;
            DateTimeOffset start = occurrence?.Start
                ?? calendar.At(today, block.Schedule.StartTime.Hour, block.Schedule.StartTime.Minute);
            DateTimeOffset end = occurrence?.End
                ?? start + TimeSpan.FromMinutes(block.Schedule.NominalMinutes);

            string status;
            // Status is picked in order: running, already over, started but not running, not
            // started yet. Example: a 09:00–10:00 Block seen at 10:30 with an EndedEarly event for
            // the same name at 09:20 reads ended early; with no such event it reads done.
            if (active)
            {
                // Ultra-Hard shows when its lock ends, preferring UltraHardUntil over the interval
                // end; other running modes just read "now".
                status = source!.Strictness == Strictness.UltraHard
                    ? Copy.Today.UltraHardUntil(Time(model, source.UltraHardUntil ?? source.Interval.End))
                    : Copy.Today.Now;
            }
            else if (end <= now)
            {
                // Ended early or by an emergency exit since it started;
                // otherwise done.
                status = model.Events.Any(e
                             => e is ActivityEvent.EndedEarly ended
                                && ended.Name == block.Name && ended.At >= start)
                      || model.Events.Any(e
                             => e is ActivityEvent.EmergencyExit exit
                                && exit.Name == block.Name && exit.At >= start)
                    ? Copy.Today.EndedEarlyTag
                    : Copy.Today.Done;
            }
            else if (start <= now)
            {
                // Running today but not under enforcement — ended early.
                status = Copy.Today.EndedEarlyTag;
            }
            else
            {
                // Not started yet: the row shows the mode it will run in, built from the Block's
                // mode and its Ultra-Hard flag.
                status = ModeChip(StrictnessFactory.Of(block.Mode, block.UltraHard));
            }

            // Both the shown and spoken times use the schedule's start and end times on today's
            // date, not the start and end worked out above, so a running occurrence still shows
            // its scheduled span.
            string time = block.Schedule.Window.IsAllDay
                ? Copy.Today.AllDay
                : Copy.Today.Span(Clock(model, today, block.Schedule.StartTime),
                                   Clock(model, today, block.Schedule.EndTime));

            // The spoken form of the time, for screen readers.
            string spoken = block.Schedule.Window.IsAllDay
                ? Copy.Today.AllDay
                : Copy.Today.SpanSpoken(Clock(model, today, block.Schedule.StartTime),
                                         Clock(model, today, block.Schedule.EndTime));
            // The start is kept beside each row only for sorting.
            rows.Add((start, new TodayBlockRow(block.Name, TrayController.Colour(block.Look.Color),
                                                time, status, active,
                                                Copy.Today.RowSentence(block.Name, spoken, status))));
        }

        // OrderBy is stable, so Blocks with the same start keep their order from model.Blocks.
        return rows.OrderBy(r => r.Start).Select(r => r.Row).ToList();
    }

    private static string Clock(AppModel model, DateOnly day, TimeOfDay time)
        => Time(model, model.Env.Calendar.At(day, time.Hour, time.Minute));

    // ─── how today compares ─────────────────

    /// <summary>
    /// How today's screen time compares with the recent average: about
    /// usual, more, or — from the evening on — less. On the first day it
    /// only says since when it has been measured.
    /// </summary>
    private static string Compare(AppModel model, DateTimeOffset local)
    {
        // This check comes before any average, so on the first day no comparison is made even when
        // an average exists.
        if (model.IsFirstDay && model.FirstUseDate is { } since)
        {
            return Copy.Today.MeasuredSince(Time(model, since));
        }

        string day = Formats.DayName(local.DayOfWeek);
        // With no average yet, the "about usual" wording for today's weekday is used.
        if (model.ScreenTimeRecentAverage is not { } recent)
        {
            return Copy.Today.AboutUsual(day);
        }

        // Example: 3h10 today against a 2h50 average gives +20 min, at or past the 15-minute
        // margin, so it reads "more than usual" by 20 min.
        TimeSpan delta = model.ScreenTimeToday - recent;
        if (delta >= UsualMargin)
        {
            return Copy.Today.MoreThanUsual(Formats.ScreenTime(delta));
        }
        // Less is said only from 18:00 local time: 2h today against a 2h30 average reads about
        // usual at 14:00, but 30 min less at 19:00.
        if (delta <= -UsualMargin && local.Hour >= 18)
        {
            return Copy.Today.LessThanUsual(Formats.ScreenTime(-delta));
        }
        return Copy.Today.AboutUsual(day);
    }

    /// <summary>
    /// Today's four most-used apps, each bar sized against the first.
    /// Empty when nothing was used.
    /// </summary>
    private static List<TodayAppRow> Apps(AppModel model)
    {
        // The first four are taken in the order given, and the first entry sets the scale for
        // every bar.
        List<AppTime> shown = model.ScreenTimeAppsToday.Take(4).ToList();
        // A zero or negative first duration would leave nothing to scale against, so no rows are
        // returned.
        if (shown.Count == 0 || shown[0].Duration <= TimeSpan.Zero)
        {
            return [];
        }

        TimeSpan most = shown[0].Duration;
        return shown.Select(time =>
        {
            // A catalog name is used when there is one; otherwise the model names the app as it
            // would an unlock target.
            string app = model.Env.Catalog.App(time.App)?.Name
                         ?? model.Name(UnlockTarget.ForApp(time.App));
            string text = Formats.ScreenTime(time.Duration);
            // Bars are fractions of the first app's time: 60 min and 15 min give 1.0 and 0.25.
            return new TodayAppRow(time.App, app, text, time.Duration / most,
                                    Copy.Today.AppTime(app, text));
        }).ToList();
    }
}
