using System;
using System.Collections.Generic;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Localization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.System;

namespace Dalraro.App.Main;

/// <summary>
/// Help: answers to common questions, the few things that differ from
/// Windows, the full keyboard map, and how to reach us. Every link leaves
/// through the model.
/// </summary>
internal sealed class HelpPage : IMainPage
{
    /// <summary>
    /// Where feedback goes.
    /// </summary>
    private const string FeedbackAddress = "hello@focus-helper.example";

    private readonly AppModel _model;
    private readonly Router _router;
    private readonly PaneFrame _frame = new();
    private Facts? _drawn;

    public HelpPage(AppModel model, Router router)
    {
        _model = model;
        _router = router;
        View.Loaded += (_, _) =>
        {
            // Subscribed on Loaded and removed on Unloaded so a page that has left the window
            // keeps no handler on the longer-lived router; the Render right after catches any
            // topic change made while it was away.
            _router.PropertyChanged += OnRouter;
            Render();
        };
        View.Unloaded += (_, _) => _router.PropertyChanged -= OnRouter;

        // Ctrl+/ opens the keyboard map. VirtualKey has no name for the
        // slash key; 191 is its code.
        var help = new KeyboardAccelerator
        {
            Key = (VirtualKey)191,
            Modifiers = VirtualKeyModifiers.Control,
        };
        help.Invoked += (_, e) =>
        {
            // Setting the topic redraws through OnRouter rather than here; Handled stops the same
            // keys from reaching other accelerators.
            _router.HelpTopic = HelpTopic.KeyboardShortcuts;
            e.Handled = true;
        };
        View.KeyboardAccelerators.Add(help);
        // Hidden keeps the accelerator from adding its key text to tooltips on the page.
        View.KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;
    }

    /// <summary>
    /// What this build is; defaults to <see cref="AboutFacts.Current"/>.
    /// </summary>
    public AboutFacts About { get; init; } = AboutFacts.Current;

    /// <summary>
    /// What the window paints from. Includes the hotkeys, because the keys
    /// page shows what is installed now, not when it opened.
    /// </summary>
    private sealed record Facts(HelpTopic Topic, string Language, bool Dark,
        bool Contrast, double TextScale, Hotkey Breathe, Hotkey Focus);

    /// <summary>
    /// The topics, in tab order.
    /// </summary>
    private static readonly HelpTopic[] Topics =
    [
        HelpTopic.DalraroHelp,
        HelpTopic.WhatsDifferentOnAPc,
        HelpTopic.KeyboardShortcuts,
        HelpTopic.SendFeedback,
    ];

    public FrameworkElement View => _frame.Root;

    /// <summary>
    /// Redraws only when something the page paints from changed.
    /// </summary>
    public void Render()
    {
        var settings = _model.Settings;
        var facts = new Facts(
            _router.HelpTopic, Strings.Language,
            Design.Appearance.IsDark, Design.Appearance.IsContrast,
            Design.Appearance.TextScale,
            settings.BreatheShortcut, settings.FocusShortcut);
        // Facts is a record, so == compares every field; a new window state (language, theme,
        // contrast, text scale, either hotkey, topic) forces a redraw, while a repeated Render
        // with nothing changed returns here and leaves the current controls in place.
        if (facts == _drawn)
            return;
        // Stored before building, so a re-entrant Render triggered while the body is built sees
        // the same facts and returns early.
        _drawn = facts;

        var names = new[]
        {
            Copy.Help.DalraroHelp,
            Copy.Help.Differences,
            Copy.Help.KeyboardShortcuts,
            Copy.Help.SendFeedback,
        };
        // Any topic not listed falls through to Answers, so an unknown value still paints a page
        // instead of leaving the frame empty.
        IEnumerable<UIElement> body = _router.HelpTopic switch
        {
            HelpTopic.WhatsDifferentOnAPc => Differences(),
            HelpTopic.KeyboardShortcuts => KeyboardMap(),
            HelpTopic.SendFeedback => Feedback(),
            _ => Answers(),
        };
        // The tab index comes from Topics, so the order of names must match Topics one for one; a
        // topic missing from Topics gives -1 here, which selects no tab while the body still shows
        // Answers.
        _frame.Show(Copy.Main.Help, names,
            Array.IndexOf(Topics, _router.HelpTopic),
            index => _router.HelpTopic = Topics[index], [.. body]);
    }

    private void OnRouter(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only topic changes redraw from here; language, theme and hotkey changes reach Render
        // through other callers, and the Facts check still skips redraws that would change
        // nothing.
        if (e.PropertyName == nameof(Router.HelpTopic))
            Render();
    }

