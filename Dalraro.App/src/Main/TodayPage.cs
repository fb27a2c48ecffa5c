/*
 * Builds and maintains the Today page in code. Render asks TodayText.Build for a state snapshot,
 * compares it field by field with the previous one, and rebuilds only the sections whose inputs
 * changed. Place then chooses a one- or two-column layout from the window width and text size, and
 * puts the cached section elements into the left and right panels. While the current activity has
 * an unlock, a one-second dispatcher timer re-renders the page, and UpdateNow patches the Now
 * card's text in place when only its changing text differs. Router dialog changes are watched only
 * while the root is loaded, and app icons load asynchronously into a static cache.
 */
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Dalraro.App.Shell;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using System.ComponentModel;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI;
using Grid = Microsoft.UI.Xaml.Controls.Grid;
using StackPanel = Microsoft.UI.Xaml.Controls.StackPanel;

namespace Dalraro.App.Main;

/// <summary>
/// Exposes one code-built root Grid as the page view; Render can be called any number of times, and
/// each call keeps the last state so unchanged sections keep their existing elements.
/// </summary>
internal sealed class TodayPage : IMainPage
{
    /// <summary>
    /// Target of the learn-more hyperlink in the screen time card, opened through the model.
    /// </summary>
    private static readonly Uri ScreenTimeHelp = new("https://focus.example/privacy#screen-time");
    /// <summary>
    /// Static icon cache keyed by app and shared by every page instance. An entry can hold null
    /// while a fetch is running or after a fetch returned no bytes; either way TryGetValue then
    /// succeeds, so that app is not fetched again.
    /// </summary>
    private static readonly Dictionary<AppId, BitmapImage> Icons = [];
    /// <summary>
    /// Fixed unlock placeholder that Shape puts in place of any real unlock, so two unlocks compare
    /// equal whatever their text.
    /// </summary>
    private static readonly TodayUnlock BlankUnlock = new("", "", "");
    private readonly AppModel _model;
    private readonly Router _router;
    private readonly Grid _root = new();
    /// <summary>
    /// Horizontal scrolling is off so the page width set by Place decides the layout rather than
    /// content overflow.
    /// </summary>
    private readonly ScrollViewer _scroll = new()
    {
        HorizontalScrollMode = ScrollMode.Disabled,
        HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
        VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        IsTabStop = false
    };
    /// <summary>
    /// Centered page stack: index 0 is the header slot that Render overwrites, followed by the
    /// notices panel and the column grid.
    /// </summary>
    private readonly StackPanel _page = new() { Spacing = 20, HorizontalAlignment = HorizontalAlignment.Center };
    private readonly StackPanel _notices = new() { Spacing = 8 };
    private readonly Grid _columns = new() { ColumnSpacing = 20, RowSpacing = 20 };
    private readonly StackPanel _left = new() { Spacing = 14 };
    private readonly StackPanel _right = new() { Spacing = 14 };
    /// <summary>
    /// Cached section elements, each rebuilt only when the part of the state it shows changes; a
    /// null one is skipped by Fill, which hides that section.
    /// </summary>
    private FrameworkElement? _header;
    private FrameworkElement? _nowCard;
    private FrameworkElement? _numbers;
    private FrameworkElement? _breathe;
    private FrameworkElement? _blocks;
    private FrameworkElement? _screen;
    private FrameworkElement? _where;
    /// <summary>
    /// The live pieces of the Now card that UpdateNow patches; set by Now and cleared whenever the
    /// card is replaced by anything not built by Now.
    /// </summary>
    private NowParts? _nowParts;
    /// <summary>
    /// Last rendered state; null until the first Render, which makes every section be built.
    /// </summary>
    private TodayState? _state;
    /// <summary>
    /// Current layout mode; null before the first Place, so the first call always creates the row
    /// and column definitions.
    /// </summary>
    private bool? _two;
    /// <summary>
    /// Appearance key of the last render, compared in Render to decide whether the previous state
    /// can be reused.
    /// </summary>
    private string _look = "";
    /// <summary>
    /// Created lazily by Tick the first time an unlock countdown needs it.
    /// </summary>
    private DispatcherQueueTimer? _second;

    /// <summary>
    /// Assembles the fixed skeleton. The empty Grid added first only reserves index 0 for the
    /// header. The router subscription and the timer are tied to Loaded and Unloaded, so an
    /// unloaded page stops reacting to dialog changes and stops ticking.
    /// </summary>
    public TodayPage(AppModel model, Router router)
    {
        _model = model;
        _router = router;
        _page.Children.Add(new Grid());
        _page.Children.Add(_notices);
        _page.Children.Add(_columns);
        _columns.Children.Add(_left);
        _columns.Children.Add(_right);
        _scroll.Content = _page;
        _root.Children.Add(_scroll);
        AutomationProperties.SetName(_root, Copy.Main.Today);
        // Re-layout on resize only after a state exists; before the first Render every section is
        // still null.
        _root.SizeChanged += (_, _) => { if (_state is not null) Place(); };
        _root.Loaded += (_, _) =>
        {
            _router.PropertyChanged += OnRouter;
            // Shows a dialog that was already pending when the page appeared, since
            // PropertyChanged only reports later changes.
            ShowRouterDialog();
            // Restarts the countdown if the page is loaded again while an unlock is still running,
            // because Unloaded stopped the timer.
            Tick();
        };
        _root.Unloaded += (_, _) =>
        {
            _router.PropertyChanged -= OnRouter;
            _second?.Stop();
        };
    }

