namespace Dalraro.Design;

/// <summary>One type role — sizes in px, tracking in em. Tracking is a latin value only;
/// Japanese text is set without tracking.</summary>
public sealed record TypeRole(
    string Name,
    FontRole Family,
    double Size,       // px
    double LineHeight, // px
    int Weight,
    bool Italic,
    double TrackingEm); // applied to latin glyphs
