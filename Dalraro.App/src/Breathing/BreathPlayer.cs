using System;
using System.Runtime.CompilerServices;
using Dalraro.AppCore;
using Dalraro.Breathing;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;

namespace Dalraro.App.Breathing;

/// <summary>
/// A <see cref="BreathSession"/> with the window's beat under it: each tick of
/// the timer ticks the session, and a finished session is recorded.
/// </summary>
internal sealed class BreathPlayer : IDisposable
{
    private readonly AppModel _model;
    private readonly DispatcherQueueTimer _driver;

    /// <summary>
    /// A session of the script the entry plays, with the sound and captions the settings ask for,
    /// beaten sixty times a second on the UI thread.
    /// </summary>
    public BreathPlayer(SessionKey key, BreathEntry entry, AppModel model, DispatcherQueue ui)
    {
        _model = model;
        Key = key;
        Entry = entry;
        var breathing = model.Env.Breathing;
        Session = new BreathSession(
            breathing.Script(key, SessionVariants.For(entry)), entry,
            model.Settings.Voice ?? Voice.Lower, model.Settings.Ambience, model.Settings.SoundOn, model.CaptionsOn,
            breathing.MakeAudio(), breathing.MakeAnnouncer(), breathing.MakeNowPlaying(),
            wallClock: breathing.MakeClock, now: model.Now.Wall);
        Session.Finished += OnSessionFinished;
        _driver = ui.CreateTimer();
        _driver.Interval = TimeSpan.FromSeconds(1.0 / 60);
        _driver.Tick += OnBeat;
    }

    public BreathSession Session { get; }
    public SessionKey Key { get; }
    public BreathEntry Entry { get; }

    public event EventHandler? Ticked;
    public event EventHandler<BreathRecord>? Ended;

    /// <summary>The record the session finished with.</summary>
    public BreathRecord? Record { get; private set; }

    public void Start()
    {
        Session.Start();
        _driver.Start();
    }

    public void Pause() => Session.Pause();
    public void Resume() => Session.Resume();
    public void End() => Session.End();

    /// <summary>
    /// Record may be null here; subscribers to Ended receive it as is.
    /// </summary>
    private void OnFinished(BreathRecord? record)
    {
        // The driver stops first so that no beat ticks a session that has already finished.
        _driver.Stop();
        Record = record;
        _model.RecordBreath(record);
        Ended?.Invoke(this, record!);
    }

    public void Dispose()
    {
        _driver.Stop();
        // A session still running at dispose is ended; one that has already finished is left
        // alone.
        if (!Session.IsFinished) Session.End();
    }

    private void OnSessionFinished(object? sender, BreathRecord record) => OnFinished(record);

    private void OnBeat(DispatcherQueueTimer sender, object args)
    {
        // The session advances before listeners are told, so they read the state after the tick.
        Session.Tick();
        Ticked?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>
/// One beat of a breath, as the orb draws it.
/// </summary>
internal sealed record BreathMoment(
    string Cue, string Caption, double Progress, TimeSpan Left, Dalraro.Design.OrbPose Pose, double CueOpacity = 1)
{
    /// <summary>
    /// One beat of a <b>live</b> session.
    /// </summary>
    public static BreathMoment Of(BreathSession session)
    {
        ArgumentNullException.ThrowIfNull(session);
        return new(
            CueWord(session), session.Caption, session.LiveProgress,
            TimeSpan.FromSeconds(Math.Max(0, session.Script.Duration - session.LiveElapsed)),
            ToDesign(session.LivePose), session.LiveCueOpacity);
    }

    public static BreathMoment At(SessionScript script, double elapsed, bool captions)
    {
        ArgumentNullException.ThrowIfNull(script);
        PhasePosition at = script.Locate(elapsed);
        // A natural marker at this position reads as rest.
        bool natural = at.Index >= 0 && at.Index < script.Markers.Length && script.Markers[at.Index].IsNatural;
        return new BreathMoment(
            Word(natural ? BreathCue.None : at.Phase.Cue),
            captions ? script.Caption(elapsed)?.Text : null,
            script.Duration > 0 ? Math.Min(1, elapsed / script.Duration) : 1,
            TimeSpan.FromSeconds(Math.Max(0, script.Duration - elapsed)),
            ToDesign(script.Pose(elapsed)));
    }

    public static string CueWord(BreathSession session)
    {
        ArgumentNullException.ThrowIfNull(session);
        return session.State switch
        {
            BreathSessionState.Paused => Copy.Pause.CuePaused,
            BreathSessionState.CountingIn c => Formats.N(c.Count),
            BreathSessionState.Running => Word(session.Cue),
            _ => "",
        };
    }

    public static string Word(BreathCue cue) => cue switch
    {
        BreathCue.Inhale => Copy.Pause.CueIn,
        BreathCue.Hold => Copy.Pause.CueHold,
        BreathCue.Exhale => Copy.Pause.CueOut,
        _ => "",
    };

    public static Dalraro.Design.OrbPose ToDesign(Dalraro.Breathing.OrbPose p) =>
        new(p.Scale, p.Brightness, p.PoolScale, p.PoolOpacity);
}

/// <summary>
/// The phase announcer; phase cues are not spoken.
/// </summary>
internal sealed class NarratorAnnouncer : IPhaseAnnouncer
{
    public void Announce(BreathCue cue)
    {
    }
}
