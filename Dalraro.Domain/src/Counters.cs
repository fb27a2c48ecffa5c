/*
 * Tallies activity events into a DayCounts record, either from a whole sequence, from the events
 * on one calendar day, or from those inside a TimeRange. The two filtering overloads only narrow
 * the sequence and then hand it to the unfiltered overload, which does all the counting. A
 * separate method thins out reach-for events that repeat the same target within a short window,
 * keeping every other event untouched.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalraro.Domain;

public static class Counters
{
    public static DayCounts Counts(IEnumerable<ActivityEvent> events, DateTimeOffset day, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(events);
        ArgumentNullException.ThrowIfNull(calendar);
        // Which events belong to the day is decided entirely by the calendar's IsSameDay, so time
        // zone and day-boundary rules live there.
        return Counts(events.Where(activity => calendar.IsSameDay(activity.Date, day)));
    }

    public static DayCounts Counts(IEnumerable<ActivityEvent> events)
    {
        ArgumentNullException.ThrowIfNull(events);
        var reachedFor = 0;
        var breaths = 0;
        var stayedOff = 0;
        var unlocks = 0;
        var seconds = 0.0;
        foreach (ActivityEvent activity in events)
        {
            // Event kinds not matched below fall through the switch and are not counted anywhere.
            switch (activity)
            {
                case ActivityEvent.ReachedFor:
                    reachedFor++;
                    break;
                case ActivityEvent.StayedOff:
                    stayedOff++;
                    break;
                // Breaths only counts completed records, but seconds accumulate from every breath
                // record; negative seconds are clamped to zero, so a record of -3 seconds adds
                // nothing.
                case ActivityEvent.Breath { Record: var record }:
                    if (record.Completed) breaths++;
                    seconds += Math.Max(0, record.SecondsBreathed);
                    break;
                case ActivityEvent.Unlock:
                    unlocks++;
                    break;
            }
        }
        return new DayCounts(reachedFor, breaths, seconds, stayedOff, unlocks);
    }

    public static DayCounts Counts(IEnumerable<ActivityEvent> events, TimeRange interval)
    {
        ArgumentNullException.ThrowIfNull(events);
        return Counts(events.Where(activity => interval.Contains(activity.Date)));
    }

    /// Collapses reach-for events that repeat the same target within the window.
    public static IReadOnlyList<ActivityEvent> DeduplicatingReachFors(IEnumerable<ActivityEvent> events, TimeSpan? window = null)
    {
        ArgumentNullException.ThrowIfNull(events);
        TimeSpan limit = window ?? TimeSpan.FromSeconds(5);
        // Holds the time of the last kept reach per target; reaches with no target share the
        // single noTarget slot instead.
        var lastByTarget = new Dictionary<UnlockTarget, DateTimeOffset>();
        DateTimeOffset? noTarget = null;
        var kept = new List<ActivityEvent>();
        // Events are processed oldest first so each reach is compared with an earlier kept one;
        // comparisons use the reach's At value.
        foreach (ActivityEvent activity in events.OrderBy(activity => activity.Date))
        {
            if (activity is ActivityEvent.ReachedFor reach)
            {
                UnlockTarget? target = reach.Target;
                DateTimeOffset at = reach.At;
                DateTimeOffset? previous = target is { } key
                    ? (lastByTarget.TryGetValue(key, out DateTimeOffset value) ? value : null)
                    : noTarget;
                // Timestamps only update when a reach is kept, so with a 5 s window reaches at 0
                // s, 3 s and 6 s on one target keep 0 s, drop 3 s, and keep 6 s because 6 − 0 is
                // not under 5.
                if (previous is { } prior && at - prior < limit) continue;
                if (target is { } pressed) lastByTarget[pressed] = at;
                else noTarget = at;
            }
            // Non-reach events are always kept.
            kept.Add(activity);
        }
        return kept;
    }
}
