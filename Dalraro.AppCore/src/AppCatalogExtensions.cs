using System.Collections.Immutable;
using Dalraro.Domain;

namespace Dalraro.AppCore;

/// <summary>
/// Extensions that answer a blocking rule's questions against whatever catalog is passed in, real
/// or fake.
/// </summary>
public static class AppCatalogExtensions
{
    public static bool IsInstalled(this IAppCatalog catalog, AppId id) =>
        catalog.App(id) is not null;

    public static ImmutableArray<InstalledApp> Installed(this IAppCatalog catalog, AppList list)
    {
        ArgumentNullException.ThrowIfNull(list);

        // Names that are not installed drop out here, since the catalog returns null for them and
        // OfType skips nulls; the list's own order is kept.
        var named = list.Apps
            .Select(app => catalog.App(app.Id))
            .OfType<InstalledApp>()
            .ToList();

        if (list.Categories.IsEmpty)
        {
            return [.. named];
        }

        // Category matches skip any app already found by name, so an app both named and covered by
        // a category appears once.
        var inCategory = catalog.InstalledApps()
            .Where(app => app.Category is { } category
                       && list.Categories.Any(listed => listed.Covers(category))
                       && !named.Any(found => found.Id == app.Id));

        // Your named apps first, in the order you named them, then the rest.
        var combined = new List<InstalledApp>();
        // Named apps go in before category matches, so the result leads with the list's order and
        // then follows the catalog's order.
        combined.AddRange(named);
        combined.AddRange(inCategory);
        return [.. combined];
    }

    /// <summary>
    /// The "found 2/4" count the rule banner shows.
    ///
    /// Counts each <b>named</b> app that is actually installed, once per name;
    /// this counts the list, not the catalog.
    /// </summary>
    public static int FoundCount(this IAppCatalog catalog, AppList list)
    {
        ArgumentNullException.ThrowIfNull(list);

        // Two entries with the same name in any case, such as "Slack" and "slack", count once.
        return list.Apps
            .Where(app => catalog.IsInstalled(app.Id))
            .Select(app => app.Name)
            .Distinct(StringComparer.CurrentCultureIgnoreCase)
            .Count();
    }

    /// <summary>
    /// The named apps that are not installed.
    ///
    /// Named in the rule, absent from the system: kept rather than dropped,
    /// because blocking an app that is not there does nothing and saying so is
    /// better than saying nothing.
    /// </summary>
    public static ImmutableArray<AppRef> NotInstalled(this IAppCatalog catalog, AppList list)
    {
        ArgumentNullException.ThrowIfNull(list);

        // Found names are matched ignoring case, the same way FoundCount counts them.
        var found = list.Apps
            .Where(app => catalog.IsInstalled(app.Id))
            .Select(app => app.Name)
            .ToHashSet(StringComparer.CurrentCultureIgnoreCase);

        // An entry is reported missing only when no installed entry shares its name, and each
        // missing name appears once.
        return [.. list.Apps.Where(app => !found.Contains(app.Name))
                            .DistinctBy(app => app.Name, StringComparer.CurrentCultureIgnoreCase)];
    }
}