    /// <summary>
    /// Where more questions are answered online.
    /// </summary>
    private static readonly Uri FaqLink = new("https://focus-helper.example/faq");

    /// <summary>
    /// Where the differences are explained online.
    /// </summary>
    private static readonly Uri WindowsLink = new("https://focus-helper.example/windows");

    /// <summary>
    /// An inline link that leaves through the model.
    /// </summary>
    private PlainButton Link(string id, string label, Uri address, string help)
    {
        // Every outbound link opens through the model's OpenLink rather than launching here, so
        // all leaving goes through one place.
        var link = SettingsUi.Link(_frame, id, label, () => _model.OpenLink(address),
            true, help);
        link.HorizontalAlignment = HorizontalAlignment.Left;
        link.Margin = new Thickness(-4, 0, 0, 0);
        return link;
    }

    /// <summary>
    /// Why use Dalraro, how it works, and what people have been asking.
    /// </summary>
    private IEnumerable<UIElement> Answers()
    {
        yield return SettingsUi.Intro(Copy.Help.Intro);
        yield return SettingsUi.Section(cards:
        [
            SettingsUi.Note(Copy.Help.ReachQuestion, Copy.Help.ReachAnswer),
            SettingsUi.Note(Copy.Help.ModesQuestion, Copy.Help.ModesAnswer),
            SettingsUi.Note(Copy.Help.BrowsersQuestion, Copy.Help.BrowsersAnswer),
            SettingsUi.Note(Copy.Help.WebsiteQuestion, Copy.Help.WebsiteAnswer),
            SettingsUi.Note(Copy.Help.UltraHardQuestion, Copy.Help.UltraHardAnswer),
            SettingsUi.Note(Copy.Help.StartQuestion, Copy.Help.StartAnswer),
            SettingsUi.Note(Copy.Help.OrbQuestion, Copy.Help.OrbAnswer),
            SettingsUi.Note(Copy.Help.SeeQuestion, Copy.Help.SeeAnswer),
            SettingsUi.Note(Copy.Help.DataQuestion, Copy.Help.DataAnswer),
        ]);
        yield return Link("help.faq", Copy.Help.MoreQuestions, FaqLink, Copy.Help.OpensBrowser);
    }

    /// <summary>
    /// The things that differ from Windows, in plain words, so nobody has to
    /// find out the hard way.
    /// </summary>
    private IEnumerable<UIElement> Differences()
    {
        yield return SettingsUi.Intro(Copy.Help.DifferencesIntro);
        yield return SettingsUi.Section(cards:
        [
            SettingsUi.Note(Copy.Help.OrbHome, Copy.Help.OrbHomeDetail),
            SettingsUi.Note(Copy.Help.NoMenuBar, Copy.Help.NoMenuBarDetail),
            SettingsUi.Note(Copy.Help.CtrlForCommand, Copy.Help.CtrlForCommandDetail),
            SettingsUi.Note(Copy.Help.StartupApps, Copy.Help.StartupAppsDetail),
            SettingsUi.Note(Copy.Help.UltraHardOnPc, Copy.Help.UltraHardOnPcDetail),
            SettingsUi.Note(Copy.Help.Warning, Copy.Help.WarningDetail),
            SettingsUi.Note(Copy.Help.WindowsFocus, Copy.Help.WindowsFocusDetail),
        ]);
        yield return Link("help.windows", Copy.Help.MoreOnWindows, WindowsLink,
            Copy.Help.OpensBrowser);
    }

