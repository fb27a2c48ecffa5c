/*
 * Totals for a period; minutes round half away from zero, and IsEmpty means every field is zero.
 */
#nullable enable
using System;

namespace Dalraro.Domain;

public readonly record struct DayCounts(int ReachedFor, int Breaths, double SecondsBreathed, int StayedOff, int Unlocks)
{
    public int MinutesBreathed => (int)Math.Round(SecondsBreathed / 60.0, MidpointRounding.AwayFromZero);
    public bool IsEmpty => this == default;
}
