using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Dalraro.Domain;

namespace Dalraro.Breathing;

/// The whole state machine for leading a practice: when to start, how long left,
/// where in the shape, when to say "In" and "Out".
///
/// It runs on whatever thread it is called from and raises
/// PropertyChanged on that same thread. The app is platform work and wraps its
/// own marshalling around it; keeping the session itself synchronous means the
/// whole machine can be tested without waiting on real time.
///
/// The session does not own the session clock. It is told the time through
/// Tick, and the caller decides how often that is. That is what lets the same
/// class drive a thirty-second session and an hour-long one.
public sealed class BreathSession : INotifyPropertyChanged
{
    private readonly ISessionAudio? _audio;
    private readonly INowPlayingCenter _nowPlaying;
    private readonly string _nowPlayingTitle;
    private readonly ISessionClock _clock;
    private readonly ISessionClock _countInClock;
    private readonly IPhaseAnnouncer _announcer;
    private readonly BreathEntry _entry;
    private readonly DateTimeOffset _startedAt;

    private BreathSessionState _state = BreathSessionState.ReadyState;
    private int? _lastIndex;
    private double _elapsed;
    private PhasePosition _position;
    private bool _voiceUnavailable;
    private bool _captionsOn;
    private bool _isForeground = true;

    public BreathSession(
        SessionScript script,
        BreathEntry entry,
        Voice voice,
        Ambience ambience,
        bool soundOn,
        bool captionsOn,
        ISessionAudio? audio,
        IPhaseAnnouncer announcer,
        INowPlayingCenter? nowPlaying = null,
        string nowPlayingTitle = "",
        Func<ISessionClock>? wallClock = null,
        DateTimeOffset? now = null)
    {
        ArgumentNullException.ThrowIfNull(script);
        ArgumentNullException.ThrowIfNull(announcer);

        // Each call to this factory makes a new clock, so the count-in and a fallback session
        // clock never share progress.
        var factory = wallClock ?? (() => new WallClock());

        Script = script;
        _entry = entry;
        SoundOn = soundOn && audio != null;
        // With sound off, _audio stays null, so no audio events are subscribed and SetVoice and
        // SetAmbience do nothing.
        _audio = soundOn ? audio : null;
        _announcer = announcer;
        _nowPlaying = nowPlaying ?? new SilentNowPlaying();
        _nowPlayingTitle = nowPlayingTitle;
        _startedAt = now ?? DateTimeOffset.UtcNow;
        _position = script.Locate(0);

        // Two clocks, on purpose: one per thing being timed.
        //
        // The count-in needs three real seconds no matter what happens to the
        // audio. The session clock is the single source of truth for the
        // session, and while audio plays it is the player's own clock, so the
        // orb and the sound cannot drift apart.
        _countInClock = factory();

        var voiceUnavailable = false;
        if (soundOn && audio != null)
        {
            try
            {
                // A variant that does not parse falls back to the default value rather than
                // failing the session.
                var variant = SessionVariants.Parse(script.Variant).GetValueOrDefault();
                audio.Prepare(script.Key, variant, voice, ambience);
            }
            catch (Exception)
            {
                // Any failure while preparing audio is handled the same way: the session runs
                // silently on a wall clock with captions forced on.
                voiceUnavailable = true;
            }
        }
        VoiceUnavailable = voiceUnavailable;

        // The player is the session clock only when its audio was prepared. Otherwise a wall clock
        // times the session so it still runs.
        _clock = audio != null && soundOn && !voiceUnavailable ? audio : factory();

        // Without a voice the caption is the only cue, so captions are on whatever was asked for.
        _captionsOn = captionsOn || !soundOn || voiceUnavailable;

        if (_audio != null)
        {
            _audio.Interrupted += (_, interruption) => Handle(interruption);
            _audio.Finished += (_, _) => AudioFinished();
        }
        _nowPlaying.Command += (_, command) => Handle(command);
    }

    public SessionScript Script { get; }

