/*
 * Holds an in-memory list of installed apps for tests and answers catalog queries from it: lookup
 * by id or by path, every app sorted by name, and the Games category. When no apps are given, the
 * list starts as a copy of Standard. Tests can add to or remove from Apps after construction, and
 * each lookup reads the list at the moment it is called. Icons are never supplied.
 */
using System.Collections.Immutable;
using Dalraro.Domain;

namespace Dalraro.AppCore;

/// <summary>A catalog the test constructs and reads back.</summary>
public sealed class FakeAppCatalog(IEnumerable<InstalledApp>? apps = null) : IAppCatalog
{
    /// <summary>Everything on the machine, in no particular order.</summary>
    public List<InstalledApp> Apps { get; } = [.. apps ?? Standard];

    /// <summary>
    /// When two entries share an id, the first one in Apps wins. When none matches, the result is
    /// null, which is exactly what IsInstalled tests for.
    /// </summary>
    public InstalledApp? App(AppId id) =>
        Apps.FirstOrDefault(app => app.Id == id);

    public IReadOnlyList<InstalledApp> InstalledApps()
    {
        var sorted = new List<InstalledApp>();
        // The sort is culture-aware and ignores case, so "brave" and "Brave" tie. OrderBy is
        // stable, so tied apps keep their order in Apps.
        sorted.AddRange(Apps.OrderBy(app => app.Name, StringComparer.CurrentCultureIgnoreCase));
        // A fresh list is returned each time, so later edits to Apps do not change a list a caller
        // already holds.
        return sorted;
    }

    /// <summary>
    /// Paths are compared ordinally and ignoring case, so "C:\Games\Skyward\SKYWARD.EXE" still
    /// finds Skyward.
    /// </summary>
    public InstalledApp? AppAt(string path) =>
        Apps.FirstOrDefault(app =>
            string.Equals(app.Path, path, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The installed apps in the <i>Games</i> category.
    /// </summary>
    public IReadOnlyList<InstalledApp> Games()
    {
        var games = new List<InstalledApp>();
        // Apps whose category is null are left out, because null never equals Games.
        games.AddRange(Apps.Where(app => app.Category == AppCategory.Games));
        return games;
    }

    /// <summary>
    /// Always completes at once with no bytes, whatever size is asked for.
    /// </summary>
    public Task<byte[]?> IconAsync(AppId id, int pixels) =>
        Task.FromResult<byte[]?>(null);

    // MARK: - What the machine holds

    private static InstalledApp Classic(string id, string name, string path, AppCategory? category = null) =>
        new(new AppId(id), name, path, category);

    /// <summary>
    /// Packaged apps carry no path and no category. They therefore never appear in Games and are
    /// never found by AppAt for a real path.
    /// </summary>
    private static InstalledApp Packaged(string id, string name, string family) =>
        new(new AppId(id), name, null, null, family);

    /// <summary>
    /// The baseline machine: classic programs by their executable, Store apps
    /// by their package family.
    /// </summary>
    public static ImmutableArray<InstalledApp> Standard { get; } =
    [
        // Communication.
        Classic("slack.exe", "Slack", @"C:\Users\Someone\AppData\Local\slack\slack.exe"),
        Classic("discord.exe", "Discord", @"C:\Users\Someone\AppData\Local\Discord\Discord.exe"),
        Packaged("5319275A.WhatsAppDesktop", "WhatsApp",
                 "5319275A.WhatsAppDesktop_cv1g1gvanyjgm"),

        Packaged("Microsoft.WindowsNotepad", "Notepad",
                 "Microsoft.WindowsNotepad_8wekyb3d8bbwe"),

        // Microsoft's own.
        Packaged("Microsoft.OutlookForWindows", "Outlook",
                 "Microsoft.OutlookForWindows_8wekyb3d8bbwe"),
        Packaged("Microsoft.BingNews", "Microsoft Start",
                 "Microsoft.BingNews_8wekyb3d8bbwe"),

        // Games.
        Classic("steam.exe", "Steam",
                @"C:\Program Files (x86)\Steam\steam.exe", AppCategory.Games),
        Classic("skyward.exe", "Skyward",
                @"C:\Games\Skyward\skyward.exe", AppCategory.Games),

        // Browsers.
        Classic("msedge.exe", "Microsoft Edge",
                @"C:\Program Files (x86)\Microsoft\Edge\Application\msedge.exe"),
        Classic("chrome.exe", "Google Chrome",
                @"C:\Program Files\Google\Chrome\Application\chrome.exe"),
        Classic("brave.exe", "Brave",
                @"C:\Program Files\BraveSoftware\Brave-Browser\Application\brave.exe"),
        Classic("opera.exe", "Opera",
                @"C:\Users\Someone\AppData\Local\Programs\Opera\opera.exe"),
        Classic("vivaldi.exe", "Vivaldi",
                @"C:\Users\Someone\AppData\Local\Vivaldi\Application\vivaldi.exe"),
        Classic("firefox.exe", "Firefox",
                @"C:\Program Files\Mozilla Firefox\firefox.exe"),
    ];
}
