using System.Collections.Immutable;
using System.Runtime.InteropServices;
using System.Text.Json.Serialization;

namespace Dalraro.Shared;

/// A day's count for the stats strip.
public sealed record WidgetDay(DateTimeOffset Start, int Breaths = 0, int MinutesBreathed = 0, int StayedOff = 0)
{
    /// <summary>
    /// Marks a day with nothing recorded. It is left out of the JSON because it is derived from the
    /// counts.
    /// </summary>
    [JsonIgnore] public bool IsEmpty => Breaths == 0 && MinutesBreathed == 0 && StayedOff == 0;
}

/// The breath being prescribed right now.
public sealed record WidgetBreath(string Style = "calm", int Minutes = 1);

/// One named time-list for the picker.
public sealed record WidgetList(Guid Id, string Name, WidgetLook Look);

/// One time-block on the review page.
public sealed record WidgetBlock(
    Guid Id,
    string Name,
    WidgetLook Look,
    WidgetLevel Level,
    bool IsEnabled,
    bool IsRunning);

/// The one thing the widget renders at a given date.
///
/// <c>Today</c>, <c>Week</c>, <c>Breathe</c>, and <c>FocusMinutes</c> stand outside the timeline state: counts and
/// the prescribed breath are not state.
public sealed record WidgetMoment
{
    public DateTimeOffset Date { get; init; }

    /// The user's current intent at <see cref="Date"/>.
    public required WidgetState State { get; init; }

    /// <summary>
    /// Focus is null whenever this is false, even during a focus state.
    /// </summary>
    public bool IsRunning { get; init; } = true;

    public int BlockCount { get; init; }
    public required WidgetDay Today { get; init; }
    public ImmutableArray<WidgetDay> Week { get; init; } = [];
    public WidgetBreath Breathe { get; init; } = new();
    public int FocusMinutes { get; init; } = 50;

    /// The focus session in progress, while its end still lies after <see cref="Date"/>; otherwise null.
    public WidgetRunning? Focus => IsRunning && State is WidgetState.Focus { Running.End: { } end } && end > Date
        ? ((WidgetState.Focus)State).Running
        : null;

    /// <summary>
    /// Compares Week by element, since ImmutableArray equality on its own compares only the
    /// underlying array reference.
    /// </summary>
    public bool Equals(WidgetMoment? other) =>
        other is not null
        && Date == other.Date
        && State == other.State
        && IsRunning == other.IsRunning
        && BlockCount == other.BlockCount
        && Today == other.Today
        && Week.SequenceEqual(other.Week)
        && Breathe == other.Breathe
        && FocusMinutes == other.FocusMinutes;

    /// <summary>
    /// Leaves Week out so moments that Equals treats as equal, holding the same days in different
    /// arrays, still hash alike.
    /// </summary>
    public override int GetHashCode() =>
        HashCode.Combine(Date, State, IsRunning, BlockCount, Today, Breathe, FocusMinutes);
}

/// Laying a snapshot out in time: a moment for a date, the dates worth rendering between now and the
/// horizon, and when to come back for whatever lies past it.
public static class WidgetTimeline
{
    /// The user's intent <paramref name="date"/> falls under: the last phase to have begun by then, else the
    /// first phase, else no blocks.
    public static WidgetState StateAt(this WidgetSnapshot snapshot, DateTimeOffset date) =>
        snapshot.Phases
            .LastOrDefault(phase => phase.Start <= date)?.State
        ?? snapshot.Phases.FirstOrDefault()?.State
        ?? new WidgetState.NoBlocks();

    public static WidgetMoment MomentAt(this WidgetSnapshot snapshot, DateTimeOffset date, TimeZoneInfo zone)
    {
        ArgumentNullException.ThrowIfNull(zone);

        // Counts days by the local calendar in zone, not by UTC.
        var today = DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(date, zone).DateTime);
        // Runs oldest first, ending with today. Days with no record become empty days.
        var week = Enumerable.Range(0, 7).Reverse().Select(back => DayOf(snapshot, today.AddDays(-back), zone)).ToImmutableArray();