    public BreathSessionState State
    {
        get => _state;
        private set => Set(ref _state, value);
    }

    /// Seconds into the session.
    public double Elapsed
    {
        get => _elapsed;
        private set => Set(ref _elapsed, value);
    }

    public PhasePosition Position
    {
        get => _position;
        private set => Set(ref _position, value);
    }

    /// Whether the voice audio could not be prepared for this session.
    public bool VoiceUnavailable
    {
        get => _voiceUnavailable;
        private set => Set(ref _voiceUnavailable, value);
    }

    public bool SoundOn { get; }

    /// Whether the caption line is shown. On if sound is off.
    public bool CaptionsOn
    {
        get => _captionsOn;
        set => Set(ref _captionsOn, value);
    }

    /// Whether the app is open and unobstructed. When it is not, the session
    /// keeps running and the callout for a moment that came and went is dropped.
    public bool IsForeground
    {
        get => _isForeground;
        private set => Set(ref _isForeground, value);
    }

    /// <summary>
    /// A zero-length script counts as fully done rather than dividing by zero.
    /// </summary>
    public double Progress => Script.Duration > 0 ? Math.Min(1, Elapsed / Script.Duration) : 1;

    /// What time is left on the clock, never below zero.
    public double Remaining => Math.Max(0, Script.Duration - Elapsed);

    public BreathPhase Phase => Position.Phase;

    /// The callout for the moment just reached. None while not running (a
    /// callout is something to act on now) and on a natural moment.
    public BreathCue Cue => State is BreathSessionState.Running && !Marker.IsNatural ? Position.Phase.Cue : BreathCue.None;

    /// What sound is to play while you are here, worked out from the current
    /// marker.
    public CueLevel CueLevel => LevelFor(Marker);

    /// The line the label shows at this moment, or null when nothing is for now.
    public string? Caption => CaptionsOn && State is BreathSessionState.Running ? Script.Caption(Elapsed)?.Text : null;

    /// Where the orb is right now. A fact about the clock, not a design: the
    /// script already works out the pose from the script that produced the
    /// audio, so the orb and the music cannot drift apart.
    public OrbPose Pose =>
        State switch
        {
            BreathSessionState.Running => Script.Pose(Elapsed),
            BreathSessionState.Paused => OrbPose.Paused,
            BreathSessionState.CountingIn(var count) => new OrbPose(0.94, count >= 3 ? 0.6 : count == 2 ? 0.7 : 0.82, 0.8, 0.55),
            _ => OrbPose.Low,
        };

    /// Read from the live clock rather than the last Tick, so the orb is at the
    /// right height between redraws instead of stepping.
    public double LiveElapsed =>
        State is not BreathSessionState.Running ? Elapsed : Math.Min(_clock.Elapsed, Script.Duration);

    public OrbPose LivePose => State is not BreathSessionState.Running ? Pose : Script.Pose(LiveElapsed);

    public double LiveProgress =>
        Script.Duration > 0 ? Math.Min(1, LiveElapsed / Script.Duration) : 1;

    /// How present the moment's mark should be, 0 to 1.
    ///
    /// Fully present while not running. While running, the mark fades in over
    /// the first half second of each moment and back out over its last 0.4
    /// seconds, read from the live position.
    public double LiveCueOpacity
    {
        get
        {
            if (State is not BreathSessionState.Running)
            {
                return 1;
            }

            var elapsed = LiveElapsed;
            var pos = Script.Locate(elapsed);
            var intoIt = elapsed - pos.Start;
            var remaining = pos.Duration - intoIt;
            // For a 4-second moment, 0.25 seconds in gives 0.25 / 0.5 = 0.5, and 3.8 seconds in
            // gives 0.2 / 0.4 = 0.5. The result is clamped to 0..1.
            return Math.Max(0, Math.Min(1, Math.Min(intoIt / 0.5, remaining / 0.4)));
        }
    }

    public bool IsFinished => State is BreathSessionState.Finished;

