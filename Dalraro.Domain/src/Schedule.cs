using System.Collections.Immutable;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>When a highlight applies on the timeline.</summary>
/// <remarks>
/// A highlight has no end date: the schedule repeats every occurrence of its days until someone edits or
/// deletes it. The time window is zoned per <see cref="DalraroCalendar"/>, and may cross midnight when the end
/// precedes the start.
/// </remarks>
public sealed record Schedule
{
    private readonly ImmutableHashSet<DayOfWeek> days;

    /// <summary>Creates a schedule, defaulting an omitted day set to none.</summary>
    /// <param name="days">The weekdays the schedule runs on.</param>
    /// <param name="window">The window of each occurrence, in the viewer's time zone.</param>
    [JsonConstructor]
    public Schedule(ImmutableHashSet<DayOfWeek> days, ScheduleWindow window)
    {
        // The day set goes through the Days init accessor, so a null set from JSON or a caller is
        // stored as empty rather than null.
        Days = days;
        Window = window;
    }

    /// <summary>The weekdays, in the viewer's time zone and week start.</summary>
    /// <remarks>
    /// An empty day set is allowed and coalesces to no-schedule/no-occurrence semantics everywhere.
    /// </remarks>
    [JsonConverter(typeof(DaySetJsonConverter))]
    public ImmutableHashSet<DayOfWeek> Days
    {
        get => days;
        // Storing empty instead of null lets every Days.Contains, IsEmpty and IsSubsetOf call run
        // without a null check.
        init => days = value ?? ImmutableHashSet<DayOfWeek>.Empty;
    }

    /// <summary>The window of each occurrence.</summary>
    public ScheduleWindow Window { get; init; }

    /// <summary>Creates a schedule of a daily range on the given days.</summary>
    /// <param name="days">The weekdays the schedule runs on.</param>
    /// <param name="from">Where each occurrence begins.</param>
    /// <param name="to">Where each occurrence ends; it precedes <paramref name="from"/> across midnight.</param>
    public static Schedule Range(
        IEnumerable<DayOfWeek> days,
        TimeOfDay from,
        TimeOfDay to) =>
        new(ImmutableHashSet.Create(days.ToArray()), ScheduleWindow.Range(from, to));

    /// <summary>Creates a schedule of whole days on the given weekdays.</summary>
    /// <param name="days">The weekdays the schedule runs on.</param>
    public static Schedule AllDay(IEnumerable<DayOfWeek> days) =>
        new(ImmutableHashSet.Create(days.ToArray()), ScheduleWindow.AllDay);

    /// <summary>Whether each occurrence crosses midnight.</summary>
    [JsonIgnore]
    public bool IsOvernight => !Window.IsAllDay && Window.End <= Window.Start;

    /// <summary>Where each occurrence begins.</summary>
    [JsonIgnore]
    public TimeOfDay StartTime => Window.Start;

    /// <summary>Where each occurrence ends.</summary>
    [JsonIgnore]
    public TimeOfDay EndTime => Window.End;

    /// <summary>
    /// The minutes an occurrence lasts, allowing for a midnight crossing.
    /// </summary>
    /// <remarks>
    /// Nominal: it does not zone the boundaries, so on a daylight-saving day it names the wall-clock length
    /// rather than the real elapsed minutes. An all-day schedule names a day of 1440 minutes.
    /// </remarks>
    [JsonIgnore]
    public int NominalMinutes =>
        Window.IsAllDay
            ? 1440
            : Window.End.MinutesSinceMidnight - Window.Start.MinutesSinceMidnight is var minutes &&
              minutes <= 0
                ? minutes + 1440
                : minutes;

    /// <summary>The schedule's outstanding domain problems, empty once every rule holds.</summary>
    /// <remarks>
    /// A schedule with no days never applies, so it fails a rule rather than constructing invalid data.
    /// </remarks>
    [JsonIgnore]
    public ImmutableArray<ScheduleProblem> Problems =>
        Days.IsEmpty
            ? [ScheduleProblem.ScheduleInvalid]
            : [];