    public FrameworkElement View => _root;

    /// <summary>
    /// Joins every appearance setting that gets baked into built elements (brushes, text scale,
    /// language strings). If any of them differ from the last render, Render treats the previous
    /// state as absent and rebuilds every section; for example, switching dark mode changes the
    /// first field.
    /// </summary>
    private static string LookKey() =>
        $"{Appearance.IsDark}|{Appearance.IsContrast}|{Appearance.TextScale}|{Appearance.TextZoom}|{Appearance.ReduceTransparency}|{Strings.Language}";

    /// <summary>
    /// Rebuilds sections selectively. settled is the previous state only when appearance is
    /// unchanged; otherwise it is null, and that makes every condition below true, so each section
    /// is built afresh.
    /// </summary>
    public void Render()
    {
        var state = TodayText.Build(_model);
        var look = LookKey();
        var settled = _state is not null && look == _look ? _state : null;
        _look = look;

        // The header shows greeting, date and the focus button with its disabled reason, so any of
        // those four changing rebuilds it.
        if (settled is null
            || state.Greeting != settled.Greeting
            || state.Date != settled.Date
            || state.FocusNow != settled.FocusNow
            || state.FocusNowReason != settled.FocusNowReason)
        {
            _header = Header(state);
            _page.Children[0] = _header;
        }

        // SequenceEqual compares notices item by item in order, so a reordered list also rebuilds
        // the whole panel.
        if (settled is null || !settled.Notices.SequenceEqual(state.Notices))
        {
            _notices.Children.Clear();
            foreach (var notice in state.Notices) _notices.Children.Add(Notice(notice));
            _notices.Visibility = state.Notices.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        // Fast path: the old and new Now cards differ only in line text, sentence, remaining
        // fraction or unlock text, so the existing elements are patched. _nowCard stays the same
        // object, which lets Fill leave the left column untouched on each per-second tick.
        if (settled is not null && state.Now is { } moving
            && _nowParts is not null && SameShape(settled.Now, moving))
        {
            UpdateNow(moving);
        }
        else if (settled is null || settled.Now != state.Now || settled.Empty != state.Empty)
        {
            // Any other change to Now or Empty rebuilds the card. Clearing _nowParts first leaves
            // it null when the new card is Empty or when there is no card at all.
            _nowParts = null;
            _nowCard = state.Now is { } now ? Now(now) : state.Empty is { } empty ? Empty(empty) : null;
        }

        // Rebuilt when any number or the combined spoken sentence changes.
        if (settled is null || !settled.Numbers.SequenceEqual(state.Numbers) || settled.NumbersSentence != state.NumbersSentence)
        {
            _numbers = Numbers(state);
        }

        if (settled is null || settled.BreatheNow != state.BreatheNow || settled.BreatheKey != state.BreatheKey
            || settled.BreatheShortcut != state.BreatheShortcut) _breathe = BreatheNow(state);

        if (settled is null || settled.BlocksTitle != state.BlocksTitle
            || !settled.Blocks.SequenceEqual(state.Blocks))
        {
            // With no blocks the card is left out entirely rather than shown empty.
            _blocks = state.Blocks.Count > 0 ? Blocks(state) : null;
        }

        // Every text the screen time card shows is checked, including the measured note and link
        // label.
        if (settled is null || settled.ScreenTimeTitle != state.ScreenTimeTitle || settled.ScreenTime != state.ScreenTime
            || settled.ScreenTimeLine != state.ScreenTimeLine || settled.Measured != state.Measured
            || settled.LearnMore != state.LearnMore) _screen = ScreenTime(state);

        if (settled is null || settled.WhereTitle != state.WhereTitle
            || !settled.Apps.SequenceEqual(state.Apps))
        {
            // Also left out when there are no apps; Place shows this card only in the two-column
            // layout.
            _where = state.Apps.Count > 0 ? Where(state) : null;
        }

        // Stored before Tick, which reads _state to decide whether the timer should run.
        _state = state;
        Place();
        Tick();
    }

    /// <summary>
    /// Width falls back to 1100 before the first layout, when ActualWidth is still 0. The window
    /// width picks the mode and the page width picks the gutter. Example: a 1400-wide window
    /// without large text gives two columns and gutter 32, so the page is capped at 1104; a
    /// 600-wide page in a 1000-wide window gives one column and gutter 20.
    /// </summary>
    private void Place()
    {
        var width = _root.ActualWidth > 0 ? _root.ActualWidth : 1100;
        var window = _root.XamlRoot?.Size.Width is > 0 ? _root.XamlRoot!.Size.Width : width;
        var two = !Appearance.IsLargeText && window >= 1280;
        var gutter = two ? 32 : width < 640 ? 20 : 24;
        _page.Padding = new Thickness(gutter);
        // Content area is at most 1040 wide plus both gutters, and never wider than the available
        // width.
        _page.Width = Math.Min(width, 1040 + 2 * gutter);

        // Row and column definitions are only rebuilt when the mode flips; otherwise the columns
        // are just refilled.
        if (_two != two)
        {
            _two = two;
            _columns.ColumnDefinitions.Clear();
            _columns.RowDefinitions.Clear();
            _columns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            if (two) _columns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            else
            {
                // In one column, two auto rows stack the right panel below the left one.
                _columns.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                _columns.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            Grid.SetColumn(_right, two ? 1 : 0);
            Grid.SetRow(_right, two ? 0 : 1);
        }

        Fill(_left, _nowCard, _numbers, _breathe);
        // The Where card is dropped in the one-column layout.
        Fill(_right, _blocks, _screen, two ? _where : null);
    }

    /// <summary>
    /// Nulls are removed first. If the column already holds exactly these elements in the same
    /// order, compared by reference, nothing is touched, so unchanged cards are not detached and
    /// reattached. Otherwise the column is cleared before refilling, because an element still
    /// parented elsewhere in the panel could not be added again.
    /// </summary>
    private static void Fill(StackPanel column, params FrameworkElement?[] parts)
    {
        var staff = parts.OfType<FrameworkElement>().ToList();
        if (column.Children.Count == staff.Count
            && column.Children.Zip(staff).All(p => ReferenceEquals(p.First, p.Second)))
        {
            return;
        }

        column.Children.Clear();
        foreach (var part in staff) column.Children.Add(part);
    }

    /// <summary>
    /// The timer runs only while the current Now has an unlock and the root is loaded. Each tick
    /// calls Render, which calls Tick again, so the timer stops itself once the unlock disappears
    /// from the state.
    /// </summary>
    private void Tick()
    {
        if (_state?.Now?.Unlock is null || !_root.IsLoaded)
        {
            _second?.Stop();
            return;
        }

        if (_second is null)
        {
            // Created from the root's dispatcher queue, so ticks and the Render they trigger run
            // on the UI thread.
            _second = _root.DispatcherQueue.CreateTimer();
            _second.Interval = TimeSpan.FromSeconds(1);
            _second.Tick += (_, _) => Render();
        }
        if (!_second.IsRunning) _second.Start();
    }

    /// <summary>
    /// Two-column header: greeting and date stretch on the left, and the focus button keeps its
    /// natural size at the top right.
    /// </summary>
    private Grid Header(TodayState state)
    {
        var header = new Grid { ColumnSpacing = 16 };
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var stack = new StackPanel();
        var greeting = TodayControls.Text(state.Greeting, "WinTitleSerif", "DalraroTextPrimaryBrush");
        AutomationProperties.SetHeadingLevel(greeting, AutomationHeadingLevel.Level1);
        stack.Children.Add(greeting);
        stack.Children.Add(TodayControls.Text(state.Date, "Footnote", "DalraroTextSecondaryBrush"));
        header.Children.Add(stack);

        var focus = WinButton.Standard(state.FocusNow, "focus");
        focus.VerticalAlignment = VerticalAlignment.Top;
        focus.Click += (_, _) => _router.Dialog = new Dialog.FocusNow(null);
        // The button sits in a cell with a transparent rather than null background, which keeps
        // the cell hit-testable so its tooltip can appear while the button itself is disabled.
        var cell = new Grid { VerticalAlignment = VerticalAlignment.Top, Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent) };
        cell.Children.Add(focus);
        // When a reason is given, the button is disabled and dimmed, and the reason is given both
        // as the cell tooltip and as screen reader help text.
        if (state.FocusNowReason is { } reason)
        {
            focus.IsEnabled = false;
            focus.Opacity = 0.5;
            ToolTipService.SetToolTip(cell, reason);
            AutomationProperties.SetHelpText(focus, reason);
        }
        Grid.SetColumn(cell, 1);
        header.Children.Add(cell);
        return header;
    }

    /// <summary>
    /// Builds one notice: an info icon column, then NoticeLayout holding the message and a
    /// horizontal row of buttons. The primary action goes through Fix using the notice's fix kind;
    /// the secondary button always calls KeepOrbHidden, whatever the notice is about.
    /// </summary>
    private Border Notice(TodayNotice notice)
    {
        var grid = new Grid { ColumnSpacing = 12 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        grid.Children.Add(new IdentityIcon
        {
            Symbol = "info",
            Width = 16,
            Height = 16,
            Foreground = Palette.Brush("DalraroNoticeIconBrush"),
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 2, 0, 0)
        });

        var message = TodayControls.Text(notice.Message, "WinBody", "DalraroNoticeTextBrush");
        var column = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8
        };
        if (notice.Action is { } action)
        {
            var button = WinButton.Standard(action, null, notice: true);
            // Notices that open settings get an external-link icon added, but only when the
            // button's content is a StackPanel that can take it.
            if (notice.OpensSettings && button.Content is StackPanel content)
            {
                content.Spacing = 6;
                content.Children.Add(new IdentityIcon
                {
                    Symbol = "external",
                    Width = 12,
                    Height = 12,
                    StrokeWidth = 1.4,
                    Foreground = Palette.Brush("DalraroNoticeTextBrush"),
                    VerticalAlignment = VerticalAlignment.Center
                });
            }
            button.Click += (_, _) => Fix(notice.Fix);
            column.Children.Add(button);
        }

        if (notice.Secondary is { } secondary)
        {
            var label = TodayControls.Text(secondary, "WinBody", "DalraroNoticeTextBrush");
            label.TextWrapping = TextWrapping.NoWrap;
            label.VerticalAlignment = VerticalAlignment.Center;
            var hide = new PlainButton
            {
                Content = label,
                MinHeight = 32,
                Padding = new Thickness(12, 0, 12, 0),
                HorizontalAlignment = HorizontalAlignment.Left
            };
            // The label is raw text inside the button, so the button is named explicitly for
            // screen readers.
            AutomationProperties.SetName(hide, secondary);
            hide.Click += (_, _) => _model.KeepOrbHidden();
            column.Children.Add(hide);
        }

        var layout = new NoticeLayout(message, column);
        Grid.SetColumn(layout, 1);
        grid.Children.Add(layout);

        var result = new Border
        {
            Padding = new Thickness(14, 12, 14, 12),
            CornerRadius = new CornerRadius(12),
            Background = Palette.Brush("DalraroNoticeFillBrush"),
            BorderBrush = Palette.Brush("DalraroNoticeLineBrush"),
            BorderThickness = new Thickness(1),
            Child = grid
        };
        AutomationProperties.SetName(result, Copy.Today.NoticeGroup);
        // Polite live setting lets screen readers announce a new notice without interrupting
        // current speech.
        AutomationProperties.SetLiveSetting(result, AutomationLiveSetting.Polite);
        return result;
    }

