/*
 * Runs one pause screen through its steps: picking a length, breathing, checking in, and the ended
 * and stayed-off screens. Each public command first checks the current step and ignores calls that
 * do not fit it, then changes the fields and calls Render. Render rebuilds a whole PauseState from
 * the model and those fields on every call and hands it to the view. The breath player's Ticked
 * and Ended events drive OnTick and BreathEnded. The _finished flag lets only one of Open or
 * StayOff go to the model, and one-shot dispatcher timers delay the check-in and stay-off
 * handoffs.
 */
using Dalraro.App.Breathing;
using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Breathing;
using Dalraro.Design;
using Dalraro.Domain;
using Microsoft.UI.Dispatching;
using Copy = Dalraro.Localization.Copy;
using Formats = Dalraro.Localization.Formats;
using OrbPose = Dalraro.Design.OrbPose;

namespace Dalraro.App.Pause;

/// <summary>
/// The pause walk-through, and every decision it puts to the person.
///
/// The host puts up one pause view per surface and routes its commands here.
/// </summary>
internal sealed class PauseFlow : IPauseActions, IDisposable
{
    /// <summary>
    /// How long the stayed-off screen shows before the model is told; StayOff uses 400 ms instead
    /// when reduce-motion is on.
    /// </summary>
    private static readonly TimeSpan StayOffHold = TimeSpan.FromMilliseconds(1600);
    /// <summary>
    /// Delay between a completed breath and the check-in step, while the orb settles back to rest.
    /// </summary>
    private static readonly TimeSpan RestBeforeCheckIn = TimeSpan.FromMilliseconds(600);
    /// <summary>
    /// The tile order: SelectLength's index, SelectedTile and the names array in Picker all rely on
    /// this order.
    /// </summary>
    private static readonly BreathLength[] Lengths = [BreathLength.One, BreathLength.Three, BreathLength.Five];
    /// <summary>
    /// Matches the order of the mood strings in CheckIn and the index ChooseMood receives.
    /// </summary>
    private static readonly Mood[] Moods = [Mood.Calmer, Mood.Same, Mood.Restless];

    private readonly AppModel _model;
    private readonly DispatcherQueue _ui;
    private PauseStep _step;
    /// <summary>
    /// Set only when the flow opens on the Ended step; otherwise the ended title falls back to
    /// UnlockWindow.Ten.
    /// </summary>
    private readonly UnlockWindow? _endedWindow;
    private BreathLength _length;
    /// <summary>
    /// Replaced in BreathEnded by the model's options for whether the breath completed; until then
    /// only staying off is offered.
    /// </summary>
    private CheckInOptions _options = CheckInOptions.StayOffOnly;
    private BreathPlayer? _player;
    /// <summary>
    /// -1 means no orb transition is armed, so the next running tick starts one for the current
    /// phase.
    /// </summary>
    private int _phaseIndex = -1;
    private BreathRecord? _record;
    private Mood? _mood;
    /// <summary>
    /// Set by Open or StayOff so a second outcome is never sent to the model.
    /// </summary>
    private bool _finished;
    private int _stayedOffCount;

    public PauseFlow(Reach reach, AppModel model, DispatcherQueue ui)
    {
        Reach = reach;
        _model = model;
        _ui = ui;
        // If the last length is not in Lengths, SelectedTile becomes -1 and no tile shows as
        // selected.
        _length = model.LastPauseLength;

        // A reach that arrives just as an unlock ended opens on the ended step.
        if (model.UnlockJustEnded(reach) is { } grant)
        {
            // A grant from UnlockJustEnded makes the flow skip the picker and open on the Ended
            // step.
            _step = PauseStep.Ended;
            _endedWindow = grant.Window;
        }
        else
        {
            _step = PauseStep.Picker;
        }

        // The view gets this flow as its actions, and _step must already be set before the first
        // Render.
        View = new PauseView(this);
        Render();
    }

    public Reach Reach { get; }
    public PauseView View { get; }

    private PauseContext Context => _model.PauseContext(Reach);
    /// <summary>
    /// Falls back to the reach's own display name when the model has no target for it.
    /// </summary>
    private string TargetName => _model.Target(Reach) is { } t ? _model.Name(t) : Reach.Target.DisplayName;

    private string Time(DateTimeOffset at) => Formats.Time(at, _model.Env.Calendar.TimeZone);

    /// <summary>
    /// Any other variant, NotBlocked included, renders in the gentle mode.
    /// </summary>
    private static PauseMode ModeFor(PauseVariant variant) => variant switch
    {
        PauseVariant.Gentle => PauseMode.Gentle,
        PauseVariant.Firm => PauseMode.Firm,
        PauseVariant.UltraHard => PauseMode.UltraHard,
        _ => PauseMode.Gentle,
    };

