using System.Diagnostics;
using Dalraro.Domain;
using Dalraro.Shared;

namespace Dalraro.AppCore;

/// <summary>
/// The real clocks. Wall time for what is shown; the boot-keyed reading for
/// what is decided, so changing the clock moves nothing in a session.
/// </summary>
public sealed class SystemClocks : IClocks
{
    /// <summary>
    /// Local wall time; it is for display and can jump when the system clock changes.
    /// </summary>
    public DateTimeOffset Now() => DateTimeOffset.Now;

    /// <summary>
    /// Decisions use this reading, which is keyed to the boot, so changing the wall clock has no
    /// effect on it.
    /// </summary>
    public MonotonicReading Monotonic()
    {
        var reading = BootClock.Read();
        return new MonotonicReading(reading.BootId, reading.SinceBoot);
    }
}

/// <summary>
/// A clock a test holds in its hand. Starts at a fixed time and runs at the
/// given speed, or not at all; <see cref="Advance"/> moves it on, so "ten
/// minutes pass with no input" is an instant.
/// </summary>
public sealed class PinnedClocks : IClocks
{
    private DateTimeOffset _origin;
    private TimeSpan _shift;
    /// <summary>
    /// Started once at construction; with runs set to false its reading is ignored and time moves
    /// only through Advance.
    /// </summary>
    private readonly Stopwatch? _running;
    private readonly double _speed;
    private readonly bool _runs;
    private readonly Lock _gate = new();

    public PinnedClocks(DateTimeOffset origin, double speed = 1, bool runs = true)
    {
        _origin = origin;
        _running = Stopwatch.StartNew();
        _speed = speed;
        _runs = runs;
    }

    private TimeSpan Elapsed
    {
        get
        {
            if (!_runs)
            {
                return TimeSpan.Zero;
            }

            // Speed scales ticks; at speed 60, one real second reads as one minute.
            return TimeSpan.FromTicks((long)(_running!.Elapsed.Ticks * _speed));
        }
    }

    public DateTimeOffset Now()
    {
        using var scope = _gate.EnterScope();
        // The wall time is origin plus elapsed time plus advances; MoveWallClock changes only the
        // origin.
        return _origin + Elapsed + _shift;
    }

    public MonotonicReading Monotonic()
    {
        using var scope = _gate.EnterScope();
        // A fixed boot id means readings from one instance always compare as the same boot.
        return new MonotonicReading("pinned", Elapsed + _shift);
    }

    /// <summary>Jump the calendar without moving the monotonic time.</summary>
    public void MoveWallClock(TimeSpan by)
    {
        using var scope = _gate.EnterScope();
        // Only the origin moves, so Monotonic ignores this change.
        _origin += by;
    }

    /// <summary>Move both readings forward — "this much passes".</summary>
    public void Advance(TimeSpan by)
    {
        using var scope = _gate.EnterScope();
        _shift += by;
    }
}
