using System;
using Dalraro.App.Breathing;
using Dalraro.Design;
using Dalraro.Domain;

namespace Dalraro.App.Breathe;

/// <summary>
/// What the floating window shows, said outright.
/// </summary>
/// <remarks>
/// <para>
/// Inside a breath: the held time, over the caption or the style's name, with
/// End beside the orb. Between standings: the pick toward Breathe, with Close
/// beside the orb. After a breath: thanks, with the orb at rest.
/// </para>
/// </remarks>
internal sealed record FloatingState
{
    /// <summary>The labels when there is no breath to be said for: thanks and close.</summary>
    public static FloatingState Done { get; } = new()
    {
        Line = Dalraro.Localization.Copy.BreatheWindow.FloatingDone,
        Label = Dalraro.Localization.Copy.BreatheWindow.FloatingIdleLabel,
        EndLabel = Dalraro.Localization.Copy.BreatheWindow.Close,
        Moment = new BreathMoment("", null, 1, TimeSpan.Zero, OrbPose.Rest, 1),
    };

    /// <summary>What there is to say: time and caption inside a breath, the pick otherwise.</summary>
    public string Line { get; init; } = "";

    /// <summary>What the orb says: the caption or the style and time, or the idle label.</summary>
    public string Label { get; init; } = "";

    /// <summary>End while breathing, Close otherwise.</summary>
    public string EndLabel { get; init; } = "";

    /// <summary>The orb: the breath's, or the readiest.</summary>
    public BreathMoment Moment { get; init; } = null!;

    /// <summary>Whether there is a breath to be ended.</summary>
    public bool Breathing { get; init; }

    /// <summary>A moment of its breath.</summary>
    public static FloatingState Of(BreathMoment moment, BreathStyle style)
    {
        ArgumentNullException.ThrowIfNull(moment);
        var time = Dalraro.Localization.Formats.Countdown(moment.Left);
        // An empty cue falls back to the style's name, so the orb label always names something.
        var named = moment.Cue.Length > 0 ? moment.Cue : BreatheState.StyleName(style);
        return new FloatingState
        {
            Line = moment.Cue.Length > 0 ? Dalraro.Localization.Copy.BreatheWindow.FloatingLine(moment.Cue, time) : time,
            Label = Dalraro.Localization.Copy.BreatheWindow.FloatingLabel(named, time),
            EndLabel = Dalraro.Localization.Copy.BreatheWindow.End,
            Moment = moment,
            Breathing = true,
        };
    }

    /// <summary>Between breaths—the pick, and Breathe against the orb.</summary>
    public static FloatingState Ready(BreathStyle style, BreathLength length) =>
        new()
        {
            Line = Dalraro.Localization.Copy.BreatheWindow.FloatingReady(
                BreatheState.StyleName(style),
                Dalraro.Localization.Formats.N(length.Minutes)),
            Label = Dalraro.Localization.Copy.BreatheWindow.FloatingIdleLabel,
            EndLabel = Dalraro.Localization.Copy.BreatheWindow.Close,
            Moment = new BreathMoment("", null, 0, TimeSpan.Zero, OrbPose.Low, 1),
        };
}
