using System.Reflection;
using System.Runtime.CompilerServices;
using Dalraro.App;
using Dalraro.App.FirstRun;
using Dalraro.App.Main;
using Dalraro.App.Shell;
using Dalraro.App.Tray;
using Dalraro.AppCore;
using Dalraro.Domain;

namespace Dalraro.Tests;

/// <summary>
/// The tray app's view-free logic, over Seeds models: launch switches, the tray's facts and
/// words, the editors' drafts, list search, Today and Insights, and the first run's steps.
/// WinUI windows, the dispatcher and the breath player's timer can't be made on Linux, so the
/// pause and breathe flows, which build their views and timers as they go, are left out.
/// </summary>
public class AppTests
{
    private static AppModel Seeded(Seed seed)
    {
        // Start runs before the model is handed out, so each test reads a started model.
        var model = Seeds.Model(seed, new SeedOptions { ClockRuns = false });
        model.Start();
        return model;
    }

    [Fact]
    public void LaunchOptionsReadEverySwitchAndRefuseABadTextScale()
    {
        // The one bare argument becomes Link. This full set counts as a test run.
        var options = LaunchOptions.Parse([
            "--gallery", "today", "--gallery-batch", "all", "--list", "--out", "shots", "--theme", "dawn",
            "--lang", "de", "--text", "1.5", "--zoom", "2", "--reduce-motion", "--reduce-transparency",
            "--native", "--seed", "running", "--startup", "--version", "--can-uninstall", "DALRARO:block/1",
        ]);
        Assert.Equal(("today", "all", true, "shots", "dawn", "de"),
            (options.Gallery, options.GalleryBatch, options.ListGallery, options.Out, options.Theme, options.Language));
        Assert.Equal((1.5, 2.0, true, true, true, "running"),
            (options.TextScale, options.Zoom, options.ReduceMotion, options.ReduceTransparency, options.Native, options.Seed));
        Assert.Equal((true, true, true, "DALRARO:block/1", true),
            (options.Background, options.PrintVersion, options.CanUninstall, options.Link, options.IsTestRun));
        // A switch with no value after it gives an empty string rather than throwing.
        Assert.Equal("", LaunchOptions.Parse(["--theme"]).Theme);
        // Background alone is not a test run.
        Assert.False(LaunchOptions.Parse(["--background"]).IsTestRun);
        // A text scale that is not a number throws FormatException.
        Assert.Throws<FormatException>(() => LaunchOptions.Parse(["--text", "big"]));
    }