    /// <summary>
    /// Maps each fix kind to a model or router action; StartupOff and SwitchedOff share the same
    /// action, and any other value does nothing.
    /// </summary>
    private void Fix(Dalraro.AppCore.Fix fix)
    {
        switch (fix)
        {
            case Dalraro.AppCore.Fix.BlockingFailed: _model.RetryBlocking(); break;
            case Dalraro.AppCore.Fix.StartupOff: case Dalraro.AppCore.Fix.SwitchedOff: _model.TurnStartupBackOn(); break;
            case Dalraro.AppCore.Fix.OrbHidden: _model.OpenWindowsSettings(WindowsSettingsPage.Taskbar); break;
            case Dalraro.AppCore.Fix.BrowserUncovered: _router.Show(SettingsPane.Browsers); break;
        }
    }

    /// <summary>
    /// A missing previous card never matches, which sends Render to a full rebuild.
    /// </summary>
    private static bool SameShape(TodayNow? a, TodayNow b) =>
        a is not null && Shape(a) == Shape(b);

    /// <summary>
    /// Copy with the per-tick fields neutralized: Line and Sentence blanked, Left collapsed to 0
    /// when present, and Unlock swapped for BlankUnlock. Record equality then compares only whether
    /// Left and Unlock exist, plus every other field. Example: Left 0.40 and 0.39 compare equal,
    /// but Left present versus absent does not, because the card would need its progress bar added
    /// or removed.
    /// </summary>
    private static TodayNow Shape(TodayNow n) => n with
    {
        Line = "",
        Sentence = "",
        Left = n.Left is null ? null : 0,
        Unlock = n.Unlock is null ? null : BlankUnlock
    };

