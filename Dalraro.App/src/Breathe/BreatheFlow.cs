using System;
using Dalraro.App.Breathing;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Breathing;
using Dalraro.Design;
using Dalraro.Domain;
using Microsoft.UI.Dispatching;

namespace Dalraro.App.Breathe;

/// <summary>
/// The steps of one standing: pick, breathe, come back. The floating window
/// reads the same steps.
/// </summary>
internal enum BreatheStep
{
    /// <summary>Choosing how to breathe this time.</summary>
    Picker,

    /// <summary>Breathing—the window holds the player's page.</summary>
    Player,

    /// <summary>Back—the breath has ended and its mood may be kept.</summary>
    After,
}

/// <summary>
/// One standing on the orb: which step it is on, which style and length are
/// picked, and the breath being played. The window only shows the step.
/// </summary>
internal sealed class BreatheFlow : IDisposable
{
    private readonly AppModel _model;
    private readonly DispatcherQueue _ui;
    private DispatcherQueueTimer? _rest;

    /// <summary>A new standing, picking—or straight breathing from <paramref name="start"/>.</summary>
    public BreatheFlow(AppModel model, DispatcherQueue ui, SessionKey? start)
    {
        _model = model;
        _ui = ui;
        // Style and length come from the start key when one is given, else from the saved
        // settings, so the picker opens on the last pick.
        Style = start?.Style ?? model.Settings.Style;
        Length = start?.Length ?? model.Settings.Length;
        // A start key skips the picker. Begin runs before any handler can attach to Changed, so
        // the first Changed of this standing is never heard.
        if (start is not null)
            Begin();
    }

    /// <summary>The model this standing works on.</summary>
    public AppModel Model => _model;

    public BreatheStep Step { get; private set; }

    public BreathStyle Style { get; private set; }

    public BreathLength Length { get; private set; }

    /// <summary>The breather now—set once breathing has begun.</summary>
    public BreathPlayer? Player { get; private set; }

    /// <summary>The breath it made, once it has ended.</summary>
    public BreathRecord? Record { get; private set; }

    /// <summary>The mood the breather has for this one.</summary>
    public Mood? Mood { get; private set; }

    /// <summary>What the surface should show again, outside a breath.</summary>
    public event EventHandler? Changed;

    /// <summary>What the breather changed—state or caption.</summary>
    public event EventHandler? Ticked;

    /// <summary>The breath being held.</summary>
    public SessionKey Key => Player?.Key ?? new SessionKey(Style, Length);

    /// <summary>Whether there is a breath to be responsible for.</summary>
    public bool IsBreathing =>
        Step == BreatheStep.Player && Player?.Session is { IsFinished: false };

    /// <summary>Whether the breath is paused.</summary>
    public bool IsPaused => Player?.Session.State is BreathSessionState.Paused;

    /// <summary>Whether captions are on for this breath.</summary>
    public bool CaptionsOn => Player?.Session.CaptionsOn ?? _model.CaptionsOn;

    /// <summary>Whether sound is on.</summary>
    public bool SoundOn => _model.Settings.SoundOn;

