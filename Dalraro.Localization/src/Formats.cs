using System.Globalization;

namespace Dalraro.Localization;

/// <summary>
/// Formatting of times, durations, numbers, lists and days for display, using
/// <see cref="Region"/> for numbers and clock patterns and
/// <see cref="Strings.Culture"/> for the words of the current language.
/// </summary>
public static class Formats
{
    /// <summary>
    /// The culture whose number and time formats are used. Defaults to
    /// <see cref="CultureInfo.CurrentCulture"/> at first use.
    /// </summary>
    public static CultureInfo Region { get; set; } = CultureInfo.CurrentCulture;

    // ------------------------------------------------------------------
    // Numbers and times.
    // ------------------------------------------------------------------

    /// <summary>
    /// <see cref="Region"/>'s number format, and nothing else.
    /// </summary>
    public static NumberFormatInfo Numbers => Region.NumberFormat;

    /// <summary>
    /// The clock time of <paramref name="at"/>, in <paramref name="zone"/> or
    /// local time, written with the region's short time pattern.
    /// <para>
    /// A leading zero on a 24-hour pattern is dropped before ten o'clock. When
    /// the region's language differs from the current language, the AM/PM
    /// designators are taken from the current language; Japanese puts the
    /// designator in front of the time with no space.
    /// </para>
    /// </summary>
    public static string Time(DateTimeOffset at, TimeZoneInfo? zone = null)
    {
        // With no zone the conversion uses the machine's local zone, so the same instant can read
        // differently on two machines.
        var local = zone is null ? at.ToLocalTime() : TimeZoneInfo.ConvertTime(at, zone);
        var pattern = Region.DateTimeFormat.ShortTimePattern;
        // Dropping one 'H' turns "HH:mm" into "H:mm", so 09:05 shows as 9:05; a 12-hour "hh"
        // pattern is left untouched.
        if (pattern.StartsWith("HH", StringComparison.Ordinal) && local.Hour < 10)
        {
            pattern = pattern[1..];
        }

        var adjacent = Strings.Culture.DateTimeFormat;
        var text = local.ToString(pattern, Region);
        // Designators are swapped only when the region's language and the current language differ
        // and the pattern shows AM/PM at all; a language with an empty AM designator keeps the
        // region's.
        if ((Region.TwoLetterISOLanguageName != Strings.Culture.TwoLetterISOLanguageName) &&
            pattern.Contains('t', StringComparison.Ordinal) &&
            !string.IsNullOrEmpty(adjacent.AMDesignator))
        {
            var marker = local.Hour < 12 ? adjacent.AMDesignator : adjacent.PMDesignator;
            if (Strings.Language == "ja")
            {
                // The designator characters are stripped from the pattern so the marker can be
                // placed in front; "tt" goes before "t" so no stray 't' remains.
                var wall = pattern.Replace("tt", "", StringComparison.Ordinal)
                                  .Replace("t", "", StringComparison.Ordinal)
                                  .Trim();
                return marker + local.ToString(wall, Region);
            }

            // This swap matches the region's designator text in the formatted string, so it relies
            // on that text not also appearing elsewhere in the time.
            text = text.Replace(Region.DateTimeFormat.AMDesignator, adjacent.AMDesignator, StringComparison.Ordinal)
                       .Replace(Region.DateTimeFormat.PMDesignator, adjacent.PMDesignator, StringComparison.Ordinal);
        }

        return text;
    }

    /// <summary>
    /// Whether the region's short time pattern uses a 12-hour clock.
    /// </summary>
    public static bool TwelveHour => Region.DateTimeFormat.ShortTimePattern.Contains('h', StringComparison.Ordinal);

    /// <summary>
    /// How long <paramref name="left"/> is, in compact form, rounded up to the
    /// whole minute: hours, minutes, or both.
    /// </summary>
    public static string Remaining(TimeSpan left)
    {
        // Anything under a minute, zero and negative spans included, gets the fixed phrase instead
        // of "0 min".
        if (left < TimeSpan.FromMinutes(1))
        {
            return Copy.Durations.UnderAMinute;
        }

        // Rounding up means 59 seconds left past an hour still counts: 61m01s becomes 62 minutes,
        // so 1 h 2 min.
        var minutes = (int)Math.Ceiling(left.TotalMinutes);
        var hours = minutes / 60;
        minutes %= 60;
        if (hours == 0)
        {
            return Copy.Durations.Minutes(Formats.N(minutes));
        }
        // An exact hour omits the minutes: 120 minutes reads as 2 hours rather than 2 hours 0
        // minutes.
        return minutes == 0 ? Copy.Durations.Hours(Formats.N(hours)) : Copy.Durations.HoursMinutes(Formats.N(hours), Formats.N(minutes));
    }