    bool IsCountingIn => State is BreathSessionState.CountingIn;

    /// <summary>
    /// An index outside the markers is treated as a Settle marker at 0, so Cue and CueLevel never
    /// index out of range.
    /// </summary>
    PhaseMarker Marker =>
        Position.Index >= 0 && Position.Index < Script.Markers.Length
            ? Script.Markers[Position.Index]
            : new PhaseMarker(0, BreathPhase.Settle);

    /// The sound level that belongs to a marker.
    public static CueLevel LevelFor(PhaseMarker marker)
    {
        ArgumentNullException.ThrowIfNull(marker);
        if (marker.IsNatural)
        {
            return CueLevel.None;
        }
        if (marker.IsSpoken)
        {
            return CueLevel.Full;
        }
        return marker.IsMeditation ? CueLevel.Meditation : CueLevel.Quieter;
    }

    public void Start()
    {
        if (State is not BreathSessionState.Ready)
        {
            return;
        }
        _clock.Start();
        State = BreathSessionState.RunningState;
        UpdateNowPlaying();
        // The first Tick reports position 0 and announces the opening moment right away.
        Tick();
    }

    public void Pause()
    {
        if (State is not BreathSessionState.Running && !IsCountingIn)
        {
            return;
        }
        if (State is BreathSessionState.Running)
        {
            _clock.Pause();
        }
        else
        {
            _countInClock.Stop();
        }
        State = new BreathSessionState.Paused(PauseCause.Person);
        UpdateNowPlaying();
    }

    /// The app left the screen while this is running. The session itself
    /// carries on; callouts are held back until it is back on screen.
    public void MovedToBackground() => IsForeground = false;

    /// Back to the screen. Shows the value this timed toward rather than
    /// whatever had been drawn before.
    public void MovedToForeground()
    {
        IsForeground = true;
        // Clearing the last index makes the next Tick treat the current moment as new. freshMoment
        // then keeps it silent unless that moment has only just begun.
        _lastIndex = null;
        Tick();
    }

    public void Resume()
    {
        if (State is not BreathSessionState.Paused)
        {
            return;
        }
        _countInClock.Start();
        // Every resume goes through a three-second count-in before the session clock moves again.
        State = new BreathSessionState.CountingIn(3);
        UpdateNowPlaying();
    }

    public void End()
    {
        if (State is BreathSessionState.Running or BreathSessionState.Paused or BreathSessionState.CountingIn)
        {
            Finish(completed: false);
        }
    }

    public void SetVoice(bool on)
    {
        if (_audio != null)
        {
            _audio.IsVoiceOn = on;
        }
    }

    public void SetAmbience(Ambience ambience)
    {
        if (_audio != null)
        {
            _audio.Ambience = ambience;
        }
    }

    /// Call on a steady beat while the session is running: ten or twenty times a
    /// second in the app, as fast as you like in a test.
    public void Tick()
    {
        switch (State)
        {
            case BreathSessionState.CountingIn:
                {
                    // 0.4 seconds in shows 3, 1.2 shows 2 and 2.9 shows 1. At 3 seconds the
                    // session runs again.
                    var t = _countInClock.Elapsed;
                    if (t >= 3)
                    {
                        _countInClock.Stop();
                        State = BreathSessionState.RunningState;
                        // After a pause the moment in progress is treated as new, so it is
                        // announced only if it began within the last quarter second.
                        _lastIndex = null;
                        _clock.Resume();
                        UpdateNowPlaying();
                    }
                    else
                    {
                        State = new BreathSessionState.CountingIn(3 - (int)t);
                        return;
                    }
                    // This falls through to the running update, so position and cue catch up on
                    // the same Tick that ends the count-in.
                    break;
                }

            case BreathSessionState.Running:
                break;

            default:
                return;
        }

        // The clock can run past the script's end, so elapsed is capped at the duration.
        Elapsed = Math.Min(_clock.Elapsed, Script.Duration);
        var pos = Script.Locate(Elapsed);
        Position = pos;

        if (pos.Index != _lastIndex)
        {
            // This is true on any change seen between two Ticks. After a reset it is true only if
            // the moment began at most 0.25 seconds ago. For example, a moment starting at 8 s
            // seen at 10 s is not announced.
            var freshMoment = _lastIndex != null || pos.Start >= Elapsed - 0.25;
            _lastIndex = pos.Index;

            if (IsForeground && !Marker.IsNatural && freshMoment && pos.Phase.Cue != BreathCue.None)
            {
                _announcer.Announce(pos.Phase.Cue);
            }
        }

        // The session ends on either the script's length or the sound's end, whichever is reached
        // first.
        if (Elapsed >= Script.Duration || _clock.HasEnded)
        {
            Finish(completed: true);
        }
    }

