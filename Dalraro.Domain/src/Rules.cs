using System.Collections.Immutable;
using System.Text.RegularExpressions;

namespace Dalraro.Domain;

/// <summary>The treatment a mode gives, with or without ultra hard.</summary>
public static class StrictnessFactory
{
    /// <summary>Ultra hard belongs to firm: a gentle mode stays gentle.</summary>
    public static Strictness Of(Mode mode, bool ultraHard) =>
        mode == Mode.Gentle ? Strictness.Gentle : ultraHard ? Strictness.UltraHard : Strictness.Firm;

    /// <summary>The strictness, capped at <paramref name="cap"/>.</summary>
    public static Strictness AtMost(this Strictness strictness, Strictness cap) => strictness > cap ? cap : strictness;
}

/// <summary>The day sets schedules are built from.</summary>
public static class Days
{
    public static ImmutableHashSet<DayOfWeek> Weekdays { get; } =
        [DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday];

    public static ImmutableHashSet<DayOfWeek> Weekend { get; } = [DayOfWeek.Saturday, DayOfWeek.Sunday];

    public static ImmutableHashSet<DayOfWeek> EveryDay { get; } = Weekdays.Union(Weekend);

    /// <summary>The order days are listed in, Monday first.</summary>
    public static ImmutableArray<DayOfWeek> DisplayOrder { get; } =
    [
        DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday,
        DayOfWeek.Saturday, DayOfWeek.Sunday,
    ];
}

public static class ScheduleExtensions
{
    /// <summary>Whether an occurrence of the schedule holds <paramref name="instant"/>.</summary>
    public static bool IsActive(this Schedule schedule, DateTimeOffset instant, DalraroCalendar calendar) =>
        schedule.Occurrence(instant, calendar) is not null;
}

/// <summary>Website entries: typed text cleaned to a domain, and which visits a domain covers.</summary>
public static partial class Websites
{
    [GeneratedRegex(@"^(?=.{1,253}$)([a-z0-9]([a-z0-9-]{0,61}[a-z0-9])?\.)+[a-z][a-z0-9-]{0,62}$")]
    private static partial Regex Domain();

    /// <summary>The domain typed text names, without scheme, "www.", port or path; null when it names none.</summary>
    public static string? Clean(string text)
    {
        ArgumentNullException.ThrowIfNull(text);
        var domain = text.Trim().ToLowerInvariant();
        var scheme = domain.IndexOf("://", StringComparison.Ordinal);
        if (scheme >= 0) domain = domain[(scheme + 3)..];
        var end = domain.IndexOfAny(['/', '?', '#', ':']);
        if (end >= 0) domain = domain[..end];
        domain = domain.TrimEnd('.');
        if (domain.StartsWith("www.", StringComparison.Ordinal)) domain = domain[4..];
        return Domain().IsMatch(domain) ? domain : null;
    }

    /// <summary>The domains in text separated by spaces or commas, and the pieces that are none.</summary>
    public static (ImmutableArray<string> Domains, ImmutableArray<string> Rejected) Parse(string text)
    {
        ArgumentNullException.ThrowIfNull(text);
        var domains = ImmutableArray.CreateBuilder<string>();
        var rejected = ImmutableArray.CreateBuilder<string>();
        foreach (var piece in text.Split([' ', ',', ';', '\t', '\n', '\r'], StringSplitOptions.RemoveEmptyEntries))
        {
            if (Clean(piece) is { } domain)
            {
                if (!domains.Contains(domain)) domains.Add(domain);
            }
            else
            {
                rejected.Add(piece);
            }
        }
        return (domains.ToImmutable(), rejected.ToImmutable());
    }

    /// <summary>The existing entries with the new ones appended, up to <paramref name="limit"/>, and those that did not fit.</summary>
    public static (ImmutableArray<string> Merged, ImmutableArray<string> Overflow) Merge(
        ImmutableArray<string> existing, IEnumerable<string> added, int limit)
    {
        var merged = existing.OrEmpty().ToBuilder();
        var overflow = ImmutableArray.CreateBuilder<string>();
        foreach (var domain in added)
        {
            if (merged.Contains(domain)) continue;
            if (merged.Count < limit) merged.Add(domain);
            else overflow.Add(domain);
        }
        return (merged.ToImmutable(), overflow.ToImmutable());
    }

    /// <summary>Whether a visit to <paramref name="domain"/> falls under <paramref name="site"/>: the site itself or a subdomain.</summary>
    public static bool Covers(string site, string domain) =>
        domain.Equals(site, StringComparison.OrdinalIgnoreCase)
        || domain.EndsWith("." + site, StringComparison.OrdinalIgnoreCase);
}
