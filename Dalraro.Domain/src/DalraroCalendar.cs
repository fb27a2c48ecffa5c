using System.Globalization;

namespace Dalraro.Domain;

/// <summary>Zones instants into the wall clock a schedule's days are measured against.</summary>
/// <remarks>
/// A schedule repeats on the viewer's days, so it can only be evaluated once an instant has been
/// projected into their time zone. This is the one place that mapping happens, and therefore the one
/// place the repeating week exists.
/// </remarks>
public sealed class DalraroCalendar
{
    /// <summary>Creates a calendar over a time zone.</summary>
    /// <param name="timeZone">The zone the wall clock is read in.</param>
    /// <param name="firstDayOfWeek">Where the week begins, e.g. Monday or Sunday.</param>
    public DalraroCalendar(TimeZoneInfo timeZone, DayOfWeek firstDayOfWeek = DayOfWeek.Sunday)
    {
        // A null zone is rejected here, so every other member can use TimeZone without checking
        // it.
        ArgumentNullException.ThrowIfNull(timeZone);
        TimeZone = timeZone;
        FirstDayOfWeek = firstDayOfWeek;
    }

    /// <summary>
    /// A calendar in the host's zone and culture start, for tests and tooling.
    /// </summary>
    public static DalraroCalendar Current => new(TimeZoneInfo.Local, CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);

    /// <summary>Creates a calendar from an IANA zone identifier, e.g. "America/Los_Angeles".</summary>
    /// <param name="timeZoneId">The .NET time zone id to look up.</param>
    /// <param name="firstDayOfWeek">Where the week begins, e.g. Monday or Sunday.</param>
    public static DalraroCalendar ForTimeZone(string timeZoneId, DayOfWeek firstDayOfWeek = DayOfWeek.Sunday) =>
        new(TimeZoneInfo.FindSystemTimeZoneById(timeZoneId), firstDayOfWeek);

    /// <summary>The zone the wall clock is read in.</summary>
    public TimeZoneInfo TimeZone { get; }

    /// <summary>Where the week begins, e.g. Monday or Sunday.</summary>
    public DayOfWeek FirstDayOfWeek { get; }

    /// <summary>
    /// A copy of this calendar with a different week start and the same zone.
    /// </summary>
    public DalraroCalendar WithFirstDayOfWeek(DayOfWeek firstDayOfWeek) => new(TimeZone, firstDayOfWeek);

    /// <summary>The wall-clock date and time an instant falls on, in this zone.</summary>
    /// <param name="instant">The instant to read.</param>
    public DateTime WallClock(DateTimeOffset instant) => TimeZoneInfo.ConvertTime(instant, TimeZone).DateTime;

    /// <summary>
    /// The wall-clock date an instant falls on, in this zone, without the time.
    /// </summary>
    /// <param name="instant">The instant to read.</param>
    public DateOnly Day(DateTimeOffset instant) => DateOnly.FromDateTime(WallClock(instant));

    /// <summary>The weekday an instant falls on, in this zone.</summary>
    /// <param name="instant">The instant to read.</param>
    public DayOfWeek Weekday(DateTimeOffset instant) => Day(instant).DayOfWeek;

    /// <summary>Whether two instants land on the same day, in this zone.</summary>
    /// <param name="first">The first instant.</param>
    /// <param name="second">The second instant.</param>
    public bool IsSameDay(DateTimeOffset first, DateTimeOffset second) => Day(first) == Day(second);

    /// <summary>How many calendar days lie between two instants, in this zone.</summary>
    /// <param name="from">The earlier instant.</param>
    /// <param name="to">The later instant.</param>
    public int DaysBetween(DateTimeOffset from, DateTimeOffset to) => Day(to).DayNumber - Day(from).DayNumber;

    /// <summary>The moment a day begins, in this zone.</summary>
    /// <param name="instant">Any instant on that day.</param>
    public DateTimeOffset StartOfDay(DateTimeOffset instant) => StartOfDay(Day(instant));

