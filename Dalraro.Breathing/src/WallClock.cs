namespace Dalraro.Breathing;

/// Real-time clock for sessions without a concrete or musical timeline. Pause freezes the
/// reading; resume continues it - the session never relies on an inactive timer.
public sealed class WallClock : ISessionClock
{
    private readonly TimeProvider _time;
    /// <summary>
    /// Null while paused or not yet started; Elapsed then returns only the accumulated seconds.
    /// </summary>
    private long? _startedAt;
    private double _accumulated;

    public WallClock(TimeProvider? timeProvider = null) => _time = timeProvider ?? TimeProvider.System;

    public double Elapsed => _accumulated + (_startedAt is { } s ? _time.GetElapsedTime(s).TotalSeconds : 0);

    public void Start() { _accumulated = 0; _startedAt = _time.GetTimestamp(); }

    public void Pause()
    {
        // Pausing twice is a no-op, so no interval is counted twice.
        if (_startedAt is not { } s) return;
        _accumulated += _time.GetElapsedTime(s).TotalSeconds;
        _startedAt = null;
    }

    /// <summary>
    /// Resuming while running keeps the original timestamp instead of restarting the interval.
    /// </summary>
    public void Resume() { if (_startedAt is null) _startedAt = _time.GetTimestamp(); }

    /// <summary>
    /// Stop keeps the reading; only Start resets it to zero.
    /// </summary>
    public void Stop() => Pause();
}