    /// <summary>Picks a style—already picking.</summary>
    public void Select(BreathStyle style)
    {
        if (Step != BreatheStep.Picker || style == Style)
            return;
        Style = style;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Picks a length—already picking.</summary>
    public void Select(BreathLength length)
    {
        if (Step != BreatheStep.Picker || length == Length)
            return;
        Length = length;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Moves the picked length along by <paramref name="offset"/>.</summary>
    public void MoveLength(int offset)
    {
        // IndexOf gives -1 when Length is not in Lengths. The clamp then keeps the result in
        // range, so an offset of +1 picks the first length.
        var current = Array.IndexOf(BreatheState.Lengths, Length);
        // Select ignores this outside the picker and when the clamped index lands on the same
        // length, so moving past either end does nothing.
        Select(BreatheState.Lengths[Math.Clamp(current + offset, 0, BreatheState.Lengths.Length - 1)]);
    }

    /// <summary>Breathes with the picked style and length—picking, or after.</summary>
    public void Begin()
    {
        // Begin never replaces a running or paused breath. It runs only from the picker, or once
        // the breath has finished.
        if (IsBreathing)
            return;
        // Stops a pending rest, so the old breath's timer cannot move the new breath to After.
        _rest?.Stop();
        // The old player is disposed before a new one is made. Its late Ended calls are also
        // dropped by the identity check in BreathEnded.
        Player?.Dispose();
        var style = Style;
        var length = Length;
        // The pick is saved to settings first, so the next standing opens on it.
        _model.Update(settings => settings with { Style = style, Length = length });
        var player = new BreathPlayer(new SessionKey(style, length), BreathEntry.Breathe, _model, _ui);
        player.Ticked += (_, _) => Ticked?.Invoke(this, EventArgs.Empty);
        // The player is captured so BreathEnded can tell this breath's ending from a stale one.
        player.Ended += (_, record) => BreathEnded(player, record);
        Player = player;
        Record = null;
        Mood = null;
        Step = BreatheStep.Player;
        // Changed is raised before Start, so the surface switches to the player's page before the
        // first tick arrives.
        Changed?.Invoke(this, EventArgs.Empty);
        player.Start();
    }

    /// <summary>Breathes with <paramref name="key"/> picked—an orb habit pick.</summary>
    public void Start(SessionKey key)
    {
        if (IsBreathing)
            return;
        // Step is set to Picker because Begin reads Style and Length. Picker lets a habit pick
        // start from After as well as from picking.
        Step = BreatheStep.Picker;
        Style = key.Style;
        Length = key.Length;
        Begin();
    }

    /// <summary>Pauses the breath, or carries it on.</summary>
    public void TogglePause()
    {
        if (!IsBreathing || Player is not { } player)
            return;
        // Only Paused, Running and CountingIn can toggle. Any other state returns before Changed,
        // so the surface does not redraw for nothing.
        if (player.Session.State is BreathSessionState.Paused)
            player.Resume();
        else if (player.Session.State is BreathSessionState.Running or BreathSessionState.CountingIn)
            player.Pause();
        else
            return;
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Turns the captions on or off, for the rest of the breath.</summary>
    public void ToggleCaptions()
    {
        // Captions can change whenever a player exists, even after the breath has finished. The
        // change raises Ticked, not Changed.
        if (Player is not { } player)
            return;
        player.Session.CaptionsOn = !player.Session.CaptionsOn;
        Ticked?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Ends the breath now, and lets it be kept.</summary>
    public void EndBreath()
    {
        // Ends the breath through the player, whose Ended event leads to BreathEnded. The step is
        // not changed here.
        if (IsBreathing)
            Player?.End();
    }

    private void BreathEnded(BreathPlayer player, BreathRecord record)
    {
        // Endings from a replaced player are ignored, so an old breath cannot overwrite the
        // current record.
        if (player != Player)
            return;
        Record = record;
        // A breath ended early goes straight to After with no rest.
        if (!record.Completed)
        {
            Step = BreatheStep.After;
            Changed?.Invoke(this, EventArgs.Empty);
            return;
        }

        // The thank-you comes only after a short rest.
        _rest = _ui.CreateTimer();
        _rest.Interval = DalraroTokens.Durations.WinBreatheRestBeforeAfter;
        _rest.IsRepeating = false;
        _rest.Tick += (_, _) =>
        {
            // The tick does nothing if a new breath has begun or the flow has moved on in the
            // meantime.
            if (Step != BreatheStep.Player || player != Player)
                return;
            Step = BreatheStep.After;
            Changed?.Invoke(this, EventArgs.Empty);
        };
        _rest.Start();
    }

    /// <summary>Keeps this breath's mood, or none.</summary>
    public void ChooseMood(int? index)
    {
        // Indices outside Moods are ignored. A null index clears the mood.
        if (Step != BreatheStep.After || index is { } at && (at < 0 || at >= BreatheState.Moods.Length))
            return;
        var mood = index is { } i ? (Mood?)BreatheState.Moods[i] : null;
        // Choosing the same mood again does not store it again or raise Changed.
        if (mood == Mood)
            return;
        Mood = mood;
        // The mood is stored only when there is a record. Otherwise it stays local to this
        // standing.
        if (Record is { } record)
            _model.SetMood(Mood, record);
        Changed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Breathes another minute.</summary>
    public void AnotherMinute()
    {
        if (Step != BreatheStep.After)
            return;
        // Another minute is always the one-minute length, whatever was picked before.
        Length = BreathLength.One;
        Begin();
    }

    /// <summary>What the window shows now, laid out as <paramref name="layout"/> lays things out.</summary>
    public BreatheState State(BreatheLayout layout) =>
        Step switch
        {
            BreatheStep.Player when Player is { } player => BreatheState.Playing(
                player.Key,
                BreathMoment.Of(player.Session),
                IsPaused,
                CaptionsOn,
                SoundOn,
                layout),
            BreatheStep.After => BreatheState.After(
                Record?.Completed ?? true,
                _model.Today.Breaths,
                Mood,
                layout),
            _ => BreatheState.Picker(Style, Length, CaptionsOn, SoundOn, layout),
        };

    /// <summary>What the floating window shows now.</summary>
    public FloatingState Floating() =>
        Step switch
        {
            BreatheStep.Player when Player is { } player => FloatingState.Of(
                BreathMoment.Of(player.Session),
                player.Key.Style),
            BreatheStep.After => FloatingState.Done,
            _ => FloatingState.Ready(Style, Length),
        };

    /// <summary>The surfaces went away; the breath ends with them.</summary>
    public void Closed()
    {
        // Stops a pending rest, so its tick cannot change the step after the surfaces are gone.
        _rest?.Stop();
        if (IsBreathing)
            Player?.End();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // Closed runs first so the breath is ended before its player is disposed.
        Closed();
        Player?.Dispose();
    }
}