    /// <summary>
    /// The moment a calendar day begins, in this zone.
    /// </summary>
    /// <param name="day">The day to zone.</param>
    public DateTimeOffset StartOfDay(DateOnly day) => Resolve(day.ToDateTime(TimeOnly.MinValue));

    /// <summary>
    /// The instant at a wall-clock hour and minute on a day, in this zone.
    /// </summary>
    /// <param name="day">The day to zone.</param>
    /// <param name="hour">The hour to zone.</param>
    /// <param name="minute">The minute to zone.</param>
    public DateTimeOffset At(DateOnly day, int hour, int minute = 0) => Resolve(day.ToDateTime(new TimeOnly(hour, minute)));

    /// <summary>The instant a wall-clock reading lands on, resolving a gap to the first minute after it.</summary>
    /// <remarks>
    /// A gap is a wall clock a jump skipped: 02:30 on the spring-forward day. A wall clock landing there
    /// resolves to the instant the gap closes, never to one inside it.
    /// </remarks>
    public DateTimeOffset Resolve(DateTime wallClock)
    {
        // Kind is read as the zone's own clock.
        var clock = DateTime.SpecifyKind(wallClock, DateTimeKind.Unspecified);

        // The spring-forward day drops an hour, and a reading that lands in that hour names a clock
        // the calendar skipped. It resolves to the first minute after the gap, at the offset after it,
        // so an occurrence beginning and ending inside the gap resolves to no span at all.
        if (TimeZone.IsInvalidTime(clock))
        {
            // Seconds are cleared, so the search steps through whole minutes of wall clock.
            var after = new DateTime(
                clock.Year,
                clock.Month,
                clock.Day,
                clock.Hour,
                clock.Minute,
                0,
                DateTimeKind.Unspecified);

            // Two days of minutes bound the search.
            for (var step = 0; step < 2880 && TimeZone.IsInvalidTime(after); step++)
            {
                after = after.AddMinutes(1);
            }

            // Both ends of an occurrence that falls inside the gap resolve to the same instant,
            // giving a zero-length range.
            clock = after;
        }

        if (TimeZone.IsAmbiguousTime(clock))

            // Resolve an ambiguous wall time to the earlier instant, under the offset in force before the
            // clock turns back.
        {
            // In a zone that sets its clocks back, the larger offset is the one in force before
            // the change, so Max picks the earlier of the two instants.
            var offsets = TimeZone.GetAmbiguousTimeOffsets(clock);
            return new DateTimeOffset(clock, offsets.Max());
        }

        // GetUtcOffset reads the Unspecified clock as this zone's time.
        return new DateTimeOffset(clock, TimeZone.GetUtcOffset(clock));
    }

    /// <summary>
    /// The calendar month an instant falls in, in this zone.
    /// </summary>
    public TimeRange Month(DateTimeOffset instant)
    {
        var day = Day(instant);
        var monthStart = new DateOnly(day.Year, day.Month, 1);

        // The end is the next month's midnight, so the range ends at the next month's start and
        // its length follows that month's daylight-saving changes.
        return new TimeRange(StartOfDay(monthStart), StartOfDay(monthStart.AddMonths(1)));
    }

    /// <summary>
    /// The calendar week an instant falls in, in this zone and week start.
    /// </summary>
    public TimeRange Week(DateTimeOffset instant)
    {
        var day = WeekStart(Day(instant));
        return new TimeRange(StartOfDay(day), StartOfDay(day.AddDays(7)));
    }

    /// <summary>The start of the week that contains a day.</summary>
    public DateOnly WeekStart(DateOnly day)
    {
        // Adding 7 keeps the difference non-negative before the remainder; for example, Sunday (0)
        // with a Monday start (1) gives 6 days back.
        var offset = ((int)day.DayOfWeek - (int)FirstDayOfWeek + 7) % 7;
        return day.AddDays(-offset);
    }
}