    /// <summary>The occurrence of a weekday day, as an instant range on the timeline.</summary>
    internal TimeRange Interval(DateOnly day, DalraroCalendar calendar)
    {
        // An all-day window takes this branch before Start and End are read.
        if (Window.IsAllDay)
        {
            // Midnight to midnight, in the calendar's zone. On a daylight-saving day this is 23 or 25
            // real hours long.
            return new TimeRange(calendar.StartOfDay(day), calendar.StartOfDay(day.AddDays(1)));
        }

        // The start is zoned on the occurrence's own day, so a spring-forward gap resolves through
        // DalraroCalendar.Resolve to the first minute after it.
        var start = Window.Start.On(day, calendar);

        // A schedule that crosses midnight ends on the next day.
        var endDay = Window.End <= Window.Start ? day.AddDays(1) : day;
        // With End equal to Start the window counts as overnight and ends on the next day; for
        // example, 09:00 to 09:00 spans a full nominal 24 hours.
        var end = Window.End.On(endDay, calendar);

        // Guard against a window that collapsed, so the range is never negative.
        return new TimeRange(start, end > start ? end : start);
    }

    /// <summary>
    /// The occurrence currently in progress, if any.
    /// </summary>
    /// <param name="instant">The moment to test.</param>
    /// <param name="calendar">The calendar whose zone the window is measured in.</param>
    public TimeRange? Occurrence(DateTimeOffset instant, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        // An empty day set never has an occurrence, so nothing is zoned.
        if (Days.IsEmpty)
        {
            return null;
        }

        // The day is read in the calendar's zone, not in the offset the instant carries, so the
        // weekday matches the viewer's.
        var today = calendar.Day(instant);

        // An overnight occurrence begun on the previous day may still be running.
        foreach (var offset in new[] { 0, -1 })
        {
            // Offset 0 is tried before -1; an occurrence that started today wins over yesterday's
            // overnight tail if both contain the instant.
            var day = today.AddDays(offset);
            if (!Days.Contains(day.DayOfWeek))
            {
                continue;
            }

            var range = Interval(day, calendar);
            // Contains excludes End, so an instant exactly at the end of one occurrence is not
            // inside it.
            if (range.Contains(instant))
            {
                return range;
            }
        }

        return null;
    }

    /// <summary>The first occurrence strictly after the given moment.</summary>
    /// <param name="instant">The moment to look beyond.</param>
    /// <param name="calendar">The calendar whose zone the window is measured in.</param>
    public TimeRange? NextOccurrence(DateTimeOffset instant, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        if (Days.IsEmpty)
        {
            return null;
        }

        // Today's occurrence is included, because it may still begin later than the instant.
        var today = calendar.Day(instant);

        // Looking eight days ahead meets every weekday at least once after today.
        for (var offset = 0; offset <= 8; offset++)
        {
            // Offsets 0 through 8 cover nine days: today, then the rest of this week and the same
            // weekday next week, so the loop always finds a range once Days is non-empty.
            var day = today.AddDays(offset);
            if (!Days.Contains(day.DayOfWeek))
            {
                continue;
            }

            var range = Interval(day, calendar);
            // A strict comparison means an occurrence starting exactly at the instant is skipped
            // in favour of the next one.
            if (range.Start > instant)
            {
                return range;
            }
        }

        return null;
    }

    /// <summary>
    /// Whether an occurrence begins on the same calendar day as the instant, in the given zone.
    /// </summary>
    public bool StartsOnDayOf(DateTimeOffset instant, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        // Only the weekday of the instant is checked, never the window; an overnight tail reaching
        // into this day does not count.
        return Days.Contains(calendar.Weekday(instant));
    }

