using System.Globalization;
using Dalraro.Domain;
using Dalraro.Localization;

namespace Dalraro.App.Main;

/// <summary>Filtering the lists by what they hold (websites as much as names) and the one match worth
/// saying: a domain you typed that a ready-made list already covers.</summary>
internal static class ListSearch
{
    public static bool Matches(AppList list, string query)
    {
        var needle = query.Trim();
        if (needle.Length is 0)
        {
            return true;
        }
        // Compared in the app's UI culture, ignoring case and accents, so "cafe" finds "Café".
        var compare = Strings.Culture.CompareInfo;
        // Websites are searched as well, so typing a domain finds the list that blocks it.
        return Contains(list.Name) || list.Apps.Any(app => Contains(app.Name)) || list.Websites.Any(Contains);

        bool Contains(string text) => compare.IndexOf(text, needle,
            CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;
    }

    /// <summary>"pinterest.com" → the domain, and the ready-made list on this device that holds it, if any.
    /// Null when nothing typed reads as a domain.</summary>
    public static Suggestion? For(string query, IEnumerable<AppList> lists)
    {
        // Under two characters every site would match a prefix, so nothing is suggested.
        var needle = query.Trim().ToLowerInvariant();
        if (needle.Length < 2)
        {
            return null;
        }
        // A word that could only mean a domain ("pinterest") finds the recognised site that starts with it
        // as readily as the whole name does.
        var domain = (needle.Contains('.', StringComparison.Ordinal) ? Websites.Clean(needle) : null)
            ?? ReadyMadeCatalog.All.SelectMany(list => list.Websites).FirstOrDefault(site => site.StartsWith(needle, StringComparison.Ordinal));
        if (domain is null)
        {
            return null;
        }
        // The first ready-made list holding the domain wins; the suggestion carries a list id only
        // if that list is built here.
        var fit = ReadyMadeCatalog.All.FirstOrDefault(list => list.Websites.Contains(domain));
        var built = fit is null ? null : lists.FirstOrDefault(list => list.ReadyMade == fit.Id);
        return new Suggestion(domain, built?.Id);
    }

    /// <param name="Domain">cleaned, as the website would be stored</param>
    /// <param name="List">the covering ready-made's id only when that list is among the given lists —
    /// otherwise null</param>
    public sealed record Suggestion(string Domain, Guid? List);
}
