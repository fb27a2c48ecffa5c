/*
 * Builds the Gallery's catalogue of sample screens. The static constructor registers every entry
 * through Add, which stores a name, a pixel size, a deferred builder and an optional board label
 * in one shared list. List exposes that list and Find searches it by name. Builders run only when
 * a sample is asked for, and most make a fresh seeded AppModel and Router, so samples share no
 * model state. Pages are rendered on construction, and many also hook Loaded or SizeChanged so
 * dialogs, focus and previews wait for the visual tree. The helpers further down hand-craft event
 * histories, pause and tray states, and icon bitmaps over fixed instants.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Dalraro.App.Breathe;
using Dalraro.App.Breathing;
using Dalraro.App.FirstRun;
using Dalraro.App.Main;
using Dalraro.App.Pause;
using Dalraro.App.Tray;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Page = Dalraro.AppCore.Page;

// The screens the Gallery draws. Each is the real control built over
// seeded data, registered by name with its size and the board frame it
// is compared with.

namespace Dalraro.App.Gallery;

internal static class GallerySamples
{
    /// <summary>
    /// Default page size in pixels. Most registered pages use this pair, and AddPane and AddTopic
    /// take it as their default.
    /// </summary>
    internal const int ContentWidth = 859;
    internal const int ContentHeight = 707;
    /// <summary>
    /// Width for the narrow variants. Pages that re-render on SizeChanged lay themselves out again
    /// for this smaller frame.
    /// </summary>
    internal const int NarrowWidth = 500;

    /// <summary>
    /// Filled by the static constructor in call order. List hands out this same list, so its order
    /// is the registration order.
    /// </summary>
    private static readonly List<GallerySample> All = [];

    /// <summary>
    /// Taller height that only the Settings guard panes pass instead of ContentHeight.
    /// </summary>
    private const int GuardHeight = 1000;

    /// <summary>
    /// Zone given to the tray facts, matching the zero offset that At builds its instants with.
    /// </summary>
    private static readonly TimeZoneInfo Utc = TimeZoneInfo.Utc;

    // Friday 16 October 2026 at 15:00, whatever the host's real clock says.
    private static DateTimeOffset Friday => Seeds.Calendar.At(new DateOnly(2026, 10, 16), 15);

    // The seeded Blocks, with the Wind Down block switched off.
    private static AppModel BlocksModel(Seed seed, DateTimeOffset? now = null)
    {
        // The optional now goes straight into SeedOptions, so null leaves the seed's own choice of
        // clock.
        var model = Seeds.Model(seed, new SeedOptions { Now = now });
        // FirstOrDefault switches off only the first Wind Down block if a seed had more than one.
        var evening = model.Blocks.FirstOrDefault(block => block.Template == BlockTemplate.WindDown);
        // Seeds without a Wind Down block are left as they are.
        if (evening is not null)
        {
            model.SetEnabled(evening.Id, false);
        }

        return model;
    }

    /// <summary>
    /// Throws if the model has no Deep Work block, so callers only pass seeds that include one;
    /// with several, the first is taken.
    /// </summary>
    private static Guid DeepWorkId(AppModel model) =>
        model.Blocks.First(block => block.Template == BlockTemplate.DeepWork).Id;

    private static FrameworkElement BlocksView(AppModel model, Router? router = null)
    {
        // Without a router a blank one is made, so nothing is selected on the page.
        var page = new BlocksPage(model, router ?? new Router());
        page.Render();
        // Rendering again on every size change lets the page follow the frame's width, which the
        // narrow entries rely on.
        page.View.SizeChanged += (_, _) => page.Render();
        return page.View;
    }

    // Deep Work's menu, from the seeded Blocks.
    private static FrameworkElement BlockMenu(Seed seed)
    {
        var model = BlocksModel(seed);
        var block = model.Block(DeepWorkId(model));
        // The view is pinned top-left so it keeps its own size inside the larger sample frame.
        return new BlockMenuView(BlocksText.Menu(model, block), block.Name, true)
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
        };
    }

    private static BlockEditorPage EditorPage(AppModel model, Editor editor)
    {
        // The editor to show travels in the router, which the page is constructed with.
        var page = new BlockEditorPage(model, new Router { Editor = editor });
        page.Render();
        page.View.SizeChanged += (_, _) => page.Render();
        // Returns the page rather than its view so callers can drive Save, SafetyCheck or
        // UltraHardOff on it.
        return page;
    }

    private static FrameworkElement EditorView(AppModel model, Editor editor) => EditorPage(model, editor).View;

    // The editor open on the seeded Deep Work.
    private static FrameworkElement EditDeepWork(Seed seed)
    {
        var model = BlocksModel(seed);
        return EditorView(model, new Editor.EditBlock(DeepWorkId(model)));
    }

    // Saving with the required boxes empty.
    private static FrameworkElement EditorProblems()
    {
        // An empty seed and a new block with no template give a form with nothing filled in.
        var page = EditorPage(Seeds.Model(Seed.Empty), new Editor.NewBlock(null));
        // Saving straight after the first render makes the page show its problems before the
        // sample is ever displayed.
        page.Save();
        return page.View;
    }

    // D03-Safety.
    private static FrameworkElement SafetySample()
    {
        var page = EditorPage(Seeds.Model(Seed.Empty), new Editor.NewBlock(BlockTemplate.DeepWork));
        // SafetyCheck is started on Loaded, after the view is in the tree, not right after
        // construction.
        page.View.Loaded += (_, _) => page.SafetyCheck();
        return page.View;
    }

    // D06: deleting Wind Down, the Blocks page behind the dialog.
    private static FrameworkElement DeleteSample()
    {
        // Friday's fixed instant is passed so the Firm seed is taken at that moment rather than at
        // its default.
        var model = BlocksModel(Seed.Firm, Friday);
        var windDown = model.Blocks.First(block => block.Template == BlockTemplate.WindDown);
        // Selecting Wind Down in the router marks it as the selected block under the dialog.
        var view = BlocksView(model, new Router { SelectedBlock = windDown.Id });
        // The dialog needs the view's XamlRoot, which is only set once the view is loaded; its
        // task is not awaited, so the handler returns while it shows.
        view.Loaded += (_, _) => BlockDialogs.ConfirmDeleteAsync(view.XamlRoot, windDown.Name);
        return view;
    }

    // D07: turning off Deep Work while it runs.
    private static FrameworkElement TurnOffSample()
    {
        var model = BlocksModel(Seed.Running);
        var view = BlocksView(model);
        // The name is read at load time from the same Deep Work block that DeepWorkId picks.
        view.Loaded += (_, _) => BlockDialogs.ConfirmTurnOffAsync(view.XamlRoot, model.Block(DeepWorkId(model)).Name);
        return view;
    }

    // Turning Ultra Hard mode off, from the editor.
    private static FrameworkElement UltraOffSample()
    {
        // An Ultra Hard seed taken at a fixed afternoon instant, then the editor opened on its
        // Deep Work block.
        var model = BlocksModel(Seed.UltraHard, Seeds.Calendar.At(new DateOnly(2026, 10, 12), 14));
        var page = EditorPage(model, new Editor.EditBlock(DeepWorkId(model)));
        // UltraHardOff is started only after load, once the page is in the tree.
        page.View.Loaded += (_, _) => page.UltraHardOff();
        return page.View;
    }

    // The Breathe page over a stopped clock: one reach earlier today,
    // and breaths yesterday and today.
    private static FrameworkElement BreathePageSample()
    {
        // ClockRuns false keeps the environment's clock still, so events placed relative to today
        // stay where they are.
        var deps = Seeds.Environment(Seed.Running, new SeedOptions { ClockRuns = false });
        var calendar = deps.Calendar;
        // Today is the calendar day of Seeds.DefaultNow, not of the host's clock.
        var today = calendar.Day(Seeds.DefaultNow);
        var yesterday = today.AddDays(-1);
        // Pruning with DateTimeOffset.MaxValue as the cutoff runs before the appends, so the
        // events added below are not touched by it.
        deps.Store.PruneEvents(DateTimeOffset.MaxValue);
        // The reach sits twenty seconds before the 10:31 breath, at 10:30:40, so the breath
        // follows it.
        var reached = calendar.At(today, 10, 31) - TimeSpan.FromSeconds(20);
        deps.Store.Append(new ActivityEvent.ReachedFor(
            UnlockTarget.ForApp(new AppId("slack.exe")), reached));

        // Each tuple is one breath: when, style, length and how it was entered. Two fall on
        // yesterday and two on today.
        foreach (var (at, style, length, entry) in new[]
        {
            (calendar.At(yesterday, 12, 10), BreathStyle.Ground, BreathLength.Five, BreathEntry.Pause),
            (calendar.At(yesterday, 16, 40), BreathStyle.Calm, BreathLength.One, BreathEntry.Breathe),
            (calendar.At(today, 9, 58), BreathStyle.Calm, BreathLength.Three, BreathEntry.Arrive),
            (calendar.At(today, 10, 31), BreathStyle.Calm, BreathLength.One, BreathEntry.Breathe),
        })
        {
            // The recorded seconds come from the length; each record carries true and has no mood.
            deps.Store.Append(new ActivityEvent.Breath(new BreathRecord(
                new SessionKey(style, length), entry, at, length.Seconds, true, null)));
        }

        // The model is built from the filled environment and started before the page is made from
        // it.
        var model = new AppModel(deps);
        model.Start();
        // Pages.Make builds the page from its Page key with an empty router, then it is rendered
        // once.
        var view = Pages.Make(Page.Breathe, model, new Router());
        view.Render();
        return view.View;
    }

    // --- Registry ---------------------------------------------------------

    public static IReadOnlyList<GallerySample> List => All;

    /// <summary>
    /// Ordinal, case-insensitive match on the name. Returns null when nothing matches, and the
    /// earliest registered sample if names repeat.
    /// </summary>
    public static GallerySample? Find(string name) =>
        All.FirstOrDefault(sample => string.Equals(sample.Name, name, System.StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// The order of these calls, and of the calls within each group, is the order List reports.
    /// </summary>
    static GallerySamples()
    {
        // Each entry is name, width, height, builder, and the board frame label, or null when the
        // sample has no board.
        Add("type", 920, 760, TypeRamp, null);
        Add("orb", 760, 320, OrbSizes, "Orb");
        Add("controls", 920, 560, Controls, null);
        AddSurfaces();
        AddTray();
        AddToday();
        AddBlocks();
        AddLists();
        AddInsights();
        AddBreathePage();
        AddSettings();
        AddHelp();
        AddWindows();
    }

    private static void AddSurfaces()
    {
        // Every pause sample wraps a PauseState from the builders further down. Picker, CheckIn
        // and the others differ only in which fields they set.
        Add("veil-picker-gentle", 920, 640, () => Pause(Picker(PauseMode.Gentle)), "WVeil picker gentle");
        Add("veil-picker-firm", 920, 640, () => Pause(Picker(PauseMode.Firm)), "WVeil picker firm");
        Add("veil-player", 920, 640, () => Pause(Player()), "WVeil player");
        Add("veil-checkin-gentle", 920, 640, () => Pause(CheckIn(PauseMode.Gentle)), "WVeil checkin gentle");
        Add("veil-checkin-firm", 920, 640, () => Pause(CheckIn(PauseMode.Firm)), "WVeil checkin firm");
        Add("veil-checkin-ultra", 920, 640, () => Pause(CheckIn(PauseMode.UltraHard)), "WVeil checkin ultra");
        // Emptying OpenLengths after CheckIn drops the open choices while keeping the Gentle title
        // and context; the footnote takes the ended-early line.
        Add("veil-checkin-early", 920, 640, () => Pause(CheckIn(PauseMode.Gentle) with
        {
            OpenLengths = [],
            Footnote = Copy.Pause.EndedEarly("Slack"),
        }), "prototype: ended early");
        Add("veil-ended", 920, 640, () => Pause(Ended()), "WVeil ended");
        Add("veil-stayed", 920, 640, () => Pause(Stayed()), "V03");
        Add("veil-resting", 920, 640, () => Pause(Resting()), "V13");
        Add("veil-begun", 920, 640, () => Pause(Begun()), "V14");
        // Context is replaced after Picker has already built Arrival from the base context, so the
        // arrival line still carries the original blocked text.
        Add("veil-notblocked", 920, 640, () => Pause(Picker(PauseMode.Gentle) with
        {
            Context = Copy.Pause.NotBlocked("Slack"),
        }), "V15");
        // The room samples use a wider frame and the Room variant, each adding its own note.
        Add("room-small", 1536, 816, () => Pause(Picker(PauseMode.Gentle) with
        {
            Variant = VeilVariant.Room,
            Note = Copy.Pause.RoomSmallWindow("Slack"),
        }), "V16");
        Add("room-fullscreen", 1536, 816, () => Pause(Picker(PauseMode.Gentle) with
        {
            Variant = VeilVariant.Room,
            Note = Copy.Pause.RoomFullScreen("Slack"),
        }), "V11 picker");
        // Passing another app name changes the base context, the arrival line and the note
        // together.
        Add("room-game", 1536, 816, () => Pause(Picker(PauseMode.Gentle, "Skyward") with
        {
            Variant = VeilVariant.Room,
            Note = Copy.Pause.RoomGame("Skyward"),
        }), "V06");
        Add("room-player", 1536, 816, () => Pause(Player() with { Variant = VeilVariant.Room }), "V11");
        Add("tab-picker", 860, 520, () => Pause(Picker(PauseMode.Gentle, "youtube.com") with
        {
            Variant = VeilVariant.Tab,
        }), "V07");
        // Uses a website name as the app. Unlike tab-picker it keeps the default variant and only
        // adds a note.
        Add("tab-window", 1100, 740, () => Pause(Picker(PauseMode.Gentle, "youtube.com") with
        {
            Note = Copy.Pause.TabWindow("youtube.com", "Vivaldi"),
        }), "V08");
    }

    private static void AddTray()
    {
        // Each iteration gets its own state variable, so every lambda builds the flyout for its
        // own state, not the last one. These names are TrayCase's cases, and running falls to its
        // default.
        foreach (var state in new[] { "running", "unlock", "focus", "ultra", "none", "fix", "switchedoff" })
        {
            Add("flyout-" + state, 320, 470, () => FlyoutSample(state), "WFlyout " + state);
        }

        foreach (var variant in new[] { "tray", "firm", "ultra" })
        {
            // menu-tray has no case of its own in MenuSample and ends up on the none facts.
            Add("menu-" + variant, 300, 300, () => MenuSample(variant), "WMenu " + variant);
        }

        Add("tray-icons", 800, 420, TrayIcons, "T02");
    }

    private static void AddToday()
    {
        // The same Running Today page at two frame sizes. Only the label tells the wider one
        // apart.
        Add("today-gentle", 860, 692, () => Today(Seed.Running), "WToday gentle");
        Add("today-two-columns", 1295, 783, () => Today(Seed.Running), "M01 (WToday gentle, cols 2)");
        Add("today-firm", ContentWidth, ContentHeight, () => Today(Seed.Firm), "M22");
        Add("today-ultra", ContentWidth, ContentHeight, () => Today(Seed.UltraHard), "D04");
        Add("today-focus", ContentWidth, ContentHeight, () => Today(Seed.Focus), "M16");
        Add("today-nothing-this-week", ContentWidth, ContentHeight, () => Today(Seed.NothingThisWeek), "M17");
        Add("today-first", ContentWidth, ContentHeight, () => Today(Seed.FirstDay), "M18");
        Add("today-uncovered", ContentWidth, ContentHeight, () => Today(Seed.Uncovered), "M19");
        Add("today-no-blocks", ContentWidth, ContentHeight, () => Today(Seed.Empty), "M21");
        Add("today-orb-hidden", ContentWidth, ContentHeight, () => Today(Seed.OrbHidden), "M03");
        Add("today-startup", 591, 639, () => Today(Seed.StartupRemoved), "M02 (WToday startup)");
        Add("today-switched-off", ContentWidth, ContentHeight, () => Today(Seed.SwitchedOff), "U02");
        Add("today-blocking-failed", ContentWidth, ContentHeight, () => Today(Seed.Error), "no board: blocking couldn't start");
        Add("today-unlock", ContentWidth, ContentHeight, () => Today(Seed.Unlock), "no board: an unlock on the Now card, T03's moment");
        // The callback only sets a dialog on the router. Today runs it on the page's first load,
        // and it names the seed's first block.
        Add("dialog-turn-off", ContentWidth, ContentHeight, () => Today(Seed.Running, (_, model, router) =>
        {
            router.Dialog = new Dialog.TurnOff(model.Blocks[0].Id);
            return Task.CompletedTask;
        }), "D07");
        Add("dialog-focus-now", ContentWidth, ContentHeight, () => Today(Seed.Running, (_, _, router) =>
        {
            router.Dialog = new Dialog.FocusNow(null);
            return Task.CompletedTask;
        }), "D02");
        // From here the callbacks show dialogs directly through the view's XamlRoot and return
        // their task.
        Add("dialog-focus-arrive", ContentWidth, ContentHeight, () => Today(Seed.Running, (root, model, _) =>
            FocusNowDialog.ShowAsync(root, model, null, 20)), "no board: the Arrive breath (the Mac's sheet)");
        // The emergency and end-early entries differ only in kind, seed, one passed value and an
        // optional starting step. The question samples pass 0 with Step.Question.
        Add("dialog-emergency-breath", ContentWidth, ContentHeight, () => Today(Seed.UltraHard, (root, model, _) =>
            EndingDialog.ShowAsync(root, model, EndingDialog.Kind.Emergency, model.Blocks[0].Id, null, 42, null)), "WEnding emergency breath");
        Add("dialog-emergency-question", ContentWidth, ContentHeight, () => Today(Seed.UltraHard, (root, model, _) =>
            EndingDialog.ShowAsync(root, model, EndingDialog.Kind.Emergency, model.Blocks[0].Id, null, 0, EndingDialog.Step.Question)), "WEnding emergency question");
        // NoExitsLeft returns a ready model, so this entry goes through the model overload of
        // Today and passes null for both the value and the step.
        Add("dialog-emergency-none", ContentWidth, ContentHeight, () => Today(NoExitsLeft(), (root, model, _) =>
            EndingDialog.ShowAsync(root, model, EndingDialog.Kind.Emergency, model.Blocks[0].Id, null, null, null)), "WEnding emergency none");
        Add("dialog-end-early-breath", ContentWidth, ContentHeight, () => Today(Seed.Firm, (root, model, _) =>
            EndingDialog.ShowAsync(root, model, EndingDialog.Kind.EndEarly, model.Blocks[0].Id, null, 56, null)), "WEnding endEarly breath");
        Add("dialog-end-early-question", ContentWidth, ContentHeight, () => Today(Seed.Firm, (root, model, _) =>
            EndingDialog.ShowAsync(root, model, EndingDialog.Kind.EndEarly, model.Blocks[0].Id, null, 0, EndingDialog.Step.Question)), "WEnding endEarly question");
    }

    private static void AddBlocks()
    {
        // blocks-running and blocks-next share the Firm seed; only blocks-next pins the clock to
        // Friday.
        Add("blocks-running", ContentWidth, ContentHeight, () => BlocksView(BlocksModel(Seed.Firm)), "WBlocks running");
        Add("blocks-next", ContentWidth, ContentHeight, () => BlocksView(BlocksModel(Seed.Firm, Friday)), "WBlocks running=false");
        Add("blocks-ultra", ContentWidth, ContentHeight, () => BlocksView(BlocksModel(Seed.UltraHard)), "WBlocks ultra");
        Add("blocks-gentle", ContentWidth, ContentHeight, () => BlocksView(BlocksModel(Seed.Running)), "WBlocks, Gentle running");
        // Uses the plain empty model; BlocksModel would find no Wind Down to switch off in it
        // anyway.
        Add("blocks-empty", ContentWidth, ContentHeight, () => BlocksView(Seeds.Model(Seed.Empty)), "M15-BlocksEmpty");
        Add("blocks-narrow", NarrowWidth, ContentHeight, () => BlocksView(BlocksModel(Seed.Firm)), "WBlocks in a 500 window (M02)");
        // Block menus get small fixed frames, and BlockMenu pins the view top-left inside them.
        Add("blocks-menu-gentle", 280, 300, () => BlockMenu(Seed.Running), "WMenu block");
        Add("blocks-menu-firm", 280, 300, () => BlockMenu(Seed.Firm), "WMenu blockFirm");
        Add("blocks-menu-ultra", 280, 300, () => BlockMenu(Seed.UltraHard), "WMenu blockUltra");
        Add("block-editor", ContentWidth, ContentHeight, () => EditorView(Seeds.Model(Seed.Empty), new Editor.NewBlock(BlockTemplate.DeepWork)), "D01-BlockEditor");
        Add("block-editor-narrow", NarrowWidth, ContentHeight, () => EditorView(Seeds.Model(Seed.Empty), new Editor.NewBlock(BlockTemplate.DeepWork)), "D01 in a 500 window (M02)");
        Add("block-editor-firm", ContentWidth, ContentHeight, () => EditDeepWork(Seed.Firm), "D01, a running Firm Block");
        Add("block-editor-ultra", ContentWidth, ContentHeight, () => EditDeepWork(Seed.UltraHard), "D01, Ultra Hard mode running (read-only)");
        Add("block-editor-problems", ContentWidth, ContentHeight, EditorProblems, "D01, Save with nothing filled in");
        Add("block-safety", ContentWidth, ContentHeight, SafetySample, "D03-Safety");
        Add("block-delete", ContentWidth, ContentHeight, DeleteSample, "D06-Delete");
        Add("block-turnoff", ContentWidth, ContentHeight, TurnOffSample, "D07-TurnOff");
        Add("block-ultra-off", ContentWidth, ContentHeight, UltraOffSample, "Turn Ultra Hard mode off (24 hours)");
    }

    private static void AddLists()
    {
        // Arguments are seed, the ready-made list to select, search text and whether to preview a
        // drop; every lists sample selects Chat.
        Add("lists", ContentWidth, ContentHeight, () => ListsSample(Seed.Running, ReadyMadeListId.Chat), "WLists default (M05)");
        Add("lists-search", ContentWidth, ContentHeight, () => ListsSample(Seed.Running, ReadyMadeListId.Chat, "twitch"), "WLists search (M06)");
        Add("lists-drop", ContentWidth, ContentHeight, () => ListsSample(Seed.Running, ReadyMadeListId.Chat, "", true), "WLists drop (M07)");
        Add("lists-narrow", NarrowWidth, ContentHeight, () => ListsSample(Seed.Running, ReadyMadeListId.Chat), "WLists below 760 (M02)");
        // EditorSample applies a hover index and an invalid typed entry on Loaded; -1 and null
        // mean neither.
        Add("list-editor", ContentWidth, ContentHeight, () => EditorSample(Seed.Running, ReadyMadeListId.Chat, 1), "WListEditor default (M08)");
        Add("list-editor-invalid", ContentWidth, ContentHeight, () => EditorSample(Seed.Running, ReadyMadeListId.Chat, -1, "twitch tv"), "WListEditor invalid (M09)");
        // A null list opens a new List rather than editing a ready-made one.
        Add("list-editor-new", ContentWidth, ContentHeight, () => EditorSample(Seed.Running, null), "WListEditor, a new List");
        Add("list-editor-firm", ContentWidth, ContentHeight, () => EditorSample(Seed.Firm, ReadyMadeListId.Chat), "WListEditor while Deep Work is Firm");
        Add("list-delete", ContentWidth, ContentHeight, ListDeleteSample, "D09");
    }

    private static void AddInsights()
    {
        // The week sample shows tip index 3 on load, the month sample shows no tip, and the
        // scrolled sample scrolls to the end after rendering.
        Add("insights-week", ContentWidth, ContentHeight, () => InsightsSample(InsightsRange.Week, 3), "WInsights week (M11)");
        Add("insights-month", ContentWidth, ContentHeight, () => InsightsSample(InsightsRange.ThirtyDays), "WInsights month (M12)");
        Add("insights-first", ContentWidth, ContentHeight, InsightsFirst, "WInsights empty (M13)");
        Add("insights-more", ContentWidth, ContentHeight, () => InsightsSample(InsightsRange.Week, null, true), "WInsights scrolled (M14)");
    }

    private static void AddBreathePage()
    {
        Add("breathe-page", ContentWidth, ContentHeight, BreathePageSample, "WBreathePage (M10)");
    }

    private static void AddSettings()
    {
        // AddPane wraps SettingsSample. Optional SeedOptions change the seed, setup edits the
        // model or router before the page is built, and width or height override the content size.
        AddPane("settings-general", Seed.OrbHidden, SettingsPane.General, "S01-General");
        AddPane("settings-shortcut-taken", Seed.OrbHidden, SettingsPane.General, "S06-ShortcutTaken", new SeedOptions { ShortcutTaken = "focus" });
        AddPane("settings-blocking", Seed.Running, SettingsPane.Blocking, "WSettings blocking");
        AddPane("settings-blocking-locked", Seed.UltraHard, SettingsPane.Blocking, "S02-Blocking");
        AddPane("settings-browsers", Seed.Running, SettingsPane.Browsers, "S03-Browsers");
        // The setup turns on BlockUncoveredBrowsers through model.Update before the page is
        // constructed.
        AddPane("settings-browsers-held", Seed.Firm, SettingsPane.Browsers, "WSettings browsers, Firm", setup: (model, _) =>
            model.Update(settings => settings with { BlockUncoveredBrowsers = true }));
        AddPane("settings-breathing", Seed.Running, SettingsPane.Breathing, "S05-Breathing");
        AddPane("settings-notifications", Seed.Running, SettingsPane.Notifications, "W04-Focus", setup: (model, _) =>
        {
            // Only the ready-made Social and Chat lists are picked, and their ids become the list
            // choice that goes with following Windows focus.
            var quiet = model.Lists
                .Where(list => list.ReadyMade is ReadyMadeListId.Social or ReadyMadeListId.Chat)
                .Select(list => list.Id);
            model.Update(settings => settings with
            {
                FollowWindowsFocus = true,
                WindowsFocusLists = new ListChoice([.. quiet]),
            });
        });
        AddPane("settings-about", Seed.Running, SettingsPane.About, "S04-About");
        // The reset dialog is already on the router when SettingsPage is constructed with it.
        AddPane("settings-reset", Seed.Running, SettingsPane.About, "D08-Reset", setup: (_, router) =>
            router.Dialog = new Dialog.ResetAllData());
        AddPane("settings-reset-waits", Seed.Firm, SettingsPane.About, "D08-Reset, Firm");
        // Guard panes use the taller GuardHeight, and their options pass guard and account states
        // into the seed.
        AddPane("settings-guard-standard", Seed.UltraHard, SettingsPane.Blocking, "U04 guard on, standard account", new SeedOptions { Guard = "on", Account = "standard" }, height: GuardHeight);
        AddPane("settings-guard-admin", Seed.Running, SettingsPane.Blocking, "U04 guard on, administrator", new SeedOptions { Guard = "on", Account = "admin" }, height: GuardHeight);
        AddPane("settings-guard-waiting", Seed.Running, SettingsPane.Blocking, "U04 waiting", new SeedOptions { Guard = "waiting" }, height: GuardHeight);
        AddPane("settings-guard-stopped", Seed.Running, SettingsPane.Blocking, "U05 stopped", new SeedOptions { Guard = "stopped" }, height: GuardHeight);
        AddPane("settings-general-narrow", Seed.OrbHidden, SettingsPane.General, "M02 width", width: NarrowWidth);
        AddPane("settings-blocking-narrow", Seed.UltraHard, SettingsPane.Blocking, "M02 width", width: NarrowWidth);

        // A static local function, so it captures nothing. Every argument is held by the builder
        // lambda, which runs only when the sample is built.
        static void AddPane(
            string name, Seed seed, SettingsPane pane, string board, SeedOptions? options = null,
            Action<AppModel, Router>? setup = null, int width = ContentWidth, int height = ContentHeight) =>
            Add(name, width, height, () => SettingsSample(seed, pane, options, setup), board);
    }

    private static void AddHelp()
    {
        // Every help topic is shown on the Running seed, with the shared BoardVersion as its About
        // facts.
        AddTopic("help-dalraro", HelpTopic.DalraroHelp, "M20-Help, Dalraro help");
        AddTopic("help-differences", HelpTopic.WhatsDifferentOnAPc, "M20-Help, What's different on a PC");
        AddTopic("help-keys", HelpTopic.KeyboardShortcuts, "K01-Keys");
        AddTopic("help-feedback", HelpTopic.SendFeedback, "M20-Help, Send feedback");
        AddTopic("help-keys-narrow", HelpTopic.KeyboardShortcuts, "K01-Keys, one column", NarrowWidth);

        static void AddTopic(string name, HelpTopic topic, string board, int width = ContentWidth) =>
            Add(name, width, ContentHeight, () => HelpSample(topic), board);
    }

    private static void AddWindows()
    {
        // BreatheSample hands the seeded model to these lambdas to make a BreatheState. The picker
        // reads style, length, sound and captions straight from it.
        Add("breathe-picker", 520, 560, () => BreatheSample(m =>
            BreatheState.Picker(m.Settings.Style, m.Settings.Length, m.CaptionsOn, m.Settings.SoundOn, BreatheLayout.Window)), "B03");
        // The player samples sit 11 seconds into the One-length Calm script; the paused one only
        // swaps cue, caption and pose.
        Add("breathe-player", 520, 560, () => BreatheSample(m =>
            Playing(m, BreathLength.One, 11, false, BreatheLayout.Window)), "WBreathe player");
        Add("breathe-paused", 520, 560, () => BreatheSample(m =>
            Playing(m, BreathLength.One, 11, true, BreatheLayout.Window)), "WBreathe player, paused");
        // The finished sample shows today's breath count plus one; the ended-early one keeps the
        // count and carries a Calmer mood.
        Add("breathe-after", 520, 560, () => BreatheSample(m =>
            BreatheState.After(true, m.Today.Breaths + 1, null, BreatheLayout.Window)), "B04");
        Add("breathe-after-early", 520, 560, () => BreatheSample(m =>
            BreatheState.After(false, m.Today.Breaths, Mood.Calmer, BreatheLayout.Window)), "WBreathe after, ended early");
        // Full-screen and large layouts both sit 36 seconds into the Three-length script and
        // differ only in layout and frame size.
        Add("breathe-full", 1536, 864, () => BreatheSample(m =>
            Playing(m, BreathLength.Three, 36, false, BreatheLayout.FullScreen)), "B05");
        Add("breathe-large", 1100, 740, () => BreatheSample(m =>
            Playing(m, BreathLength.Three, 36, false, BreatheLayout.Large)), "B05, maximised");
        // The floating orb samples differ only in state and whether controls are forced on.
        Add("floating-orb", 200, 200, () => FloatingSample(
            FloatingState.Of(Moment(BreathLength.One, 20, true), BreathStyle.Calm), true), "B02");
        Add("floating-orb-still", 200, 200, () => FloatingSample(
            FloatingState.Of(Moment(BreathLength.One, 20, true), BreathStyle.Calm), false), "B02, no pointer");
        Add("floating-orb-ready", 200, 200, () => FloatingSample(
            FloatingState.Ready(BreathStyle.Calm, BreathLength.One), false), "B02, before the breath");
        // Each first-run sample renders one step. Only firstrun-breathing passes a moment, which
        // also turns breathing on.
        Add("firstrun-welcome", 720, 560, () => FirstRunSample(FirstRunStep.Breathe), "F00");
        Add("firstrun-breathing", 720, 560, () => FirstRunSample(FirstRunStep.Breathe, Moment(BreathLength.One, 11, true)), "F00, the breath");
        Add("firstrun-setup", 720, 560, () => FirstRunSample(FirstRunStep.ThisPc), "F01");
        Add("firstrun-orb", 720, 560, () => FirstRunSample(FirstRunStep.Orb), "F02");
        Add("firstrun-notify", 720, 560, () => FirstRunSample(FirstRunStep.Notifications), "F03");
        Add("firstrun-block", 720, 560, () => FirstRunSample(FirstRunStep.FirstBlock), "F05");
        Add("firstrun-done", 720, 560, () => FirstRunSample(FirstRunStep.Done), "F04");
    }

    private static void Add(string name, int w, int h, Func<FrameworkElement> build, string? board = null)
    {
        // No checks here: duplicate names are kept, and the builder is stored without being
        // called.
        All.Add(new GallerySample(name, w, h, build, board));
    }

    // --- Foundation and controls -----------------------------------------

    internal static TextBlock T(string text, string role, string brush = "DalraroTextPrimaryBrush")
    {
        // The role name goes into the attached Text.RoleProperty, and the brush is looked up by
        // resource key.
        var block = new TextBlock { Text = text };
        block.SetValue(Text.RoleProperty, role);
        block.Foreground = Brush(brush);
        return block;
    }

    internal static Brush Brush(string key) => Palette.Brush(key);

    private static FrameworkElement TypeRamp()
    {
        var stack = new StackPanel { Spacing = 10, Padding = new Thickness(32) };
        string[] names =
        [
            "VeilTitle", "WinTitle", "WinSubtitle", "VeilCue", "VeilCaption",
            "WinBody", "WinBodyStrong", "WinCaption", "WinNumeral", "VeilButton",
            "VeilTile",
        ];
        foreach (var name in names)
        {
            // Text.Find gives the role whose size and line height are printed at the start of that
            // line.
            var role = Text.Find(name);
            stack.Children.Add(T($"{name} {role.Size}/{role.LineHeight} · Breathe first · {Copy.Pause.BreatheFirst} · 呼吸をはじめる", name));
        }

        return stack;
    }

    private static FrameworkElement OrbSizes()
    {
        var row = new StackPanel
        {
            Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal,
            Spacing = 40,
            Padding = new Thickness(40),
            VerticalAlignment = VerticalAlignment.Center,
        };
        // Four orbs at fixed sizes, then a fifth at 112 in the low pose.
        foreach (var size in new[] { 26, 84, 112, 196 })
        {
            var orb = new Orb { Width = size, Height = size, VerticalAlignment = VerticalAlignment.Center };
            row.Children.Add(orb);
        }

        var low = new Orb { Width = 112, Height = 112, VerticalAlignment = VerticalAlignment.Center };
        // The pose is set on Loaded, once the orb is in the tree.
        low.Loaded += (_, _) => low.SetPose(OrbPose.Low);
        row.Children.Add(low);
        return row;
    }

    private static FrameworkElement Controls()
    {
        var stack = new StackPanel { Spacing = 22, Padding = new Thickness(40), HorizontalAlignment = HorizontalAlignment.Center };
        stack.Children.Add(new CapsuleButton
        {
            Label = Copy.Pause.Begin,
            KeyText = Copy.Pause.EnterKey,
            Size = CapsuleSize.Veil,
            Width = 260,
        });
        stack.Children.Add(new QuietButton { Label = Copy.Pause.StayOff, KeyText = Copy.Pause.EscKey });
        var lengths = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 10, HorizontalAlignment = HorizontalAlignment.Center };
        string[] names = [Copy.Pause.Reset, Copy.Pause.Settle, Copy.Pause.Deep];
        var minutes = new[] { 1, 3, 5 };
        // Three length tiles share the radio group len. Minutes and names line up by index, the
        // key text is the 1-based position, and only the first is checked.
        for (var i = 0; i < 3; i++)
        {
            lengths.Children.Add(new LengthTile
            {
                LengthText = Copy.Pause.TileLength(Formats.N(minutes[i])),
                NameText = names[i],
                KeyText = (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture),
                GroupName = "len",
                IsChecked = i == 0,
            });
        }

        stack.Children.Add(lengths);
        var moods = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center };
        moods.Children.Add(new MoodChip
        {
            Content = Copy.Pause.Calmer,
            GroupName = "mood",
            IsChecked = true,
        });
        moods.Children.Add(new MoodChip
        {
            Content = Copy.Pause.Same,
            GroupName = "mood",
        });
        moods.Children.Add(new MoodChip
        {
            Content = Copy.Pause.Restless,
            GroupName = "mood",
        });
        stack.Children.Add(moods);

        var open = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center };
        open.Children.Add(T(Copy.Pause.OpenFor("Slack"), "VeilChip", "DalraroTextSecondaryBrush"));
        // Open chips for 5, 10 and 15 minutes, with 10 marked as the last choice.
        foreach (var minutesOpen in new[] { 5, 10, 15 })
        {
            open.Children.Add(new OpenChip
            {
                Content = Copy.Pause.OpenLength(Formats.N(minutesOpen)),
                IsLastChoice = minutesOpen == 10,
            });
        }

        stack.Children.Add(open);

        stack.Children.Add(new CapsuleButton
        {
            Label = "Breathe now · 1 min",
            ShowsOrb = true,
            KeyText = "Ctrl+Alt+Shift+B",
            Size = CapsuleSize.Room,
            Width = 288,
        });
        stack.Children.Add(new NoticeBar
        {
            Message = "Dalraro won’t start with Windows, so your Blocks pause after a restart.",
            ActionText = "Turn back on",
            Width = 640,
        });

        return stack;
    }

    private static FrameworkElement HelpSample(HelpTopic topic)
    {
        var model = Seeds.Model(Seed.Running);
        var router = new Router { HelpTopic = topic };
        // About takes the fixed BoardVersion facts.
        var page = new HelpPage(model, router) { About = BoardVersion };
        page.Render();
        return page.View;
    }

    private static FrameworkElement InsightsSample(InsightsRange range, int? tip = null, bool scrolled = false)
    {
        // Pages.Make returns a general page, and the cast requires the Insights key to give an
        // InsightsPage. The model is BoardWeeks' thirty-day history.
        var page = (InsightsPage)Pages.Make(Page.Insights, BoardWeeks(), new Router());
        // Range is set before the first render so the page draws that range.
        page.Range = range;
        page.Render();
        if (tip is { } index)
        {
            // The tip waits for Loaded, when the view is in the tree.
            page.View.Loaded += (_, _) => page.ShowTip(index);
        }

        if (scrolled)
        {
            // Scrolling is called right after Render, without waiting for Loaded.
            page.ScrollToEnd();
        }

        return page.View;
    }

    private static FrameworkElement InsightsFirst()
    {
        var deps = Seeds.Environment(Seed.FirstDay, new SeedOptions { ClockRuns = false });
        var now = Seeds.NowFor(Seed.FirstDay);
        var slack = UnlockTarget.ForApp(new AppId("slack.exe"));
        for (var i = 0; i < 4; i++)
        {
            // For i = 0 to 3 the reaches fall 50, 38, 26 and 14 minutes before the seed's now.
            var at = now - TimeSpan.FromMinutes(50 - (i * 12));
            deps.Store.Append(new ActivityEvent.ReachedFor(slack, at));
            // Only the first two reaches get a 60-second Calmer breath, five seconds after the
            // reach.
            if (i < 2)
            {
                deps.Store.Append(new ActivityEvent.Breath(new BreathRecord(
                    SessionKey.Default, BreathEntry.Breathe, at.AddSeconds(5), 60, true, Mood.Calmer)));
            }

            // Every reach ends in a stay-off. The two breathed ones get it from the check-in 70
            // seconds on, the others from the picker 5 seconds on.
            deps.Store.Append(new ActivityEvent.StayedOff(
                i < 2 ? StayedOffSource.CheckIn : StayedOffSource.Picker, at.AddSeconds(i < 2 ? 70 : 5)));
        }

        var model = new AppModel(deps);
        model.Start();
        var view = Pages.Make(Page.Insights, model, new Router());
        view.Render();
        return view.View;
    }

    // Thirty days of screen time, breaths and reaches behind the
    // Insights page, over a stopped clock.
    internal static AppModel BoardWeeks()
    {
        UnlockTarget App(string id) => UnlockTarget.ForApp(new AppId(id));
        var deps = Seeds.Environment(Seed.Running, new SeedOptions { ClockRuns = false });
        var calendar = deps.Calendar;
        var now = Seeds.DefaultNow;
        var today = calendar.Day(now);
        var store = deps.Store;

        // Pruning at DateTimeOffset.MaxValue runs before anything is appended or set.
        store.PruneEvents(DateTimeOffset.MaxValue);
        // minutes and breathsPerDay are indexed by days back from today, so index 0 is today: 85
        // minutes and 4 breaths.
        var minutes = new[] { 85, 185, 215, 125, 140, 170, 190 };
        var breathsPerDay = new[] { 4, 1, 0, 5, 4, 3, 2 };
        // Breath counts for days 7 to 29 back. The lookup below uses index - 7, so its 23 entries
        // cover exactly those days.
        var earlierDays = new[] { 4, 3, 0, 5, 4, 3, 6, 0, 3, 5, 4, 0, 3, 6, 5, 4, 0, 4, 5, 3, 6, 0, 4 };

        // A measured session on each day: the last seven days' minutes
        // as listed, a spread of totals before them.
        var meter = new ScreenTime();
        // Walks from 29 days back to today, so sessions are recorded oldest first into the same
        // meter.
        for (var index = 29; index >= 0; index--)
        {
            var day = today.AddDays(-index);
            // Older days get 96 plus six times (index·37 mod 17). For index 7, 259 mod 17 is 4, so
            // 96 + 24 = 120 minutes; these totals fall between 96 and 192.
            var total = index < 7 ? minutes[index] : 96 + (index * 37 % 17 * 6);
            // Every session starts at 9:00 on its day.
            meter = Measured(meter, calendar, calendar.At(day, 9), total);
        }

        // The finished meter is stored once, after all thirty sessions.
        store.Set(Dalraro.Data.Keys.ScreenTime, meter);

        // Each day's breaths, twenty-two minutes apart from 9:00, dealt
        // from the queue for the last week or the one for the days before.
        var recent = Sessions(breathsPerDay.Sum(), 2, 7, 9, 7, 1);
        // The earlier queue holds 77 breaths: 8 Five, 20 Three, 49 One; 32 Calmer, 19 Same, 3
        // Restless, 23 with no mood.
        var earlier = Sessions(earlierDays.Sum(), 8, 20, 32, 19, 3);
        // Days are walked from today backwards, so today takes the front of the recent queue: the
        // Five-length, Calmer breaths.
        for (var index = 0; index < 30; index++)
        {
            var when = today.AddDays(-index);
            var count = index < 7 ? breathsPerDay[index] : earlierDays[index - 7];
            var queue = index < 7 ? recent : earlier;
            for (var offset = 0; offset < count; offset++)
            {
                var (length, mood) = queue.Dequeue();
                // Breath k of a day starts 22·k minutes after 9:00, so six breaths run until
                // 10:50.
                var at = calendar.At(when, 9) + TimeSpan.FromMinutes(offset * 22);
                store.Append(new ActivityEvent.Breath(new BreathRecord(
                    new SessionKey(BreathStyle.Calm, length), BreathEntry.Breathe,
                    at, length.Seconds, true, mood)));
            }
        }

        var slack = App("slack.exe");
        var discord = App("discord.exe");
        var whatsApp = App("5319275A.WhatsAppDesktop");
        var youtube = UnlockTarget.ForWebsite("youtube.com");
        var reddit = UnlockTarget.ForWebsite("reddit.com");
        var x = UnlockTarget.ForWebsite("x.com");

        // The last seven days.
        Reaches(store, calendar, today, 0, 7, new[]
        {
            (slack, 14),
            (youtube, 9),
            (discord, 6),
            (whatsApp, 5),
            (reddit, 5),
            (x, 5),
        }, 31);

        // The days before.
        Reaches(store, calendar, today, 7, 30, new[]
        {
            (slack, 38),
            (youtube, 29),
            (reddit, 22),
            (discord, 15),
            (whatsApp, 12),
            (x, 11),
        }, 97);

        // Four one-off events a few days back: two early ends, one emergency exit and one Ultra
        // Hard bypass.
        store.Append(new ActivityEvent.EndedEarly("Deep Work", calendar.At(today.AddDays(-3), 10, 30)));
        store.Append(new ActivityEvent.EndedEarly("Focus", calendar.At(today.AddDays(-5), 15)));
        store.Append(new ActivityEvent.EmergencyExit("Deep Work", calendar.At(today.AddDays(-4), 11)));
        store.Append(new ActivityEvent.UltraHardBypassed(calendar.At(today.AddDays(-2), 20)));

        // The model is started over the filled store and returned for InsightsSample to build its
        // page on.
        var model = new AppModel(deps);
        model.Start();
        return model;
    }

    // The breaths a span of days deals from: the first five minutes
    // long, then three, the rest one; moods likewise Calmer, Same and
    // Restless in turn, then none.
    private static Queue<(BreathLength, Mood?)> Sessions(int count, int fives, int threes, int calmer, int same, int restless)
    {
        // For count 19 with fives 2 and threes 7, items 0–1 are Five, 2–8 Three and 9–18 One.
        var queue = new Queue<(BreathLength, Mood?)>();
        for (var index = 0; index < count; index++)
        {
            var length = index < fives
                ? BreathLength.Five
                : index < fives + threes ? BreathLength.Three : BreathLength.One;
            // Moods use their own thresholds, independent of the lengths: Calmer, then Same, then
            // Restless, then null for whatever is left.
            Mood? mood = index < calmer
                ? Mood.Calmer
                : index < calmer + same ? Mood.Same : index < calmer + same + restless ? Mood.Restless : null;
            queue.Enqueue((length, mood));
        }

        return queue;
    }

    private static void Reaches(
        Dalraro.Data.IDalraroStore store, DalraroCalendar calendar, DateOnly today, int from, int to,
        (UnlockTarget Target, int Count)[] targets, int stayedOff)
    {
        // One index runs across all targets, so reaches are dealt round the days in turn instead
        // of grouping one target on one day.
        var index = 0;
        foreach (var (target, count) in targets)
        {
            for (var slot = 0; slot < count; slot++)
            {
                // The day is from + (index mod span) days back. In the recent call, with span 7,
                // index 8 lands one day back.
                var day = today.AddDays(-(from + (index % (to - from))));
                // Each full pass over the span adds seven minutes after 9:01. In the recent call
                // index 8 is at 9:08, and its 44 reaches make six passes plus two.
                var at = calendar.At(day, 9, 1) + TimeSpan.FromMinutes((index / (to - from)) * 7);
                store.Append(new ActivityEvent.ReachedFor(target, at));
                // Only the first stayedOff reaches overall (31 recent, 97 earlier) get a check-in
                // stay-off, 90 seconds after the reach.
                if (index < stayedOff)
                {
                    store.Append(new ActivityEvent.StayedOff(StayedOffSource.CheckIn, at.AddSeconds(90)));
                }

                index++;
            }
        }
    }

    // A session on Microsoft Edge with activity every minute.
    private static ScreenTime Measured(ScreenTime meter, DalraroCalendar calendar, DateTimeOffset start, int minutes)
    {
        var now = start;
        // Each Record returns the meter the next step builds on: the session opens, one app comes
        // to the front, then one activity is recorded per minute.
        meter = meter.Record(new ScreenTimeEvent.Started(now), calendar);
        meter = meter.Record(new ScreenTimeEvent.Frontmost(new AppId("msedge.exe"), now), calendar);
        for (var index = 0; index < minutes; index++)
        {
            meter = meter.Record(new ScreenTimeEvent.Activity(now, now), calendar);
            // The clock moves one minute per activity, so Stopped lands minutes after start: 85
            // minutes from 9:00 stops at 10:25.
            now += TimeSpan.FromMinutes(1);
        }

        return meter.Record(new ScreenTimeEvent.Stopped(now), calendar);
    }

    /// <summary>
    /// A fresh model and an empty router for each sample.
    /// </summary>
    private static (AppModel Model, Router Router) ListsCase(Seed seed) =>
        (Seeds.Model(seed), new Router());

    /// <summary>
    /// Throws if the model has no list of that ready-made kind.
    /// </summary>
    private static Guid ReadyMadeId(AppModel model, ReadyMadeListId id) =>
        model.Lists.First(list => list.ReadyMade == id).Id;

    private static FrameworkElement ListsSample(Seed seed, ReadyMadeListId selected, string search = "", bool drop = false)
    {
        var (model, router) = ListsCase(seed);
        // The Video list is saved without that site only when a search is given.
        if (search.Length > 0)
        {
            // Video without twitch.tv while searching.
            var video = model.List(ReadyMadeId(model, ReadyMadeListId.Video));
            model.Save(video with { Websites = video.Websites.Remove("twitch.tv") });
        }

        // Selection and search text go on the router before the page is made.
        router.SelectedList = ReadyMadeId(model, selected);
        router.ListSearch = search;
        var page = new ListsPage(model, router);
        page.Render();
        if (search.Length > 0)
        {
            // The search field takes focus once the page is loaded.
            page.View.Loaded += (_, _) => router.FocusListSearch = true;
        }

        if (drop)
        {
            // Telegram dragged over Chat.
            var telegram = new InstalledApp(new AppId("telegram.exe"), "Telegram", "C:\\Users\\Someone\\Desktop\\Telegram.lnk", null, null);
            // The preview runs on Loaded. The app record is built here in code.
            page.View.Loaded += (_, _) => page.PreviewDrop(ReadyMadeId(model, ReadyMadeListId.Chat), telegram);
        }

        return page.View;
    }

    // The List editor, on a ready-made List or a new one, optionally
    // hovering a row or holding an invalid entry.
    private static FrameworkElement EditorSample(Seed seed, ReadyMadeListId? list, int hover = -1, string? typed = null)
    {
        var (model, router) = ListsCase(seed);
        // A null list opens a new List, otherwise the matching ready-made one.
        router.Edit(list is { } id ? new Editor.EditList(ReadyMadeId(model, id)) : new Editor.NewList(null));
        var page = new ListEditorPage(model, router);
        page.Render();
        // The hover and invalid previews are applied after load; -1 and null skip them.
        page.View.Loaded += (_, _) =>
        {
            if (hover >= 0)
            {
                page.PreviewHover(hover);
            }

            if (typed is not null)
            {
                page.PreviewInvalid(typed);
            }
        };
        return page.View;
    }

    // Deleting Social, over the Lists page with Chat selected.
    private static FrameworkElement ListDeleteSample()
    {
        var (model, router) = ListsCase(Seed.Running);
        router.SelectedList = ReadyMadeId(model, ReadyMadeListId.Chat);
        var page = new ListsPage(model, router);
        page.Render();
        var social = model.List(ReadyMadeId(model, ReadyMadeListId.Social));
        // Social is looked up before load; the dialog is created and shown on Loaded, when the
        // XamlRoot exists, with Chat still selected underneath.
        page.View.Loaded += (_, _) => DeleteListDialog.Create(page.View.XamlRoot, model, social).ShowAsync();
        return page.View;
    }

    // --- The pause surface (V01–V16) --------------------------------------

    private static PauseView Pause(PauseState state)
    {
        // Constructed with null. The same captured state is rendered now and again on every
        // Loaded.
        var view = new PauseView(null);
        view.Loaded += (_, _) => view.Render(state);
        view.Render(state);
        return view;
    }

    /// <summary>
    /// A fixed midday instant formatted in UTC, so every pause line shows the same time whatever
    /// the host's zone.
    /// </summary>
    private static string Noon => Formats.Time(new DateTimeOffset(2026, 10, 24, 12, 0, 0, TimeSpan.Zero), TimeZoneInfo.Utc);

    /// <summary>
    /// Gentle gets the breathe-first title and blocked context; Firm and Ultra Hard both get the
    /// not-right-now title and firm context.
    /// </summary>
    private static PauseState Base(PauseMode mode, string app = "Slack") => new()
    {
        Mode = mode,
        Begin = Copy.Pause.Begin,
        StayOff = Copy.Pause.StayOff,
        BreatheAgain = Copy.Pause.BreatheAgain,
        HowDoYouFeel = Copy.Pause.HowDoYouFeel,
        EnterKey = Copy.Pause.EnterKey,
        EscKey = Copy.Pause.EscKey,
        LengthGroup = Copy.Pause.LengthGroup,
        MoodGroup = Copy.Pause.MoodGroup,
        Title = mode == PauseMode.Gentle ? Copy.Pause.BreatheFirst : Copy.Pause.NotRightNow,
        Context = mode == PauseMode.Gentle
            ? Copy.Pause.Blocked(app, Noon, "Deep Work")
            : Copy.Pause.FirmContext("Deep Work", Noon),
    };

    private static PauseState Picker(PauseMode mode, string app = "Slack")
    {
        var state = Base(mode, app);
        string[] names = [Copy.Pause.Reset, Copy.Pause.Settle, Copy.Pause.Deep];
        // Three tiles for 1, 3 and 5 minutes, paired with names by index. Each label also gives
        // its position out of 3, so the Settle tile is 2 of 3.
        var tiles = new[] { 1, 3, 5 }
            .Select((minutes, i) => (Copy.Pause.TileLength(Formats.N(minutes)), names[i],
                Copy.Pause.TileLabel(minutes, names[i], Formats.N(i + 1), Formats.N(3))))
            .ToList();

        // SelectedTile 0 selects the one-minute tile. Arrival is built from the base context and
        // title, so a later with that changes Context leaves it unchanged.
        return state with
        {
            Step = PauseStep.Picker,
            Tiles = tiles,
            SelectedTile = 0,
            Arrival = Copy.Pause.Arrival(state.Context, state.Title),
        };
    }

    /// <summary>
    /// Always Gentle, 0.4 of the way through, with a fixed caption and the high pose.
    /// </summary>
    private static PauseState Player() => Base(PauseMode.Gentle) with
    {
        Step = PauseStep.Player,
        Cue = Copy.Pause.CueIn,
        Caption = "Let the breath come in slowly, all the way down.",
        Status = Copy.Pause.Status(Copy.Pause.CaptionsOn, Copy.Pause.SoundOff),
        Progress = 0.4,
        PlayerLabel = Copy.Pause.PlayerLabel(1, "40"),
        Pose = OrbPose.High,
    };

    /// <summary>
    /// The second with reads mode again to fill in the open choices and the footnote.
    /// </summary>
    private static PauseState CheckIn(PauseMode mode) => Base(mode) with
    {
        Step = PauseStep.CheckIn,
        Moods = new[]
        {
            (Copy.Pause.Calmer, Copy.Pause.Calmer),
            (Copy.Pause.Same, Copy.Pause.Same),
            (Copy.Pause.Restless, Copy.Pause.Restless),
        },
    } with
    {
        // Only Gentle offers open lengths, 5, 10 and 15 minutes with 10 highlighted. Ultra Hard
        // and Firm get different ending footnotes, and Gentle gets none.
        OpenFor = mode == PauseMode.Gentle ? Copy.Pause.OpenFor("Slack") : null,
        OpenLengths = mode == PauseMode.Gentle
            ? new[] { 5, 10, 15 }.Select(minutes => (minutes, Copy.Pause.OpenLength(Formats.N(minutes)), Copy.Pause.OpenLabel("Slack", Formats.N(minutes)))).ToList()
            : null,
        HighlightedOpen = mode == PauseMode.Gentle ? 10 : null,
        Footnote = mode == PauseMode.UltraHard
            ? Copy.Pause.EndsAtUltraHard("Deep Work", Noon)
            : mode == PauseMode.Gentle ? null : Copy.Pause.EndsAt("Deep Work", Noon),
    };

    private static PauseState Ended() => Base(PauseMode.Gentle) with
    {
        Step = PauseStep.Ended,
        EndedTitle = Copy.Pause.EndedTitle(Formats.N(10)),
        RestsAgain = Copy.Pause.RestsAgain("Slack", Noon),
    };

    private static PauseState Stayed() => Base(PauseMode.Gentle) with
    {
        Step = PauseStep.StayedOff,
        StayedOffLine = Copy.Toasts.StayedOff(Formats.N(3)),
    };

    /// <summary>
    /// Resting and Begun share the Resting step and differ only in their two lines.
    /// </summary>
    private static PauseState Resting() => Base(PauseMode.Gentle) with
    {
        Step = PauseStep.Resting,
        RestingLine = Copy.Blocking.Resting("Slack", Noon),
        RestingDetail = Copy.Blocking.RestingDetail(Noon),
    };

    private static PauseState Begun() => Base(PauseMode.Gentle) with
    {
        Step = PauseStep.Resting,
        RestingLine = Copy.Blocking.Begun("Deep Work", "Slack", Noon),
        RestingDetail = Copy.Blocking.BegunDetail("Slack"),
    };

    // The version the About and Help samples show.
    internal static AboutFacts BoardVersion { get; } = new("1.0", "100", "x64");

    /// <summary>
    /// Setup runs before the page exists, so the page is constructed over the changed settings and
    /// router.
    /// </summary>
    private static FrameworkElement SettingsSample(Seed seed, SettingsPane pane, SeedOptions? options, Action<AppModel, Router>? setup)
    {
        var model = Seeds.Model(seed, options);
        var router = new Router { SettingsPane = pane };
        setup?.Invoke(model, router);
        var page = new SettingsPage(model, router) { About = BoardVersion };
        page.Render();
        return page.View;
    }

    // --- The focus surfaces (D02–D04) -------------------------------------

    // The Today page, optionally opening a dialog once it has loaded.
    private static FrameworkElement Today(Seed seed, Func<XamlRoot, AppModel, Router, Task>? open = null) =>
        Today(Seeds.Model(seed, TodaySeedOptions), open);

    // The live breathing sessions, where the build has them.
    private static SeedOptions TodaySeedOptions
    {
        // Recomputed on every read. The en folder under LiveBreathingFactory.Root is used only if
        // it exists; otherwise no folders are passed and samples still build.
        get
        {
            var folder = Path.Combine(LiveBreathingFactory.Root, "en");
            return new SeedOptions { SessionFolders = Directory.Exists(folder) ? [folder] : [] };
        }
    }

    private static FrameworkElement Today(AppModel model, Func<XamlRoot, AppModel, Router, Task>? open = null)
    {
        var router = new Router();
        var page = new TodayPage(model, router);
        page.Render();
        if (open is not null)
        {
            // Loaded can fire more than once for an element, so the flag lets the callback run on
            // the first load only.
            var opened = false;
            page.View.Loaded += (_, _) =>
            {
                if (opened)
                {
                    return;
                }

                opened = true;
                // The returned task is not awaited here.
                open(page.View.XamlRoot, model, router);
            };
        }

        return page.View;
    }

    // Ultra Hard, with the emergency exits already used.
    private static AppModel NoExitsLeft()
    {
        var deps = Seeds.Environment(Seed.UltraHard, TodaySeedOptions);
        // Both exits are dated from the environment's own clock, three days and one day before
        // now. The ledger is set before the model is made and started.
        var now = deps.Clocks.Now();
        deps.Secure.EmergencyExitLedger = new EmergencyExitLedger(new[]
        {
            now - TimeSpan.FromDays(3),
            now - TimeSpan.FromDays(1),
        }.ToImmutableArray(), now);
        var model = new AppModel(deps);
        model.Start();
        return model;
    }

    // --- The tray flyout and its menus (R01–R24) --------------------------

    private static DateTimeOffset At(int h, int m, int s = 0) =>
        new(2026, 10, 24, h, m, s, TimeSpan.Zero);

    /// <summary>
    /// Deep Work in the given mode, from 9:00 to 12:00 on the fixed day.
    /// </summary>
    private static TrayRunning DeepWork(TrayMode mode) =>
        new("Deep Work", mode, At(9, 0), At(12, 0), "book", DalraroTokens.Colors.BlockLavender, false);

    internal static (TrayFacts Facts, DateTimeOffset Now) TrayCase(string state)
    {
        // Facts shared by every state: the UTC zone, today's numbers, both shortcuts built with
        // the same three modifiers, and Wind Down next at 22:00.
        var facts = new TrayFacts
        {
            Zone = Utc,
            Today = (3, 5, 4),
            BreatheKey = Formats.Shortcut(true, true, true, "B"),
            FocusKey = Formats.Shortcut(true, true, true, "F"),
            Next = ("Wind Down", At(22, 0)),
        };

        // Each case returns facts plus the instant to render them at. Unknown names, running
        // included, fall to the default Gentle Deep Work.
        switch (state)
        {
            case "unlock":
                // An unlock that began a minute before now and lasts ten minutes.
                return (facts with
                {
                    Running = DeepWork(TrayMode.Gentle),
                    Unlock = new TrayUnlock("Slack", At(10, 48), At(10, 58)),
                }, At(10, 49, 18));
            case "focus":
                return (facts with
                {
                    Running = new TrayRunning(Copy.Core.Focus, TrayMode.Firm, At(10, 48), At(11, 38), "focus", DalraroTokens.Colors.ToggleOn, true)
                        { Lists = [Copy.ReadyMade.Social, Copy.ReadyMade.Chat, Copy.ReadyMade.Video] },
                    KeepsRunning = (Copy.Core.Focus, At(11, 38), false),
                }, At(11, 0));
            case "ultra":
                return (facts with
                {
                    Running = DeepWork(TrayMode.UltraHard),
                    KeepsRunning = ("Deep Work", At(12, 0), true),
                }, At(10, 48));
            case "none":
                // None clears Next and leaves nothing running.
                return (facts with { Next = null }, At(10, 48));
            case "fix":
                // fix is Gentle Deep Work with the startup problem; switchedoff below is Ultra
                // Hard with the switched-off problem.
                return (facts with { Running = DeepWork(TrayMode.Gentle), Problem = TrayProblem.Startup }, At(10, 48));
            case "switchedoff":
                return (facts with
                {
                    Running = DeepWork(TrayMode.UltraHard),
                    Problem = TrayProblem.SwitchedOff,
                    KeepsRunning = ("Deep Work", At(12, 0), true),
                }, At(10, 48));
            default:
                return (facts with { Running = DeepWork(TrayMode.Gentle) }, At(10, 48));
        }
    }

    // The flyout over the tray ground.
    private static FrameworkElement FlyoutSample(string state)
    {
        // The text comes from TrayText.Flyout at the case's instant.
        var (facts, now) = TrayCase(state);
        var flyout = new FlyoutView { VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Left };
        flyout.Render(TrayText.Flyout(facts, now));
        return new Grid { Background = TrayGround(), Children = { flyout } };
    }

    // The contrast theme's window colour, or a fixed dark or light ground.
    internal static Brush TrayGround() => Appearance.IsContrast
        ? new SolidColorBrush(Appearance.Contrast.Window)
        : Appearance.IsDark
            ? new SolidColorBrush(Windows.UI.Color.FromArgb(255, 34, 37, 66))
            : new SolidColorBrush(Windows.UI.Color.FromArgb(255, 232, 232, 240));

    private static FrameworkElement MenuSample(string variant)
    {
        // The firm menu starts from the running case and swaps in Firm Deep Work. Ultra uses its
        // own case, and any other variant, tray included, uses none.
        var state = variant switch { "firm" => "running", "ultra" => "ultra", _ => "none" };
        var (facts, _) = TrayCase(state);
        if (variant == "firm")
        {
            facts = facts with
            {
                Running = DeepWork(TrayMode.Firm),
                KeepsRunning = ("Deep Work", At(12, 0), false),
            };
        }

        var menu = new TrayMenuView { VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Left };
        menu.Render(TrayText.Menu(facts));
        // Same choice as TrayGround, but with the menu's own fixed colours.
        var ground = Appearance.IsContrast ? Appearance.Contrast.Window
            : Appearance.IsDark
                ? Windows.UI.Color.FromArgb(255, 28, 28, 30)
                : Windows.UI.Color.FromArgb(255, 238, 238, 240);
        return new Grid { Background = new SolidColorBrush(ground), Children = { menu } };
    }

    // The tray icon's states over each taskbar ground, then the running
    // icon at the sizes a taskbar draws.
    private static FrameworkElement TrayIcons()
    {
        // Five icon states; the middle value is passed as given, 1 or 0.6.
        OrbIconState[] states =
        [
            new(OrbIconKind.None, 1, false),
            new(OrbIconKind.Running, 1, false),
            new(OrbIconKind.Unlock, 0.6, false),
            new(OrbIconKind.Focus, 0.6, false),
            new(OrbIconKind.Running, 1, true),
        ];

        (TaskbarTone Tone, Windows.UI.Color Ground, uint Ink)[] grounds =
        [
            (TaskbarTone.Dark, Windows.UI.Color.FromArgb(255, 28, 28, 30), 0x00FFFFFF),
            (TaskbarTone.Light, Windows.UI.Color.FromArgb(255, 238, 238, 240), 0x001B1B1B),
            (TaskbarTone.Contrast, Windows.UI.Color.FromArgb(255, 0, 0, 0), 0x00FFFFFF),
        ];
        var stack = new StackPanel { Spacing = 10, Padding = new Thickness(20) };
        // One strip per taskbar tone. Each cell is 136 by 96 with a 64-pixel icon, and the ink
        // passed to the renderer is the one for that tone.
        foreach (var (tone, ground, ink) in grounds)
        {
            var strip = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 16 };
            foreach (var state in states)
            {
                strip.Children.Add(Cell(state, 64, tone, ground, ink, 136, 96));
            }

            stack.Children.Add(strip);
        }

        var sizes = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 16 };
        // Then the running icon alone at six sizes on the dark ground, in 64 by 64 cells.
        foreach (var size in new[] { 16, 20, 24, 32, 40, 48 })
        {
            sizes.Children.Add(Cell(new OrbIconState(OrbIconKind.Running, 1, false), size, TaskbarTone.Dark, grounds[0].Ground, 0x00FFFFFF, 64, 64));
        }

        stack.Children.Add(sizes);
        return new Grid { Background = Brush("DalraroBgBrush"), Children = { stack } };
    }

    // One rendered icon over a taskbar ground.
    private static Border Cell(OrbIconState state, int size, TaskbarTone tone, Windows.UI.Color ground, uint ink, double w, double h)
    {
        // The renderer returns one packed uint per pixel, with alpha in the top byte.
        var rgba = OrbIconRenderer.Render(state, size, tone, ink);

        // Premultiplied BGRA.
        var bitmap = new WriteableBitmap(size, size);
        // Four bytes for each of size·size pixels.
        var bytes = new byte[size * size * 4];
        for (var i = 0; i < rgba.Length; i++)
        {
            var pixel = rgba[i];
            // Each colour byte is scaled by alpha/255 with integer division. A channel of 255 at
            // alpha 128 becomes 128, and alpha 0 zeroes every channel.
            var alpha = pixel >> 24;
            // The pixel's low byte goes first, then the next two in order, with alpha in the
            // fourth byte.
            bytes[(i * 4) + 0] = (byte)(((pixel >> 0 & 0xFF) * alpha) / 255);
            bytes[(i * 4) + 1] = (byte)(((pixel >> 8 & 0xFF) * alpha) / 255);
            bytes[(i * 4) + 2] = (byte)(((pixel >> 16 & 0xFF) * alpha) / 255);
            bytes[(i * 4) + 3] = (byte)alpha;
        }

        // The bytes are written into the bitmap's pixel buffer through a stream, which is disposed
        // before Invalidate.
        using (var stream = bitmap.PixelBuffer.AsStream())
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        // Invalidate makes the bitmap redraw with the written pixels.
        bitmap.Invalidate();
        // Stretch None keeps the icon at its pixel size, centred in the cell.
        return new Border
        {
            Width = w,
            Height = h,
            CornerRadius = new CornerRadius(12),
            Background = new SolidColorBrush(ground),
            Child = new Microsoft.UI.Xaml.Controls.Image
            {
                Source = bitmap,
                Width = size,
                Height = size,
                Stretch = Microsoft.UI.Xaml.Media.Stretch.None,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            },
        };
    }

    private static BreathMoment Moment(BreathLength length, double elapsed, bool captions)
    {
        // The script is always the Calm style at the given length.
        var schedule = LiveBreathingFactory.Library().Script(new SessionKey(BreathStyle.Calm, length));
        // Elapsed is the time into that script, in seconds.
        return BreathMoment.At(schedule, elapsed, captions);
    }

    private static BreatheState Playing(AppModel model, BreathLength length, double elapsed, bool paused, BreatheLayout layout)
    {
        // Captions follow the model's setting.
        var moment = Moment(length, elapsed, model.CaptionsOn);
        if (paused)
        {
            // A paused sample keeps the moment but swaps in the paused cue, drops the caption and
            // takes the paused pose, converted to the design pose type.
            moment = moment with
            {
                Cue = Copy.Pause.CuePaused,
                Caption = null,
                Pose = BreathMoment.ToDesign(Dalraro.Breathing.OrbPose.Paused),
            };
        }

        return BreatheState.Playing(
            new SessionKey(BreathStyle.Calm, length), moment, paused,
            model.CaptionsOn, model.Settings.SoundOn, layout);
    }

    private static FrameworkElement BreatheSample(Func<AppModel, BreatheState> state)
    {
        var model = Seeds.Model(Seed.Running);
        var view = new BreatheView(null);
        // The state is computed once from the seeded model and reused for both renders.
        var initial = state(model);
        view.Loaded += (_, _) => view.Render(initial);
        view.Render(initial);
        return view;
    }

    // The floating orb over the tray ground.
    private static FrameworkElement FloatingSample(FloatingState state, bool controls)
    {
        var floating = new FloatingOrbView(null)
        {
            ForcesControls = controls,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        // Rendered once, then placed on the tray ground.
        floating.Render(state);

        return new Grid { Background = TrayGround(), Children = { floating } };
    }

    // --- First run (F00–F05) -----------------------------------------------

    // A first-run step, with the breath's moment when one is given.
    private static FrameworkElement FirstRunSample(FirstRunStep step, BreathMoment? moment = null)
    {
        var model = Seeds.Model(Seed.FirstDay);

        // Only when setup is the fake: orb visibility is reset to Unknown and the model rechecks
        // the orb before the state is built.
        if (model.Env.Setup is FakeSystemSetup fake)
        {
            fake.OrbVisibility = OrbVisibility.Unknown;
            model.RecheckOrb();
        }

        // Uses Deep Work's suggested lists, Gentle mode and the default block name. Breathing is
        // on exactly when a moment is given.
        var state = FirstRunFlow.State(
            model, step, BlockTemplate.DeepWork.SuggestedLists, Mode.Gentle,
            Copy.FirstRun.BlockName, true,
            moment: moment, breathing: moment is not null);
        var view = new FirstRunView();
        view.Loaded += (_, _) => view.Render(state);
        view.Render(state);
        return view;
    }
}
