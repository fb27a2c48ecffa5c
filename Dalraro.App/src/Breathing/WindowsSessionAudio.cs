namespace Dalraro.App.Breathing;

using Dalraro.Breathing;
using Dalraro.Domain;
using Microsoft.UI.Dispatching;
using Windows.Media.Core;
using Windows.Media.Devices;
using Windows.Media.Playback;

/// <summary>Plays one session through Windows's media engine: the voice, whose position is the session's clock and
/// whose end finishes it, the tones on a second player, and the ambience looping on a third.</summary>
/// <remarks>
/// The ambience fades in and out rather than switching, and turning it off fades it to silence. On resuming, the
/// tones are set to the voice's position so the two stay together.
/// </remarks>
internal sealed class WindowsSessionAudio : ISessionAudio, ISessionClock, IDisposable
{
    private static readonly TimeSpan AmbienceFade = TimeSpan.FromSeconds(3);
    /// <summary>
    /// Target volume for the ambience while playing, on the player's 0 to 1 scale.
    /// </summary>
    private const double AmbienceGain = 0.794;
    private readonly SessionLibrary _library;
    private readonly DispatcherQueue _ui;
    private DispatcherQueueTimer _fade;
    private bool _playing;
    private bool _ended;
    private Ambience _ambience;

    private readonly MediaPlayer _voice = new() { AudioCategory = MediaPlayerAudioCategory.Media };
    private readonly MediaPlayer _tones = new() { AudioCategory = MediaPlayerAudioCategory.Media };
    private readonly MediaPlayer _bed = new()
    {
        AudioCategory = MediaPlayerAudioCategory.Media,
        IsLoopingEnabled = true,
        Volume = 0,
    };

    public WindowsSessionAudio(SessionLibrary library, DispatcherQueue ui)
    {
        _library = library;
        _ui = ui;
        // The media engine raises this off the UI thread, so the end is marked and reported on the
        // dispatcher.
        _voice.MediaEnded += (_, _) => _ui.TryEnqueue(() => { _ended = true; Finished?.Invoke(this, EventArgs.Empty); });
        MediaDevice.DefaultAudioRenderDeviceChanged += OnDeviceChanged;
    }

    public event EventHandler<AudioInterruption> Interrupted;
    public event EventHandler Finished;

    public double Elapsed => _voice.PlaybackSession.Position.TotalSeconds;
    public bool HasEnded => _ended;

    public bool IsVoiceOn { get => !_voice.IsMuted; set => _voice.IsMuted = !value; }

    public Ambience Ambience
    {
        get => _ambience;
        set
        {
            // Setting the same ambience again neither reloads the bed nor restarts its fade.
            if (value == _ambience) return;
            _ambience = value;
            SetBed(value);
            // When not playing, only the source changes; the next Start or Resume plays it and fades it in.
            if (_playing) { if (_bed.Source != null) _bed.Play(); Fade(value == Ambience.None ? 0 : AmbienceGain); }
        }
    }

    public void Prepare(SessionKey session, SessionVariant variant, Voice voice, Ambience ambience)
    {
        // A missing voice rendering is reported to the caller.
        string voicePath = _library.VoicePath(session, voice, variant) ?? throw new FileNotFoundException($"No voice for {session.FileStem}.");
        _voice.Source = MediaSource.CreateFromUri(new Uri(voicePath));
        string tonesPath = _library.TonesPath(session);
        // A session without tones leaves that player with no source, so its Play and Pause do
        // nothing audible.
        _tones.Source = tonesPath == null ? null : MediaSource.CreateFromUri(new Uri(tonesPath));
        _ambience = ambience;
        SetBed(ambience);
        _ended = false;
    }

    private void SetBed(Ambience ambience)
    {
        string bedPath = ambience == Ambience.None ? null : _library.AmbiencePath(ambience);
        _bed.Source = bedPath == null ? null : MediaSource.CreateFromUri(new Uri(bedPath));
    }

    public void Start()
    {
        _playing = true;
        _voice.Play();
        _tones.Play();
        // The bed starts at volume zero and rises over the fade, so it never switches on abruptly.
        if (_bed.Source != null) { _bed.Play(); Fade(AmbienceGain); }
    }

    public void Pause()
    {
        _playing = false;
        _voice.Pause();
        _tones.Pause();
        // The bed is paused only once the fade reaches silence, so it is not cut off mid-sound.
        Fade(0, _bed.Pause);
    }

    public void Resume()
    {
        _playing = true;
        // The tones are moved to the voice's position before either plays, since the voice is the
        // clock.
        _tones.PlaybackSession.Position = _voice.PlaybackSession.Position;
        _voice.Play();
        _tones.Play();
        if (_bed.Source != null) { _bed.Play(); Fade(AmbienceGain); }
    }

    public void Stop()
    {
        _playing = false;
        _voice.Pause();
        _tones.Pause();
        Fade(0, _bed.Pause);
    }

    /// <remarks>
    /// One pending fade at a time, each starting from wherever the bed's own volume has reached: a new fade mid-fade
    /// aims at the new target over a whole fade again. The fade is stepped on the window's own clock.
    /// </remarks>
    private void Fade(double target, Action then = null)
    {
        // Stopping the previous timer keeps its tick and its follow-up action, such as a pending
        // pause, from running.
        _fade?.Stop();
        double start = _bed.Volume;
        int steps = 30;
        int step = 0;
        _fade = _ui.CreateTimer();
        _fade.Interval = AmbienceFade / steps;
        _fade.Tick += (t, _) =>
        {
            // Linear step: from 0.794 down to 0 over 30 ticks of 100 ms, each tick lowers the
            // volume by about 0.026.
            _bed.Volume = start + (target - start) * (++step) / steps;
            if (step >= steps)
            {
                t.Stop();
                then?.Invoke();
            }
        };
        _fade.Start();
    }

    /// <remarks>
    /// A change of Windows's default output device while playing, such as headphones coming off, pauses the session
    /// rather than carrying on through another device, and reports the route as lost.
    /// </remarks>
    private void OnDeviceChanged(object sender, DefaultAudioRenderDeviceChangedEventArgs e)
    {
        // Only the default role's device matters, and a change while paused or stopped is ignored.
        if (e.Role != AudioDeviceRole.Default || !_playing) return;
        // The device event arrives off the UI thread, so the pause and the report run on the
        // dispatcher.
        _ui.TryEnqueue(() => { Pause(); Interrupted?.Invoke(this, new AudioInterruption.RouteLost()); });
    }

    public void Dispose()
    {
        // Unhooked first, since the static event would otherwise keep this instance alive and call
        // it after disposal.
        MediaDevice.DefaultAudioRenderDeviceChanged -= OnDeviceChanged;
        _fade?.Stop();
        _voice.Dispose();
        _tones.Dispose();
        _bed.Dispose();
    }
}
