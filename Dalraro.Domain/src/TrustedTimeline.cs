using System;

namespace Dalraro.Domain;

/// <summary>
/// A duration measured against a monotonic clock, which never runs backwards across the course of
/// the process.
///
/// The timeline is anchored at a boot identity rather than leaving the comparison to the platform
/// clock type. The process backend carries <see cref="TimeSpan" /> reading, but the domain can
/// now state the contract directly: a checkpoint from a different boot cannot be compared with the
/// current one.
/// </summary>
public readonly record struct TrustedInstant(TimeSpan Elapsed) : IComparable<TrustedInstant>
{
    /// <summary>The start of the trusted timeline.</summary>
    public static readonly TrustedInstant Zero;

    /// <summary>Orders two trusted instants on the same monotonic timeline.</summary>
    public int CompareTo(TrustedInstant other)
    {
        return Elapsed.CompareTo(other.Elapsed);
    }

    /// <summary>Moves time forward by a duration.</summary>
    public TrustedInstant Add(TimeSpan duration)
    {
        return new TrustedInstant(Elapsed + duration);
    }

    /// <summary>Moves time back by a duration.</summary>
    public TrustedInstant Subtract(TimeSpan duration)
    {
        // No clamp is applied, so the result may fall before Zero.
        return new TrustedInstant(Elapsed - duration);
    }

    /// <summary>The duration between two trusted instants.</summary>
    public TimeSpan Subtract(TrustedInstant other)
    {
        return Elapsed - other.Elapsed;
    }

    /// <summary>Moves time forward by a duration.</summary>
    public static TrustedInstant operator +(TrustedInstant left, TimeSpan right) => left.Add(right);

    /// <summary>Moves time back by a duration.</summary>
    public static TrustedInstant operator -(TrustedInstant left, TimeSpan right) => left.Subtract(right);

    /// <summary>The duration between two trusted instants.</summary>
    public static TimeSpan operator -(TrustedInstant left, TrustedInstant right) => left.Subtract(right);

    /// <summary>Whether the left instant is earlier than the right.</summary>
    public static bool operator <(TrustedInstant left, TrustedInstant right) => left.CompareTo(right) < 0;

    /// <summary>Whether the left instant is later than the right.</summary>
    public static bool operator >(TrustedInstant left, TrustedInstant right) => left.CompareTo(right) > 0;

    /// <summary>Whether the left instant is earlier than or equal to the right.</summary>
    public static bool operator <=(TrustedInstant left, TrustedInstant right) => left.CompareTo(right) <= 0;

    /// <summary>Whether the left instant is later than or equal to the right.</summary>
    public static bool operator >=(TrustedInstant left, TrustedInstant right) => left.CompareTo(right) >= 0;

    /// <summary>The earlier of two trusted instants.</summary>
    public static TrustedInstant Min(TrustedInstant left, TrustedInstant right) => left <= right ? left : right;
}

/// <summary>
/// A wall-clock time paired with its position on the trusted timeline.
/// The wall time is for display; the trusted time decides everything.
/// </summary>
public readonly record struct Moment(DateTimeOffset Wall, TrustedInstant Trusted)
{
    /// <summary>This moment advanced by <paramref name="interval" />, on both clocks.</summary>
    public Moment Adding(TimeSpan interval)
    {
        // Both clocks advance by the same interval, so the gap between Wall and Trusted is
        // preserved.
        return new Moment(Wall + interval, Trusted + interval);
    }
}

/// <summary>A monotonic clock reading: the boot it belongs to and the time elapsed since that boot.</summary>
public readonly record struct MonotonicReading(string BootId, TimeSpan SinceBoot);

/// <summary>
/// The latest safe step from one boot-bound monotonic position to the next. Within a boot the
/// monotonic clock advances the trusted timeline; across a reboot the gap is estimated from wall
/// clock and then kept monotonic so self-service endings can never run backwards.
/// </summary>
public sealed record TrustedCheckpoint(
    string BootId,
    TimeSpan SinceBoot,
    TrustedInstant Trusted,
    DateTimeOffset Wall);

/// <summary>
/// A step from a previous checkpoint to a new monotonic reading, plus whether the step looked
/// steady. The wall clock is never trusted as a monotonic source; it's just sampled here so a
/// backend can spot a jump between its own observations.
/// </summary>
public sealed record TrustedStep(
    TrustedCheckpoint Checkpoint,
    Moment Now,
    TrustedInstant? LastLook,
    bool Steady);