    /// <summary>
    /// Relies on _nowParts belonging to the card on screen. It writes exactly the fields that Shape
    /// neutralizes, so the two methods must change together or stale text would stay on the card.
    /// </summary>
    private void UpdateNow(TodayNow now)
    {
        var parts = _nowParts!;
        parts.Line.Text = now.Line;
        AutomationProperties.SetName(parts.Summary, now.Sentence);
        // Bar and Fill exist exactly when the card was built with Left, and the shape check
        // guarantees Left's presence is unchanged.
        if (parts.Bar is not null && parts.Fill is not null && now.Left is { } left)
        {
            TodayControls.SetProgress(parts.Bar, parts.Fill, left);
        }

        if (now.Unlock is { } unlock && parts.UnlockLine is not null && parts.UnlockLeft is not null
            && parts.UnlockRow is not null)
        {
            parts.UnlockLine.Text = unlock.Line;
            parts.UnlockLeft.Text = unlock.CountdownLeft;
            AutomationProperties.SetName(parts.UnlockRow, unlock.Sentence);
        }
    }

    /// <summary>
    /// Builds the Now card and records its live parts in _nowParts. The identity row is exposed to
    /// assistive technology as one element named by Sentence, with its children set to raw, so it
    /// is read as one sentence rather than as fragments.
    /// </summary>
    private LitCard Now(TodayNow now)
    {
        var card = new LitCard { Inner = new Thickness(20, 18, 20, 18), Label = Copy.Today.Now };
        var stack = new StackPanel { Spacing = 12 };

        var ident = new Grid { ColumnSpacing = 12 };
        ident.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        ident.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        ident.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var chip = new IdentityChip
        {
            Size = 36,
            Symbol = now.Symbol,
            Colour = now.Colour,
            VerticalAlignment = VerticalAlignment.Center
        };
        chip.Apply();
        ident.Children.Add(chip);
        var identity = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        identity.Children.Add(TodayControls.Text(now.Name, "WinNowName", "DalraroTextPrimaryBrush"));
        var line = TodayControls.Text(now.Line, "Footnote", "DalraroTextSecondaryBrush");
        identity.Children.Add(line);
        Grid.SetColumn(identity, 1);
        ident.Children.Add(identity);

        if (now.Mode is { } mode)
        {
            var badge = TodayControls.ModeChip(mode);
            Grid.SetColumn(badge, 2);
            ident.Children.Add(badge);
        }

        AutomationProperties.SetName(ident, now.Sentence);
        AutomationProperties.SetAccessibilityView(ident, AccessibilityView.Content);
        foreach (UIElement child in ident.Children) AutomationProperties.SetAccessibilityView(child, AccessibilityView.Raw);

        var head = new Grid { ColumnSpacing = 12 };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        head.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        head.Children.Add(ident);
        // The action button appears only when both an action and its label are present.
        if (now.Action is { } action && now.ActionLabel is { } label)
        {
            var button = WinButton.TextAction(label, "WinBodyStrong");
            button.VerticalAlignment = VerticalAlignment.Center;
            button.Click += (_, _) => Act(action, now);
            head.Children.Add(button);
            Grid.SetColumn(button, 1);
            // When the head is narrower than 440 times the text scale (660 at scale 1.5), the
            // button moves under the identity on a second row with a left indent; otherwise it
            // sits in the right column.
            head.SizeChanged += (_, e) =>
            {
                var stacked = e.NewSize.Width < 440 * Appearance.TextScale;
                Grid.SetColumn(button, stacked ? 0 : 1);
                Grid.SetRow(button, stacked ? 1 : 0);
                head.RowSpacing = stacked ? 4 : 0;
                button.Margin = new Thickness(stacked ? 46 : 0, 0, 0, 0);
            };
        }
        stack.Children.Add(head);

        Grid? bar = null;
        Border? fill = null;
        // Progress line only when Left is present; fill is kept for UpdateNow.
        if (now.Left is { } left)
        {
            bar = TodayControls.ProgressLine(left, out fill);
            stack.Children.Add(bar);
        }
        if (now.Note is { } note) stack.Children.Add(TodayControls.Text(note, "Footnote", "DalraroTextSecondaryBrush"));

        Grid? unlockRow = null;
        TextBlock? unlockLine = null;
        TextBlock? unlockLeft = null;
        if (now.Unlock is { } unlock)
        {
            unlockRow = new Grid { ColumnSpacing = 12 };
            unlockRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            unlockRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            unlockLine = TodayControls.Text(unlock.Line, "FlyoutUnlock", "DalraroTextPrimaryBrush");
            unlockRow.Children.Add(unlockLine);
            unlockLeft = TodayControls.Text(unlock.CountdownLeft, "Footnote", "DalraroTextSecondaryBrush");
            unlockLeft.TextWrapping = TextWrapping.NoWrap;
            // Tabular numerals keep the countdown's width steady as its digits change each second.
            Typography.SetNumeralAlignment(unlockLeft, FontNumeralAlignment.Tabular);
            Grid.SetColumn(unlockLeft, 1);
            unlockRow.Children.Add(unlockLeft);
            AutomationProperties.SetName(unlockRow, unlock.Sentence);
            AutomationProperties.SetAccessibilityView(unlockRow, AccessibilityView.Content);
            AutomationProperties.SetAccessibilityView(unlockLine, AccessibilityView.Raw);
            AutomationProperties.SetAccessibilityView(unlockLeft, AccessibilityView.Raw);
            stack.Children.Add(unlockRow);
        }

        card.Child = stack;
        // Summary is the identity row, whose automation name carries the sentence that UpdateNow
        // refreshes.
        _nowParts = new NowParts(ident, line, bar, fill, unlockRow, unlockLine, unlockLeft);
        return card;
    }

