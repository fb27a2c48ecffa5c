using Dalraro.AppCore;
using Dalraro.Domain;
using Dalraro.Localization;
using static Dalraro.Localization.Copy;
using Insights = Dalraro.Localization.Copy.Insights;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Dalraro.App.Main;

/// <summary>
/// The Insights page's content, worked out from the model on its own.
/// </summary>
sealed class InsightsContent
{
    public enum Phase { Loading, FirstWeek, Data }

    public required InsightsRange Range { get; init; }

    public required Phase Stage { get; init; }

    public required string Heading { get; init; }

    public required string SummaryLine { get; init; }

    public required InsightsSummary Summary { get; init; }

    public required IReadOnlyList<Bar> Bars { get; init; }

    public TimeSpan? Average { get; init; }

    public required string FirstDays { get; init; }

    public required IReadOnlyList<TimeSpan?> FirstWeek { get; init; }

    public required IReadOnlyList<Reach> Reached { get; init; }

    /// <summary>
    /// What the pane shows for <paramref name="range"/> as of the model's current time,
    /// worked out fresh on each call.
    /// </summary>
    public static InsightsContent From(AppModel model, InsightsRange range)
    {
        var calendar = model.Env.Calendar;
        var summary = model.RollingInsights(range);
        var today = calendar.Day(model.Now.Wall);
        var week = range == InsightsRange.Week;
        IReadOnlyList<Bar> bars = summary.Days
            .Select(day => BarFrom(day, calendar, model, today, week)).ToList();

        // Average of the days the phone actually measured.
        var measured = bars.Where(bar => bar.Time is not null).Select(bar => bar.Time!.Value).ToList();
        // Averaging ticks as a double and casting back can lose sub-tick precision, which is
        // harmless at screen-time scale; with no measured day the average stays null instead of
        // zero.
        TimeSpan? average = measured.Count > 0
            ? TimeSpan.FromTicks((long)measured.Select(t => t.Ticks).Average())
            : null;

        // Loading wins over the day count, so an unloaded model never shows the first-week copy
        // even when its count is low.
        var stage = !model.IsLoaded ? Phase.Loading
            : model.DaysOfUse < 7 ? Phase.FirstWeek
            : Phase.Data;

        var interval = model.RollingInterval(range);
        // The dates of the same rolling window as the figures beside them.
        var dates = Dates(calendar.Day(interval.Start), today);
        // One pass over the whole window.
        var breaths = summary.Days.Sum(day => day.Breaths);
        var (heading, summaryLine) = stage switch
        {
            Phase.Loading => (week ? Insights.LastSevenDays : Insights.LastThirtyDays, dates),
            Phase.FirstWeek => (Insights.FirstWeek, SoFar(breaths, summary.StayedOff)),
            _ => (week ? Insights.LastSevenDays : Insights.LastThirtyDays,
                Insights.Summary(breaths, dates, LongMinutes(summary.MinutesBreathed))),
        };

        // The first seven days counted from first use, not from the rolling window;
        // days still ahead stay empty.
        var first = model.FirstUseDate is { } used ? calendar.Day(used) : today;
        // Always seven entries; a day after today is null, which keeps it apart from a measured
        // day with no use.
        var firstWeek = Enumerable.Range(0, 7).Select(offset =>
        {
            var day = first.AddDays(offset);
            return day > today ? null
                : model.ScreenTimeOn(calendar.StartOfDay(day));
        }).ToList();
        // The weekdays since first use, as one spoken list.
        var spoken = new List<string>();
        // Only bars inside the rolling window are named, so days of the first week already outside
        // the window are left out of the spoken list.
        spoken.AddRange(bars.Where(bar => bar.Day >= first && bar.Day <= today)
            .Select(bar => Formats.DayName(bar.Day.DayOfWeek)));
        var firstDays = Formats.List([.. spoken]);

        // Only the top three are kept; fewer entries give a shorter list, never padding.
        var reached = summary.MostReachedFor.Take(3)
            .Select(entry => new Reach(model.Name(entry.Target), entry.Target.App, entry.Count))
            .ToList();

        return new InsightsContent
        {
            Range = range,
            Stage = stage,
            Heading = heading,
            SummaryLine = summaryLine,
            Summary = summary,
            Bars = bars,
            Average = average,
            FirstDays = firstDays,
            FirstWeek = firstWeek,
            Reached = reached,
        };
    }

    static Bar BarFrom(InsightsSummary.Day day, DalraroCalendar calendar, AppModel model,
        DateOnly today, bool week)
    {
        var date = calendar.Day(day.Date);
        // Screen time comes from the model for the day's start, not from the summary day, so it
        // matches the first-week lookups.
        var time = model.ScreenTimeOn(day.Date);
        var isToday = date == today;
        var name = week ? Formats.DayName(date.DayOfWeek)
            : Insights.DayDate(Formats.DayName(date.DayOfWeek), DayMonth(date));
        var breaths = day.Breaths == 0 ? Insights.NoBreaths : Insights.Breaths(day.Breaths);
        // Today's bar reads as a day still in progress and not under its weekday name, because its
        // figures are not final.
        var thatDay = isToday ? Insights.TodaySoFar : name;
        return new Bar(
            date,
            time,
            day.Breaths,
            isToday,
            Letter(date.DayOfWeek),
            Insights.BarTip(thatDay, time is { } t ? Formats.ScreenTime(t) : Insights.NotMeasured, breaths),
            Insights.BarSpoken(thatDay, time is { } s ? SpokenTime(s) : Insights.NotMeasured, breaths));
    }

