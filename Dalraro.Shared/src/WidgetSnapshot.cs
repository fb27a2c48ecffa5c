/*
 * Holds the state shared between host and widget as an immutable record, with value equality that
 * compares its arrays element by element. Each array property turns a default array into an empty
 * one, so Equals and GetHashCode can read these arrays safely.
 */
using System.Collections.Immutable;
using System.Linq;

namespace Dalraro.Shared;
/// <summary>The state the host writes and pushes by pipe and the widget reads.</summary>
public sealed record WidgetSnapshot
{
    public required DateTimeOffset WrittenAt { get; init; }

    public bool IsRunning { get; init; } = true;

    public int BlockCount { get; init; }
    /// <summary>
    /// A default ImmutableArray, such as one assigned as default, is stored as Empty, so Length and
    /// SequenceEqual never hit an uninitialised array.
    /// </summary>
    public ImmutableArray<WidgetPhase> Phases { get; init => field = value.IsDefault ? ImmutableArray<WidgetPhase>.Empty : value; } = ImmutableArray<WidgetPhase>.Empty;
    public DateTimeOffset Horizon { get; init; }

    public ImmutableArray<WidgetDay> Days { get; init => field = value.IsDefault ? ImmutableArray<WidgetDay>.Empty : value; } = ImmutableArray<WidgetDay>.Empty;
    public WidgetBreath Breathe { get; init; } = new("calm", 1);
    public int FocusMinutes { get; init; } = 50;
    public ImmutableArray<WidgetList> Lists { get; init => field = value.IsDefault ? ImmutableArray<WidgetList>.Empty : value; } = ImmutableArray<WidgetList>.Empty;

    public ImmutableArray<WidgetBlock> Blocks { get; init => field = value.IsDefault ? ImmutableArray<WidgetBlock>.Empty : value; } = ImmutableArray<WidgetBlock>.Empty;

    /// <summary>
    /// Two snapshots whose arrays were built separately but hold equal elements compare equal here.
    /// </summary>
    public bool Equals(WidgetSnapshot? other) =>
        other is not null
        && WrittenAt == other.WrittenAt
        && IsRunning == other.IsRunning
        && BlockCount == other.BlockCount
        && Phases.SequenceEqual(other.Phases)
        && Horizon == other.Horizon
        && Days.SequenceEqual(other.Days)
        && Breathe == other.Breathe
        && FocusMinutes == other.FocusMinutes
        && Lists.SequenceEqual(other.Lists)
        && Blocks.SequenceEqual(other.Blocks);

    /// <summary>
    /// Arrays add only their lengths, and Lists and Blocks add nothing, which stays consistent with
    /// Equals because equal sequences have equal lengths.
    /// </summary>
    public override int GetHashCode() =>
        HashCode.Combine(WrittenAt, IsRunning, BlockCount, Phases.Length, Horizon, Days.Length, Breathe, FocusMinutes);
}