    /// <summary>
    /// Shown when there is no current activity; it has no _nowParts, so any change to it rebuilds
    /// it.
    /// </summary>
    private LitCard Empty(TodayEmpty empty)
    {
        var card = new LitCard { Inner = new Thickness(20, 18, 20, 18), Label = Copy.Today.Now };
        var stack = new StackPanel { Spacing = 10 };
        stack.Children.Add(TodayControls.Text(empty.Title, "WinNowName", "DalraroTextPrimaryBrush"));
        stack.Children.Add(TodayControls.Text(empty.Line, "WinBody", "DalraroTextSecondaryBrush"));
        var button = WinButton.Standard(empty.ActionLabel);
        button.Click += (_, _) => Act(empty.Action, null);
        stack.Children.Add(button);
        card.Child = stack;
        return card;
    }

    /// <summary>
    /// Called with the current Now, or with null from the Empty card. TurnOff acts only when there
    /// is a block id; without one, no case matches and the click does nothing. EndEarly and
    /// Emergency pass ids that may be null.
    /// </summary>
    private void Act(TodayAction action, TodayNow? now)
    {
        switch (action)
        {
            case TodayAction.TurnOff when now?.BlockId is { } block:
                _router.Dialog = new Dialog.TurnOff(block);
                break;
            case TodayAction.EndEarly:
                _router.Dialog = new Dialog.EndEarly(now?.BlockId, now?.FocusId);
                break;
            case TodayAction.Emergency:
                _router.Dialog = new Dialog.EmergencyExit(now?.BlockId, now?.FocusId);
                break;
            case TodayAction.EndFocus:
                _model.StopGentleFocus();
                break;
            case TodayAction.NewBlock:
                _router.Edit(new Editor.NewBlock(null));
                break;
            case TodayAction.FocusNow:
                _router.Dialog = new Dialog.FocusNow(null);
                break;
        }
    }

