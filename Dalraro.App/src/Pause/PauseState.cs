using System;
using System.Collections.Generic;
using Dalraro.Design;

namespace Dalraro.App.Pause;

/// <summary>
/// The Pause surface's full description: its step, veil, headline, choices,
/// presence and closing summary, all on one screen.
/// </summary>
public sealed record PauseState
{
    /// <summary>
    /// Step and Variant have no initializer, so a new state starts on each enum's zero value; set
    /// them whenever that is not the intended start.
    /// </summary>
    public PauseStep  Step    { get; init; }
    public VeilVariant Variant { get; init; }
    /// <summary>Which invitation it makes: a numbered pause or an open one.</summary>
    public PauseMode  Mode    { get; init; }

    /// <summary>The heading.</summary>
    public string Title   { get; init; } = "";

    /// <summary>The small line under the heading: where the work stood.</summary>
    public string Context { get; init; } = "";

    /// <summary>The quiet footer line: when it happened and what comes next.</summary>
    public string Arrival { get; init; } = "";

    /// <summary>
    /// The pause's own numbered minutes — each a <c>Value</c>, a <c>Label</c>
    /// and its <c>When</c>.
    /// </summary>
    public IReadOnlyList<(string Value, string Label, string When)> Tiles { get; init; }
        = Array.Empty<(string, string, string)>();

    /// <summary>The minute the presence is sitting on.</summary>
    public int SelectedTile { get; init; }

    /// <summary>The gesture's prompt.</summary>
    public string Cue     { get; init; } = "";
    /// <summary>
    /// Unlike most strings here, Caption has no default, so a state that never sets it carries null
    /// rather than an empty string, and readers must allow for that.
    /// </summary>
    public string Caption { get; init; }
    /// <summary>
    /// Status defaults to empty, so it can be shown without a null check even when nothing has been
    /// reported.
    /// </summary>
    public string Status  { get; init; } = "";

    /// <summary>How much of an open pause has been taken, 0–1.</summary>
    public double Progress { get; init; }

    /// <summary>The in-veil player line.</summary>
    public string PlayerLabel { get; init; } = "";

    /// <summary>The presence's current feeling.</summary>
    public OrbPose Pose { get; init; } = OrbPose.Rest;

    /// <summary>What it just said — the caption <see cref="PauseState.Pose"/>
    /// acts out.</summary>
    public string Mood { get; init; }

    /// <summary>The feelings that are ready to say, each with its pose.</summary>
    public IReadOnlyList<(string Label, string Description)> Moods { get; init; }
        = Array.Empty<(string, string)>();

    /// <summary>The small line over the open-pause rows.</summary>
    public string OpenFor { get; init; }

    /// <summary>The open-pause rows: a length in minutes, a label and how long
    /// that is.</summary>
    public IReadOnlyList<(int Minutes, string Label, string Time)> OpenLengths { get; init; }
        = Array.Empty<(int, string, string)>();

    /// <summary>Which open-pause row is drawn lifted, by its
    /// <see cref="OpenLengths"/> minutes.</summary>
    public int? HighlightedOpen { get; init; }

    /// <summary>An open pause's quiet invitation.</summary>
    public string Footnote { get; init; }

    /// <summary>How the moment ended.</summary>
    public string EndedTitle  { get; init; } = "";
    /// <summary>The work still on the record, as the moment closes.</summary>
    public string RestsAgain { get; init; }
    /// <summary>How much of it stayed off the line.</summary>
    public string StayedOffLine { get; init; } = "";

    /// <summary>The resting line on the row beside the work.</summary>
    public string RestingLine { get; init; } = "";

    /// <summary>That line's detail.</summary>
    public string RestingDetail { get; init; }

    /// <summary>The quiet invitation to say more about how it felt.</summary>
    public string Note { get; init; }

    /// <summary>
    /// The action labels all start empty, so a state built without them shows blank actions rather
    /// than failing.
    /// </summary>
    public string Begin        { get; init; } = "";
    public string StayOff      { get; init; } = "";
    public string BreatheAgain { get; init; } = "";
    /// <summary>The dialog's question over its moods.</summary>
    public string HowDoYouFeel { get; init; } = "";
    /// <summary>
    /// The key hints are the only labels given real text by default, so they read sensibly even
    /// when no wording is supplied.
    /// </summary>
    public string EnterKey     { get; init; } = "Enter";
    public string EscKey       { get; init; } = "Esc";
    /// <summary>
    /// The group names also start empty and stay so until a state sets them.
    /// </summary>
    public string LengthGroup  { get; init; } = "";
    public string MoodGroup    { get; init; } = "";
}
