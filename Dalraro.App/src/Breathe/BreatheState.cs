using System;
using Dalraro.App.Breathing;
using Dalraro.Domain;

namespace Dalraro.App.Breathe;

/// <summary>
/// What the standing window shows, said outright.
/// </summary>
/// <remarks>
/// <para>
/// The step, the picked style and length, and what the breath says—per layout.
/// </para>
/// </remarks>
internal sealed record BreatheState
{
    /// <summary>The styles, in the order the picker offers them.</summary>
    public static readonly BreathStyle[] Styles = [BreathStyle.Calm, BreathStyle.Reset, BreathStyle.Ground];

    /// <summary>The lengths, in the order the picker offers them.</summary>
    public static readonly BreathLength[] Lengths = [BreathLength.One, BreathLength.Three, BreathLength.Five];

    /// <summary>The moods, in the order the buttons offer them.</summary>
    public static readonly Mood[] Moods = [Dalraro.Domain.Mood.Calmer, Dalraro.Domain.Mood.Same, Dalraro.Domain.Mood.Restless];

    /// <summary>
    /// Only the factories set Step. The init default would be Picker.
    /// </summary>
    public BreatheStep Step { get; init; }

    /// <summary>Which layout this is.</summary>
    public BreatheLayout Layout { get; init; }

    /// <summary>The picked style's index in <see cref="Styles"/>.</summary>
    public int Style { get; init; }

    /// <summary>The picked length's index in <see cref="Lengths"/>.</summary>
    public int Length { get; init; }

    /// <summary>The sound and captions setting, said where the picker keeps it.</summary>
    public string SettingsLine { get; init; } = "";

    /// <summary>The moment being breathed—set while breathing.</summary>
    public BreathMoment? Moment { get; init; }

    /// <summary>Whether the breath is paused.</summary>
    public bool Paused { get; init; }

    /// <summary>The status line while breathing, by layout.</summary>
    public string Status { get; init; } = "";

    /// <summary>The player's label: the length, the style, the progress.</summary>
    public string PlayerLabel { get; init; } = "";

    /// <summary>Whether the ended breath completed.</summary>
    public bool Completed { get; init; } = true;

    /// <summary>The day's breaths, set inside the thank-you.</summary>
    public int BreathsToday { get; init; }

    /// <summary>The picked mood's index in <see cref="Moods"/>.</summary>
    public int? Mood { get; init; }

    /// <summary>What a breath is called.</summary>
    public static string StyleName(BreathStyle style) =>
        style switch
        {
            BreathStyle.Reset => Dalraro.Localization.Copy.BreatheWindow.Reset,
            BreathStyle.Ground => Dalraro.Localization.Copy.BreatheWindow.Ground,
            _ => Dalraro.Localization.Copy.BreatheWindow.Calm,
        };

    /// <summary>What a breath is like, said beside its name.</summary>
    public static string StyleDetail(BreathStyle style) =>
        style switch
        {
            BreathStyle.Reset => Dalraro.Localization.Copy.BreatheWindow.ResetDetail,
            BreathStyle.Ground => Dalraro.Localization.Copy.BreatheWindow.GroundDetail,
            _ => Dalraro.Localization.Copy.BreatheWindow.CalmDetail,
        };

    /// <summary>The word for captions being on.</summary>
    public static string CaptionsWord(bool on) =>
        on ? Dalraro.Localization.Copy.Pause.CaptionsOn : Dalraro.Localization.Copy.Pause.CaptionsOff;

    /// <summary>The word for sound being on.</summary>
    public static string SoundWord(bool on) =>
        on ? Dalraro.Localization.Copy.Pause.SoundOn : Dalraro.Localization.Copy.Pause.SoundOff;

    /// <summary>The picking step.</summary>
    public static BreatheState Picker(BreathStyle style, BreathLength length, bool captions, bool sound, BreatheLayout layout) =>
        new()
        {
            Step = BreatheStep.Picker,
            Layout = layout,
            Style = Math.Max(0, Array.IndexOf(Styles, style)),
            Length = Math.Max(0, Array.IndexOf(Lengths, length)),
            SettingsLine = Dalraro.Localization.Copy.BreatheWindow.SettingsLine(CaptionsWord(captions), SoundWord(sound)),
        };

    /// <summary>The breathing step, at a moment of its breath.</summary>
    public static BreatheState Playing(SessionKey key, BreathMoment moment, bool paused, bool captions, bool sound, BreatheLayout layout)
    {
        ArgumentNullException.ThrowIfNull(moment);
        // The remaining-time text is built once and shared by every status variant.
        var timeLeft = Dalraro.Localization.Copy.BreatheWindow.TimeLeft(Dalraro.Localization.Formats.Countdown(moment.Left));
        return new BreatheState
        {
            Step = BreatheStep.Player,
            Layout = layout,
            Moment = moment,
            Paused = paused,
            Status = paused
                ? Dalraro.Localization.Copy.BreatheWindow.PausedStatus(timeLeft)
                : layout switch
                {
                    BreatheLayout.Large => Dalraro.Localization.Copy.BreatheWindow.LargeStatus(timeLeft),
                    BreatheLayout.FullScreen => Dalraro.Localization.Copy.BreatheWindow.FullScreenStatus(timeLeft),
                    _ => Dalraro.Localization.Copy.BreatheWindow.PlayerStatus(timeLeft, CaptionsWord(captions), SoundWord(sound)),
                },
            PlayerLabel = Dalraro.Localization.Copy.BreatheWindow.PlayerLabel(
                key.Length.Minutes,
                StyleName(key.Style),
                Dalraro.Localization.Formats.N((int)Math.Round(moment.Progress * 100))),
        };
    }

    /// <summary>The thank-you, with the mood picked so far.</summary>
    public static BreatheState After(bool completed, int breathsToday, Mood? mood, BreatheLayout layout) =>
        new()
        {
            Step = BreatheStep.After,
            Layout = layout,
            Completed = completed,
            BreathsToday = Math.Max(1, breathsToday),
            Mood = mood is { } value ? Array.IndexOf(Moods, value) : null,
        };
}
