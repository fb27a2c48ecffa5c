using System.Collections.Immutable;
using Dalraro.Localization;
using Dalraro.Shared;

#nullable enable

namespace SolvaRel.Cards;

using static Dalraro.Localization.Copy;

/// <summary>One face of a widget surface, exactly what the system's surface needs.</summary>
internal sealed record WidgetCard
{
    /// <summary>The most rows the day's tail shows.</summary>
    public const int MostRows = 4;

    /// <summary>The short line for the small size.</summary>
    public required string SmallLine { get; init; }

    /// <summary>The active block's name, the running focus's title, the upcoming block's name.</summary>
    public required string Name { get; init; }

    /// <summary>How long the running part has left (else when it starts), and at which level.</summary>
    public required string Line { get; init; }

    /// <summary>What the day has delivered so far.</summary>
    public ImmutableArray<CardNumber> Numbers { get; init; } = ImmutableArray<CardNumber>.Empty;

    /// <summary>The rest of the day's blocks, at most <see cref="MostRows"/>.</summary>
    public ImmutableArray<CardRow> Today { get; init; } = ImmutableArray<CardRow>.Empty;

    public DalraroLink Link { get; init; } = new DalraroLink.Today();

    public static WidgetCard From(WidgetSnapshot snapshot, DateTimeOffset now, TimeZoneInfo zone, bool dalraroRunning = true)
    {
        ArgumentNullException.ThrowIfNull(snapshot);
        ArgumentNullException.ThrowIfNull(zone);

        WidgetMoment moment = WidgetTimeline.MomentAt(snapshot, now, zone);
        Words word = new(now, zone);
        // Both the app flag and the moment must say running; otherwise the paused face shows, with
        // only the moment's block count.
        WidgetCard faced = dalraroRunning && moment.IsRunning ? Lines(moment.State, word) : Paused(moment.BlockCount);
        return faced with
        {
            Numbers = NumbersOf(moment.Today),
            // No tail where Dalraro is not running: the snapshot outlives the app.
            Today = dalraroRunning && moment.IsRunning ? TodayRows(snapshot, word) : ImmutableArray<CardRow>.Empty,
        };
    }

    /// <summary>When Dalraro is not running.</summary>
    private static WidgetCard Paused(int blocks) => new()
    {
        SmallLine = Widgets.StillWorks,
        Name = Widgets.Paused,
        Line = blocks == 0 ? Widgets.PausedDetailNone : Widgets.PausedDetail(blocks),
    };

    /// <summary>
    /// A state none of the cases match gets the no-blocks face.
    /// </summary>
    private static WidgetCard Lines(WidgetState state, Words word) => state switch
    {
        WidgetState.Block { Running: var running } => Running(running, word),
        WidgetState.Focus { Running: var running } => Focus(running, word),
        WidgetState.FocusFilter { Running: var running } => new WidgetCard
        {
            SmallLine = Widgets.SmallWindowsFocus(WindowsFocus.Name),
            Name = WindowsFocus.Name,
            Line = running.ListNames.IsEmpty
                ? Widgets.WindowsFocusLineNoLists(Words.Mode(running.Level))
                : Widgets.WindowsFocusLine(Formats.List(running.ListNames), Words.Mode(running.Level)),
        },
        WidgetState.Next { Upcoming: var next } => new WidgetCard
        {
            SmallLine = Widgets.SmallNext(next.Name, word.Day(next.Start)),
            Name = next.Name,
            Line = Widgets.NextLine(word.Day(next.Start), word.Time(next.End), Words.Mode(next.Level)),
        },
        WidgetState.NothingScheduled => new WidgetCard
        {
            SmallLine = Widgets.StillWorks,
            Name = Widgets.NothingScheduled,
            Line = Widgets.NothingScheduledDetail,
        },
        _ => new WidgetCard
        {
            SmallLine = Widgets.NoBlocksSmall,
            Name = Widgets.NoBlocks,
            Line = Widgets.NoBlocksDetail,
        },
    };

    private static WidgetCard Running(WidgetRunning running, Words word)
    {
        // A block with no end is timed against now, so its time left reads as nothing remaining.
        DateTimeOffset until = running.End ?? word.Now;
        string names = string.Join(" · ", running.Names);
        // An open unlock gets the line, and only while it is still open.
        WidgetUnlock? unlock = running.Unlock;
        // An unlock whose end has passed falls back to the block's own time left and strictness.
        WidgetCard card = new()
        {
            SmallLine = Widgets.SmallUntil(names, word.Time(until)),
            Name = names,
            Line = unlock is { End: var end } && end > word.Now
                ? Widgets.OpenUntil(unlock.Name, word.Time(end))
                : Widgets.UntilLeft(word.Time(until), word.Left(until), Words.Mode(running.Level)),
        };
        return card;
    }

