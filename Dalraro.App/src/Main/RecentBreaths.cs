/*
 * Turns the model's breath events into short display rows for the newest sessions. Each row pairs
 * a day label, a length-and-style phrase and a phrase for what led to the breath. Rows sorts the
 * records by start time and keeps up to the limit, while Source searches the reach events only for
 * paused entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalraro.AppCore;
using Dalraro.Domain;
using Dalraro.Localization;
using Copies = Dalraro.Localization.Copy;

namespace Dalraro.App.Main;

/// <summary>
/// The last few breaths, spoken in words.
/// </summary>
internal static class RecentBreaths
{
    public sealed record Row(string When, string What, string From);

    /// <summary>
    /// The newest breaths first, to <paramref name="limit"/> — day,
    /// length, how it ran, and what it came after.
    /// </summary>
    public static IReadOnlyList<Row> Rows(AppModel model, int limit = 4)
    {
        DalraroCalendar calendar = model.Env.Calendar;
        // Today is worked out once, so every row is compared against the same day.
        DateOnly today = calendar.Day(model.Now.Wall);

        Row Row(BreathRecord record)
        {
            DateOnly day = calendar.Day(record.StartedAt);
            // Same-day breaths show a clock time and the day before shows the yesterday wording.
            // Anything older shows only the culture's abbreviated weekday name, so a breath seven
            // days back reads just like any other on that weekday.
            string when = day == today ? model.ClockTime(record.StartedAt)
                : day == today.AddDays(-1) ? Copies.BreathePage.Yesterday
                : Strings.Culture.DateTimeFormat.GetAbbreviatedDayName(day.DayOfWeek);

            string what = Copies.BreathePage.Session(
                Formats.N(record.Session.Length.Minutes), StyleName(record.Session.Style));

            return new Row(when, what, Source(record, model));
        }

        return model.Events
            .OfType<ActivityEvent.Breath>()
            .Select(breath => breath.Record)
            .OrderByDescending(record => record.StartedAt)
            .Take(limit)
            .Select(Row)
            .ToList();
    }

    /// <summary>
    /// Any style other than Reset or Ground falls to the Calm wording.
    /// </summary>
    public static string StyleName(BreathStyle style) => style switch
    {
        BreathStyle.Reset => Copies.BreathePage.Reset,
        BreathStyle.Ground => Copies.BreathePage.Ground,
        _ => Copies.BreathePage.Calm,
    };

    /// <summary>
    /// What a breath came after — the block the gate reached for in the
    /// two minutes before it started, else how the session was run.
    /// </summary>
    private static string Source(BreathRecord record, AppModel model)
    {
        switch (record.Entry)
        {
            case BreathEntry.Pause:
                // Takes the last matching reach in event order, not the latest by time. A reach
                // counts only if it has a target, is at or before the start and is under two
                // minutes earlier: for a 10:02:00 start, 10:00:30 counts and 9:59:50 does not.
                if (model.Events
                    .OfType<ActivityEvent.ReachedFor>()
                    .LastOrDefault(reach => reach.Target is not null
                        && reach.At <= record.StartedAt
                        && record.StartedAt - reach.At < TimeSpan.FromMinutes(2))?
                    .Target is { } target)
                    return Copies.BreathePage.From(model.Name(target));
                return Copies.BreathePage.FromBlocked;
            case BreathEntry.Breathe:
                return Copies.BreathePage.FromBreatheNow;
            case BreathEntry.FirstRun:
                return Copies.BreathePage.FromFirstRun;
            case BreathEntry.Arrive:
                return Copies.BreathePage.FromArrive;
            case BreathEntry.EndEarly:
                return Copies.BreathePage.FromEndEarly;
            case BreathEntry.EmergencyExit:
                return Copies.BreathePage.FromEmergency;
            default:
                // Any entry value not listed above reads as the widget source.
                return Copies.BreathePage.FromWidget;
        }
    }
}
