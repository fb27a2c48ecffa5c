using System.Collections.Immutable;
using System.Runtime.InteropServices;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Domain;
using Dalraro.Localization;
using static Dalraro.Localization.Copy;

namespace Dalraro.App.Main;

/// <summary>How the lists read as words: a one-line summary, and the longer reckoning under it.</summary>
internal static class ListsText
{
    /// <summary>The ready-made lists first, in their set order, then yours, oldest first.</summary>
    public static ImmutableArray<AppList> Ordered(IEnumerable<AppList> lists)
    {
        // Materialised once, since every ready-made id scans it again and the lists are walked
        // twice.
        var all = lists.ToList();
        // One slot per enum value, in declaration order; an id with no built list is dropped by
        // OfType, and a duplicate ready-made keeps only its first.
        var ready = Enum.GetValues<ReadyMadeListId>()
            .Select(id => all.FirstOrDefault(list => list.ReadyMade == id)).OfType<AppList>();
        var yours = all.Where(list => !list.IsReadyMade).OrderBy(list => list.CreatedAt);
        var sorted = new List<AppList>();
        sorted.AddRange(ready);
        sorted.AddRange(yours);
        // Wraps the fresh array without copying; nothing else holds it, so the result cannot be
        // changed underneath.
        return ImmutableCollectionsMarshal.AsImmutableArray(sorted.ToArray());
    }

    /// <summary>
    /// One entry per name, ignoring case in the current culture, so two builds of one app count
    /// once.
    /// </summary>
    public static ImmutableArray<InstalledApp> Installed(IAppCatalog catalog, AppList list) =>
        ImmutableCollectionsMarshal.AsImmutableArray(
            catalog.Installed(list).DistinctBy(app => app.Name, StringComparer.CurrentCultureIgnoreCase).ToArray());

    public static string Meta(IAppCatalog catalog, AppList list)
    {
        var installed = Installed(catalog, list);
        // Only your own list names its single app; a ready-made list always gives a count, even of
        // one.
        var apps = installed.Length == 1 && !list.IsReadyMade ? installed[0].Name
            : installed.Length > 0 ? Copy.ListsPage.AppsOnThisPc(installed.Length) : null;
        var webs = list.Websites.IsEmpty ? null : Copy.ListsPage.Websites(list.Websites.Length);
        // Both parts joined, else whichever exists, else the empty wording.
        return apps is not null && webs is not null ? Copy.ListsPage.Joined(apps, webs)
            : apps ?? webs ?? Copy.ListsPage.NothingYet;
    }

    public static string Subtitle(IAppCatalog catalog, AppList list)
    {
        if (list.IsReadyMade)
        {
            var installed = Installed(catalog, list).Length;
            // A ready-made list's subtitle counts installed apps only and never mentions websites.
            return installed is 0 ? Copy.ListsPage.ReadyMadeNoneInstalled : Copy.ListsPage.ReadyMadeIncludes(installed);
        }

        return Copy.ListsPage.YoursSummary(Meta(catalog, list));
    }

    /// <summary>The card's one caveat: who uses it, and what the picked categories do with it.</summary>
    public static string? Footer(AppModel model, AppList list)
    {
        var users = model.BlocksUsing(list.Id).Select(block => block.Name).ToList();
        var used = users.Count is 0 ? Copy.ListsPage.NotUsed : Copy.ListsPage.UsedBy(Formats.List(users));
        if (!list.IsReadyMade)
        {
            return used;
        }
        // Empty categories means the list's apps are blocked as they install; any picked category
        // switches to the games wording.
        var categories = list.Categories.IsEmpty ? Copy.ListsPage.BlockedOnInstall : Copy.ListsPage.PicksUpGames;
        return used + Formats.SentenceGap + categories;
    }

    /// <summary>The reading pane's one longer line while a list is open.</summary>
    public static string EditorNote(IAppCatalog catalog, AppList list)
    {
        if (!list.IsReadyMade)
        {
            return ListEditor.YoursNote;
        }
        var found = catalog.FoundCount(list);
        return found is 0 ? ListEditor.ReadyMadeNoteNone : ListEditor.ReadyMadeNote(found);
    }

    /// <summary>The honesty line under the websites. No covered browser says so; every browser covered
    /// says so plainly; anything left out names which.</summary>
    public static string Coverage(AppModel model)
    {
        var covered = model.CoveredBrowserNames;
        var uncovered = model.UncoveredBrowsers.Select(browser => browser.DisplayName).ToList();
        // Checked before uncovered names are used, so no covered browsers reads as none, whatever
        // is left out.
        if (covered.IsEmpty)
        {
            return ListEditor.CoverageNone;
        }
        return uncovered.Count is 0 ? ListEditor.Coverage(Formats.List(covered))
            : ListEditor.CoverageUncovered(Formats.List(covered), Formats.List(uncovered));
    }