/// <summary>
/// Rebuilds a monotonic timeline from clock readings.
///
/// The painful part: on restart, a backend has a shorter <c>SinceBoot</c> than before, so the
/// monotonic clock would run backwards if the timeline were reconstructed naively. The anchor
/// fixes that without crossing the boot-id line: same-boot deltas advance normally; cross-boot
/// gaps move forward by the longer of the wall-clock gap and the time since the new boot, and
/// never backwards.
/// </summary>
public static class TrustedTimeline
{
    /// <summary>How much the monotonic clock may diverge from wall clock, per-step, before we treat the step as unsteady.</summary>
    public static readonly TimeSpan SteadyTolerance = TimeSpan.FromSeconds(60);

    /// <summary>
    /// Advances a trusted timeline by one monotonic reading.
    ///
    /// <para>
    /// On the first reading, there's nothing to compare against, so the timeline starts at zero.
    /// After that, the monotonic clock decides unless it's carrying from a reboot: cross-boot
    /// gaps take the larger span between the wall and monotonic advances, and within the same
    /// boot, a disagreement over ~<see cref="SteadyTolerance" /> marks the step as unsteady.
    /// </para>
    /// </summary>
    public static TrustedStep Advance(TrustedCheckpoint? previous, MonotonicReading reading, DateTimeOffset wall)
    {
        // With no previous checkpoint the timeline starts at zero, and the step is reported as
        // unsteady.
        TrustedInstant trusted = TrustedInstant.Zero;
        var steady = false;

        if (previous is not null)
        {
            // Steps within one boot only count when the monotonic reading has not gone backwards.
            // A shorter SinceBoot under the same boot id falls through to the cross-boot branch,
            // just as a changed boot id does.
            if (previous.BootId == reading.BootId && reading.SinceBoot >= previous.SinceBoot)
            {
                var delta = reading.SinceBoot - previous.SinceBoot;
                trusted = previous.Trusted + delta;
                // Steady means the wall clock moved by about as much as the monotonic clock did.
                // For example, a delta of 10 minutes against a wall gap of 12 minutes differs by 2
                // minutes, which exceeds SteadyTolerance and so is unsteady.
                steady = (wall - previous.Wall - delta).Duration() <= SteadyTolerance;
            }
            else
            {
                var wallDelta = wall - previous.Wall;
                // Across a reboot the advance is at least the time since the new boot. If the wall
                // clock was set back (wall gap -1h, SinceBoot 5 min), the timeline still moves 5
                // minutes.
                var advance = reading.SinceBoot > wallDelta ? reading.SinceBoot : wallDelta;
                // The advance is clamped at zero so the trusted time never decreases, even when
                // both the wall gap and SinceBoot are zero or negative.
                trusted = previous.Trusted + (advance > TimeSpan.Zero ? advance : TimeSpan.Zero);
                // A cross-boot step is always unsteady, because its size is an estimate rather
                // than a measurement.
                steady = false;
            }
        }

        var checkpoint = new TrustedCheckpoint(reading.BootId, reading.SinceBoot, trusted, wall);
        // LastLook carries the previous trusted time, or null on the very first reading.
        return new TrustedStep(checkpoint, new Moment(wall, trusted), previous?.Trusted, steady);
    }
}

/// <summary>
/// An acknowledged turn-off waiting out its cooling window. The effective time is fixed at the
/// moment of acknowledgement, expressed two ways: a wall-clock time for logs and backups, and a
/// trusted time that's the only thing that can actually move.
/// </summary>
public sealed record PendingTurnOff(DateTimeOffset EffectiveAt, TrustedInstant TrustedEffectiveAt)
{
    /// <summary>
    /// Whether the cooling window has closed as of <paramref name="now" />. This uses the trusted
    /// timeline, so shifting the wall clock forward can't end the wait early.
    /// </summary>
    public bool IsEffective(Moment now)
    {
        // Only the trusted time decides here. Moving the wall clock forward has no effect on this
        // result.
        return now.Trusted >= TrustedEffectiveAt;
    }

    /// <summary>
    /// This check uses the wall clock alone, so it can be moved by changing the system time.
    /// </summary>
    internal bool IsEffectiveOnWallClock(DateTimeOffset instant)
    {
        return instant >= EffectiveAt;
    }
}
