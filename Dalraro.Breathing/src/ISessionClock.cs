namespace Dalraro.Breathing;

/// The clock a breathing session runs on.
///
/// A clock that advances only while running, so time spent in the background
/// while paused is simply not counted.
public interface ISessionClock
{
    /// How much of the session has been run, in seconds.
    double Elapsed { get; }

    /// Begin counting.
    void Start();

    /// <summary>
    /// Pause and Resume hold time still between them, so paused time is not counted.
    /// </summary>
    void Pause();

    void Resume();

    /// Stop for good. Ending a session is final; only pausing can be resumed.
    void Stop();

    /// The audio has played through to its end.
    ///
    /// This is a property of the sound, not of this clock's own progress
    /// counter, so Tick can end the session when the sound ends rather than
    /// inferring an end from the counter alone.
    bool HasEnded => false;
}