    /// <summary>Why a list can't be edited or removed — the block or focus holding it and when it gives up.
    /// Null when it isn't locked. A running source comes first, then a focus schedule's current occurrence,
    /// then a planned focus.</summary>
    public static (string Owner, string Until)? Guard(AppModel model, AppList list)
    {
        // The policy alone decides whether it is locked; everything below only words the reason,
        // so each branch assumes a lock exists.
        if (!EditPolicy.ListIsGuarded(
                list,
                model.Blocks,
                model.Focus,
                model.Now,
                model.Env.Calendar,
                model.Runs,
                model.FocusFilter))
        {
            return null;
        }
        var zone = model.Env.Calendar.TimeZone;
        // A source counts only when its block or the current focus
        // holds this list.
        var source = model.Plan.Sources.FirstOrDefault(source =>
            (source.BlockId is { } blockId && model.Block(blockId) is { } block && block.ListIds.Contains(list.Id)
                || source.FocusId is { } && model.Focus is { } focus && focus.ListIds.Contains(list.Id)));
        if (source is not null)
        {
            // An ultra-hard end outlasts the interval's end, so it wins when set.
            var until = source.UltraHardUntil ?? source.Interval.End;
            return (source.Name, Formats.Time(until, zone));
        }
        // Nothing running right now — an inactive schedule blocking it, or a focus that hasn't started.
        if (model.BlocksUsing(list.Id).FirstOrDefault(block => block.Mode is Mode.Firm) is { } focusBlock)
        {
            // Null when the schedule has no occurrence at this wall time, which falls through to a
            // planned focus.
            var left = focusBlock.Schedule.Occurrence(model.Now.Wall, model.Env.Calendar);
            if (left is not null)
            {
                return (focusBlock.Name, Formats.Time(left.Value.End, zone));
            }
        }
        if (model.Focus is { } planned)
        {
            return (Core.Focus, Formats.Time(planned.End, zone));
        }
        // Locked with no time found: a focus block's name, else the focus wording, with an empty
        // until.
        return (model.BlocksUsing(list.Id).FirstOrDefault(block => block.Mode is Mode.Firm)
                    ?.Name ?? Core.Focus, "");
    }

    /// <summary>The list's apps for its editor — installed apps first, the rest kept after them, each group in
    /// the list's own order, one row per name.</summary>
    public static ImmutableArray<AppRef> AppRows(IAppCatalog catalog, AppList list)
    {
        // Each id's position in the list, so the sort keeps the list's order within each group; a
        // repeated id throws here.
        var ordered = list.Apps.Select((app, index) => (app, index)).ToDictionary(pair => pair.app.Id, pair => pair.index);
        // OrderBy is stable and distinct keeps the first, so an installed copy of a name wins over
        // a missing one.
        return ImmutableCollectionsMarshal.AsImmutableArray(
            list.Apps.OrderBy(app => catalog.IsInstalled(app.Id) ? 0 : 1)
                .ThenBy(app => ordered[app.Id])
                .DistinctBy(app => app.Name, StringComparer.CurrentCultureIgnoreCase).ToArray());
    }

    /// <summary>The app's name as this catalog knows it — the current build's, else the one on the list.</summary>
    public static string AppName(IAppCatalog catalog, AppRef app) => catalog.App(app.Id)?.Name ?? app.Name;

    /// <summary>
    /// Any colour not named falls to lavender.
    /// </summary>
    public static string ColourName(IdentityColor colour) => colour switch
    {
        IdentityColor.Periwinkle => ListEditor.ColourPeriwinkle,
        IdentityColor.Sky => ListEditor.ColourSky,
        IdentityColor.Teal => ListEditor.ColourTeal,
        IdentityColor.Sage => ListEditor.ColourSage,
        IdentityColor.Sand => ListEditor.ColourSand,
        IdentityColor.Rose => ListEditor.ColourRose,
        IdentityColor.Mauve => ListEditor.ColourMauve,
        _ => ListEditor.ColourLavender,
    };

    /// <summary>
    /// Any symbol not named falls to mail.
    /// </summary>
    public static string SymbolName(IdentitySymbol symbol) => symbol switch
    {
        IdentitySymbol.Sun => ListEditor.SymbolSun,
        IdentitySymbol.Sunrise => ListEditor.SymbolSunrise,
        IdentitySymbol.Moon => ListEditor.SymbolMoon,
        IdentitySymbol.MoonStars => ListEditor.SymbolMoonStars,
        IdentitySymbol.Book => ListEditor.SymbolBook,
        IdentitySymbol.Leaf => ListEditor.SymbolLeaf,
        IdentitySymbol.Cup => ListEditor.SymbolCup,
        IdentitySymbol.Walk => ListEditor.SymbolWalk,
        IdentitySymbol.House => ListEditor.SymbolHouse,
        IdentitySymbol.Briefcase => ListEditor.SymbolBriefcase,
        IdentitySymbol.Bed => ListEditor.SymbolBed,
        IdentitySymbol.Heart => ListEditor.SymbolHeart,
        IdentitySymbol.Social => ListEditor.SymbolSocial,
        IdentitySymbol.Chat => ListEditor.SymbolChat,
        IdentitySymbol.Video => ListEditor.SymbolVideo,
        IdentitySymbol.News => ListEditor.SymbolNews,
        IdentitySymbol.Games => ListEditor.SymbolGames,
        IdentitySymbol.Shopping => ListEditor.SymbolShopping,
        _ => ListEditor.SymbolMail,
    };
}
