using System;
using System.Collections.Immutable;
using System.Linq;
using System.Text.Json.Serialization;

namespace Dalraro.Domain;

/// <summary>
/// Only Ultra Hard offers an emergency exit: a limited number of uses per month, each taken
/// after one round of calm breathing.
/// </summary>
public static class EmergencyExit
{
    /// <summary>Whether this level offers an emergency exit at all.</summary>
    public static bool IsOffered(Strictness strictness)
    {
        // Every strictness other than UltraHard gets no emergency exit.
        return strictness == Strictness.UltraHard;
    }

    /// <summary>What follows the breathing round, depending on whether it was completed.</summary>
    public static AfterBreath AfterBreath(bool completed)
    {
        return EndEarly.AfterBreath(completed);
    }

    /// <summary>
    /// Which breathing exercise the emergency exit means: the calm one with a single round.
    /// </summary>
    public static SessionKey Breath { get; } = new(BreathStyle.Calm, BreathLength.One);
}

/// <summary>
/// A record of when the emergency exit was used, allowing a fixed number of uses per calendar
/// month, and of when a fresh allowance becomes available again.
/// </summary>
/// <remarks>
/// The month is the one <see cref="DalraroCalendar" /> gives for the ledger clock. Setting the
/// clock back does not move the ledger backwards, so it cannot reopen uses already spent.
/// </remarks>
public sealed record EmergencyExitLedger
{
    /// <summary>Uses per period.</summary>
    public const int PerMonth = 2;

    private readonly ImmutableArray<DateTimeOffset> usedAt;

    [JsonConstructor]
    public EmergencyExitLedger(
        ImmutableArray<DateTimeOffset> used = default,
        DateTimeOffset? latestSeen = null)
    {
        Used = used;
        LatestSeen = latestSeen;
    }

    /// <summary>The instants at which the exit was used.</summary>
    public ImmutableArray<DateTimeOffset> Used
    {
        get => usedAt;
        // A default (uninitialized) array is normalized to empty, so the LINQ calls and Add below
        // never see a default ImmutableArray.
        init => usedAt = value.OrEmpty();
    }

    /// <summary>The newest instant ever stored for this ledger.</summary>
    public DateTimeOffset? LatestSeen { get; init; }

    /// <summary>
    /// The instant used for ledger math. A clock set later produces a later instant. A clock set
    /// earlier cannot move the ledger backwards; the newest instant seen is used instead.
    /// </summary>
    public DateTimeOffset Clock(DateTimeOffset now)
    {
        // Setting the clock back returns the newest instant seen, so the current month can never
        // step back to one whose uses were already dropped.
        if (LatestSeen is { } latest && latest > now)
        {
            return latest;
        }

        return now;
    }

    /// <summary>
    /// Records the ledger clock and drops uses from earlier periods, without spending an
    /// emergency exit.
    /// </summary>
    public EmergencyExitLedger Notice(DateTimeOffset now, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        DateTimeOffset clock = Clock(now);
        // Uses from before the start of the current month are dropped. Later ones are kept even
        // when they fall past the month's end.
        DateTimeOffset cycleStart = calendar.Month(clock).Start;
        return this with
        {
            Used = Used.Where(used => used >= cycleStart).ToArray().ToImmutableArray(),
            LatestSeen = clock
        };
    }

    /// <summary>How many uses fall within the period containing <paramref name="now" />.</summary>
    public int UsedThisMonth(DateTimeOffset now, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        TimeRange month = calendar.Month(Clock(now));
        // Only uses inside the month are counted, so stored uses from later months do not reduce
        // this month's allowance.
        return Used.Count(month.Contains);
    }

    /// <summary>How many uses remain this period.</summary>
    /// <remarks>
    /// Clamped at zero - it can't actually go below that, but this way it cannot be mistaken if
    /// it ever does.
    /// </remarks>
    public int Remaining(DateTimeOffset now, DalraroCalendar calendar)
    {
        return Math.Max(0, PerMonth - UsedThisMonth(now, calendar));
    }

    /// <summary>The start of the next period - when the allowance becomes available again.</summary>
    public DateTimeOffset NextReset(DateTimeOffset now, DalraroCalendar calendar)
    {
        ArgumentNullException.ThrowIfNull(calendar);
        // The end of the current month is treated as the moment the next allowance starts.
        return calendar.Month(Clock(now)).End;
    }

    /// <summary>Records one use if there's still an allowance left in this period.</summary>
    /// <returns>Whether it was used.</returns>
    public bool TryUse(DateTimeOffset now, DalraroCalendar calendar, out EmergencyExitLedger updated)
    {
        // The allowance is checked before Notice runs, so a refused use leaves the ledger exactly
        // as it was, LatestSeen included.
        if (Remaining(now, calendar) <= 0)
        {
            updated = this;
            return false;
        }

        EmergencyExitLedger noticed = Notice(now, calendar);
        // The use is stamped with the ledger clock rather than the raw now, so a backdated clock
        // cannot record a use in an earlier month.
        updated = noticed with { Used = noticed.Used.Add(noticed.Clock(now)) };
        return true;
    }

    /// <summary>Content-based equality over the stored uses and the newest instant seen.</summary>
    public bool Equals(EmergencyExitLedger? other)
    {
        // Equality is by content, because ImmutableArray compares by reference. This lets two
        // ledgers with the same uses compare equal after a round trip through JSON.
        return other is not null
            && Equality.Same(Used, other.Used)
            && LatestSeen == other.LatestSeen;
    }

    /// <summary>
    /// The hash is built over the same content that Equals compares, which keeps the two
    /// consistent.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Equality.Hash(Used), LatestSeen);
}
