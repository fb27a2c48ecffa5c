/*
 * Shows a breathing orb, progress ring, spoken cue, optional caption and countdown, either as a
 * static frame from a script (Preview) or following a live player (Attach). On each player tick,
 * Follow starts one orb animation per new phase, aimed at the pose at that phase's end, and
 * refreshes the text and ring through Show. Space toggles pause and resume and then refreshes at
 * once.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System;
using Windows.System;
using Dalraro.Design;
using Dalraro.Breathing;
using Dalraro.App.Breathing;
using Dalraro.Localization;

namespace Dalraro.App.Main;

/// <summary>
/// The orb inside the closing dialog, moving on the session's timetable while it stays open.
/// </summary>
internal sealed class DialogBreath:ContentControl
{
	/// <summary>
	/// Used only in the control's accessible name.
	/// </summary>
	private readonly int _minutes;
	private BreathPlayer? _player;
	private readonly BreathRing ring=new();
	private readonly Orb orb=new(){Width=136,Height=136,HorizontalAlignment=HorizontalAlignment.Center,VerticalAlignment=VerticalAlignment.Center};
	private readonly TextBlock cue=TodayControls.Text("","EndingCue","DalraroTextPrimaryBrush");
	private readonly TextBlock caption=TodayControls.Text("","BreatheCaption","DalraroTextSecondaryBrush");
	private readonly TextBlock time=TodayControls.Text("","WinCaption","DalraroTextSecondaryBrush");
	/// <summary>
	/// Index of the phase whose animation was last started; -1 makes the next running tick start
	/// one.
	/// </summary>
	private int phase=-1;
	/// <summary>
	/// Last pose set directly, reapplied when the orb loads.
	/// </summary>
	private Design.OrbPose pose=Design.OrbPose.Rest;

	public DialogBreath(int minutes)
	{
		_minutes=minutes;
		var stage=new Grid{Width=168,Height=168,HorizontalAlignment=HorizontalAlignment.Center};
		stage.Children.Add(ring);
		stage.Children.Add(orb);

		foreach (TextBlock text in new[]{cue,caption,time})
		{
			text.TextAlignment=TextAlignment.Center;
			text.HorizontalAlignment=HorizontalAlignment.Center;
		}

		caption.Visibility=Visibility.Collapsed;

		var body=new StackPanel{Spacing=10,HorizontalAlignment=HorizontalAlignment.Center,Padding=new global::Microsoft.UI.Xaml.Thickness(0,10,0,0)};
		body.Children.Add(stage);
		body.Children.Add(cue);
		body.Children.Add(caption);
		body.Children.Add(time);
		Content=body;
		HorizontalContentAlignment=HorizontalAlignment.Stretch;
		IsTabStop=true;
		UseSystemFocusVisuals=false;
		orb.Loaded+=(_,_)=>orb.SetPose(pose); // the pose is remembered and applied once the orb is loaded

		// Polite, so screen readers announce cue changes without interrupting.
		AutomationProperties.SetLiveSetting(cue,AutomationLiveSetting.Polite);
		KeyDown+=OnKeyDown;
	}

	public void Attach(BreathPlayer player)
	{
		_player=player;
		player.Ticked+=(_,_)=>Follow();
		Follow();
	}

	/// <summary>
	/// Draws a single frame at the given time and sets the orb pose directly, without animation.
	/// </summary>
	public void Preview(SessionScript script,double elapsed,bool captions)
	{
		PhasePosition found=script.Locate(elapsed);
		// A natural marker at the current index shows no cue word.
		bool pause=found.Index>=0&&found.Index<script.Markers.Length&&script.Markers[found.Index].IsNatural;

		Dalraro.Breathing.OrbPose pose=script.Pose(elapsed);
		// Progress is elapsed over duration, or 1 for a zero-length script; with duration 60 and
		// elapsed 15, progress is 0.25 and 45 seconds remain.
		Show(pause?BreathCue.None:found.Phase.Cue,false,captions?script.Caption(elapsed)?.Text:null,script.Duration>0?elapsed/script.Duration:1,Math.Max(0,script.Duration-elapsed),captions,new Design.OrbPose(pose.Scale,pose.Brightness,pose.PoolScale,pose.PoolOpacity),setPose:true);
	}

	private void Follow()
	{
		if (_player is null)
		{
			return;
		}

		BreathSession session=_player.Session;
		PhasePosition at=session.Position;

		// A phase change is acted on only while running, so a paused or counting-in session starts
		// no animation.
		if (at.Index!=phase&&session.State is BreathSessionState.Running)
		{
			phase=at.Index;
			double end=at.Start+at.Duration;
			Dalraro.Breathing.OrbPose target=session.Script.Pose(end);
			// Phase starting at 4 s lasting 4 s ends at 8; at live elapsed 5.5 the orb animates
			// over 2.5 s, and Max stops a negative span once the end has passed.
			orb.AnimateTo(new Design.OrbPose(target.Scale,target.Brightness,target.PoolScale,target.PoolOpacity),TimeSpan.FromSeconds(Math.Max(0,end-session.LiveElapsed)));
		}

		Dalraro.Breathing.OrbPose now=session.LivePose;
		// The pose is not set here, so the running animation is not overwritten.
		Show(session.Cue,session.State is BreathSessionState.Paused,session.Caption,session.LiveProgress,Math.Max(0,session.Script.Duration-session.LiveElapsed),session.CaptionsOn,new Design.OrbPose(now.Scale,now.Brightness,now.PoolScale,now.PoolOpacity),setPose:false);
	}

	private void Show(BreathCue cueName,bool paused,string? captionText,double progress,double remaining,bool captions,Design.OrbPose pose,bool setPose=true)
	{
		string word=paused?Dalraro.Localization.Copy.Pause.CuePaused:(cueName switch
		{
			BreathCue.Inhale=>Dalraro.Localization.Copy.Pause.CueIn,
			BreathCue.Hold=>Dalraro.Localization.Copy.Pause.CueHold,
			BreathCue.Exhale=>Dalraro.Localization.Copy.Pause.CueOut,
			_=>""
		});

		// Text, name and announcement change only when the word changes, so a phase is announced
		// once rather than on every tick.
		if (cue.Text!=word)
		{
			cue.Text=word;
			AutomationProperties.SetName(cue,paused?word:cueName switch{BreathCue.Inhale=>Dalraro.Localization.Copy.Announce.Inhale,BreathCue.Hold=>Dalraro.Localization.Copy.Announce.Hold,BreathCue.Exhale=>Dalraro.Localization.Copy.Announce.Exhale,_=>word});

			// An empty word, such as for no cue, raises no announcement.
			if (word.Length>0)
			{
				FrameworkElementAutomationPeer.FromElement(cue)?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
			}
		}

		caption.Text=captionText??"";
		caption.Visibility=captionText is{Length:>0}?Visibility.Visible:Visibility.Collapsed;
		string left=Formats.Countdown(TimeSpan.FromSeconds(remaining));
		time.Text=captions?Dalraro.Localization.Copy.Ending.TimeLeftCaptions(left):Dalraro.Localization.Copy.Ending.TimeLeft(left);
		ring.Progress=progress;
		if (setPose)
		{
			this.pose=pose;
			orb.SetPose(pose);
		}

		// Progress 0.256 rounds to 26 in the accessible name.
		AutomationProperties.SetName(this,Dalraro.Localization.Copy.Pause.PlayerLabel(_minutes,Formats.N((int)Math.Round(progress*100))));
	}

	private void OnKeyDown(object sender,KeyRoutedEventArgs e)
	{
		if (e.Key!=VirtualKey.Space||_player is null)
		{
			return;
		}

		switch (_player.Session.State)
		{
			case BreathSessionState.Paused:
				_player.Resume();
				// Resetting the phase makes Follow start a fresh animation for the current phase.
				phase=-1;
				break;
			case BreathSessionState.Running:
			case BreathSessionState.CountingIn:
			{
				_player.Pause();
				Dalraro.Breathing.OrbPose pose=_player.Session.LivePose;
				// Settles the orb on the pose it had at the moment of pausing.
				orb.AnimateTo(new Design.OrbPose(pose.Scale,pose.Brightness,pose.PoolScale,pose.PoolOpacity),TimeSpan.Zero,true);
				break;
			}
		}

		// Refreshes at once so the paused word or the resumed cue appears without waiting for a
		// tick.
		Follow();
		e.Handled=true;
	}
}
