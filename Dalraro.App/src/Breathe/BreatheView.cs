/*
 * Builds the breathing window's three screens from a BreatheState: a picker, the breath player,
 * and an after-breath mood check. It forwards every click and key the user makes to
 * IBreatheActions. Render is the only way new state comes in. When the step and layout match the
 * last draw, it patches the controls it kept references to; otherwise it rebuilds the title bar
 * and body and refills those references. Chips and tiles show the model's choice only once the
 * shell calls Render again. Appearance changes force a full rebuild because colours are read when
 * controls are built.
 */
using Dalraro.App.Breathing;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System.Linq;
using Windows.Foundation;
using Windows.UI;

namespace Dalraro.App.Breathe;

internal sealed class BreatheView : UserControl
{
    // Draws a BreatheState in one of its layouts and reports what the
    // user asks for to IBreatheActions; it decides nothing itself.
    private readonly IBreatheActions? _actions;
    /// <summary>
    /// Starts as a default state until the first Render; since _drawn is false then, that first
    /// Render always builds in full.
    /// </summary>
    private BreatheState _state = new();

    /// <summary>
    /// Row 0 holds the title bar at its natural height and row 1 gives the body all remaining
    /// space.
    /// </summary>
    private readonly Grid _root = new();
    private readonly Grid _titleBar = new() { Height = 32 };
    private readonly Grid _body = new();
    /// <summary>
    /// Added first to the body on every rebuild so each screen draws over it; it takes no pointer
    /// input, so taps pass through to the content.
    /// </summary>
    private readonly Rectangle _light = new() { IsHitTestVisible = false };

    // Re-created each time the breath screen is built.
    private BreathPlayerView _player = new();
    /// <summary>
    /// Reads the current instance each time; Playing replaces it, so a reference taken before a
    /// rebuild points at a player no longer in the tree.
    /// </summary>
    public BreathPlayerView Player => _player;
    /// <summary>
    /// False means the next Render must rebuild even when step and layout are unchanged;
    /// OnAppearance clears it for that reason.
    /// </summary>
    private bool _drawn;
    /// <summary>
    /// Prefixes each radio group name, giving "{id}style", "{id}length" and "{id}mood", so groups
    /// from another BreatheView cannot mix with these.
    /// </summary>
    private readonly string _group = Guid.NewGuid().ToString("N");

    // Whatever the current screen needs to be updated in place.
    private ContentControl? _playerHost;
    /// <summary>
    /// These stay null until the screen that owns them is built, and are reset on each rebuild;
    /// every Update method checks them before use.
    /// </summary>
    private TextBlock? _styleDetail, _settingsWords, _status;
    private PlainButton? _pause;
    /// <summary>
    /// Filled in index order by Picker and After, so a list position equals the style, length or
    /// mood index it stands for.
    /// </summary>
    private readonly List<RadioButton> _styles = [];
    private readonly List<RadioButton> _lengths = [];
    private readonly List<RadioButton> _moods = [];