    /// <summary>The controller's fact builder reads only the model; its icon and popups need a
    /// desktop, so it is made without its constructor.</summary>
    private static TrayFacts Facts(AppModel model)
    {
        // GetUninitializedObject skips the constructor, so only _model is set. Facts must touch
        // nothing else. Renaming the field makes GetField return null and SetValue throw.
        var tray = (TrayController)RuntimeHelpers.GetUninitializedObject(typeof(TrayController));
        typeof(TrayController).GetField("_model", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(tray, model);
        return tray.Facts();
    }

    [Fact]
    public void TheTraySaysWhatRunsForAnIdleModelABlockAndAFocus()
    {
        var idle = Seeded(Seed.Empty);
        var facts = Facts(idle);
        Assert.Null(facts.Running);
        Assert.Equal(OrbIconKind.None, TrayText.Icon(facts, idle.Now.Wall).Kind);
        // Breathe now starts the session the settings name.
        idle.Update(settings => settings with { Length = BreathLength.Three });
        Assert.Equal(3, Facts(idle).BreatheMinutes);

        var running = Seeded(Seed.Running);
        facts = Facts(running);
        Assert.False(Assert.IsType<TrayRunning>(facts.Running).IsFocus);
        Assert.Equal(OrbIconKind.Running, TrayText.Icon(facts, running.Now.Wall).Kind);
        Assert.Contains(facts.Running.Name, TrayText.Tooltip(facts, running.Now.Wall));

        var focus = Seeded(Seed.Focus);
        facts = Facts(focus);
        Assert.True(Assert.IsType<TrayRunning>(facts.Running).IsFocus);
        var icon = TrayText.Icon(facts, focus.Now.Wall);
        Assert.Equal(OrbIconKind.Focus, icon.Kind);
        // Left is checked only as a fraction between 0 and 1.
        Assert.InRange(icon.Left, 0, 1);
    }

    [Fact]
    public void EndingAGentleFocusFromTheTrayEndsItAtOnce()
    {
        var model = Seeded(Seed.Focus);
        // The same bare-object trick as Facts. EndFocusEarly may read only _model.
        var shell = (AppShell)RuntimeHelpers.GetUninitializedObject(typeof(AppShell));
        typeof(AppShell).GetField("_model", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(shell, model);
        shell.EndFocusEarly();
        Assert.Null(model.RunningFocus);
    }

    [Fact]
    public void TheTrayLeadsWithTheFixWhenDalraroIsTurnedOffInStartupApps()
    {
        var facts = Facts(Seeded(Seed.SwitchedOff));
        Assert.Equal(TrayProblem.Startup, facts.Problem);
        Assert.True(TrayText.Icon(facts, DateTimeOffset.Now).Fix);
        Assert.Equal(Localization.Copy.Tray.TipFix(Localization.Copy.Tray.ProblemStartup), TrayText.Tooltip(facts, DateTimeOffset.Now));
    }

    [Fact]
    public void ABlockDraftSavesWhenValidAndRefusesABlankNameOrAWeakerGuardedBlock()
    {
        var model = Seeded(Seed.Running);
        // The DeepWork template makes a valid draft with no problems.
        var draft = new BlockEditorDraft(model, new Editor.NewBlock(BlockTemplate.DeepWork));
        Assert.Empty(draft.Problems);
        Assert.True(draft.Save());
        Assert.Contains(model.Blocks, block => block.Name == draft.Block.Name);

        var blank = new BlockEditorDraft(model, new Editor.NewBlock(BlockTemplate.WindDown));
        // A name of only spaces counts as blank.
        blank.Name = "  ";
        Assert.False(blank.Save());
        Assert.NotEmpty(blank.Problems);

        var firm = Seeded(Seed.Firm);
        // First throws if Seed.Firm holds no guarded block.
        var guarded = firm.Blocks.First(block => firm.IsGuarded(block));
        var weaker = new BlockEditorDraft(firm, new Editor.EditBlock(guarded.Id)) { Mode = Mode.Gentle };
        Assert.False(weaker.Save());
        Assert.NotEmpty(weaker.Weakenings);
        // A refused save leaves the stored block as it was.
        Assert.Equal(Mode.Firm, firm.Block(guarded.Id)!.Mode);
    }

    [Fact]
    public void AListDraftSavesTypedWebsitesAndRefusesABlankName()
    {
        var model = Seeded(Seed.Empty);
        // WebsiteText is parsed into the list's Websites when it is saved.
        var draft = new ListDraft(model, new Editor.NewList()) { Name = "Reading", WebsiteText = "news.example.com" };
        Assert.True(draft.Save());
        var saved = Assert.Single(model.Lists, list => list.Name == "Reading");
        Assert.Contains("news.example.com", saved.Websites);

        var blank = new ListDraft(model, new Editor.NewList()) { Name = " " };
        Assert.False(blank.Save());
        Assert.True(blank.NameProblem);
    }

    [Fact]
    public void ListSearchMatchesNamesAppsAndSitesAndSuggestsAReadyMadeList()
    {
        var list = new AppList("Chat", new Look(IdentityColor.Teal, IdentitySymbol.Chat), DateTimeOffset.Now,
            [new AppRef("slack.exe", "Slack")], websites: ["discord.com"]);
        // Matching trims the query and ignores case. It covers app names and websites.
        Assert.True(ListSearch.Matches(list, " sla "));
        Assert.True(ListSearch.Matches(list, "DISCORD"));
        Assert.False(ListSearch.Matches(list, "mail"));

        // A site from the ready-made Video list suggests that list. A bare "x" gives no
        // suggestion.
        var site = ReadyMadeCatalog.List(ReadyMadeListId.Video).Websites[0];
        var suggestion = ListSearch.For(site, []);
        Assert.Equal(site, suggestion?.Domain);
        Assert.Null(ListSearch.For("x", []));
    }

    [Fact]
    public void TodayAndInsightsReadTheSeededDay()
    {
        var model = Seeded(Seed.Running);
        var today = TodayText.Build(model);
        Assert.Equal("Deep Work", today.Now?.Name);

        var insights = InsightsContent.From(model, InsightsRange.Week);
        Assert.NotEqual(InsightsContent.Phase.Loading, insights.Stage);
        Assert.False(string.IsNullOrEmpty(insights.Heading));
        // A week range gives one bar per day.
        Assert.Equal(7, insights.Bars.Count);
    }

    [Fact]
    public void TheFirstRunWalksItsStepsInOrderAndEndsByCompletingIt()
    {
        var model = Seeded(Seed.Empty);
        // The second argument is null. The steps walked here run without it.
        using var flow = new FirstRunFlow(model, null!, FirstRunStep.Breathe);
        // The Breathe step cannot be closed. It can only be skipped.
        Assert.False(flow.CanClose);
        flow.Skip();
        Assert.Equal(FirstRunStep.ThisPc, flow.Step);
        flow.Next();
        // The seeded taskbar shows the orb, so its step is skipped.
        Assert.Equal(FirstRunStep.Notifications, flow.Step);
        flow.Next();
        Assert.Equal(FirstRunStep.FirstBlock, flow.Step);
        // Saving the first block moves straight to Done.
        Assert.True(flow.SaveBlock());
        Assert.Equal(FirstRunStep.Done, flow.Step);
        Assert.Single(model.Blocks);

        flow.Finish();
        Assert.True(model.Settings.FirstRunCompleted);
    }
}
