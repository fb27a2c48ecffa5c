/*
 * Builds the Insights page data for a week or 30-day range. Interval picks the span and Summary
 * filters the events to it once. From there Summary counts completed breaths per day, tallies
 * targets, moods and exit kinds, and turns mood tallies into shares. It also takes the five most
 * reached-for targets and gets the reached-for, stayed-off, minute and unlock totals from
 * Counters.Counts.
 */
using System.Collections.Immutable;

namespace Dalraro.Domain;

/// <summary>
/// Builds what the Insights page shows: what the user has done in the timespan, counted per day.
/// There is no streak anywhere in here, and a new user is not given enough data to see stats.
/// </summary>
public static class Insights
{
    /// <summary>The timespan a range covers: the Monday-first week holding today, or the last 30 days
    /// through today.</summary>
    public static TimeRange Interval(InsightsRange range, DateTimeOffset now, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        var today = calendar.Day(now);
        if (range == InsightsRange.Week)
        {
            // The week always starts on Monday, whatever the user's calendar says; the end is the
            // exclusive start of the day seven days later.
            var weekStart = MondayFirst(calendar).WeekStart(today);
            return new TimeRange(calendar.StartOfDay(weekStart), calendar.StartOfDay(weekStart.AddDays(7)));
        }

        // Starting 29 days back and ending at the start of tomorrow covers 30 days including
        // today, e.g. today the 30th gives the 1st through the 30th.
        return new TimeRange(calendar.StartOfDay(today.AddDays(-29)), calendar.StartOfDay(today.AddDays(1)));
    }

    internal static DalraroCalendar MondayFirst(DalraroCalendar calendar)
    {
        // A new calendar is made only when the first weekday differs; otherwise the caller's
        // instance is returned.
        if (calendar.FirstDayOfWeek != DayOfWeek.Monday)
        {
            return calendar.WithFirstDayOfWeek(DayOfWeek.Monday);
        }

        return calendar;
    }

    public static InsightsSummary Summary(
        IEnumerable<ActivityEvent> events,
        InsightsRange range,
        DateTimeOffset now,
        DalraroCalendar calendar,
        DateTimeOffset? firstUse)
    {
        ArgumentNullException.ThrowIfNull(events);
        ArgumentNullException.ThrowIfNull(calendar);

        var span = Interval(range, now, calendar);
        // Materialised so the later per-day counts and the tally loop don't re-enumerate the
        // caller's sequence.
        var inSpan = events.Where(activity => span.Contains(activity.Date)).ToList();
        var todayStart = calendar.StartOfDay(now);

        // One entry per day of the timespan; days after today are marked as still to come.
        var daysBuilder = ImmutableArray.CreateBuilder<InsightsSummary.Day>();
        // Walks day by day until a day's start reaches the exclusive end, giving 7 entries for a
        // week and 30 for the month range.
        for (var day = calendar.Day(span.Start); calendar.StartOfDay(day) < span.End; day = day.AddDays(1))
        {
            var dayStart = calendar.StartOfDay(day);
            // A breath counts toward the day its record started on, and only if completed.
            var breaths = inSpan.Count(activity =>
                activity is ActivityEvent.Breath { Record: { Completed: true } record }
                && calendar.Day(record.StartedAt) == day);
            // Today itself is not marked as to come, only days whose start is after today's.
            daysBuilder.Add(new InsightsSummary.Day(dayStart, breaths, dayStart > todayStart));
        }

        var targetTallies = new Dictionary<UnlockTarget, int>();
        var moodTallies = new Dictionary<Mood, int>();
        var endedEarly = 0;
        var emergencyExits = 0;
        var ultraHardBypassed = 0;
        foreach (var activity in inSpan)
        {
            switch (activity)
            {
                // Reached-for events with a null target are not tallied here.
                case ActivityEvent.ReachedFor { Target: { } target }:
                    targetTallies[target] = targetTallies.GetValueOrDefault(target) + 1;
                    break;
                // Mood is tallied for any breath that has one, completed or not.
                case ActivityEvent.Breath { Record.Mood: { } mood }:
                    moodTallies[mood] = moodTallies.GetValueOrDefault(mood) + 1;
                    break;
                case ActivityEvent.EndedEarly:
                    endedEarly++;
                    break;
                case ActivityEvent.EmergencyExit:
                    emergencyExits++;
                    break;
                case ActivityEvent.UltraHardBypassed:
                    ultraHardBypassed++;
                    break;
            }
        }

        var moodTotal = moodTallies.Values.Sum();
        // Every Mood gets a key; with 3 of 4 moods calm, calm maps to 0.75, and with no moods all
        // shares are 0.
        var moods = Enum.GetValues<Mood>().ToImmutableDictionary(
            mood => mood,
            mood => moodTotal == 0 ? 0d : (double)moodTallies.GetValueOrDefault(mood) / moodTotal);

        var mostReachedFor = targetTallies
            .Select(entry => new InsightsSummary.TargetCount(entry.Key, entry.Value))
            .OrderByDescending(entry => entry.Count)
            .ThenBy(entry => entry.Target)
            .Take(5)
            .ToImmutableArray();

        var counts = Counters.Counts(inSpan);
        // First use today gives 1 and yesterday gives 2; no first use gives 0, so HasEnoughData
        // stays false.
        var daysUsed = firstUse is { } first ? calendar.DaysBetween(first, now) + 1 : 0;
        var days = daysBuilder.ToImmutable();

        return new InsightsSummary
        {
            Days = days,
            ReachedFor = counts.ReachedFor,
            StayedOff = counts.StayedOff,
            MostReachedFor = mostReachedFor,
            Moods = moods,
            MoodCount = moodTotal,
            BreathingDays = days.Count(day => day.Breaths > 0),
            TotalDays = days.Length,
            MinutesBreathed = counts.MinutesBreathed,
            Unlocks = counts.Unlocks,
            EndedEarly = endedEarly,
            EmergencyExits = emergencyExits,
            UltraHardBypassed = ultraHardBypassed,
            HasEnoughData = daysUsed >= 2,
        };
    }
}
