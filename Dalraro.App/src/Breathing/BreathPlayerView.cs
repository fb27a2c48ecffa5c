namespace Dalraro.App.Breathing;

using Dalraro.Breathing;
using Dalraro.Design;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;

/// <summary>One breath travelling around a session: the guide's orb and sweep on the circle, and beneath it, in
/// smaller type, the cue and its caption.
/// </summary>
/// <remarks>
/// The orb and the sweep travel as one, since they are one reading of the breath. The cue fades in over a short
/// opacity transition, and both lines of words are announced politely to assistive technology.
/// </remarks>
internal sealed class BreathPlayerView : UserControl
{
    private BreathMoment _moment;

    private readonly StackPanel _column = new() { HorizontalAlignment = HorizontalAlignment.Center };
    private readonly Grid _ring = new() { HorizontalAlignment = HorizontalAlignment.Center };
    private readonly BreathRing _progress = new();
    private readonly Design.Orb _orb = new() { VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
    private readonly TextBlock _cue = new() { TextAlignment = TextAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
    private readonly TextBlock _caption = new() { TextAlignment = TextAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
    private BreathPlayerLook _look = BreathPlayerLook.Window;
    /// <summary>
    /// -1 means no phase has been started yet; Follow places the orb at the live pose before the
    /// first animated travel.
    /// </summary>
    private int _phase = -1;

    public BreathPlayerView()
    {
        _ring.Children.Add(_progress);
        _ring.Children.Add(_orb);
        _column.Children.Add(_ring);
        _column.Children.Add(_cue);
        _column.Children.Add(_caption);
        Content = _column;
        IsTabStop = false;

        _cue.OpacityTransition = new ScalarTransition { Duration = TimeSpan.FromMilliseconds(100) };
        AutomationProperties.SetLiveSetting(_cue, AutomationLiveSetting.Polite);
        AutomationProperties.SetLiveSetting(_caption, AutomationLiveSetting.Polite);
        AutomationProperties.SetAccessibilityView(_ring, AccessibilityView.Raw);

        // A moment shown before the orb loaded could not place it, so the orb takes the latest
        // moment's pose once it loads.
        _orb.Loaded += (_, _) => { if (_moment != null) _orb.SetPose(_moment.Pose); };
        // Reloading forgets the phase so the next Follow places the orb again instead of carrying
        // on a travel begun before it was unloaded.
        Loaded += (_, _) => _phase = -1;
        Look = BreathPlayerLook.Window;
    }

    public BreathPlayerLook Look
    {
        get => _look;
        set
        {
            _look = value;
            _ring.Width = _ring.Height = value.Ring;
            _orb.Width = _orb.Height = value.Orb;
            _progress.TrackThickness = value.TrackThickness;
            _progress.ArcThickness = value.ArcThickness;
            _column.Spacing = value.Gap;
            // The column's spacing already puts the words a gap from the circle; this margin brings the cue's own
            // distance from the circle to the look's cue gap.
            _cue.Margin = new Thickness(0, value.CueGap - value.Gap, 0, 0);
            _caption.MaxWidth = value.CaptionWidth;
            // Hidden words are collapsed rather than made transparent, so they take no room under
            // the ring.
            _cue.Visibility = _caption.Visibility = value.Words ? Visibility.Visible : Visibility.Collapsed;
            Restyle();
        }
    }

    /// <remarks>Resolves the roles and the two brushes again from the current look and palette.</remarks>
    public void Restyle()
    {
        // Roles are set before the line heights, which read the same roles.
        _cue.SetValue(Text.RoleProperty, _look.CueRole);
        _cue.Foreground = Palette.Brush("DalraroTextPrimaryBrush");
        _caption.SetValue(Text.RoleProperty, _look.CaptionRole);
        _caption.Foreground = Palette.Brush("DalraroTextSecondaryBrush");
        // Each line keeps at least its role's line height at the size the role is shown at.
        _cue.MinHeight = LineHeight(_look.CueRole);
        _caption.MinHeight = LineHeight(_look.CaptionRole);
    }

    /// <remarks>A role's line height, scaled in proportion to how its text size is scaled.</remarks>
    internal static double LineHeight(string role)
    {
        var role_ = Text.Find(role);
        // With a line height of 24 at size 16 scaled to 20, this gives 24 × 20 / 16 = 30.
        return Math.Round(role_.LineHeight * Appearance.Scaled(role_.Size) / role_.Size);
    }

    public void Show(BreathMoment moment)
    {
        ArgumentNullException.ThrowIfNull(moment);
        bool first = _moment == null;
        _moment = moment;
        _progress.Progress = moment.Progress;
        // Text is assigned only when it changes, so a live region is not announced again on every
        // tick.
        if (_cue.Text != moment.Cue)
        {
            _cue.Text = moment.Cue;
        }
        _cue.Opacity = moment.CueOpacity;
        // A missing caption shows as an empty line, so the caption keeps its minimum height.
        string caption = moment.Caption ?? "";
        if (_caption.Text != caption)
        {
            _caption.Text = caption;
        }

        // Only the first moment places a loaded orb; every later show leaves it alone so its travel to the next pose
        // is not set back.
        if (first && _orb.IsLoaded)
        {
            _orb.SetPose(moment.Pose);
        }
    }

    /// <summary>Shows the session's current moment. Running, the orb travels at each new phase towards the script's
    /// pose at that phase's end, arriving when the phase does. Otherwise the session's live pose is shown at rest.
    /// </summary>
    public void Follow(BreathSession session)
    {
        ArgumentNullException.ThrowIfNull(session);
        var position = session.Position;
        if (session.State is BreathSessionState.Running)
        {
            if (position.Index != _phase)
            {
                if (_phase == -1)
                {
                    _orb.SetPose(BreathMoment.ToDesign(session.LivePose));
                }
                _phase = position.Index;
                // The orb aims at the script's pose at the phase's end, not the live pose, so one
                // animation covers the whole phase.
                double end = position.Start + position.Duration;
                // Clamped at zero so a phase whose end has already passed arrives at once rather
                // than with a negative duration.
                var arriving = TimeSpan.FromSeconds(Math.Max(0, end - session.LiveElapsed));
                // The last argument is true for holds, which the orb treats differently from
                // breaths.
                _orb.AnimateTo(BreathMoment.ToDesign(session.Script.Pose(end)), arriving, position.Phase is BreathPhase.HoldIn or BreathPhase.HoldOut);
            }
        }
        else
        {
            // Leaving the running state resets the phase so a resume starts a fresh travel from
            // the live pose.
            _phase = -1;
            _orb.SetPose(BreathMoment.ToDesign(session.LivePose));
        }
        Show(BreathMoment.Of(session));
    }

    /// <summary>Lets the orb ease back to the unit pose, used as a session ends so it settles rather than holding
    /// where it was.</summary>
    public void Rest()
    {
        _orb.AnimateTo(new Dalraro.Design.OrbPose(1, 1, 1, 1), DalraroTokens.Durations.WinVeilOrbTravel, false);
    }
}