    /// <summary>
    /// Whether the other schedule covers this one: every occurrence of this schedule falls within an
    /// occurrence of the other. Two schedules that tile exactly cover each other.
    /// </summary>
    public bool IsCoveredBy(Schedule other)
    {
        ArgumentNullException.ThrowIfNull(other);

        // Weekday per weekday, no mixed coverage: a day only another's day covers.
        if (!Days.IsSubsetOf(other.Days))
        {
            // A day this schedule runs on that the other lacks can't be covered, even by the
            // other's overnight spill from the day before.
            return false;
        }

        if (other.Window.IsAllDay)
        {
            return true; // A whole day contains any occurrence.
        }

        if (Window.IsAllDay)
        {
            return false; // A whole day outlasts any window short of one.
        }

        // Everything is in nominal minutes with no zone, so coverage ignores daylight-saving
        // changes in length.
        var start = Window.Start.MinutesSinceMidnight;
        var length = NominalMinutes;
        var otherStart = other.Window.Start.MinutesSinceMidnight;
        // A gap of zero or less wraps to a full day or an overnight length; for example, 22:00 to
        // 06:00 gives 480 - 1320 = -840, which becomes 600 minutes.
        var otherLength =
            other.Window.End.MinutesSinceMidnight - otherStart is var gap && gap > 0
                ? gap
                : gap + 1440;

        // The covering window may begin the day before, the same day, or the day after.
        foreach (var shift in new[] { -1440, 0, 1440 })
        {
            // Shifting by -1440 lets an overnight window from the previous day cover an
            // early-morning window; for example, 22:00-06:00 shifted to -120..480 covers
            // 01:00-03:00 at 60..180.
            var coveringStart = otherStart + shift;
            var coveringEnd = coveringStart + otherLength;
            if (coveringStart <= start && start + length <= coveringEnd &&
                Days.All(day => other.Days.Contains((DayOfWeek)(((int)day + shift / 1440 + 7) % 7))))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The window of a repeating day in which the two schedules coincide, if any.
    /// </summary>
    /// <param name="other">The schedule compared against.</param>
    public ScheduleOverlap? Overlap(Schedule other)
    {
        ArgumentNullException.ThrowIfNull(other);

        // Weeks repeat, so sampling one week from a Monday is representative of every week.
        var calendar = new DalraroCalendar(TimeZoneInfo.Utc);
        // A fixed Monday in UTC has no daylight-saving jumps, so intervals keep their nominal
        // lengths.
        var monday = new DateOnly(2026, 1, 5);

        // Compare this schedule's occurrences with the other's on the neighbouring days.
        TimeRange? first = null;
        // Eight days let a Sunday overnight occurrence be compared with the following Monday.
        for (var offset = 0; offset < 8; offset++)
        {
            var day = monday.AddDays(offset);
            if (!Days.Contains(day.DayOfWeek))
            {
                continue;
            }

            var ours = Interval(day, calendar);
            // Neighbouring days catch overlaps where one schedule's overnight tail meets the
            // other's next-day occurrence.
            foreach (var shift in new[] { -1, 0, 1 })
            {
                var otherDay = day.AddDays(shift);
                if (!other.Days.Contains(otherDay.DayOfWeek))
                {
                    continue;
                }

                var common = ours.Intersection(other.Interval(otherDay, calendar));
                // Intersections of zero length, where two ranges only touch at one instant, are
                // not counted as an overlap.
                if (common is { Duration.Ticks: > 0 } range &&
                    (first is null || range.Start < first.Value.Start))
                {
                    first = range;
                }
            }

            // Only the earliest sampled day with any overlap is reported; overlaps on later days
            // are ignored.
            if (first is not null)
            {
                break;
            }
        }

        if (first is not { } overlap)
        {
            return null;
        }

        return new ScheduleOverlap(
            TimeOfDay.Of(overlap.Start, calendar),
            TimeOfDay.Of(overlap.End, calendar));
    }

    /// <summary>Whether two schedules have the same window and the same days, in any order.</summary>
    public bool Equals(Schedule? other) =>
        other is not null && Window == other.Window && Equality.Same(Days, other.Days);

    /// <summary>A hash of the window and the days, independent of the days' order.</summary>
    public override int GetHashCode() => HashCode.Combine(Window, Equality.Hash(Days));
}