    /// <summary>A running focus: its minutes left on the small card.</summary>
    private static WidgetCard Focus(WidgetRunning running, Words word)
    {
        // A focus with no end is timed against now, so it shows zero minutes.
        DateTimeOffset until = running.End ?? word.Now;
        // Whole minutes, rounded up, never below zero.
        int minutes = (int)Math.Ceiling(Math.Max(0d, (until - word.Now).TotalMinutes));
        return new WidgetCard
        {
            SmallLine = Widgets.SmallFocus(Formats.N(minutes)),
            Name = Core.Focus,
            Line = Widgets.UntilLeft(word.Time(until), word.Left(until), Words.Mode(running.Level)),
        };
    }

    /// <summary>The three what-was-delivered numbers, from the moment's own day. A count of zero is a dash.</summary>
    internal static ImmutableArray<CardNumber> NumbersOf(WidgetDay day)
    {
        // Zero shows as a dash rather than "0", so an empty day reads as nothing yet.
        static string Value(int count) => count == 0 ? "—" : Formats.N(count);
        return
        [
            new CardNumber(Value(day.Breaths), Widgets.Breaths),
            new CardNumber(Value(day.MinutesBreathed), Widgets.MinBreathed),
            new CardNumber(Value(day.StayedOff), Widgets.StayedOff),
        ];
    }

    /// <summary>The day's blocks that have not ended, each (name, start) once, soonest first, at most
    /// <see cref="MostRows"/>: a running block always, an upcoming one only if it starts today.</summary>
    internal static ImmutableArray<CardRow> TodayRows(WidgetSnapshot snapshot, Words word)
    {
        HashSet<(string, DateTimeOffset)> seen = [];
        List<(DateTimeOffset Start, CardRow Row)> rows = [];
        // Today is taken in the working zone, so a block near midnight lands on the day the user
        // sees, not the day of its offset.
        DateOnly day = word.DayOf(word.Now); // in the working zone
        foreach (WidgetPhase phase in snapshot.Phases)
        {
            (string Name, DateTimeOffset Start, DateTimeOffset End, WidgetLevel Level)? block = phase.State switch
            {
                WidgetState.Block { Running: { End: { } end } running } => (running.Name, running.Start, end, running.Level),
                WidgetState.Next { Upcoming: var next } => (next.Name, next.Start, next.End, next.Level),
                _ => null,
            };
            // Skips anything already over, and repeats of the same (name, start) from later
            // phases, so a block in several phases shows once; the first phase seen wins.
            if (block is null || block.Value.End <= word.Now || !seen.Add((block.Value.Name, block.Value.Start)))
                continue;
            bool past = block.Value.Start <= word.Now;
            // A block already under way stays whatever day it began; only one still to come must
            // start on today's date in the working zone.
            if (!past && word.DayOf(block.Value.Start) != day) // starts on another day
                continue;
            string title = Widgets.TodayRow(block.Value.Name, word.Time(block.Value.Start), word.Time(block.Value.End));
            rows.Add((block.Value.Start, new CardRow(title, past ? Widgets.Now : Words.Mode(block.Value.Level), past)));
        }
        // Sorted by start before the cut, so the four kept are the soonest, not the first four
        // phases. Four rows at 9:00, 10:00, 11:00, 12:00 push out a 13:00 block even if its phase
        // came first.
        return [.. rows.OrderBy(static row => row.Start).Take(MostRows).Select(static row => row.Row)];
    }

    /// <summary>Every string a card makes about time, in the one working zone.</summary>
    internal sealed record Words(DateTimeOffset Now, TimeZoneInfo Zone)
    {
        public string Time(DateTimeOffset at) => Formats.Time(at, Zone);

        /// <summary>
        /// Measured from the card's own now, so every line on one card agrees on the time left.
        /// </summary>
        public string Left(DateTimeOffset end) => Formats.Remaining(end - Now);

        /// <summary>The working zone's calendar day. <c>DateOnly.FromDateTime</c> of an offset time alone would be
        /// its offset's own date.</summary>
        public DateOnly DayOf(DateTimeOffset at) => DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(at, Zone).DateTime);

        /// <summary>A clock time, said of the day it falls on: today, tomorrow, or a weekday.</summary>
        public string Day(DateTimeOffset at)
        {
            string time = Time(at);
            DateOnly date = DayOf(at);
            DateOnly today = DayOf(Now);
            if (date == today)
                return time;
            // Anything past tomorrow, or earlier than today, gets a weekday name, which does not
            // say which week.
            if (date == today.AddDays(1))
                return Widgets.Tomorrow(time);
            // The working culture's short weekday.
            return Widgets.OnDay(Strings.Culture.DateTimeFormat.GetAbbreviatedDayName(date.DayOfWeek), time);
        }

        /// <summary>
        /// Any level other than gentle or firm, including one added later, reads as ultra hard.
        /// </summary>
        public static string Mode(WidgetLevel level) => level switch
        {
            WidgetLevel.Gentle => Core.Gentle,
            WidgetLevel.Firm => Core.Firm,
            _ => Core.UltraHard,
        };
    }
}