    /// What belongs beside this attempt. The caller decides whether to keep it.
    public BreathRecord Record(bool completed, Mood? mood = null) =>
        new(
            Script.Key,
            _entry,
            _startedAt,
            completed ? Script.Duration : Elapsed,
            completed,
            mood
        );

    void Handle(AudioInterruption interruption)
    {
        switch (interruption)
        {
            case AudioInterruption.Began:
                PauseFor(PauseCause.Interruption);
                break;
            // Paused compares by value, so only a pause caused by an interruption resumes here. A
            // pause the person chose stays paused.
            case AudioInterruption.Ended { ShouldResume: true }
                when State == new BreathSessionState.Paused(PauseCause.Interruption):
                Resume();
                break;
            // An ended interruption that asks not to resume leaves the session paused.
            case AudioInterruption.Ended:
                break;
            case AudioInterruption.RouteLost:
                PauseFor(PauseCause.RouteLost);
                break;
        }
    }

    void PauseFor(PauseCause cause)
    {
        if (State is not BreathSessionState.Running && !IsCountingIn)
        {
            return;
        }
        if (State is BreathSessionState.Running)
        {
            _clock.Pause();
        }
        State = new BreathSessionState.Paused(cause);
        UpdateNowPlaying();
    }

    void Handle(RemoteCommand command)
    {
        var current = State;
        switch (command)
        {
            case RemoteCommand.Pause:
                if (current is BreathSessionState.Running or BreathSessionState.CountingIn)
                {
                    Pause();
                }
                break;
            case RemoteCommand.Play or RemoteCommand.Toggle
                when current is BreathSessionState.Paused:
                Resume();
                break;
            case RemoteCommand.Toggle
                when current is BreathSessionState.Running or BreathSessionState.CountingIn:
                Pause();
                break;
        }
    }

    void AudioFinished()
    {
        if (State is BreathSessionState.Running)
        {
            Finish(completed: true);
        }
    }

    void UpdateNowPlaying()
    {
        if (!SoundOn || VoiceUnavailable)
        {
            return;
        }

        var isRunning = State is BreathSessionState.Running;
        // While running this reads the live clock, so the lock screen shows the true position
        // rather than the one from the last Tick.
        var elapsed = isRunning ? Math.Min(_clock.Elapsed, Script.Duration) : Elapsed;
        _nowPlaying.Update(new NowPlayingInfo(_nowPlayingTitle, "Dalraro", Script.Duration, elapsed, isRunning));
    }

    void Finish(bool completed)
    {
        // A completed session reports exactly the full duration. An ended one reports where the
        // clock had reached.
        Elapsed = completed ? Script.Duration : Math.Min(_clock.Elapsed, Script.Duration);
        Position = Script.Locate(Elapsed);
        _clock.Stop();
        _nowPlaying.Clear();
        // State is set before Finished is raised, so handlers already see IsFinished.
        State = new BreathSessionState.Finished(completed);
        Finished?.Invoke(this, Record(completed));
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    public event EventHandler<BreathRecord>? Finished;

    void Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
    {
        // Setting an equal value raises no PropertyChanged, so calling Tick repeatedly only
        // notifies on real changes.
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return;
        }
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