    /// <summary>
    /// <see cref="Remaining"/> written out in words, for screen readers.
    /// </summary>
    public static string Spoken(TimeSpan left)
    {
        if (left < TimeSpan.FromMinutes(1))
        {
            return Copy.Durations.UnderAMinute;
        }

        // Must round the same way as Remaining so the spoken and shown durations agree.
        var minutes = (int)Math.Ceiling(left.TotalMinutes);
        var hours = minutes / 60;
        minutes %= 60;
        if (hours == 0)
        {
            return Copy.Durations.MinutesLong(minutes);
        }
        if (minutes == 0)
        {
            return Copy.Durations.HoursLong(hours);
        }

        return Copy.Durations.HoursMinutesLong(Copy.Durations.HoursLong(hours), Copy.Durations.MinutesLong(minutes));
    }

    /// <summary>
    /// The space between two sentences: none in Japanese, one space otherwise.
    /// </summary>
    public static string SentenceGap => Strings.Language == "ja" ? "" : " ";

    /// <summary>
    /// The display name of a keyboard shortcut, with the modifier names of the
    /// current language joined by <c>'+'</c>.
    /// </summary>
    public static string Shortcut(bool ctrl, bool alt, bool shift, string key)
    {
        var parts = new List<string>(4);
        if (ctrl)
        {
            parts.Add(Copy.Keys.Ctrl);
        }

        if (alt)
        {
            parts.Add(Copy.Keys.Alt);
        }

        if (shift)
        {
            parts.Add(Copy.Keys.Shift);
        }

        parts.Add(key);
        return string.Join('+', parts);
    }

    /// <summary>
    /// Minutes and seconds left, rounded up to the second: <c>9:05</c>.
    /// Minutes are not zero-padded.
    /// </summary>
    public static string Countdown(TimeSpan left)
    {
        // Negative spans clamp to 0:00, and a partial second counts as a whole one: 4.2 seconds
        // shows 0:05.
        var total = (int)Math.Ceiling(Math.Max(0, left.TotalSeconds));
        // Invariant culture keeps the colon and ASCII digits whatever the region; 605 seconds
        // gives 10:05.
        return string.Create(CultureInfo.InvariantCulture, $"{total / 60}:{total % 60:00}");
    }

    /// <summary>
    /// A duration rounded to the nearest minute: minutes alone under an hour,
    /// hours and minutes at or over. Unlike <see cref="Remaining"/>, it does
    /// not round up.
    /// </summary>
    public static string ScreenTime(TimeSpan time)
    {
        // Rounds to nearest, so 29.5 seconds and up becomes a minute; negative spans show as zero
        // minutes.
        var total = (int)Math.Round(Math.Max(0, time.TotalMinutes));
        var hours = total / 60;
        var mins = total % 60;
        return hours > 0 ? Copy.Durations.HoursMinutes(Formats.N(hours), Formats.N(mins)) : Copy.Durations.Minutes(Formats.N(mins));
    }

    /// <summary>
    /// <paramref name="value"/> with the grouping and digits of <see cref="Numbers"/>.
    /// </summary>
    public static string N(int value) => value.ToString("N0", Numbers);


    /// <summary>
    /// The items joined into one list, using the separator and pair framing of
    /// <see cref="Copy.Lists"/>.
    /// </summary>
    public static string List(IReadOnlyList<string> items) => items.Count switch
    {
        0 => "",
        1 => items[0],
        2 => Copy.Lists.Pair(items[0], items[1]),
        _ =>
            // Everything but the last joined by the separator, then paired
            // with the last.
            Copy.Lists.Pair(string.Join(Copy.Lists.Separator, items.Take(items.Count - 1)), items[items.Count - 1]),
    };

    // ------------------------------------------------------------------
    // Days.
    // ------------------------------------------------------------------

    /// <summary>The day's full name in the current language.</summary>
    public static string DayName(DayOfWeek day) => Strings.Culture.DateTimeFormat.GetDayName(day);

    /// <summary>The day's shortest name in the current language.</summary>
    public static string DayInitial(DayOfWeek day) => Strings.Culture.DateTimeFormat.GetShortestDayName(day);

    /// <summary>
    /// The first day of the week in <see cref="Region"/>.
    /// </summary>
    public static DayOfWeek FirstDayOfWeek => Region.DateTimeFormat.FirstDayOfWeek;

    /// <summary>
    /// The seven days beginning with <see cref="FirstDayOfWeek"/>.
    /// </summary>
    public static IEnumerable<DayOfWeek> WeekDays()
    {
        var first = (int)FirstDayOfWeek;
        // Wraps past Saturday back to Sunday; with a Monday start, (1 + 6) % 7 gives Sunday as the
        // seventh day.
        return Enumerable.Range(0, 7).Select(i => (DayOfWeek)((first + i) % 7));
    }

    /// <summary>
    /// The month and day of <paramref name="date"/>, using the current
    /// language's month-day pattern.
    /// </summary>
    public static string DayMonth(DateTimeOffset date) => date.ToString(Strings.Culture.DateTimeFormat.MonthDayPattern, Strings.Culture);

}