    /// <summary>
    /// One equal star column per number, with a dash shown for a missing value. The grid is read as
    /// a single element named by NumbersSentence, and each card is raw.
    /// </summary>
    private static Grid Numbers(TodayState state)
    {
        var grid = new Grid { ColumnSpacing = 12 };
        for (var i = 0; i < state.Numbers.Count; i++)
        {
            var number = state.Numbers[i];
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var stack = new StackPanel();
            var value = TodayControls.Text(number.Value ?? "—", "WinNumeral", "DalraroTextPrimaryBrush");
            Typography.SetNumeralAlignment(value, FontNumeralAlignment.Tabular);
            stack.Children.Add(value);
            stack.Children.Add(TodayControls.Text(number.Label, "Footnote", "DalraroTextSecondaryBrush"));
            var card = new LitCard { Radius = 18, Inner = new Thickness(16, 14, 16, 14), Child = stack };
            AutomationProperties.SetAccessibilityView(card, AccessibilityView.Raw);
            Grid.SetColumn(card, i);
            grid.Children.Add(card);
        }
        AutomationProperties.SetName(grid, state.NumbersSentence);
        AutomationProperties.SetAccessibilityView(grid, AccessibilityView.Content);
        return grid;
    }

    /// <summary>
    /// Pill button with an orb and label, plus an optional shortcut hint that can wrap onto the
    /// next row. The hint is raw so it is not read apart from the button, which carries the
    /// accelerator key when one is given.
    /// </summary>
    private TodayWrapRow BreatheNow(TodayState state)
    {
        var row = new TodayWrapRow { Spacing = 12, RowSpacing = 6 };
        var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
        content.Children.Add(new Orb { OnAccent = true, Width = 26, Height = 26, VerticalAlignment = VerticalAlignment.Center });
        var label = TodayControls.Text(state.BreatheNow, "FlyoutAction", "DalraroAccentOnBrush");
        label.VerticalAlignment = VerticalAlignment.Center;
        content.Children.Add(label);
        var button = new PlainButton
        {
            Content = content,
            MinHeight = 40,
            CornerRadius = new CornerRadius(20),
            Padding = new Thickness(8, 0, 18, 0),
            HorizontalAlignment = HorizontalAlignment.Left,
            Background = Palette.Brush("DalraroAccentFillBrush"),
            Foreground = Palette.Brush("DalraroAccentOnBrush"),
            HoverFill = new SolidColorBrush(AccentOn(0.08)),
            PressedFill = new SolidColorBrush(AccentOn(0.16))
        };
        AutomationProperties.SetName(button, state.BreatheNow);
        if (state.BreatheKey is { } key) AutomationProperties.SetAcceleratorKey(button, key);
        // Session settings are read at click time, not when the button is built.
        button.Click += (_, _) => _router.Show(new Dalraro.AppCore.Window.Breathe(_model.Settings.Session));
        row.Children.Add(button);
        if (state.BreatheShortcut is { } shortcut)
        {
            var hint = TodayControls.Text(shortcut, "WinCaption", "DalraroTextSecondaryBrush");
            AutomationProperties.SetAccessibilityView(hint, AccessibilityView.Raw);
            row.Children.Add(hint);
        }
        return row;
    }

    /// <summary>
    /// In high contrast, uses the system HighlightText colour with alpha round(255 × opacity): 0.08
    /// gives 20 and 0.16 gives 41. Otherwise it scales the theme token's own alpha by the opacity.
    /// </summary>
    private static Color AccentOn(double opacity)
    {
        if (Appearance.IsContrast)
        {
            var text = Palette.System("HighlightText");
            text.A = (byte)Math.Round(255 * opacity);
            return text;
        }

        var token = DalraroTokens.Colors.AccentOn.For(Appearance.IsDark);
        return token.WithAlpha(token.A * opacity).ToColor();
    }