        return new WidgetMoment
        {
            Date = date,
            State = snapshot.StateAt(date),
            IsRunning = snapshot.IsRunning,
            BlockCount = snapshot.BlockCount,
            Today = DayOf(snapshot, today, zone),
            Week = week,
            Breathe = snapshot.Breathe,
            FocusMinutes = snapshot.FocusMinutes
        };
    }

    /// The dates a timeline should carry between now and <see cref="WidgetSnapshot.Horizon"/>.
    ///
    /// Phase starts, day starts, and a moment per minute of whatever countdown runs down, capped at
    /// <paramref name="limit"/>.
    public static ImmutableArray<DateTimeOffset> TimelineDates(
        this WidgetSnapshot snapshot,
        DateTimeOffset now,
        TimeZoneInfo zone,
        TimeSpan? countdownSpan = null,
        int limit = 240)
    {
        ArgumentNullException.ThrowIfNull(zone);

        var dates = new SortedSet<DateTimeOffset> { now };
        if (!snapshot.IsRunning)
        {
            // A snapshot that is not running renders just one moment, now.
            return [now];
        }

        // A horizon already past still leaves now as the end, so the later ranges are empty rather
        // than reversed.
        var end = snapshot.Horizon > now ? snapshot.Horizon : now;

        foreach (var phase in snapshot.Phases.Where(phase => phase.Start > now && phase.Start <= end))
        {
            dates.Add(phase.Start);
        }

        {
            var noon = TimeZoneInfo.ConvertTime(now, zone);
            var day = DateOnly.FromDateTime(noon.DateTime);

            // Walks each following local day's start up to end. day advances once per step, so
            // day0 is always the day after day.
            for (var day0 = StartOfDay(day.AddDays(1), zone); day0 <= end; day0 = StartOfDay((day = day.AddDays(1)).AddDays(1), zone))
            {
                dates.Add(day0);
            }
        }

        // Countdowns are rendered per minute only up to countdownSpan past now (three hours by default),
        // and never past the horizon.
        var countdownEnd = now + (countdownSpan ?? TimeSpan.FromHours(3));
        if (countdownEnd > end)
        {
            countdownEnd = end;
        }

        for (var i = 0; i < snapshot.Phases.Length; i++)
        {
            if (snapshot.Phases[i].State.CountdownEnd is not { } pinned)
            {
                continue;
            }

            // A countdown only runs until the next phase begins, if that comes before its pinned
            // end.
            var next = i + 1 < snapshot.Phases.Length && snapshot.Phases[i + 1].Start < pinned
                ? snapshot.Phases[i + 1].Start
                : pinned;

            var from = snapshot.Phases[i].Start > now ? snapshot.Phases[i].Start : now;
            var to = next < countdownEnd ? next : countdownEnd;

            if (from >= to)
            {
                continue;
            }

            // Steps back from the countdown's end in whole minutes, so each date lands where the
            // remaining time is a whole number of minutes. With the end at 10:30:20 and from at
            // 10:00:00, it starts at 10:00:20.
            for (var minute = pinned - TimeSpan.FromMinutes(Math.Floor((pinned - from).TotalMinutes));
                 minute <= to;
                 minute += TimeSpan.FromMinutes(1))
            {
                // The first step can fall before now when the phase began earlier, so only dates
                // after now are added.
                if (minute > now)
                {
                    dates.Add(minute);
                }
            }
        }

        // The set is sorted, so the cap keeps the earliest dates and drops the ones furthest
        // ahead.
        return [.. dates.Take(limit)];
    }

    /// When to come back for whatever lies past <paramref name="dates"/>: the last date if it is still ahead,
    /// else the snapshot's horizon if that is ahead, else six hours after <paramref name="now"/>.
    public static DateTimeOffset ReloadDate(
        this WidgetSnapshot snapshot,
        IReadOnlyList<DateTimeOffset> dates,
        DateTimeOffset now)
    {
        ArgumentNullException.ThrowIfNull(dates);

        // Falls back to six hours so a reload date always lies after now.
        return dates.Count > 0 && dates[^1] > now ? dates[^1] : snapshot.Horizon > now ? snapshot.Horizon : now.AddHours(6);
    }

    private static WidgetDay DayOf(WidgetSnapshot snapshot, DateOnly day, TimeZoneInfo zone) =>
        snapshot.Days.LastOrDefault(d => DateOnly.FromDateTime(TimeZoneInfo.ConvertTime(d.Start, zone).DateTime) == day)
        ?? new WidgetDay(StartOfDay(day, zone));

    /// A day's start as an offset: the first instant of the day that exists, with the offset in force then.
    ///
    /// A nonexistent midnight moves to the first valid minute after it, and an ambiguous one takes its
    /// larger offset.
    internal static DateTimeOffset StartOfDay(DateOnly day, TimeZoneInfo zone)
    {
        var midnight = day.ToDateTime(TimeOnly.MinValue, DateTimeKind.Unspecified);
        // On a day whose midnight is skipped by a clock change, this steps forward to the first
        // minute that exists.
        while (zone.IsInvalidTime(midnight))
        {
            midnight = midnight.AddMinutes(1);
        }

        // An ambiguous midnight occurs twice. The larger offset picks the earlier of the two
        // instants.
        var offset = zone.IsAmbiguousTime(midnight)
            ? zone.GetAmbiguousTimeOffsets(midnight).Max()
            : zone.GetUtcOffset(midnight);

        return new DateTimeOffset(midnight, offset);
    }
}