    /// <summary>"29 Aug–4 Sep" across months, "1–7 Sep" within one — the days read as a unit.</summary>
    static string Dates(DateOnly first, DateOnly last) =>
        first.Month == last.Month && first.Year == last.Year
            ? Insights.DatesInMonth(first.Day.ToString(Dalraro.Localization.Strings.Culture), last.Day.ToString(Dalraro.Localization.Strings.Culture), Dalraro.Localization.Strings.Culture.DateTimeFormat.GetMonthName(last.Month))
            : Insights.Dates(DayMonth(first), DayMonth(last));

    /// <summary>
    /// The date is pinned at midnight with a zero offset, so a local time zone cannot shift it onto
    /// another day before formatting.
    /// </summary>
    static string DayMonth(DateOnly day) =>
        Formats.DayMonth(new DateTimeOffset(day.ToDateTime(TimeOnly.MinValue), TimeSpan.Zero));

    /// <summary>The first letter of the weekday's shortest name.</summary>
    static string Letter(DayOfWeek day)
    {
        var name = Dalraro.Localization.Strings.Culture.DateTimeFormat
            .GetShortestDayName(day);
        // A shortest name can be a whole syllable, spilling out of the narrow column
        // written under each bar. One letter is all that fits it.
        var first = System.Globalization.StringInfo.GetNextTextElementLength(name);
        // A text element can be several chars, such as a base letter with a combining mark, so it
        // is cut whole rather than at one char; an empty name is kept as it is.
        return (first > 0 ? name[..first] : name)
            .ToUpper(Dalraro.Localization.Strings.Culture);
    }

    public bool IsWeek => Range == InsightsRange.Week;

    /// <summary>Every breath in the window, whatever its outcome.</summary>
    public int Breaths => Summary.Days.Sum(day => day.Breaths);

    /// <summary>
    /// What a screen-time value reads like when heard, rounded to the whole minute.
    /// </summary>
    public static string SpokenTime(TimeSpan time) =>
        Formats.Spoken(TimeSpan.FromMinutes(Math.Round(time.TotalMinutes)));

    /// <summary>Minutes spelled out as hours and minutes.</summary>
    static string LongMinutes(int minutes)
    {
        // 125 minutes splits into 2 hours and 5 minutes; zero minutes takes the minutes-only
        // branch with a value of 0.
        var hours = minutes / 60;
        var rest = minutes % 60;
        if (hours == 0)
        {
            return Durations.MinutesLong(rest);
        }
        if (rest == 0)
        {
            return Durations.HoursLong(hours);
        }
        return Durations.HoursMinutesLong(Durations.HoursLong(hours), Durations.MinutesLong(rest));
    }

    /// <summary>
    /// What the summary line reads like in the first week: nothing logged yet,
    /// breaths stayed away from, or just the breaths.
    /// </summary>
    static string SoFar(int breaths, int stayedOff) =>
        breaths is 0 && stayedOff is 0 ? Insights.SoFarNothing
        : stayedOff is not 0 ? Insights.SoFarStayedOff(stayedOff, Insights.Breaths(breaths))
        : Insights.SoFarBreaths(breaths);

    /// <summary>
    /// Every field a rebuild could show from, joined as one value.
    /// </summary>
    public string Key =>
        string.Join('¦', Range, Stage, Heading, SummaryLine, Average?.Ticks / TimeSpan.TicksPerMinute,
            FirstDays,
            string.Join(',', Bars.Select(bar => bar.Tip + (bar.IsToday ? "*" : ""))),
            string.Join(',', FirstWeek.Select(time => time?.Ticks / TimeSpan.TicksPerMinute)),
            Summary.ReachedFor,
            Summary.StayedOff,
            Summary.MoodCount,
            Summary.BreathingDays,
            Summary.TotalDays,
            Summary.EndedEarly,
            Summary.EmergencyExits,
            Summary.UltraHardBypassed,
            string.Join(',', Reached.Select(r => $"{r.Name}:{r.Count}")),
            string.Join(',', Summary.Moods.OrderBy(m => m.Key)
                .Select(m => Math.Round(m.Value * 100))),
            string.Join(',', Summary.Days.Select(day => day.Breaths)));

    /// <summary>One bar per day: its weekday, how long the screen was used, and how many breaths.</summary>
    public sealed record Bar(DateOnly Day, TimeSpan? Time, int Breaths, bool IsToday,
        string Letter, string Tip, string Spoken);

    /// <summary>
    /// One of the places reached for most often.
    /// </summary>
    /// <remarks>
    /// <paramref name="App"/> is set only for a whole app.
    /// </remarks>
    public sealed record Reach(string Name, AppId? App, int Count);
}
