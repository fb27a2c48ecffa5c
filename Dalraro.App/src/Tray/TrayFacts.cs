using Dalraro.App.Breathe;
using Dalraro.Localization;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.AppCore;
using Dalraro.Shared;

namespace Dalraro.App.Tray;

// What the tray is about to show, decided and nothing yet rendered. Pulled out the same way StartupFacts and
// SettingsFacts were: the decision of what a problem is, whether the daily rite still has to be done, whether
// the focus that is on should keep it running, all live in Domain and are tested there, and the window adds
// nothing but the presentation. The clock the session is read against is a parameter; the zone is the user's.
internal sealed record TrayRunning(
    string Name,
    TrayMode Mode,
    DateTimeOffset Started,
    DateTimeOffset? Until,
    string Symbol,
    ThemeColor Colour,
    bool IsFocus = false)
{
    // What the running block keeps out, read off the configuration rather than off the domain: a Focus session
    // carries only the name, and the plan resolved the names it contains when the list was built, so this is
    // free of I/O. Empty for everything that is not a Focus.
    public IReadOnlyList<string> Lists { get; init; } = [];
    /// <summary>
    /// Only meaningful alongside a non-empty Lists; with no lists there is nothing to allow or keep
    /// out.
    /// </summary>
    public bool AllowOnly { get; init; }
}

/// <summary>
/// Until marks the end of the temporary unlock.
/// </summary>
internal sealed record TrayUnlock(string App, DateTimeOffset Started, DateTimeOffset Until);

// `BreatheKey` is the Breathe shortcut's text; it is null when no Breathe shortcut is set, and the
// Breathe now item then shows no key.
//
// `FocusKey` is the Focus shortcut's text; it is always present because the feature is always offered,
// with a default configuration. Shipped off, the item reads as available and Start turns the switch
// on itself the same way an app block turns a list on itself. A button that refuses and names the
// setting is an honest "not ready", and a shipped-off feature is not that.
internal sealed record TrayFacts
{
    public TrayRunning? Running { get; init; }
    public TrayUnlock? Unlock { get; init; }
    public (string Name, DateTimeOffset At)? Next { get; init; }
    /// <summary>
    /// The day's breaths, minutes breathed and times stayed off; null on a first day with nothing
    /// counted yet, so no count is shown.
    /// </summary>
    public (int Breaths, int Minutes, int Distractions)? Today { get; set; }
    /// <summary>
    /// Defaults to one minute so a fact built without breathing settings still shows a usable
    /// length.
    /// </summary>
    public int BreatheMinutes { get; set; } = 1;
    public string? BreatheKey { get; set; }
    public string FocusKey { get; set; } = TrayController.ShortcutText(Hotkey.FocusNow)!;
    public TrayProblem? Problem { get; set; }
    /// <summary>
    /// Null when nothing is keeping the blocker running.
    /// </summary>
    public (string Name, DateTimeOffset Until, bool UltraHard)? KeepsRunning { get; init; }
    /// <summary>
    /// Times are held as offsets; this zone turns them into the user's local day and clock for
    /// display.
    /// </summary>
    public TimeZoneInfo Zone { get; init; } = TimeZoneInfo.Local;
}
