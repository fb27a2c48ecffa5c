using Dalraro.AppCore;
using Dalraro.Blocking;
using Dalraro.Domain;
using Dalraro.Shared;

namespace Dalraro.Tests;

/// <summary>A real AppModel, built as Seeds.Model builds it, on a clock that moves only by hand.</summary>
public class AppModelTests
{
    private static readonly AppIdentity Slack = new("slack.exe", "Slack", 4100);
    private readonly ManualScheduler _scheduler = new();
    private readonly AppModel _model;

    public AppModelTests()
    {
        // The clock stands still, so time moves only through Pass and each assertion sees a fixed
        // now.
        _model = Seeds.Model(Seed.Empty, new SeedOptions { ClockRuns = false, Scheduler = _scheduler });
    }

    private PinnedClocks Clock => (PinnedClocks)_model.Env.Clocks;

    /// <summary>
    /// The clock moves first and Refresh comes after, so the refresh reads the new time.
    /// </summary>
    private void Pass(TimeSpan by)
    {
        Clock.Advance(by);
        _model.Refresh();
    }

    /// <summary>A list with Slack, and a block on it from now until an hour from now, every day.</summary>
    private Block ChatBlock(Mode mode = Mode.Firm)
    {
        var list = new AppList("Chat", new Look(IdentityColor.Teal, IdentitySymbol.Chat), _model.Now.Wall, [new AppRef("slack.exe", "Slack")]);
        Assert.Null(_model.Save(list));
        // The block starts at the top of the current local hour, so now always falls inside it. At
        // 10:20 the range is 10:00 to 11:00.
        var local = Seeds.Calendar.WallClock(_model.Now.Wall);
        var block = new Block("Chat time", new Look(IdentityColor.Sky, IdentitySymbol.Chat),
            Schedule.Range(Days.EveryDay, new TimeOfDay(local.Hour, 0), new TimeOfDay(local.Hour + 1, 0)),
            _model.Now.Wall, [list.Id], mode: mode);
        Assert.Null(_model.Save(block));
        return block;
    }

    [Fact]
    public void ASavedBlockBlocksItsListWhileItsScheduleRunsAndRefusesWeakening()
    {
        var block = ChatBlock();
        Assert.True(_model.IsBlockRunning(block.Id));
        Assert.NotNull(_model.Decision(Slack));
        Assert.Null(_model.Decision(new AppIdentity("notepad.exe", "Notepad", 1)));

        // Firm to Gentle is the only change, so exactly one weakening is reported.
        var weaker = _model.Save(block.WithMode(Mode.Gentle));
        Assert.Equal<Weakening>([new Weakening.LowersMode()], Assert.IsType<EditRefusal.Weakens>(weaker).Weakenings);
        // A blank name is refused as a problem, not as a weakening.
        Assert.IsType<EditRefusal.Problems>(_model.Save(block with { Name = "" }));

        // Two hours on is past the end of the one-hour range, so the block stops and Slack is let
        // through.
        Pass(TimeSpan.FromHours(2));
        Assert.False(_model.IsBlockRunning(block.Id));
        Assert.Null(_model.Decision(Slack));
    }

    [Fact]
    public void QuittingIsRefusedWhileACommitmentHoldsAndTheKeepAliveSaysSo()
    {
        Assert.False(_model.QuitDecision.IsRefused);
        ChatBlock();
        var refused = Assert.IsType<QuitDecision.Refused>(_model.QuitDecision);
        Assert.Equal("Chat time", refused.Refusal.Name);

        // Only the last keep-alive written is checked. It must match the refusal now in force.
        var written = ((MemoryKeepAliveStore)_model.Env.KeepAlive).Written[^1];
        Assert.False(written.Clean);
        Assert.Equal(refused.Refusal.Until, written.CommitmentUntil);

        var widget = _model.WidgetSnapshot();
        Assert.Equal("Chat time", Assert.IsType<WidgetState.Block>(widget.Phases[0].State).Running.Name);
    }

    [Fact]
    public void AFocusEndsEarlyAndAnEmergencyExitIsCountedUntilNoneAreLeft()
    {
        var list = new AppList("Chat", new Look(IdentityColor.Teal, IdentitySymbol.Chat), _model.Now.Wall, [new AppRef("slack.exe", "Slack")]);
        _model.Save(list);
        _model.StartFocus(new FocusSetup(FocusDuration.TwentyFive, [list.Id], Mode.Gentle));
        Assert.NotNull(_model.RunningFocus);
        Assert.NotNull(_model.Decision(Slack));
        _model.StopGentleFocus();
        Assert.Null(_model.RunningFocus);
        Assert.Null(_model.Decision(Slack));

        var block = ChatBlock();
        // The block is saved again as ultra-hard before any emergency exit is taken on it.
        _model.Save(block with { UltraHard = true });
        var exits = _model.EmergencyExitsLeft;
        var source = _model.RunningSource(block.Id, null)!;
        Assert.True(_model.UseEmergencyExit(source));
        Assert.Equal(exits - 1, _model.EmergencyExitsLeft);
        while (_model.EmergencyExitsLeft > 0) _model.UseEmergencyExit(source);
        Assert.False(_model.UseEmergencyExit(source));
    }

