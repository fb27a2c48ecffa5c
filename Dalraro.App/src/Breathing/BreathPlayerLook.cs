namespace Dalraro.App.Breathing;

using Dalraro.Design;

/// <summary>Everything that sets how the session looks apart from how it runs, in one place so the surfaces cannot
/// drift apart. The floating timer shows no words, so it is a different layout rather than a small copy of the
/// others: <see cref="FullScreen"/> fills the screen and leads with its cue, <see cref="Floating"/> shows only its orb
/// and ring.</summary>
internal sealed record BreathPlayerLook(
    double Orb,
    double Ring,
    double TrackThickness,
    double ArcThickness,
    string CueRole,
    string CaptionRole,
    double CaptionWidth,
    double Gap,
    double CueGap,
    bool Words = true)
{
    /// <summary>
    /// The ring is the orb's size plus room for the arc around it: 200 inside 236 leaves 18 each
    /// side.
    /// </summary>
    public static BreathPlayerLook Window { get; } = new(200, 236, 1, 2, "BreatheCue", "BreatheCaption", 400, 14, 14);

    public static BreathPlayerLook FullScreen { get; } = new(280, 330, 1, 2, "BreatheFullCue", "RoomCaption", 560, 20, 20);

    /// <summary>
    /// No words are shown, so the caption width and both gaps are zero; the word roles are set only
    /// so restyling can still resolve them.
    /// </summary>
    public static BreathPlayerLook Floating { get; } = new(92, 112, 2, 2, "WinCaption", "WinCaption", 0, 0, 0, false);

    /// <remarks>The veil's surface: a thinner arc, the cue a little further from the circle than the window's, and a
    /// wider caption than the window's.</remarks>
    public static BreathPlayerLook Veil { get; } = new(196, 232, 1, 1, "VeilCue", "VeilCaption", 440, 14, 18);
}
