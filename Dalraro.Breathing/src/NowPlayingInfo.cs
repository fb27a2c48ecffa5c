namespace Dalraro.Breathing;

/// A snapshot of what the lock screen / control center should show. Implementations decide when
/// to send updates; this type does not represent transport.
public sealed record NowPlayingInfo(
    string Title,
    string Artist,
    double Duration,
    double Elapsed,
    bool IsPlaying)
{
    /// <summary>
    /// Clamped at zero, so elapsed past the duration reports 0 rather than a negative value.
    /// </summary>
    public double Remaining => Math.Max(0, Duration - Elapsed);
}
