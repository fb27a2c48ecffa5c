using Dalraro.AppCore;

namespace Dalraro.Live;

/// <summary>
/// Everything <see cref="AppCatalog.Discover">discovery</see> would otherwise read from the
/// registry and the shell: which roots to enumerate, which store to ask, what our own identities
/// are, and how long a listing stays believed. Supplied rather than assumed, so discovery can be
/// exercised against fixtures.
/// </summary>
public sealed record AppCatalogOptions
{
    /// Per-user then machine-wide, which is the order the shell resolves a shortcut in.
    public IReadOnlyList<string> StartMenuFolders { get; init; } =
    [
        Environment.GetFolderPath(Environment.SpecialFolder.Programs),
        Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms),
    ];

    /// Whether the user's installed packages are listed too.
    public bool IncludePackages { get; init; } = true;

    /// Microsoft's declared titles, per user. Relative to HKCU.
    public string GamesKey { get; init; } = @"System\GameConfigStore\Children";

    /// <summary>
    /// Identities discovery treats as ours; changing executable names requires updating this list.
    /// </summary>
    public IReadOnlyCollection<string> OwnAppIds { get; init; } = ["dalraro.exe", "brilatec.exe", "torviren.exe"];
    public string? OwnPackageName { get; init; }

    /// <summary>
    /// A listing older than this is discovered again rather than reused.
    /// </summary>
    public TimeSpan Freshness { get; init; } = TimeSpan.FromMinutes(2);
}