    /// <summary>
    /// One row per block: a colour dot, name, time span and tag. Every row except the last gets a
    /// 1px bottom divider, so with three blocks only the first two have one. Each row is read as
    /// its block's sentence.
    /// </summary>
    private static LitCard Blocks(TodayState state)
    {
        var card = new LitCard { Inner = new Thickness(20, 16, 20, 16), Label = state.BlocksTitle };
        var stack = new StackPanel { Spacing = 6 };
        var title = TodayControls.Text(state.BlocksTitle, "WinCardTitle", "DalraroTextPrimaryBrush");
        title.Margin = new Thickness(0, 0, 0, 4);
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level2);
        stack.Children.Add(title);
        for (var i = 0; i < state.Blocks.Count; i++)
        {
            var block = state.Blocks[i];
            var row = new Grid { ColumnSpacing = 10, MinHeight = 30 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, MinWidth = 96 });
            row.Children.Add(new Ellipse
            {
                Width = 8,
                Height = 8,
                Fill = Appearance.IsContrast ? Palette.Brush("DalraroTextPrimaryBrush") : new SolidColorBrush(block.Colour.For(Appearance.IsDark).ToColor()),
                VerticalAlignment = VerticalAlignment.Center
            });
            var name = TodayControls.Text(block.Name, "WinBody", "DalraroTextPrimaryBrush");
            name.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(name, 1);
            row.Children.Add(name);
            var span = TodayControls.Text(block.Span, "WinBody", "DalraroTextSecondaryBrush");
            span.VerticalAlignment = VerticalAlignment.Center;
            span.TextWrapping = TextWrapping.NoWrap;
            Typography.SetNumeralAlignment(span, FontNumeralAlignment.Tabular);
            Grid.SetColumn(span, 2);
            row.Children.Add(span);
            // The tag of the block that is running now gets the strong caption style and accent
            // colour.
            var tag = TodayControls.Text(block.Tag, block.IsNow ? "WinCaptionStrong" : "WinCaption", block.IsNow ? "DalraroAccentTextBrush" : "DalraroTextSecondaryBrush");
            tag.TextAlignment = TextAlignment.Right;
            tag.HorizontalAlignment = HorizontalAlignment.Right;
            tag.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(tag, 3);
            row.Children.Add(tag);
            foreach (UIElement child in row.Children) AutomationProperties.SetAccessibilityView(child, AccessibilityView.Raw);

