namespace Dalraro.App.Tray;

/// <summary>
/// One row of the tray's context menu — a command and its label. The
/// right-click menu is rendered from an ordered sequence of these. A separator
/// is an entry with an empty <see cref="Label"/>; <see cref="IsSeparator"/>
/// reads that rather than a parallel flag.
/// <para>
/// <see cref="Key"/> names the entry for callers that look it up,
/// <see cref="IsDefault"/> marks the default entry, and
/// <see cref="UnavailableReason"/> explains why an entry is unavailable.
/// </para>
/// </summary>
internal sealed record MenuEntry(
    string Label,
    TrayCommand Command,
    string? Key = null,
    bool IsDefault = false,
    string? UnavailableReason = null)
{
    /// <summary>A separator line (an entry with no label).</summary>
    public static MenuEntry Separator { get; } = new("", TrayCommand.OpenDalraro);

    /// <summary>Whether this entry is a separator rather than a command — one
    /// recognition point, so no caller restates the empty-label test.</summary>
    public bool IsSeparator => Label.Length == 0;
}
