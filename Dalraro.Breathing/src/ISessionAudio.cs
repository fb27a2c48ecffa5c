using Dalraro.Domain;

namespace Dalraro.Breathing;

/// <summary>One narrated session, played to its natural end rather than for a duration.</summary>
public interface ISessionAudio : ISessionClock
{
    /// <summary>
    /// Voice and ambience can be changed while the session plays.
    /// </summary>
    bool IsVoiceOn { get; set; }
    Ambience Ambience { get; set; }

    /// <summary>
    /// Playback runs to the end of the audio, so no duration is passed in.
    /// </summary>
    void Prepare(SessionKey session, SessionVariant variant, Voice voice, Ambience ambience);

    event EventHandler<AudioInterruption> Interrupted;
    event EventHandler Finished;
}