    [Fact]
    public void AReachOpensForALengthAfterABreathAndStayingOffIsRecorded()
    {
        ChatBlock(Mode.Gentle);
        var reach = Reach.Create(new ReachTarget.App(Slack), Presentation.TabPage, _model.Now.Wall);
        // Under a gentle block the check-in opens only after a completed breath.
        Assert.Equal(PauseVariant.Gentle, _model.PauseContext(reach).Variant);
        Assert.False(_model.CheckInOptions(reach, completed: false).CanOpen);
        Assert.True(_model.CheckInOptions(reach, completed: true).CanOpen);

        // Blocking finishes the reach whatever the setting says; it reads the setting itself.
        _model.Update(settings => settings with { MinimiseOnStayOff = false });
        _model.StayOff(reach, StayedOffSource.CheckIn);
        Assert.Equal(1, _model.Today.StayedOff);
        Assert.Contains("finish slack.exe StayOff", ((FakeBlockingService)_model.Env.Blocking).Log);

        // A five-minute grant lets Slack through. Six minutes on it has lapsed and the block holds
        // again.
        _model.Open(reach, UnlockWindow.Five);
        var grant = Assert.Single(_model.Grants);
        Assert.Equal(grant.Start.AddMinutes(5), grant.End);
        Assert.Null(_model.Decision(Slack));
        Pass(TimeSpan.FromMinutes(6));
        Assert.NotNull(_model.Decision(Slack));
    }

    [Fact]
    public void ABreathIsCountedAndItsMoodUpdated()
    {
        var record = new BreathRecord(SessionKey.Default, BreathEntry.Breathe, _model.Now.Wall, 60, true);
        _model.RecordBreath(record);
        Assert.Equal(1, _model.Today.Breaths);
        Assert.Equal(1, _model.Insights(InsightsRange.Week).BreathingDays);
        _model.SetMood(Mood.Calmer, record);
        Assert.Equal(1, _model.Insights(InsightsRange.Week).MoodCount);
        // Events from MinValue reads every event. Single shows the mood changed the stored breath
        // rather than adding a second one.
        Assert.Equal(Mood.Calmer, _model.Env.Store.Events(DateTimeOffset.MinValue).OfType<ActivityEvent.Breath>().Single().Record.Mood);
    }

    [Fact]
    public void SettingsPersistThroughTheStore()
    {
        _model.Update(settings => settings with { MinimiseOnStayOff = false });
        Assert.False(_model.Env.Store.Value(WindowsSettings.Key)!.MinimiseOnStayOff);
    }

    [Fact]
    public void TextSizeStepsByTwoBetweenActualSizeAndEight()
    {
        // Five steps of two from zero would reach 10, but the size stops at 8. SmallerText then
        // gives 6. From actual size it stays at 0.
        for (var i = 0; i < 5; i++) _model.BiggerText();
        Assert.Equal(8, _model.Settings.TextZoom);
        _model.SmallerText();
        Assert.Equal(6, _model.Settings.TextZoom);
        _model.ActualSizeText();
        _model.SmallerText();
        Assert.Equal(0, _model.Settings.TextZoom);
    }

    [Fact]
    public void AnEndingSessionIsToldOnlyToAGuardThatHoldsAnUltraHardBlock()
    {
        var setup = (FakeSystemSetup)_model.Env.Setup;
        // The guard is running, but no ultra-hard block exists yet, so it must not be told.
        setup.GuardState = GuardState.Running;
        _model.SessionIsEnding();
        Assert.DoesNotContain(new SetupCall.GuardSessionEnding(), setup.Calls);

        _model.Save(ChatBlock() with { UltraHard = true });
        _model.SessionIsEnding();
        Assert.Contains(new SetupCall.GuardSessionEnding(), setup.Calls);
    }

    [Fact]
    public void TheRouterOpensEachEditorOnItsOwnPage()
    {
        var router = new Router();
        router.Edit(new Editor.NewBlock());
        Assert.Equal(Page.BlockEditor, router.Page);
        Assert.IsType<Editor.NewBlock>(router.Editor);
        router.Edit(new Editor.EditList(Guid.NewGuid()));
        Assert.Equal(Page.ListEditor, router.Page);
        // Showing a plain page drops the open editor.
        router.Show(Page.Today);
        Assert.Null(router.Editor);
    }
}