    // Firm and ultra-hard pauses refuse outright; the others invite a breath first.
    private static string Title(PauseContext c)
        => c.Variant is PauseVariant.Firm or PauseVariant.UltraHard
            ? Copy.Pause.NotRightNow
            : Copy.Pause.BreatheFirst;

    private string ContextLine(PauseContext c)
    {
        // Open-ended blocks have no end time, so they get the focus wording, unless the variant is
        // NotBlocked.
        if (c.IsOpenEnded && c.Variant != PauseVariant.NotBlocked)
        {
            return Copy.Pause.BlockedWhileFocus(TargetName);
        }

        // Both a source name and an end time are needed; a NotBlocked variant still gets the
        // not-blocked line here.
        if (c.SourceName is { } source && c.Until is { } until)
        {
            return c.Variant switch
            {
                PauseVariant.Gentle => Copy.Pause.Blocked(TargetName, Time(until), source),
                PauseVariant.Firm or PauseVariant.UltraHard => Copy.Pause.FirmContext(source, Time(until)),
                _ => Copy.Pause.NotBlocked(TargetName),
            };
        }

        return Copy.Pause.NotBlocked(TargetName);
    }

    /// <summary>
    /// Only the check-in options' footnote kind decides the text; the ultra-hard variant changes
    /// only the ends-at wording.
    /// </summary>
    private string? Footnote(PauseContext c) => _options.Footnote switch
    {
        CheckInFootnote.EndsAt { Name: var n, At: var at } => c.Variant == PauseVariant.UltraHard
            ? Copy.Pause.EndsAtUltraHard(n, Time(at))
            : Copy.Pause.EndsAt(n, Time(at)),
        CheckInFootnote.NeedsFullBreath => Copy.Pause.EndedEarly(TargetName),
        _ => null,
    };

    private string StatusLine()
    {
        // A paused session shows the paused status in place of the caption and sound status.
        if (_player?.Session.State is BreathSessionState.Paused)
        {
            return Copy.Pause.PausedStatus;
        }

        // Uses the running session's captions setting, and the model's setting before a player
        // exists.
        var captions = _player?.Session.CaptionsOn ?? _model.CaptionsOn;
        var sound = _model.Settings.SoundOn;
        // When sound is off, captions are reported on, whatever the captions setting is.
        return Copy.Pause.Status(captions || !sound ? Copy.Pause.CaptionsOn : Copy.Pause.CaptionsOff,
                                 sound ? Copy.Pause.SoundOn : Copy.Pause.SoundOff);
    }

    private VeilVariant Variant => Reach.Presentation switch
    {
        Presentation.Room => VeilVariant.Room,
        _ => VeilVariant.Veil,
    };

    private string? Note()
    {
        var name = TargetName;
        // A website reached from a tab page gets its own note, naming the host and the browser.
        if (Reach.Presentation == Presentation.TabPage && Reach.Target is ReachTarget.Website site)
        {
            return Copy.Pause.TabWindow(site.Host, site.Browser.ToString());
        }

        if (Reach.Presentation != Presentation.Room)
        {
            return null;
        }

        return Reach.RoomReason switch
        {
            RoomReason.SmallWindow => Copy.Pause.RoomSmallWindow(name),
            RoomReason.FullScreen => Reach.Target is ReachTarget.Website
                ? Copy.Pause.RoomFullScreenBrowser
                : Copy.Pause.RoomFullScreen(name),
            RoomReason.ExclusiveFullScreen => Copy.Pause.RoomGame(name),
            RoomReason.Administrator => Copy.Pause.RoomAdministrator(name),
            _ => null,
        };
    }

    private void Render()
    {
        var c = Context;
        var title = Title(c);
        var context = ContextLine(c);
        var state = new PauseState
        {
            Step = _step, Variant = Variant, Mode = ModeFor(c.Variant),
            Title = title, Context = context,
            Arrival = Copy.Pause.Arrival(context, title),
            Begin = Copy.Pause.Begin, StayOff = Copy.Pause.StayOff,
            BreatheAgain = Copy.Pause.BreatheAgain, HowDoYouFeel = Copy.Pause.HowDoYouFeel,
            EnterKey = Copy.Pause.EnterKey, EscKey = Copy.Pause.EscKey,
            LengthGroup = Copy.Pause.LengthGroup, MoodGroup = Copy.Pause.MoodGroup,
            Note = Note(),
        };

        // Adds the fields of the current step on top of the shared state built above.
        state = _step switch
        {
            PauseStep.Picker => Picker(state),
            PauseStep.Player => Player(state),
            PauseStep.CheckIn => CheckIn(state, c),
            PauseStep.Ended => state with
            {
                EndedTitle = Copy.Pause.EndedTitle(Formats.N((int)(_endedWindow ?? UnlockWindow.Ten))),
                RestsAgain = c.Until is { } t ? Copy.Pause.RestsAgain(TargetName, Time(t)) : null,
            },
            PauseStep.StayedOff => state with
            {
                StayedOffLine = Copy.Toasts.StayedOff(Formats.N(_stayedOffCount)),
            },
            _ => state,
        };

        View.Render(state);
    }