    /// <summary>
    /// The keys that do something, grouped by where they work.
    /// </summary>
    private IEnumerable<UIElement> KeyboardMap()
    {
        yield return SettingsUi.Intro(Copy.Help.KeysIntro);

        // The hotkeys are read when the page draws, not when it opened, so
        // rebinding one and opening Help again shows the change.
        var settings = _model.Settings;
        var enter = Copy.Keys.Enter;
        var esc = Copy.Help.KeyEsc;
        var space = Copy.Help.KeySpace;
        // An unbound hotkey shows the "none" word instead of an empty keycap, so the row never
        // reads as a key with no name.
        var breathe = settings.BreatheShortcut is { } b
            ? SettingsPage.Keys(b) : Copy.Help.KeyNone;
        var focus = settings.FocusShortcut is { } f
            ? SettingsPage.Keys(f) : Copy.Help.KeyNone;
        // Built once and reused in two cards, so both show the same Alt wording from the system's
        // key words.
        var alt4 = Copy.Keys.Alt + "+F4";

        // This link goes through the router to Settings rather than out through the model, so it
        // opens inside the app.
        var change = SettingsUi.Link(_frame, "keys.change",
            Copy.Help.KeyChangeThese,
            () => _router.Show(SettingsPane.General));
        change.HorizontalAlignment = HorizontalAlignment.Left;
        // The -4 left margin matches the Link helper, pulling the link's padding back so its text
        // lines up with the card text above.
        change.Margin = new Thickness(-4, 0, 0, 0);

        var columns = new KeyColumns();
        // Only the first card takes a footer; the hotkeys it lists are the only ones the user can
        // change.
        columns.Children.Add(KeyCard(Copy.Help.Anywhere,
        [
            (Copy.Help.KeyBreatheNow, [breathe]),
            (Copy.Help.KeyFocusNow, [focus]),
            (Copy.Help.KeyOrbFlyout, [WinKey("B"), "→", enter]),
        ], change));
        columns.Children.Add(KeyCard(Copy.Help.MainWindow,
        [
            (Copy.Help.KeyPlaces, [CtrlKey("1–5")]),
            (Copy.Help.KeyNew, [CtrlKey("N"), Formats.Shortcut(true, false, true, "N")]),
            (Copy.Help.KeyEdit, [enter, CtrlKey("E")]),
            (Copy.Help.KeyMore, [Formats.Shortcut(false, false, true, "F10")]),
            (Copy.Help.KeyDelete, [Copy.Keys.Delete]),
            (Copy.Help.KeyFind, [CtrlKey("F")]),
            (Copy.Help.KeySettings, [CtrlKey(",")]),
            (Copy.Help.KeyHelp, ["F1"]),
            (Copy.Help.KeyMap, [CtrlKey("/")]),
            (Copy.Help.KeyAreas, ["F6"]),
        ]));
        columns.Children.Add(KeyCard(Copy.Help.TextAndWindows,
        [
            (Copy.Help.KeyTextSize, [CtrlKey("="), CtrlKey("−"), CtrlKey("0")]),
            (Copy.Help.KeyCloseWindow, [CtrlKey("W"), alt4]),
            (Copy.Help.KeySnap, [WinKey("Z")]),
        ]));
        columns.Children.Add(KeyCard(Copy.Help.Veil,
        [
            (Copy.Help.KeyLength, ["1", "2", "3"]),
            (Copy.Help.KeyMoveLengths, ["←", "→"]),
            (Copy.Help.KeyBegin, [enter]),
            (Copy.Help.KeyStayOff, [esc]),
            (Copy.Help.KeyPauseBreath, [space]),
            (Copy.Help.KeyLeave, [Copy.Keys.Alt + "+" + Copy.Help.KeyTab]),
        ]));
        columns.Children.Add(KeyCard(Copy.Help.BreatheWindow,
        [
            (Copy.Help.KeyPauseResume, [space]),
            (Copy.Help.KeyEndBreath, [esc]),
            (Copy.Help.KeyShrink, [Formats.Shortcut(true, false, true, "M")]),
            (Copy.Help.KeyFullScreen, ["F11"]),
        ]));
        columns.Children.Add(KeyCard(Copy.Help.Flyout,
        [
            (Copy.Help.KeyMoveRows, ["↑", "↓"]),
            (Copy.Help.KeyActivate, [enter]),
            (Copy.Help.KeyClose, [esc]),
        ]));
        columns.Children.Add(KeyCard(Copy.Help.Dialogs,
        [
            (Copy.Help.KeyDefault, [enter]),
            (Copy.Help.KeyCancel, [esc]),
            (Copy.Help.KeyNextField, [Copy.Help.KeyTab]),
        ]));
        columns.Children.Add(KeyCard(Copy.Help.AlsoInVeil,
        [
            (Copy.Help.KeyOtherCtrl, [CtrlKey("…")]),
            (Copy.Help.KeyCloseApp, [alt4]),
        ]));
        yield return columns;
    }