    /// <summary>
    /// With null actions the view still draws, but FocusSoon and OnKeyDown return at once and every
    /// click handler's null-conditional call does nothing.
    /// </summary>
    public BreatheView(IBreatheActions? actions = null)
    {
        _actions = actions;

        _root.RowDefinitions.Add(new() { Height = GridLength.Auto });
        _root.RowDefinitions.Add(new() { Height = new(1, GridUnitType.Star) });
        _root.Children.Add(_titleBar);
        Grid.SetRow(_body, 1);
        _root.Children.Add(_body);

        Content = _root;
        IsTabStop = false;
        AutomationProperties.SetName(this, Dalraro.Localization.Copy.BreatheWindow.WindowTitle);

        // Bubbled, not tunneled: MoodChip turns Space into a Click on its
        // own way down, and ending a breath handles the Space it rode in
        // with. A tunneling handler would see the chip first and could
        // never tell a question from an answer. What this sees unhandled
        // is a key the model was never asked about.
        _root.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnKeyDown), true);

        // PaintLight depends on the body's actual size for its centre and for whether it shows, so
        // it is repainted on every resize.
        _body.SizeChanged += (_, _) => PaintLight();
        // The Appearance handler is attached only while the view is loaded and removed when it
        // unloads.
        Loaded += (_, _) => Appearance.Changed += OnAppearance;
        Unloaded += (_, _) => Appearance.Changed -= OnAppearance;
    }

    public FrameworkElement TitleBar => _titleBar;
    public BreatheState State => _state;

    /// <summary>
    /// Queues the redraw on the view's dispatcher and drops it if the view has unloaded by then;
    /// clearing _drawn sends Render down the full rebuild path instead of an in-place update.
    /// </summary>
    private void OnAppearance(object? sender, EventArgs e)
        => DispatcherQueue.TryEnqueue(() =>
        {
            if (!IsLoaded) return;
            _drawn = false; // colours are baked when drawn
            Render(_state);
        });

    /// <summary>
    /// Builds a centred, wrapping text block with the given text role; for example T(x, "WinBody",
    /// true) gets the secondary text brush and T(x, "WinTitleSerif") gets the primary one.
    /// </summary>
    private static TextBlock T(string text, string role, bool secondary = false)
    {
        var block = new TextBlock
        {
            Text = text,
            TextWrapping = TextWrapping.Wrap,
            TextAlignment = TextAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center,
        };
        block.SetValue(Text.RoleProperty, role);
        block.Foreground = Palette.Brush(secondary ? "DalraroTextSecondaryBrush" : "DalraroTextPrimaryBrush");
        return block;
    }

    /// <summary>
    /// Any layout other than Window counts as full, so FullScreen and any other non-window layout
    /// all take the full-screen arrangement.
    /// </summary>
    private bool IsFull => _state.Layout != BreatheLayout.Window;

    // -- Drawing ------------------------------------------------------

    public void Render(BreatheState state)
    {
        ArgumentNullException.ThrowIfNull(state);
        // The previous state is kept so its step, layout and Completed flag can be compared with
        // the new ones.
        var before = _state;
        _state = state;

        // The player continues across the change from picker to
        // placement to full-screen: it is the same key and the same
        // clock — only its frame changes. Anything it can show changes
        // without it being rebuilt; only the frame is new.
        if (_drawn && before.Step == state.Step && before.Layout == state.Layout)
        {
            switch (state.Step)
            {
                // Each in-place update returns before the rebuild code, so the existing controls,
                // focus and player instance survive.
                case BreatheStep.Player: UpdatePlayer(); return;
                case BreatheStep.Picker: UpdatePicker(); return;
                // The After titles depend on Completed, so only a mood change is patched in place;
                // a change in Completed falls out of the switch and rebuilds.
                case BreatheStep.After when before.Completed == state.Completed:
                    UpdateMoods(); return;
            }
        }

        _drawn = true;
        BuildTitleBar();

        // Everything from the previous screen goes, and the kept references are cleared so no
        // Update method writes to a detached control.
        _body.Children.Clear();
        _styles.Clear();
        _lengths.Clear();
        _moods.Clear();
        _styleDetail = null;
        _settingsWords = null;
        _status = null;
        _pause = null;
        _playerHost = null;

        // The title bar is hidden only in FullScreen; every other layout, including other full
        // layouts, keeps it.
        _titleBar.Visibility = state.Layout == BreatheLayout.FullScreen
            ? Visibility.Collapsed
            : Visibility.Visible;
        _body.Background = Palette.Brush("DalraroBgBrush");
        // Re-added after Clear so the light stays the bottom child, then repainted for the new
        // layout.
        _body.Children.Add(_light);
        PaintLight();

        // Any step other than Player or After falls to the picker.
        _body.Children.Add(state.Step switch
        {
            BreatheStep.Player => Playing(),
            BreatheStep.After => After(),
            _ => Picker(),
        });
    }

    /// <summary>
    /// Rebuilt on every full Render, so the badge and title pick up the current theme brushes.
    /// </summary>
    private void BuildTitleBar()
    {
        _titleBar.Children.Clear();

        // A fixed 16-pixel rounded square using the Dusk surface colour in every appearance, with
        // a small Orb inside it.
        var sig = new Grid
        {
            Width = 16,
            Height = 16,
            CornerRadius = new(4),
            Background = new SolidColorBrush(
                DalraroTokens.Colors.Surface1.Dusk.ToColor()),
            Margin = new(16, 0, 12, 0),
            VerticalAlignment = VerticalAlignment.Center,
        };
        sig.Children.Add(new Orb { Width = 16, Height = 16 });
        // Raw view keeps the decorative badge out of the accessibility tree; the title text beside
        // it carries the name.
        AutomationProperties.SetAccessibilityView(sig, AccessibilityView.Raw);

        var stack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            VerticalAlignment = VerticalAlignment.Stretch,
        };
        stack.Children.Add(sig);
        var name = new TextBlock
        {
            Text = Copy.BreatheWindow.WindowTitle,
            VerticalAlignment = VerticalAlignment.Center,
        };
        name.SetValue(Text.RoleProperty, "MenuDetail");
        name.Foreground = Palette.Brush("DalraroTextPrimaryBrush");
        stack.Children.Add(name);

        _titleBar.Children.Add(stack);
    }

    // The full-screen background: a gentle light behind the orb.
    private void PaintLight()
    {
        // Shown only in a full layout, outside contrast mode, and once the body has a width;
        // before first layout ActualWidth is 0, and the SizeChanged hook paints it later.
        var visible = IsFull && !Appearance.IsContrast && _body.ActualWidth > 0;
        _light.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        if (!visible) return;

        // The light sits at horizontal centre and 38% of the height; a 1000 by 800 body puts it at
        // (500, 304).
        var c = new Point(_body.ActualWidth / 2, _body.ActualHeight * 0.38);
        // Absolute mapping makes the radii pixels, so the glow keeps its size on any window rather
        // than stretching with it.
        var grad = new RadialGradientBrush
        {
            MappingMode = BrushMappingMode.Absolute,
            Center = c,
            GradientOrigin = c,
            RadiusX = 900,
            RadiusY = 700,
        };
        var dark = Appearance.IsDark;
        // The stops fade from the light colour at the centre to Bg at 70% of the radius (630 by
        // 490 pixels here), then stay Bg to the edge.
        grad.GradientStops.Add(new()
        {
            Color = DalraroTokens.Colors.BreatheFullLight.For(dark).ToColor(),
            Offset = 0,
        });
        grad.GradientStops.Add(new()
        {
            Color = DalraroTokens.Colors.Bg.For(dark).ToColor(),
            Offset = 0.7,
        });
        grad.GradientStops.Add(new()
        {
            Color = DalraroTokens.Colors.Bg.For(dark).ToColor(),
            Offset = 1,
        });
        _light.Fill = grad;
    }

    // -- Layout helpers -----------------------------------------------

    private static ScrollViewer Fill(Grid content)
    {
        // The content is at least as tall as the viewer, so it centres
        // itself where it fits and scrolls where it does not.
        var viewer = new ScrollViewer
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollMode = ScrollMode.Disabled,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            Content = content,
            IsTabStop = false,
        };
        // Tracking the viewer's height keeps the content's minimum height equal to the visible
        // area, so star rows share real space rather than collapsing.
        viewer.SizeChanged += (_, e) => content.MinHeight = e.NewSize.Height;
        return viewer;
    }

    /// <summary>
    /// Builds a padded grid with one row per length given; for example Rows(new(32), star, auto,
    /// auto, star) centres the two auto rows vertically.
    /// </summary>
    private static Grid Rows(Thickness padding, params GridLength[] rows)
    {
        var grid = new Grid { Padding = padding };
        foreach (var r in rows)
            grid.RowDefinitions.Add(new() { Height = r });
        return grid;
    }

    /// <summary>
    /// Sets the row and returns the element, so it can be added in one expression.
    /// </summary>
    private static T At<T>(T element, int row) where T : FrameworkElement
    {
        Grid.SetRow(element, row);
        return element;
    }

    // -- The picker ---------------------------------------------------

    private ScrollViewer Picker()
    {
        // MaxWidth caps the line length of the picker's text and wraps the chip rows.
        var stack = new StackPanel { Spacing = 16, HorizontalAlignment = HorizontalAlignment.Center, MaxWidth = 456 };

        stack.Children.Add(new Orb
        {
            Width = 120,
            Height = 120,
            HorizontalAlignment = HorizontalAlignment.Center,
            Ambient = true,
        });

        var heading = new StackPanel { Spacing = 4 };
        var title = T(Copy.BreatheWindow.PickerTitle, "WinTitleSerif");
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level1);
        heading.Children.Add(title);
        heading.Children.Add(T(Copy.BreatheWindow.PickerDetail, "WinBody", true));
        stack.Children.Add(heading);

        var styles = new FlowPanel
        {
            Spacing = 8,
            RowSpacing = 8,
            HorizontalAlignment = HorizontalAlignment.Center,
        };
        AutomationProperties.SetName(styles, Copy.BreatheWindow.StyleGroup);
        // The loop index is copied into index because a lambda capturing i itself would see the
        // value i has when it runs after the loop, not this iteration's value.
        for (var i = 0; i < BreatheState.Styles.Length; i++)
        {
            var index = i;
            // Each chip starts checked only when its index is the state's style, and its click
            // reports that index to the shell.
            var chip = Chips.Make(
                BreatheState.StyleName(BreatheState.Styles[i]),
                $"{_group}style", i == _state.Style,
                () => _actions?.SelectStyle(index),
                32, 14, 16, false, false);
            // Position and size in the set are 1-based counts for screen readers, for example 2 of
            // 4.
            AutomationProperties.SetPositionInSet(chip, i + 1);
            AutomationProperties.SetSizeOfSet(chip, BreatheState.Styles.Length);
            _styles.Add(chip);
            styles.Children.Add(chip);
        }
        stack.Children.Add(styles);

        // Describes the currently selected style; the negative top margin pulls it up, so 16
        // spacing becomes 10 under the chips.
        _styleDetail = T(BreatheState.StyleDetail(BreatheState.Styles[_state.Style]),
            "WinCaption", true);
        _styleDetail.Margin = new(0, -6, 0, 0);
        stack.Children.Add(_styleDetail);

        var lengths = new FlowPanel
        {
            Spacing = 8,
            RowSpacing = 8,
            HorizontalAlignment = HorizontalAlignment.Center,
        };
        AutomationProperties.SetName(lengths, Copy.Pause.LengthGroup);
        // Indexed by the same i as BreatheState.Lengths, so Lengths must have no more entries than
        // these three names.
        string[] lengthNames = [Copy.Pause.Reset, Copy.Pause.Settle, Copy.Pause.Deep];
        for (var i = 0; i < BreatheState.Lengths.Length; i++)
        {
            var index = i;
            var minutes = BreatheState.Lengths[i].Minutes;
            // Large text grows each tile by 24 pixels both ways, from 132 by 84 to 156 by 108.
            var tile = new LengthTile
            {
                LengthText = Copy.Pause.TileLength(Formats.N(minutes)),
                NameText = lengthNames[i],
                GroupName = $"{_group}length",
                IsChecked = i == _state.Length,
                Width = 132 + (Appearance.IsLargeText ? 24 : 0),   // the large-text rule
                Height = 84 + (Appearance.IsLargeText ? 24 : 0),
                LengthRole = "VeilTile",
            };
            // The spoken label carries the minutes, the name and the position, for example item 1
            // of 3, all formatted through Formats.N.
            AutomationProperties.SetName(tile, Copy.Pause.TileLabel(
                minutes, lengthNames[i], Formats.N(i + 1), Formats.N(BreatheState.Lengths.Length)));
            AutomationProperties.SetPositionInSet(tile, i + 1);
            AutomationProperties.SetSizeOfSet(tile, BreatheState.Lengths.Length);
            // Checking a tile only reports the index; the shell's next Render sets the checked
            // state of every tile.
            tile.Checked += (_, _) => _actions?.SelectLength(index);
            _lengths.Add(tile);
            lengths.Children.Add(tile);
        }
        stack.Children.Add(lengths);

        stack.Children.Add(SettingsLine());

        var begin = new CapsuleButton
        {
            Label = Copy.Pause.Begin,
            KeyText = Copy.Pause.EnterKey,
            Size = CapsuleSize.Window,
            MinWidth = 260,
            Margin = new(0, 16, 0, 0),
        };
        begin.Click += (_, _) => _actions?.Begin();

        Grid grid;
        // In a full layout the stack and Begin sit in two auto rows between star rows, so they are
        // centred together; in the window the stack is at the top and a star row pushes Begin to
        // the bottom.
        if (IsFull)
        {
            grid = Rows(new(32),
                new(1, GridUnitType.Star), GridLength.Auto,
                GridLength.Auto, new(1, GridUnitType.Star));
            grid.Children.Add(At(stack, 1));
            grid.Children.Add(At(begin, 2));
        }
        else
        {
            grid = Rows(new(32, 20, 32, 28), GridLength.Auto, new(1, GridUnitType.Star), GridLength.Auto);
            grid.Children.Add(At(stack, 0));
            grid.Children.Add(At(begin, 2));
        }

        // Focus goes to the selected length tile, which _state.Length indexes because _lengths was
        // filled in index order just above.
        FocusSoon(_lengths[_state.Length]);
        return Fill(grid);
    }

    /// <summary>
    /// The current settings in words, with a small control that asks the
    /// shell to change them.
    /// </summary>
    private StackPanel SettingsLine()
    {
        var line = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 4,
            HorizontalAlignment = HorizontalAlignment.Center,
        };

        // Kept in _settingsWords so UpdatePicker can change the text without a rebuild.
        var words = T(_state.SettingsLine, "WinCaption", true);
        words.VerticalAlignment = VerticalAlignment.Center;
        _settingsWords = words;
        line.Children.Add(words);

        var change = WinButton.TextAction(Copy.BreatheWindow.Change, "WinCaption");
        change.Margin = new(-2, -8, -2, -8); // enlarge the hit target without moving the line
        change.VerticalAlignment = VerticalAlignment.Center;
        AutomationProperties.SetName(change, Copy.BreatheWindow.ChangeLabel);
        // WinButton's name comes from its text, which is deliberately
        // terser than this label ("Change…"); say which settings change.
        ToolTipService.SetToolTip(change, Copy.BreatheWindow.ChangeLabel);
        // Only asks the shell; the new line arrives through a later Render and UpdatePicker.
        change.Click += (_, _) => _actions?.ChangeSettings();
        line.Children.Add(change);

        return line;
    }

    /// <summary>
    /// Sets every chip and tile from the state, so only the model's choices remain checked whatever
    /// the user last touched.
    /// </summary>
    private void UpdatePicker()
    {
        for (var i = 0; i < _styles.Count; i++)
            _styles[i].IsChecked = i == _state.Style;
        for (var i = 0; i < _lengths.Count; i++)
            _lengths[i].IsChecked = i == _state.Length;
        if (_styleDetail != null)
            _styleDetail.Text = BreatheState.StyleDetail(BreatheState.Styles[_state.Style]);
        if (_settingsWords != null)
            _settingsWords.Text = _state.SettingsLine;
    }

    // -- The breath ---------------------------------------------------

    private FrameworkElement Playing()
    {
        // A new player each time this screen is built.
        _player = new()
        {
            Look = IsFull ? BreathPlayerLook.FullScreen : BreathPlayerLook.Window,
        };
        // The player gets the current moment only when there is one and Following is off.
        if (_state.Moment is { } moment && !Following)
            _player.Show(moment);

        // A focusable host with no system focus visual, so keyboard focus can land on the breath
        // without a focus rectangle around it.
        _playerHost = new()
        {
            Content = _player,
            IsTabStop = true,
            UseSystemFocusVisuals = false,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalContentAlignment = HorizontalAlignment.Center,
        };

        // The host's accessible name is refreshed from PlayerLabel on each update.
        AutomationProperties.SetName(_playerHost, _state.PlayerLabel);

        _status = T(_state.Status, IsFull ? "VeilChip" : "WinCaption", true);
        // Tabular numerals give every digit the same width, so a changing count does not make the
        // status text shift sideways.
        Typography.SetNumeralAlignment(_status, FontNumeralAlignment.Tabular);

        FocusSoon(_playerHost);

        // In the full layout the player and status share one cell; the status hugs the bottom and
        // the player stays centred.
        if (IsFull)
        {
            var full = new Grid { Children = { _playerHost } };
            _status.VerticalAlignment = VerticalAlignment.Bottom;
            _status.Margin = new(24, 0, 24, 32);
            full.Children.Add(_status);
            return full;
        }

        _playerHost.Margin = new(0, 8, 0, 0);
        _playerHost.VerticalAlignment = VerticalAlignment.Top;

        var controls = new FlowPanel
        {
            Spacing = 8,
            RowSpacing = 8,
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };
        // The Pause button is kept so SetPauseWords can flip it between Pause and Resume in place.
        _pause = Control(Copy.BreatheWindow.Pause, Copy.BreatheWindow.PauseLabel,
            Copy.BreatheWindow.PauseLabel, () => _actions?.TogglePause());
        SetPauseWords(_pause, _state.Paused);
        controls.Children.Add(_pause);
        controls.Children.Add(Control(Copy.BreatheWindow.Captions,
            Copy.BreatheWindow.Captions, Copy.BreatheWindow.Captions,
            () => _actions?.ToggleCaptions()));
        // A click shrinks with false, whereas the keyboard shortcut in OnKeyDown passes true.
        controls.Children.Add(Control(Copy.BreatheWindow.Shrink,
            Copy.BreatheWindow.ShrinkLabel,
            Copy.BreatheWindow.WithKeys(Copy.BreatheWindow.ShrinkLabel,
                Formats.Shortcut(true, false, true, "M")),
            () => _actions?.Shrink(false)));

        _status.Margin = new(0, 14, 0, 0);
        // The player at the top, a star spacer, then the controls and status at the bottom.
        var grid = Rows(new(32, 24, 32, 20),
            GridLength.Auto, new(1, GridUnitType.Star), GridLength.Auto, GridLength.Auto);
        grid.Children.Add(At(_playerHost, 0));
        grid.Children.Add(At(controls, 2));
        grid.Children.Add(At(_status, 3));
        return Fill(grid);
    }

    /// <summary>
    /// The quiet secondary control under the breath. Its words are
    /// replaceable — Pause/Resume changes them, and the live region
    /// reads the change.
    /// </summary>
    private static PlainButton Control(string label, string name, string tip, Action click)
    {
        // Only the first TextBlock in a panel content gets the VeilChip role; other content keeps
        // the button's own style.
        var button = WinButton.Standard(label);
        if (button.Content is Panel panel)
        {
            var words = panel.Children.OfType<TextBlock>().FirstOrDefault();
            words?.SetValue(Text.RoleProperty, "VeilChip");
        }
        AutomationProperties.SetName(button, name);
        ToolTipService.SetToolTip(button, tip);
        button.Click += (_, _) => click();
        return button;
    }

    /// <summary>
    /// The _playerHost check means the player is shown the moment only after Playing has built this
    /// screen.
    /// </summary>
    private void UpdatePlayer()
    {
        // Everything the breath shows is state on a single Playing
        // step, and this is where it meets the same controls the
        // keyboard reaches — not a copy of them.
        if (_state.Moment is { } moment && _playerHost != null && !Following)
            _player.Show(moment);

        if (_status != null)
            _status.Text = _state.Status;
        if (_playerHost != null)
            AutomationProperties.SetName(_playerHost, _state.PlayerLabel);
        if (_pause != null)
            SetPauseWords(_pause, _state.Paused);
    }

    /// <summary>Shows Pause or Resume on the button: its text, name and tip.</summary>
    private static void SetPauseWords(PlainButton button, bool paused)
    {
        // words is the longer spoken and tooltip label; the visible text uses the short Pause or
        // Resume.
        var words = paused ? Copy.BreatheWindow.ResumeLabel : Copy.BreatheWindow.PauseLabel;

        if (button.Content is Panel panel)
        {
            var text = panel.Children.OfType<TextBlock>().FirstOrDefault();
            if (text != null) text.Text = paused ? Copy.BreatheWindow.Resume : Copy.BreatheWindow.Pause;
        }
        AutomationProperties.SetName(button, words);
        // The tooltip adds the Space key, which OnKeyDown handles as the same toggle.
        ToolTipService.SetToolTip(button, Copy.BreatheWindow.WithKeys(words, Copy.BreatheWindow.SpaceKey));
    }

    /// <summary>
    /// While set, the player is not handed the current moment.
    /// Set by the shell.
    /// </summary>
    public bool Following { get; set; }

    // -- After --------------------------------------------------------

    private ScrollViewer After()
    {
        // MaxWidth keeps the after screen no wider than 440 pixels, so the mood row and buttons
        // stay compact.
        var stack = new StackPanel { Spacing = 16, HorizontalAlignment = HorizontalAlignment.Stretch, MaxWidth = 440 };

        stack.Children.Add(new Orb
        {
            Width = 96,
            Height = 96,
            HorizontalAlignment = HorizontalAlignment.Center,
        });

        var heading = new StackPanel { Spacing = 4 };
        // Completed picks both the title and the detail line, which is why Render rebuilds when
        // Completed changes.
        var title = T(_state.Completed ? Copy.BreatheWindow.DoneTitle : Copy.BreatheWindow.EndedEarlyTitle,
            "WinTitleSerif");
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level1);
        // A polite live setting lets screen readers announce the title when it appears.
        AutomationProperties.SetLiveSetting(title, AutomationLiveSetting.Polite);
        heading.Children.Add(title);
        heading.Children.Add(T(
            _state.Completed ? Copy.BreatheWindow.BreathsToday(_state.BreathsToday)
                             : Copy.BreatheWindow.EndedEarlyDetail,
            "WinBody", true));
        stack.Children.Add(heading);

        var question = T(Copy.Pause.HowDoYouFeel, "BreatheQuestion");
        question.Margin = new(0, 8, 0, 0);
        stack.Children.Add(question);

        var moods = new FlowPanel
        {
            Spacing = 8,
            RowSpacing = 8,
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };
        AutomationProperties.SetName(moods, Copy.Pause.MoodGroup);
        string[] moodWords = [Copy.Pause.Calmer, Copy.Pause.Same, Copy.Pause.Restless];
        for (var i = 0; i < moodWords.Length; i++)
        {
            var index = i;
            // Mood index i matches _state.Mood, so the chip is checked only when the stored mood
            // equals its position.
            var chip = Chips.Make(moodWords[i], $"{_group}mood",
                _state.Mood == i, () => _actions?.ChooseMood(index),
                32, 14, 16, false, false);

            // Whether the chip was already chosen when the pointer went
            // down: tapping a chosen mood clears the choice.
            var wasChosen = false;
            // handledEventsToo makes this run even if the chip marks the press handled, capturing
            // the checked state before the click can change it.
            chip.AddHandler(UIElement.PointerPressedEvent,
                new Microsoft.UI.Xaml.Input.PointerEventHandler((_, _) => wasChosen = chip.IsChecked == true),
                handledEventsToo: true);

            // Together with the press handler, a tap on a mood that was already chosen ends with a
            // request to clear the mood.
            chip.Tapped += (_, _) =>
            {
                if (wasChosen) _actions?.ChooseMood(null);
            };

            // Space on the chosen mood clears it rather than choosing it
            // again. Arrows still move it, since those are left unhandled.
            chip.PreviewKeyDown += (_, e) =>
            {
                // Runs in the tunneling phase, before the chip reacts; marking it handled stops
                // Space from choosing the mood again.
                if (e.Key == Windows.System.VirtualKey.Space && chip.IsChecked == true)
                {
                    _actions?.ChooseMood(null);
                    e.Handled = true;
                }
            };

            AutomationProperties.SetPositionInSet(chip, i + 1);
            AutomationProperties.SetSizeOfSet(chip, moodWords.Length);
            _moods.Add(chip);
            moods.Children.Add(chip);
        }
        stack.Children.Add(moods);

        var actions = new FlowPanel
        {
            Spacing = 8,
            RowSpacing = 8,
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };
        // Done is the main action and takes focus when the screen is built.
        var done = new CapsuleButton { Label = Copy.BreatheWindow.Done, Size = CapsuleSize.Window, MinWidth = 220 };
        done.Click += (_, _) => _actions?.Done();
        actions.Children.Add(done);

        var another = WinButton.Standard(Copy.BreatheWindow.AnotherMinute);
        another.MinWidth = 160;
        another.VerticalAlignment = VerticalAlignment.Center;
        // The content and its label are both centred so the text stays in the middle of the
        // 160-pixel minimum width.
        another.HorizontalContentAlignment = HorizontalAlignment.Center;
        var label = another.Content as FrameworkElement;
        if (label != null) label.HorizontalAlignment = HorizontalAlignment.Center;
        another.Click += (_, _) => _actions?.AnotherMinute();
        actions.Children.Add(another);

        Grid grid;
        // In a full layout the stack and actions are centred between star rows; in the window the
        // actions are pushed to the bottom.
        if (IsFull)
        {
            grid = Rows(new(40),
                new(1, GridUnitType.Star), GridLength.Auto, GridLength.Auto,
                new(1, GridUnitType.Star));
            actions.Margin = new(0, 32, 0, 0);
            grid.Children.Add(At(stack, 1));
            grid.Children.Add(At(actions, 2));
        }
        else
        {
            grid = Rows(new(40, 40, 40, 28),
                GridLength.Auto, new(1, GridUnitType.Star), GridLength.Auto);
            actions.Margin = new(0, 16, 0, 0);
            grid.Children.Add(At(stack, 0));
            grid.Children.Add(At(actions, 2));
        }

        FocusSoon(done);
        return Fill(grid);
    }

    /// <summary>
    /// A null Mood matches no index, so every chip is unchecked.
    /// </summary>
    private void UpdateMoods()
    {
        for (var i = 0; i < _moods.Count; i++)
            _moods[i].IsChecked = _state.Mood == i;
    }

    // -- Focus --------------------------------------------------------

    /// <summary>
    /// Focuses the target on a later turn, or once it has loaded.
    /// Only while the view has actions to report to.
    /// </summary>
    private void FocusSoon(Microsoft.UI.Xaml.Controls.Control target)
    {
        // Without actions the view is display-only and never takes focus.
        if (_actions == null) return;

        // A loaded target is focused on a later dispatcher turn; otherwise a one-shot Loaded
        // handler focuses it and then removes itself.
        if (target.IsLoaded)
        {
            DispatcherQueue.TryEnqueue(() => target.Focus(FocusState.Programmatic));
        }
        else
        {
            RoutedEventHandler? onLoaded = null;
            onLoaded = (_, _) =>
            {
                target.Loaded -= onLoaded;
                target.Focus(FocusState.Programmatic);
            };
            target.Loaded += onLoaded;
        }
    }

    /// <summary>
    /// Reads the live modifier state for the current thread, since the key event itself is for a
    /// single key.
    /// </summary>
    private static bool IsDown(Windows.System.VirtualKey key)
        => InputKeyboardSource.GetKeyStateForCurrentThread(key)
                              .HasFlag(Windows.UI.Core.CoreVirtualKeyStates.Down);

    private void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Captured once so every branch below uses the same reference.
        var actions = _actions;
        if (actions == null) return;

        var ctrl = IsDown(Windows.System.VirtualKey.Control);
        var shift = IsDown(Windows.System.VirtualKey.Shift);
        var alt = IsDown(Windows.System.VirtualKey.Menu);

        // Ctrl+Shift+M works on every step, with or without focus on any control.
        if (e.Key == Windows.System.VirtualKey.M && ctrl && shift && !alt)
        {
            actions.Shrink(true);
            e.Handled = true;
            return;
        }
        // F11 toggles full screen whatever Shift is doing, as long as Ctrl and Alt are up.
        if (e.Key == Windows.System.VirtualKey.F11 && !ctrl && !alt)
        {
            actions.ToggleFullScreen();
            e.Handled = true;
            return;
        }

        // Any other chord with Ctrl or Alt is left for the system or other handlers.
        if (ctrl || alt) return;

        // Keys a radio button handled are still this view's to act on;
        // any other handled key is not.
        if (e.Handled && e.OriginalSource is not RadioButton) return;

        // Right moves forward and Left backward in left-to-right text; right-to-left flips both,
        // and any other key gives a step of 0.
        var right = FlowDirection == FlowDirection.RightToLeft;
        var step = e.Key == Windows.System.VirtualKey.Right
            ? right ? -1 : 1
            : e.Key == Windows.System.VirtualKey.Left
                ? right ? 1 : -1
                : 0;

        switch (_state.Step)
        {
            case BreatheStep.Picker:
                switch (e.Key)
                {
                    // The number keys on the top row or numeric keypad pick length 0, 1 or 2
                    // directly.
                    case Windows.System.VirtualKey.Number1 or Windows.System.VirtualKey.NumberPad1:
                        actions.SelectLength(0); break;
                    case Windows.System.VirtualKey.Number2 or Windows.System.VirtualKey.NumberPad2:
                        actions.SelectLength(1); break;
                    case Windows.System.VirtualKey.Number3 or Windows.System.VirtualKey.NumberPad3:
                        actions.SelectLength(2); break;
                    case Windows.System.VirtualKey.Left or Windows.System.VirtualKey.Right:
                        // An arrow from a MoodChip moves the style; from anything else it moves
                        // the length. Steps clamp rather than wrap, so Left at style 0 stays at 0.
                        if (e.OriginalSource is MoodChip)
                        {
                            actions.SelectStyle(
                                Math.Clamp(_state.Style + step, 0, BreatheState.Styles.Length - 1));
                            if (_styles.Count > 0)
                                FocusSoon(_styles[Math.Clamp(_state.Style + step, 0, _styles.Count - 1)]);
                        }
                        else
                        {
                            actions.SelectLength(
                                Math.Clamp(_state.Length + step, 0, BreatheState.Lengths.Length - 1));
                            if (_lengths.Count > _state.Length)
                                FocusSoon(_lengths[Math.Clamp(_state.Length + step, 0, _lengths.Count - 1)]);
                        }
                        break;
                    case Windows.System.VirtualKey.Enter:
                        actions.Begin();
                        break;
                    // Escape leaves full screen only in the FullScreen layout; in other layouts it
                    // falls to default and is not handled.
                    case Windows.System.VirtualKey.Escape when _state.Layout == BreatheLayout.FullScreen:
                        actions.ToggleFullScreen();
                        break;
                    default: return;
                }
                break;

            case BreatheStep.Player:
                switch (e.Key)
                {
                    case Windows.System.VirtualKey.Escape:
                        actions.EndBreath();
                        break;
                    // A Space that a radio button already handled gets past the earlier check but
                    // does not toggle pause here.
                    case Windows.System.VirtualKey.Space when !e.Handled:
                        actions.TogglePause();
                        break;
                    default: return;
                }
                break;

            case BreatheStep.After:
                switch (e.Key)
                {
                    case Windows.System.VirtualKey.Left or Windows.System.VirtualKey.Right:
                        // With no mood, Right starts from -1 and lands on 0, and Left starts from
                        // the mood count, landing on the last mood (2 of 0 to 2 with three moods).
                        var current = _state.Mood ?? (step > 0 ? -1 : BreatheState.Moods.Length);
                        var next = Math.Clamp(current + step, 0, BreatheState.Moods.Length - 1);
                        actions.ChooseMood(next);
                        // Focus follows the chosen mood so the next arrow or Space acts on it.
                        if (_moods.Count > next) FocusSoon(_moods[next]);
                        break;
                    case Windows.System.VirtualKey.Enter:
                        actions.Done();
                        break;
                    case Windows.System.VirtualKey.Escape when _state.Layout == BreatheLayout.FullScreen:
                        actions.ToggleFullScreen();
                        break;
                    default: return;
                }
                break;
        }

        // Reached only when a case acted; default arms return first, so keys this view ignores
        // stay unhandled and keep bubbling.
        e.Handled = true;
    }

    /// <summary>The surface, for the shell to mount.</summary>
    public UIElement Surface => _root;
}
