/*
 * Immutable record holding the figures behind an insights view, including per-day breath counts,
 * the most reached-for targets and mood values. Its init setters keep collection properties from
 * being stored as null, and each starts out empty. Equality and hashing are written by hand so the
 * three collections are compared through the Equality helpers rather than by the reference
 * comparison that ImmutableArray and ImmutableDictionary use by default.
 */
#nullable enable
using System;
using System.Collections.Immutable;
using System.Linq;

namespace Dalraro.Domain;

/// Everything the Insights screen draws.
public sealed record InsightsSummary
{
    public readonly record struct Day(DateTimeOffset Date, int Breaths, bool IsFuture);
    /// <summary>
    /// Pairs an unlock target with how many times it was reached for.
    /// </summary>
    public readonly record struct TargetCount(UnlockTarget Target, int Count);

    /// <summary>
    /// The assigned value goes through OrEmpty rather than being stored as is.
    /// </summary>
    public ImmutableArray<Day> Days { get; init => field = ImmutableArrayExtensions.OrEmpty(value); } = ImmutableArray<Day>.Empty;
    public int ReachedFor { get; init; }
    public int StayedOff { get; init; }
    public ImmutableArray<TargetCount> MostReachedFor { get; init => field = ImmutableArrayExtensions.OrEmpty(value); } = ImmutableArray<TargetCount>.Empty;
    /// <summary>
    /// A null dictionary is replaced with the empty one, so readers of Moods need no null check.
    /// </summary>
    public ImmutableDictionary<Mood, double> Moods { get; init => field = value ?? ImmutableDictionary<Mood, double>.Empty; } = ImmutableDictionary<Mood, double>.Empty;
    public int MoodCount { get; init; }
    public int BreathingDays { get; init; }
    public int TotalDays { get; init; }
    public int MinutesBreathed { get; init; }
    public int Unlocks { get; init; }
    public int EndedEarly { get; init; }
    public int EmergencyExits { get; init; }
    public int UltraHardBypassed { get; init; }
    public bool HasEnoughData { get; init; }

    /// <summary>
    /// Replaces the record's generated equality; any new property must be added here and in
    /// GetHashCode, or equal-looking summaries will disagree.
    /// </summary>
    public bool Equals(InsightsSummary? other) =>
        other is not null
        && Equality.Same(Days, other.Days)
        && ReachedFor == other.ReachedFor
        && StayedOff == other.StayedOff
        && Equality.Same(MostReachedFor, other.MostReachedFor)
        && Equality.Same(Moods, other.Moods)
        && MoodCount == other.MoodCount
        && BreathingDays == other.BreathingDays
        && TotalDays == other.TotalDays
        && MinutesBreathed == other.MinutesBreathed
        && Unlocks == other.Unlocks
        && EndedEarly == other.EndedEarly
        && EmergencyExits == other.EmergencyExits
        && UltraHardBypassed == other.UltraHardBypassed
        && HasEnoughData == other.HasEnoughData;

    /// <summary>
    /// Mirrors Equals field for field, using Equality.Hash for the same three collections so
    /// objects that compare equal also hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.Add(Equality.Hash(Days));
        hash.Add(ReachedFor);
        hash.Add(StayedOff);
        hash.Add(Equality.Hash(MostReachedFor));
        hash.Add(Equality.Hash(Moods));
        hash.Add(MoodCount);
        hash.Add(BreathingDays);
        hash.Add(TotalDays);
        hash.Add(MinutesBreathed);
        hash.Add(Unlocks);
        hash.Add(EndedEarly);
        hash.Add(EmergencyExits);
        hash.Add(UltraHardBypassed);
        hash.Add(HasEnoughData);
        return hash.ToHashCode();
    }
}
