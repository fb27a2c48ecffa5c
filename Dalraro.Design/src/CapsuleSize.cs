namespace Dalraro.Design;

/// <summary>
/// The width bounds of a capsule button, keyed to where it sits on screen.
/// Window is the wide Esc-back capsule, Veil is the narrowest (Veil Continue),
/// Dialog is the full dialog width, Room is the ordinary room capsule.
/// </summary>
public enum CapsuleSize
{
    Window,
    Veil,
    Dialog,
    /// <summary>
    /// Room is the default of CapsuleButton.Size, so reorder with that in mind.
    /// </summary>
    Room,
}
