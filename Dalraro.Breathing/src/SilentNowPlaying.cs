namespace Dalraro.Breathing;

/// No-op center for hosts with no lock screen, and for tests.
public sealed class SilentNowPlaying : INowPlayingCenter
{
    /// <summary>
    /// Subscriptions are dropped, so remote commands never reach a handler here.
    /// </summary>
    public event EventHandler<RemoteCommand>? Command { add { } remove { } }
    public void Update(NowPlayingInfo info) { }
    public void Clear() { }
}
