/*
 * Holds an immutable snapshot of what the first-run screens show: the current step, breathing
 * status, sample texts, ready-made lists and the chosen mode. Its properties can only be set when
 * an instance is built or copied. PhaseName turns a phase into its display text.
 */
namespace Dalraro.App.FirstRun;

using System.Collections.Generic;
using Dalraro.App.Breathing;
using Dalraro.AppCore;
using Dalraro.Domain;
using Dalraro.Localization;

internal sealed record FirstRunState
{
    public FirstRunStep Step { get; init; }
    /// <summary>
    /// Computed from Step on each read, so a copy with a new Step also gets the matching phase.
    /// </summary>
    public FirstRunPhase Phase => Step.Phase;
    public bool Breathing { get; init; }
    public bool CanClose { get; init; }
    public string Meta { get; init; } = "";
    public BreathMoment Moment { get; init; }
    public string PlayerLabel { get; init; } = "";
    public bool BreathFinished { get; init; }
    public IReadOnlyList<FirstRunNeed> Needs { get; init; } = [];
    public string Clock { get; init; } = "";
    public string Date { get; init; } = "";
    public string SampleBody { get; init; } = "";
    public string Name { get; init; } = "";
    public string Schedule { get; init; } = "";
    public IReadOnlyList<(ReadyMadeListId Id, string DisplayName)> Lists { get; init; } = [];
    public IReadOnlyList<(ReadyMadeListId Id, string DisplayName)> Others { get; init; } = [];
    public string Found { get; init; } = "";
    public Mode Mode { get; init; } = Mode.Gentle;
    public IReadOnlyList<string> Keys { get; init; } = [];

    /// <summary>
    /// Breathe, ThisPc and FirstBlock get their own text, and every other value, even one outside
    /// the enum, gets the all-set text.
    /// </summary>
    public static string PhaseName(FirstRunPhase phase) => phase switch
    {
        FirstRunPhase.Breathe => Copy.FirstRun.PhaseBreathe,
        FirstRunPhase.ThisPc => Copy.FirstRun.PhaseThisPc,
        FirstRunPhase.FirstBlock => Copy.FirstRun.PhaseFirstBlock,
        _ => Copy.FirstRun.PhaseAllSet
    };
}
