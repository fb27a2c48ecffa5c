using Dalraro.Domain;

namespace Dalraro.Breathing;

/// Creates the platform services for a player session.
public interface IBreathingFactory
{
    ISessionAudio MakeAudio();
    IPhaseAnnouncer MakeAnnouncer();
    SessionScript Script(SessionKey key, SessionVariant variant = SessionVariant.Standard);

    /// <summary>
    /// Default interface members, so a factory only overrides these when its platform has something
    /// better.
    /// </summary>
    ISessionClock MakeClock() => new WallClock();
    INowPlayingCenter MakeNowPlaying() => new SilentNowPlaying();
}