    /// <summary>
    /// One card of keyboard keys: what each key is for, spoken as the whole
    /// sentence, and, optionally, a footer line. The keycaps repeat what the
    /// words already say, so they stay silent.
    /// </summary>
    private static Border KeyCard(string title,
        (string Help, string[] Keys)[] rows, UIElement? footer = null)
    {
        var stack = new StackPanel { Spacing = 8 };
        var heading = SettingsUi.Words(title, "SettingsStrong",
            "DalraroTextPrimaryBrush");
        AutomationProperties.SetHeadingLevel(heading, AutomationHeadingLevel.Level2);
        stack.Children.Add(heading);

        // A grid, not a wrap: the words get the row's width measured for them,
        // so a long description wraps at the card's own wall. The keycaps
        // hide from speech — the words beside them already name the keys.
        foreach (var (help, keys) in rows)
        {
            var grid = new Grid { ColumnSpacing = 12 };
            // Star for the words and Auto for the caps: the caps take their width first and the
            // description wraps in what is left.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            { Width = GridLength.Auto });
            var words = SettingsUi.Words(help, "WinBody",
                "DalraroTextSecondaryBrush");
            words.VerticalAlignment = VerticalAlignment.Center;
            // Screen readers get the description and keys as one sentence; plus signs become
            // spaces, so "Ctrl+N" is spoken as "Ctrl N" rather than "plus".
            AutomationProperties.SetName(words,
                Copy.Help.KeySpoken(help, string.Join(" ", keys).Replace('+', ' ')));
            grid.Children.Add(words);

            var caps = new SettingsWrapRow
            {
                AlignEnd = true, Spacing = 4, RowSpacing = 4,
                VerticalAlignment = VerticalAlignment.Center,
                MaxWidth = 220 * Design.Appearance.TextScale,
            };
            foreach (var key in keys)
                caps.Children.Add(Keycap(key));
            // Raw hides the caps from the accessibility tree; the words' Name above already speaks
            // them, so they are not heard twice.
            AutomationProperties.SetAccessibilityView(caps, AccessibilityView.Raw);
            Grid.SetColumn(caps, 1);
            grid.Children.Add(caps);
            stack.Children.Add(grid);
        }

        if (footer is not null)
            stack.Children.Add(footer);

        return new Border
        {
            Padding = new Thickness(16, 14, 16, 14),
            CornerRadius = new CornerRadius(8),
            Background = SettingsUi.B("DalraroSurface1Brush"),
            BorderBrush = SettingsUi.B("DalraroSettingsCardLineBrush"),
            BorderThickness = new Thickness(1),
            Child = stack,
        };
    }

    /// <summary>
    /// One bordered key cap, hidden from speech — the row's words already
    /// name it.
    /// </summary>
    private static Border Keycap(string key)
    {
        var text = SettingsUi.Words(key, "WinCaption", "DalraroTextPrimaryBrush");
        // A key name never breaks across lines; the wrap row moves whole caps instead.
        text.TextWrapping = TextWrapping.NoWrap;
        text.VerticalAlignment = VerticalAlignment.Center;
        var cap = new Border
        {
            MinHeight = 20,
            Padding = new Thickness(6, 0, 6, 0),
            CornerRadius = new CornerRadius(4),
            BorderBrush = SettingsUi.B("DalraroTextSecondaryBrush"),
            BorderThickness = new Thickness(1),
            Child = text,
        };
        // Also hidden per cap, so a cap used outside a KeyCard stays silent too.
        AutomationProperties.SetAccessibilityView(cap, AccessibilityView.Raw);
        return cap;
    }

    /// <summary>
    /// A key with Ctrl added, named by the system's own key words.
    /// </summary>
    internal static string CtrlKey(string key)
    {
        // The flags are passed in the same order as elsewhere in this file; only the first, used
        // here for Ctrl, is set.
        return Formats.Shortcut(true, false, false, key);
    }

    /// <summary>
    /// A key with the Windows key added, named by the system's own key words.
    /// </summary>
    internal static string WinKey(string key)
    {
        // Joined by hand because Formats.Shortcut is called here only with Ctrl, Alt and a third
        // flag; the Windows key is named by its own key word.
        return Copy.Help.KeyWin + "+" + key;
    }

    /// <summary>
    /// A way to send comments, and what this copy is. The version line comes
    /// from <see cref="About"/>.
    /// </summary>
    private IEnumerable<UIElement> Feedback()
    {
        yield return SettingsUi.Intro(Copy.Help.FeedbackIntro);

        // The subject rides with the address.
        var mail = new Uri("mailto:" + FeedbackAddress +
                           "?subject=" + Uri.EscapeDataString(Copy.Help.FeedbackSubject));
        yield return SettingsUi.Section(cards:
        [
            SettingsUi.Card(Copy.Help.FeedbackRow, Copy.Help.FeedbackRowDetail,
                SettingsUi.Button(_frame, "feedback.send", Copy.Help.FeedbackButton,
                    true, () => _model.OpenLink(mail),
                    true, Copy.Help.OpensEmail)),
            SettingsUi.Card(Copy.Help.FeedbackVersion, Copy.Help.FeedbackVersionDetail,
                SettingsUi.Value(About.Line)),
            SettingsUi.Card(Copy.Help.FeedbackPrivacy, Copy.Help.FeedbackPrivacyDetail),
        ]);
    }
}
