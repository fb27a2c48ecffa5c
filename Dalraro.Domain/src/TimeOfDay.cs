using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>A wall-clock time on a day, with no zone or date attached.</summary>
/// <remarks>
/// This is the "where within the repeating day" half of a schedule. Its day and zone are supplied
/// separately, through <see cref="DalraroCalendar"/>.
/// </remarks>
public readonly record struct TimeOfDay : IComparable<TimeOfDay>
{
    /// <summary>Midnight, the start of the day.</summary>
    public static TimeOfDay Midnight { get; } = new(0);

    /// <summary>Creates a time from its hour and minute.</summary>
    /// <param name="hour">The hour, 0 through 23.</param>
    /// <param name="minute">The minute, 0 through 59.</param>
    [JsonConstructor]
    public TimeOfDay(int hour, int minute = 0)
    {
        // Hour and minute are checked separately, so 24:00 cannot be built and midnight is always
        // 00:00.
        ArgumentOutOfRangeException.ThrowIfNegative(hour);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(hour, 23);
        ArgumentOutOfRangeException.ThrowIfNegative(minute);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(minute, 59);

        Hour = hour;
        Minute = minute;
    }

    /// <summary>The hour, 0 through 23.</summary>
    public int Hour { get; }

    /// <summary>The minute, 0 through 59.</summary>
    public int Minute { get; }

    /// <summary>How many minutes past midnight this time falls.</summary>
    [JsonIgnore]
    public int MinutesSinceMidnight => Hour * 60 + Minute;

    /// <summary>
    /// Builds a time from a count of minutes past midnight, wrapping over the day.
    /// </summary>
    /// <remarks>
    /// The arithmetic wraps by Euclidean division over a one-day remainder, so negative counts wrap rather
    /// than throwing.
    /// </remarks>
    /// <param name="minutesSinceMidnight">The count of minutes past midnight; negatives wrap.</param>
    public static TimeOfDay FromMinutes(int minutesSinceMidnight)
    {
        // Euclidean remainder, so a negative count wraps to within the day.
        var total = ((minutesSinceMidnight % 1440) + 1440) % 1440;
        // Example: -90 gives ((-90 % 1440) + 1440) % 1440 = 1350, which is 22:30.
        return new TimeOfDay(total / 60, total % 60);
    }

    /// <summary>Reads the time of day an instant falls on, in the given zone.</summary>
    /// <param name="instant">The instant to read.</param>
    /// <param name="calendar">The calendar supplying the zone.</param>
    public static TimeOfDay Of(DateTimeOffset instant, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        // Seconds are dropped, so an instant at 10:15:59 reads as 10:15.
        var local = calendar.WallClock(instant);
        return new TimeOfDay(local.Hour, local.Minute);
    }

    /// <summary>The instant this time falls on a day, in the given zone.</summary>
    /// <param name="day">The day it falls on.</param>
    /// <param name="calendar">The calendar supplying the zone.</param>
    public DateTimeOffset On(DateOnly day, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        // The wall clock is resolved through DalraroCalendar.Resolve, so a time in a gap or an
        // overlap still maps to a single instant.
        return calendar.At(day, Hour, Minute);
    }

    /// <summary>Orders times by how late in the day they fall; ignores any calendar.</summary>
    public int CompareTo(TimeOfDay other) => MinutesSinceMidnight.CompareTo(other.MinutesSinceMidnight);

    /// <summary>The time as two-digit hour and minute, e.g. "15:30".</summary>
    public override string ToString() => $"{Hour:00}:{Minute:00}";

    /// <summary>Whether this time falls earlier in the day than another.</summary>
    /// <param name="left">The earlier look-up time.</param>
    /// <param name="right">The later look-up time.</param>
    public static bool operator <(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) < 0;

    /// <summary>Whether this time falls later in the day than another.</summary>
    /// <param name="left">The later look-up time.</param>
    /// <param name="right">The earlier look-up time.</param>
    public static bool operator >(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) > 0;

    /// <summary>Whether this time falls at or before another, without measuring past midnight.</summary>
    /// <param name="left">The look-up time.</param>
    /// <param name="right">The look-up time compared against.</param>
    public static bool operator <=(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) <= 0;

    /// <summary>Whether this time falls at or after another, without measuring past midnight.</summary>
    /// <param name="left">The look-up time.</param>
    /// <param name="right">The look-up time compared against.</param>
    public static bool operator >=(TimeOfDay left, TimeOfDay right) => left.CompareTo(right) >= 0;
}