            var wrapped = new Border { Child = row, BorderBrush = Palette.Brush("DalraroLineBrush"), BorderThickness = new Thickness(0, 0, 0, i < state.Blocks.Count - 1 ? 1 : 0) };
            AutomationProperties.SetName(wrapped, block.Sentence);
            AutomationProperties.SetAccessibilityView(wrapped, AccessibilityView.Content);
            stack.Children.Add(wrapped);
        }
        card.Child = stack;
        return card;
    }

    /// <summary>
    /// The hint TextBlock holds a run followed by a hyperlink, so the measured note and the link
    /// flow on one line; the trailing space separates them.
    /// </summary>
    private LitCard ScreenTime(TodayState state)
    {
        var card = new LitCard { Inner = new Thickness(20, 16, 20, 16), Label = state.ScreenTimeTitle };
        var stack = new StackPanel { Spacing = 2 };
        var title = TodayControls.Text(state.ScreenTimeTitle, "WinCardTitle", "DalraroTextPrimaryBrush");
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level2);
        stack.Children.Add(title);
        var value = TodayControls.Text(state.ScreenTime, "WinNumeral", "DalraroTextPrimaryBrush");
        value.Margin = new Thickness(0, 4, 0, 0);
        Typography.SetNumeralAlignment(value, FontNumeralAlignment.Tabular);
        stack.Children.Add(value);
        stack.Children.Add(TodayControls.Text(state.ScreenTimeLine, "WinBody", "DalraroTextPrimaryBrush"));
        var hint = TodayControls.Text("", "WinCaption", "DalraroTextSecondaryBrush");
        hint.Margin = new Thickness(0, 6, 0, 0);
        hint.Inlines.Add(new Run { Text = state.Measured + " " });
        var link = new Hyperlink { UnderlineStyle = UnderlineStyle.None };
        link.Foreground = Palette.Brush("DalraroAccentTextBrush");
        link.FontWeight = Microsoft.UI.Text.FontWeights.Bold;
        link.Inlines.Add(new Run { Text = state.LearnMore });
        link.Click += (_, _) => _model.OpenLink(ScreenTimeHelp);
        hint.Inlines.Add(link);
        stack.Children.Add(hint);
        card.Child = stack;
        return card;
    }

    /// <summary>
    /// One row per app: icon, name, usage bar and time. The name column widens with text scale (110
    /// at 1.0, 137.5 at 1.25). Each row is read as its app's sentence.
    /// </summary>
    private LitCard Where(TodayState state)
    {
        var card = new LitCard { Inner = new Thickness(20, 16, 20, 16), Label = state.WhereTitle };
        var stack = new StackPanel { Spacing = 8 };
        var title = TodayControls.Text(state.WhereTitle, "WinCardTitle", "DalraroTextPrimaryBrush");
        title.Margin = new Thickness(0, 0, 0, 2);
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level2);
        stack.Children.Add(title);
        foreach (var app in state.Apps)
        {
            var row = new Grid { ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110 * Appearance.TextScale) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto, MinWidth = 44 });
            row.Children.Add(AppIcon(app.App));
            var name = TodayControls.Text(app.Name, "WinBody", "DalraroTextPrimaryBrush");
            name.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(name, 1);
            row.Children.Add(name);
            var bar = new Grid
            {
                Height = 4, CornerRadius = new CornerRadius(2),
                Background = Palette.Brush("DalraroRingTrackBrush"), VerticalAlignment = VerticalAlignment.Center
            };
            var fill = new Border
            {
                CornerRadius = bar.CornerRadius,
                Background = Palette.Brush("DalraroTextSecondaryBrush"), HorizontalAlignment = HorizontalAlignment.Left
            };
            bar.Children.Add(fill);
            // Share is clamped to 0–1, and the fill width is reset on every bar resize; a 200-wide
            // bar with share 0.35 gets a 70-wide fill.
            var share = Math.Clamp(app.Share, 0, 1);
            bar.SizeChanged += (_, e) =>
            {
                fill.Width = e.NewSize.Width * share;
            };
            Grid.SetColumn(bar, 2);
            row.Children.Add(bar);
            var time = TodayControls.Text(app.Time, "WinBody", "DalraroTextSecondaryBrush");
            time.TextAlignment = TextAlignment.Right;
            time.HorizontalAlignment = HorizontalAlignment.Right;
            time.VerticalAlignment = VerticalAlignment.Center;
            time.TextWrapping = TextWrapping.NoWrap;
            Typography.SetNumeralAlignment(time, FontNumeralAlignment.Tabular);
            Grid.SetColumn(time, 3);
            row.Children.Add(time);
            foreach (UIElement child in row.Children) AutomationProperties.SetAccessibilityView(child, AccessibilityView.Raw);
            AutomationProperties.SetName(row, app.Sentence);
            AutomationProperties.SetAccessibilityView(row, AccessibilityView.Content);
            stack.Children.Add(row);
        }
        card.Child = stack;
        return card;
    }

    /// <summary>
    /// Returns a tinted placeholder at once; the icon replaces the background later if it loads.
    /// </summary>
    private Border AppIcon(AppId app)
    {
        const double size = 18;
        var holder = new Border
        {
            Width = size,
            Height = size,
            CornerRadius = new CornerRadius(4),
            Background = Palette.Brush("DalraroRingTrackBrush"),
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        // Not awaited: the holder is returned now and filled when loading finishes.
        LoadIcon(holder, app, size);
        return holder;
    }


    /// <summary>
    /// On a cache miss, a null marker is stored before the await, so other rows asking for the same
    /// app during the fetch do not fetch again, and they show no image. The pixel size is ceil(18 ×
    /// rasterization scale), for example 23 at scale 1.25, or 27 when there is no XamlRoot.
    /// </summary>
    private async Task LoadIcon(Border holder, AppId app, double size)
    {
        if (!Icons.TryGetValue(app, out var image))
        {
            Icons[app] = null!;
            var bytes = await _model.Env.Catalog.IconAsync(app, (int)Math.Ceiling(size * (_root.XamlRoot?.RasterizationScale ?? 1.5)));
            if (bytes is { Length: > 0 })
            {
                // The bytes are copied into an in-memory stream. The writer is detached before
                // disposal, so disposing it does not close the stream, and Seek(0) rewinds before
                // decoding.
                using var stream = new InMemoryRandomAccessStream();
                using (var writer = new DataWriter(stream))
                {
                    writer.WriteBytes(bytes);
                    await writer.StoreAsync();
                    writer.DetachStream();
                }
                stream.Seek(0);
                image = new BitmapImage();
                await image.SetSourceAsync(stream);
                Icons[app] = image;
            }
        }
        // Either the cached image or the freshly decoded one; it stays null when no bytes came
        // back, leaving the placeholder fill.
        if (image is not null)
        {
            holder.Background = null;
            holder.Child = new Image { Source = image, Width = size, Height = size };
        }
    }

    /// <summary>
    /// Reacts only to Dialog changes, and enqueues the check on the root's dispatcher so it runs on
    /// the UI thread after the current handlers.
    /// </summary>
    private void OnRouter(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Dialog") _root.DispatcherQueue.TryEnqueue(ShowRouterDialog);
    }

    /// <summary>
    /// Shows only dialogs that TodayDialogs handles, and only while the root is loaded and has a
    /// XamlRoot. ShowAsync is started without waiting for it.
    /// </summary>
    private void ShowRouterDialog()
    {
        var dialog = _router.Dialog;
        if (dialog is not null && TodayDialogs.Handles(dialog)
            && _root.XamlRoot is { } root && _root.IsLoaded)
        {
            TodayDialogs.ShowAsync(dialog, _model, _router, root);
        }
    }

    /// <summary>
    /// Handles into the current Now card; the unlock members and Bar/Fill are null when the card
    /// was built without them.
    /// </summary>
    private sealed record NowParts(
        FrameworkElement Summary, TextBlock Line, Grid? Bar, Border? Fill,
        FrameworkElement? UnlockRow, TextBlock? UnlockLine, TextBlock? UnlockLeft);
}