    private PauseState Picker(PauseState s)
    {
        string[] names = [Copy.Pause.Reset, Copy.Pause.Settle, Copy.Pause.Deep];
        // Each tile label carries its position, for example the second tile reads as 2 of 3.
        var tiles = Lengths.Select((l, i) => (
            Length: Copy.Pause.TileLength(Formats.N((int)l)),
            Name: names[i],
            Label: Copy.Pause.TileLabel((int)l, names[i], Formats.N(i + 1), Formats.N(Lengths.Length)))).ToList();
        return s with { Tiles = tiles, SelectedTile = Array.IndexOf(Lengths, _length) };
    }

    private PauseState Player(PauseState s)
    {
        // Begin creates _player before it switches to the Player step, so the player is set here.
        var session = _player!.Session;
        var cue = session.State is BreathSessionState.Paused ? Copy.Pause.CuePaused
            : session.Cue switch
            {
                BreathCue.Inhale => Copy.Pause.CueIn,
                BreathCue.Hold => Copy.Pause.CueHold,
                BreathCue.Exhale => Copy.Pause.CueOut,
                _ => "",
            };
        // For example, a LiveProgress of 0.427 becomes 43 for the spoken label.
        var percent = (int)Math.Round(session.LiveProgress * 100.0);

        return s with
        {
            Cue = cue,
            Caption = session.Caption,
            Status = StatusLine(),
            Progress = session.LiveProgress,
            PlayerLabel = Copy.Pause.PlayerLabel((int)_length, Formats.N(percent)),
            Pose = Pose(session.LivePose),
        };
    }

    private PauseState CheckIn(PauseState s, PauseContext c)
    {
        var target = TargetName;
        string[] moods = [Copy.Pause.Calmer, Copy.Pause.Same, Copy.Pause.Restless];
        s = s with
        {
            Moods = moods.Select(m => (m, m)).ToList(),
            Mood = _mood is { } m0 ? moods[Array.IndexOf(Moods, m0)] : null,
            Footnote = Footnote(c),
        };

        // When opening is refused, the open-length fields stay unset and only the footnote and
        // moods appear.
        if (!_options.CanOpen)
        {
            return s; // This policy refuses a free open; only the declared ways out appear.
        }

        return s with
        {
            OpenFor = Copy.Pause.OpenFor(target),
            OpenLengths = _options.Lengths.Select(w => ((int)w,
                Copy.Pause.OpenLength(Formats.N((int)w)),
                Copy.Pause.OpenLabel(target, Formats.N((int)w)))).ToList(),
            HighlightedOpen = _options.Highlighted is { } h ? (int)h : null,
        };
    }

    private static OrbPose Pose(Dalraro.Breathing.OrbPose p)
        => new(p.Scale, p.Brightness, p.PoolScale, p.PoolOpacity);

    // ---- commands --------------------------------------------------------

    public void SelectLength(int index)
    {
        // Out-of-range indexes and calls outside the picker are ignored.
        if (_step != PauseStep.Picker || index < 0 || index >= Lengths.Length)
        {
            return;
        }

        _length = Lengths[index];
        Render();
    }

    public void Begin()
    {
        if (_step != PauseStep.Picker)
        {
            return;
        }

        // Each Begin builds a new player for the chosen length and subscribes to its events before
        // it starts.
        _player = new BreathPlayer(new SessionKey(BreathStyle.Calm, _length), BreathEntry.Pause, _model, _ui);
        _player.Ticked += (_, _) => OnTick();
        _player.Ended += (_, r) => BreathEnded(r);
        _step = PauseStep.Player;
        _phaseIndex = -1;
        // Renders the Player step before Start, so the view is already showing the player when it
        // begins.
        Render();
        _player.Start();
    }

    public void BreatheAgain()
    {
        if (_step != PauseStep.Ended)
        {
            return;
        }

        // Only the Ended step can go back to the picker; this returns to the picker and does not
        // start a breath.
        _step = PauseStep.Picker;
        Render();
    }

    private void OnTick()
    {
        if (_step != PauseStep.Player || _player is null)
        {
            return;
        }

        var session = _player.Session;

        // On each new phase while running, start one orb transition timed
        // to finish when the phase does.
        if (session.Position is { } position && position.Index != _phaseIndex
            && session.State is BreathSessionState.Running)
        {
            // One transition per phase: for example, with start 4 s, duration 4 s and 5.5 s
            // elapsed, the orb glides for 2.5 s, and Max clamps overruns to zero.
            _phaseIndex = position.Index;
            var end = position.Start + position.Duration;
            var remaining = TimeSpan.FromSeconds(Math.Max(0, end - session.LiveElapsed));
            View.AnimateOrb(Pose(session.Script.Pose(end)), remaining);
        }

        Render();
    }

    public void TogglePause()
    {
        if (_step != PauseStep.Player || _player is null)
        {
            return;
        }

        if (_player.Session.State is BreathSessionState.Paused)
        {
            _player.Resume();
            _phaseIndex = -1; // re-arms the glide to the current phase on the next tick
        }
        else if (_player.Session.State is BreathSessionState.Running or BreathSessionState.CountingIn)
        {
            // Pausing is also allowed during the count-in.
            _player.Pause();

            // Settle the orb where it stopped rather than leaving its last
            // transition running past the freeze.
            View.AnimateOrb(Pose(_player.Session.LivePose), TimeSpan.Zero, linear: true);
        }

        Render();
    }

    public void EndBreath()
    {
        if (_step == PauseStep.Player)
        {
            _player?.End();
        }
    }

    private void BreathEnded(BreathRecord record)
    {
        _record = record;
        // The open options depend on whether the breath was completed.
        _options = _model.CheckInOptions(Reach, record.Completed);

        // The orb returns to rest over 1.2 seconds. After a completed breath
        // the step change waits on a one-shot DispatcherQueue timer.
        View.AnimateOrb(new OrbPose(1, 1, 1, 1), TimeSpan.FromMilliseconds(1200));

        // A breath ended early goes straight to check-in, without the rest delay.
        if (!record.Completed)
        {
            _step = PauseStep.CheckIn;
            Render();
            return;
        }

        var handoff = _ui.CreateTimer();
        handoff.Interval = RestBeforeCheckIn;
        handoff.IsRepeating = false;
        handoff.Tick += (_, _) =>
        {
            if (_step == PauseStep.Player) // the person may already have backed out
            {
                _step = PauseStep.CheckIn;
                Render();
            }
        };
        handoff.Start();
    }

    public void ChooseMood(int index)
    {
        if (_step != PauseStep.CheckIn || index < 0 || index >= Moods.Length)
        {
            return;
        }

        var mood = Moods[index];
        // Stores the new mood on the breath record when one exists.
        _mood = _mood == mood ? null : mood; // tapping again clears it
        if (_record is not null)
        {
            _model.SetMood(_mood, _record);
        }

        Render();
    }

    public void Open(int minutes)
    {
        // Any minute count not among the offered windows fails the Contains check and is ignored.
        var window = (UnlockWindow)minutes;
        if (_step != PauseStep.CheckIn || _finished || !_options.Lengths.Contains(window))
        {
            return;
        }

        // Marked finished before calling the model, so a repeated Open or a later StayOff does
        // nothing.
        _finished = true;
        _model.Open(Reach, window);
    }

    public void StayOff()
    {
        if (_finished)
        {
            return;
        }

        // Ended counts as the picker source, and staying off during the breath itself is ignored.
        var source = _step switch
        {
            PauseStep.Picker or PauseStep.Ended => StayedOffSource.Picker,
            PauseStep.CheckIn => StayedOffSource.CheckIn,
            _ => (StayedOffSource?)null,
        };
        if (source is not { } s)
        {
            return;
        }

        _finished = true;
        // Today's count plus one, because the model is only told once the hold timer fires.
        _stayedOffCount = _model.Today.StayedOff + 1;
        _step = PauseStep.StayedOff;
        Render();

        var hold = _ui.CreateTimer();
        hold.Interval = Appearance.ReduceMotion ? TimeSpan.FromMilliseconds(400) : StayOffHold;
        hold.IsRepeating = false;
        // The model is told only after the hold, so the stayed-off screen stays visible first.
        hold.Tick += (_, _) => _model.StayOff(Reach, s);
        hold.Start();
    }

    // Backing out never unlocks; it only ends a running breath.
    public void Abandon()
    {
        if (_step == PauseStep.Player)
        {
            _player?.End();
        }
    }

    public void Dispose()
    {
        // Ends any running breath before the player is disposed.
        Abandon();
        _player?.Dispose();
    }
}
