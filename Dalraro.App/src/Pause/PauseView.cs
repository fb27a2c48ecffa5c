/*
 * Builds and rebuilds the pause screen from a PauseState. Render clears one grid layer inside the
 * veil surface and fills it with the content of the current step, unless the player step is
 * continuing, in which case it only patches the player's ring, cue, caption, status and name.
 * Sizes, spacing and text roles come from one of three Metrics records, chosen by the state's
 * variant. Clicks, checks and key presses become calls on IPauseActions, and the view never
 * changes its own state, so a new look needs another Render call. Each step's default control is
 * focused once it loads, and appearance changes re-render the current state.
 */
using System;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Windows.System;
using Dalraro.Design;

namespace Dalraro.App.Pause;

/// <summary>The pause screen in one window, under the Veil's three variants: picker, player,
/// check-in and result steps. What the user chooses goes out through <see cref="IPauseActions"/>.</summary>
public sealed class PauseView : UserControl, Dalraro.Blocking.Veil.IKeyboardTarget
{
    /// <summary>
    /// The surface hosts the layer. The view itself is not a tab stop, so focus goes to the step's
    /// controls while their key presses still bubble up to OnKeyDown.
    /// </summary>
    public PauseView(IPauseActions? actions = null)
    {
        Actions = actions;
        _surface.SetContent(_layer);
        Content = _surface;
        IsTabStop = false;
        KeyDown += OnKeyDown;
        // Subscribing on Loaded and unsubscribing on Unloaded keeps the appearance handler
        // attached only while the view is in the visual tree.
        Loaded += (_, _) => Appearance.Changed += OnAppearance;
        Unloaded += (_, _) => Appearance.Changed -= OnAppearance;
    }

    /// <summary>
    /// Re-renders the same state through the dispatcher queue. During a running player step this
    /// only patches the player, because the previous and new step are both Player.
    /// </summary>
    void OnAppearance(object? sender, EventArgs e) =>
        DispatcherQueue.TryEnqueue(() => Render(_state));

    /// <summary>The three variants differ in orb size, gaps, capsule size and caption.</summary>
    sealed record Metrics(
        double OrbPicker, double OrbPlayer, double OrbCheckIn, double OrbEnded,
        double Column, double Gap, double TileWidth, double TileHeight,
        CapsuleSize Capsule, double ButtonWidth, double CaptionWidth, double Ring,
        string Title, string Context, string Tile, string Button, string Cue, string Caption,
        double NoteBottom);

    /// <summary>
    /// The numbers follow the record's parameter order: orb sizes for picker, player, check-in and
    /// ended; then column, gap, tile width and height, capsule, button width, caption width and
    /// ring size; then the text role names and the note's bottom margin.
    /// </summary>
    static readonly Metrics VeilMetrics = new(112, 196, 84, 96, 520, 22, 128, 92,
        CapsuleSize.Veil, 260, 440, 232,
        "VeilTitle", "VeilContext", "VeilTile", "VeilButton", "VeilCue", "VeilCaption", 28);

    static readonly Metrics TabMetrics = new(100, 180, 80, 88, 520, 20, 124, 88,
        CapsuleSize.Veil, 260, 440, 214,
        "VeilTitle", "VeilContext", "VeilTile", "VeilButton", "VeilCue", "VeilCaption", 28);

    /// <summary>
    /// Room sizes run larger throughout, and its note sits 96 above the bottom edge instead of 28.
    /// </summary>
    static readonly Metrics RoomMetrics = new(168, 280, 120, 140, 600, 26, 150, 100,
        CapsuleSize.Room, 300, 560, 320,
        "RoomTitle", "RoomContext", "RoomTile", "RoomButton", "RoomCue", "RoomCaption", 96);

    readonly VeilSurface _surface = new();
    readonly Grid _layer = new();
    /// <summary>
    /// The last rendered state. Render compares it with the incoming one to decide between patching
    /// and rebuilding.
    /// </summary>
    PauseState _state = new();
    /// <summary>
    /// A radio group name unique to this instance, so tiles in two views never share a group. Mood
    /// chips append a suffix so they stay apart from the length tiles.
    /// </summary>
    readonly string _group = Guid.NewGuid().ToString("N");
    /// <summary>
    /// References into the current step's tree. Render nulls them before each rebuild, and the
    /// player fields are set only while Player's tree is the one shown.
    /// </summary>
    Orb? _orb;
    BreathRing? _ring;
    TextBlock? _cue, _caption, _status;
    ContentControl? _player;
    /// <summary>The control the current step wants focused; recorded when the step asks for focus.</summary>
    Control? _focusTarget;
    /// <summary>
    /// Any variant other than Room or Tab falls back to the Veil metrics.
    /// </summary>
    Metrics M => _state.Variant switch
    {
        VeilVariant.Room => RoomMetrics,
        VeilVariant.Tab => TabMetrics,
        _ => VeilMetrics,
    };

    public IPauseActions? Actions { get; set; }

    public PauseState State => _state;

    public void Render(PauseState state)
    {
        // A Player-to-Player render keeps the existing tree and only patches values; every other
        // transition clears the layer and builds the step from scratch.
        var previous = _state;
        _state = state;
        _surface.Variant = state.Variant;

        // The running breath updates the one subtree that may animate; nothing else moves.
        if (previous.Step == PauseStep.Player && state.Step == PauseStep.Player && _cue is not null)
        {
            UpdatePlayer(previous);
            return;
        }

        // Clearing the children and nulling the references together keeps a later UpdatePlayer
        // from writing into controls of a previous step.
        _layer.Children.Clear();
        _orb = null; _ring = null; _cue = _caption = _status = null; _player = null;
        UIElement stepContent = state.Step switch
        {
            PauseStep.Player => Player(),
            PauseStep.CheckIn => CheckIn(),
            PauseStep.Ended => Ended(),
            PauseStep.StayedOff => StayedOff(),
            PauseStep.Resting => Resting(),
            _ => Picker(),
        };
        _layer.Children.Add(stepContent);
        // The note chip shows only on the picker and only for a non-empty note. It is a second
        // child of the layer, pinned to the bottom over the centred step content.
        if (state.Note is { Length: > 0 } note && state.Step == PauseStep.Picker)
        {
            var chip = Text(note, "VeilChip", true, "DalraroTextPrimaryBrush");
            chip.TextAlignment = TextAlignment.Center; chip.MaxWidth = 560;
            chip.Margin = new Thickness(28, 0, 28, M.NoteBottom); chip.VerticalAlignment = VerticalAlignment.Bottom;
            chip.HorizontalAlignment = HorizontalAlignment.Center;
            _layer.Children.Add(chip);
        }
        // Assistive tech names the view after the step it is on.
        AutomationProperties.SetName(this, state.Step == PauseStep.Picker ? state.Arrival : state.Title);
    }

    /// <summary>Widens to 600 under Large Text; the room keeps its own measure.</summary>
    double ColumnWidth => Appearance.IsLargeText && _state.Variant != VeilVariant.Room
        ? Math.Max(M.Column, 600) : M.Column;

    /// <summary>
    /// Width defaults to ColumnWidth, so the Veil's 520 widens to 600 under Large Text, while Room
    /// keeps its own 600.
    /// </summary>
    StackPanel Column(double? width = null) => new()
    {
        Width = width ?? ColumnWidth, Spacing = M.Gap,
        HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
    };

    /// <summary>
    /// Stores the new orb in _orb as a side effect. Every step builder calls this once, so
    /// AnimateOrb drives the orb of the step built last.
    /// </summary>
    Orb MakeOrb(double size, bool ambient = false) => _orb = new Orb
    {
        Width = size, Height = size, HorizontalAlignment = HorizontalAlignment.Center, Ambient = ambient,
    };

    /// <summary>
    /// A centred text block styled by its role name. Setting secondary replaces the brush argument
    /// with the secondary text brush.
    /// </summary>
    static TextBlock Text(string text, string role, bool secondary = false, string brush = "DalraroTextPrimaryBrush")
    {
        var t = new TextBlock { Text = text, TextAlignment = TextAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
        t.SetValue(Dalraro.Design.Text.RoleProperty, role);
        t.Foreground = Palette.Brush(secondary ? "DalraroTextSecondaryBrush" : brush);
        return t;
    }

    UIElement Picker()
    {
        var stack = Column();
        stack.Children.Add(MakeOrb(M.OrbPicker, ambient: true));

        // One level-1 heading over the surface, with its context below it.
        var heading = new StackPanel { Spacing = 6 };
        var title = Text(_state.Title, M.Title);
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level1);
        heading.Children.Add(title);
        heading.Children.Add(Text(_state.Context, M.Context, true));
        stack.Children.Add(heading);

        var row = new FlowPanel { Spacing = 10, RowSpacing = 10, HorizontalAlignment = HorizontalAlignment.Center };
        AutomationProperties.SetName(row, _state.LengthGroup);
        // The index is copied on each pass because the for variable is shared by every lambda;
        // without the copy, each tile would report Tiles.Count.
        for (int i = 0; i < _state.Tiles.Count; i++)
        {
            var (length, name, key) = _state.Tiles[i];
            int index = i;
            // The key label is the tile's position counted from 1, matching the number keys. Under
            // Large Text each tile grows by 24 both ways, for example from 128 by 92 to 152 by 116
            // in the Veil variant.
            var tile = new LengthTile
            {
                LengthText = length, NameText = name, KeyText = (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture),
                GroupName = _group, IsChecked = i == _state.SelectedTile,
                Width = M.TileWidth + (Appearance.IsLargeText ? 24 : 0),
                Height = M.TileHeight + (Appearance.IsLargeText ? 24 : 0), LengthRole = M.Tile,
            };
            AutomationProperties.SetName(tile, key);
            AutomationProperties.SetPositionInSet(tile, i + 1);
            AutomationProperties.SetSizeOfSet(tile, _state.Tiles.Count);
            tile.Checked += (_, _) => Actions?.SelectLength(index);
            row.Children.Add(tile);
        }
        stack.Children.Add(row);

        var actions = new StackPanel { Spacing = 4, HorizontalAlignment = HorizontalAlignment.Center, };

        var begin = new CapsuleButton
        {
            Label = _state.Begin, KeyText = _state.EnterKey, Size = M.Capsule, MinWidth = M.ButtonWidth,
        };
        begin.Click += (_, _) => Actions?.Begin();
        actions.Children.Add(begin);

        var stayOff = new QuietButton { Label = _state.StayOff, KeyText = _state.EscKey };
        stayOff.Click += (_, _) => Actions?.StayOff();
        actions.Children.Add(stayOff);
        stack.Children.Add(actions);

        // Focus goes to the checked tile. If no tile matches SelectedTile, nothing is focused and
        // _focusTarget keeps its earlier value.
        var chosen = row.Children.OfType<LengthTile>().FirstOrDefault(t => t.IsChecked == true);
        if (chosen is not null) FocusSoon(chosen);

        return stack;
    }

    /// <summary>Focuses the step's recorded default target, once it is loaded.</summary>
    public void FocusDefault()
    {
        // Copied to a local, so the queued focus call targets the control recorded now, even if a
        // later render replaces _focusTarget.
        var target = _focusTarget;
        if (target is null || !target.IsLoaded) return;

        DispatcherQueue.TryEnqueue(() => target.Focus(FocusState.Programmatic));
    }

    void FocusSoon(Control target)
    {
        // Without actions nothing is recorded or focused. A loaded target is focused on a later
        // dispatcher turn; otherwise a one-shot Loaded handler, which detaches itself before
        // focusing, does it once the control enters the tree.
        if (Actions is null) return;
        _focusTarget = target;
        if (target.IsLoaded)
            DispatcherQueue.TryEnqueue(() => target.Focus(FocusState.Programmatic));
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

    UIElement Player()
    {
        var stack = new StackPanel
        {
            Spacing = M.Gap, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
        };

        // The ring and the orb share one cell the size of the ring, so the orb sits centred inside
        // it.
        var glass = new Grid { Width = M.Ring, Height = M.Ring, HorizontalAlignment = HorizontalAlignment.Center };
        _ring = new BreathRing { Progress = _state.Progress };
        glass.Children.Add(_ring);
        var orb = MakeOrb(M.OrbPlayer);
        orb.VerticalAlignment = VerticalAlignment.Center;
        glass.Children.Add(orb);
        stack.Children.Add(glass);

        // A polite live region, so each cue change is announced without interrupting other speech.
        _cue = Text(_state.Cue, M.Cue);
        AutomationProperties.SetLiveSetting(_cue, AutomationLiveSetting.Polite);
        stack.Children.Add(_cue);

        // A null caption collapses the block instead of leaving an empty line of space.
        _caption = Text(_state.Caption ?? "", M.Caption, secondary: true);
        _caption.MaxWidth = M.CaptionWidth; _caption.Visibility = _state.Caption is null ? Visibility.Collapsed : Visibility.Visible;
        stack.Children.Add(_caption);

        _status = Text(_state.Status, "WinCaption", secondary: true);
        _status.Margin = new Thickness(0, 6, 0, 0); // A fixed sibling, not the caption's child.
        stack.Children.Add(_status);

        // The pose is applied when the orb loads. The lambda reads _state at that moment, not when
        // the tree was built.
        orb.Loaded += (_, _) => orb.SetPose(_state.Pose);

        // The player is the focus target while the breath runs, so Space and Escape land on it.
        _player = new ContentControl
        {
            Content = stack, IsTabStop = true, UseSystemFocusVisuals = false,
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
            HorizontalContentAlignment = HorizontalAlignment.Center,
        };
        AutomationProperties.SetName(_player, _state.PlayerLabel);
        FocusSoon(_player);
        return _player;
    }

    void UpdatePlayer(PauseState previous)
    {
        // Writes only into the controls that Player kept references to. The cue, a live region, is
        // assigned only when its text differs.
        if (_ring is not null) _ring.Progress = _state.Progress;
        if (_cue is not null && _cue.Text != _state.Cue) _cue.Text = _state.Cue;
        if (_caption is not null) { _caption.Text = _state.Caption ?? ""; _caption.Visibility = _state.Caption is null ? Visibility.Collapsed : Visibility.Visible; }
        if (_status is not null) _status.Text = _state.Status;
        if (_player is not null) AutomationProperties.SetName(_player, _state.PlayerLabel);
    }

    /// <summary>
    /// Does nothing when no orb exists.
    /// </summary>
    public void AnimateOrb(OrbPose target, TimeSpan duration, bool linear = false) => _orb?.AnimateTo(target, duration, linear);

    UIElement CheckIn()
    {
        var stack = Column();
        stack.Children.Add(MakeOrb(M.OrbCheckIn));

        var center = new StackPanel { Spacing = 10, HorizontalAlignment = HorizontalAlignment.Center };
        center.Children.Add(Text(_state.HowDoYouFeel, M.Title));

        var chips = new FlowPanel { Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center };
        AutomationProperties.SetName(chips, _state.MoodGroup);
        for (int i = 0; i < _state.Moods.Count; i++)
        {
            int index = i;
            // A mood starts checked when its label equals the state's Mood text. The copied index
            // is what ChooseMood receives.
            var chip = new MoodChip
            {
                Content = _state.Moods[i].Label, GroupName = _group + "mood",
                IsChecked = _state.Mood == _state.Moods[i].Label,
            };
            AutomationProperties.SetName(chip, _state.Moods[i].Description);
            chip.Checked += (_, _) => Actions?.ChooseMood(index);
            chips.Children.Add(chip);
        }
        center.Children.Add(chips);
        stack.Children.Add(center);

        var dont = new CapsuleButton
        {
            Label = _state.StayOff, KeyText = _state.EnterKey, Size = M.Capsule, MinWidth = M.ButtonWidth,
        };
        dont.Click += (_, _) => Actions?.StayOff();
        stack.Children.Add(dont);

        // The open choices need both a non-empty list and a subject. Otherwise the footnote, if
        // there is one, takes their place, so at most one of the two is shown.
        if (_state.OpenLengths.Count > 0 && _state.OpenFor is { } subject)
        {
            var open = new FlowPanel { Spacing = 8, RowSpacing = 8, HorizontalAlignment = HorizontalAlignment.Center };
            AutomationProperties.SetName(open, subject);
            var lead = Text(subject, "VeilChip", true, "DalraroTextPrimaryBrush");
            lead.VerticalAlignment = VerticalAlignment.Center;
            open.Children.Add(lead);
            foreach (var (minutes, label, description) in _state.OpenLengths)
            {
                // The chip whose minutes equal HighlightedOpen is marked as the last choice. The
                // deconstructed minutes is a new variable on each pass, so each click sends its
                // own value.
                var chip = new OpenChip { Content = label, IsLastChoice = _state.HighlightedOpen == minutes };
                AutomationProperties.SetName(chip, description);
                chip.Click += (_, _) => Actions?.Open(minutes);
                open.Children.Add(chip);
            }
            stack.Children.Add(open);
        }
        else if (_state.Footnote is { } note)
        {
            stack.Children.Add(Text(note, "VeilChip", true, "DalraroTextPrimaryBrush"));
        }

        // The stay-off capsule is the default focus, so a plain Enter activates it as a button
        // click.
        FocusSoon(dont);
        return stack;
    }

    UIElement Ended()
    {
        var stack = Column();
        stack.Children.Add(MakeOrb(M.OrbEnded));

        var copy = new StackPanel { Spacing = 6 };
        copy.Children.Add(Text(_state.EndedTitle, M.Title));
        // The rest-again line is added only when the state supplies one.
        if (_state.RestsAgain is { } again) copy.Children.Add(Text(again, M.Context, secondary: true));
        stack.Children.Add(copy);

        var actions = new StackPanel { Spacing = 4, HorizontalAlignment = HorizontalAlignment.Center };
        var stayOff = new CapsuleButton { Label = _state.StayOff, Size = M.Capsule, MinWidth = M.ButtonWidth };
        stayOff.Click += (_, _) => Actions?.StayOff();
        actions.Children.Add(stayOff);
        var restart = new QuietButton { Label = _state.BreatheAgain };
        restart.Click += (_, _) => Actions?.BreatheAgain();
        actions.Children.Add(restart);
        stack.Children.Add(actions);
        FocusSoon(stayOff);
        return stack;
    }

    UIElement StayedOff()
    {
        var layer = new Grid { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        // The exhale bloom: a lone soft ellipse shifted up, fading to clear by its edge.
        var soft = new Ellipse
        {
            Width = 420, Height = 420, Margin = new Thickness(0, -110, 0, 0),
            VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Center,
            IsHitTestVisible = false, // Kept off the hit path of the controls beneath it.
        };
        bool dark = ActualTheme != ElementTheme.Light;
        var bloom = DalraroTokens.Colors.Bloom.For(dark).ToColor();
        // A radius of the square root of 0.5 reaches the corners of the bounding box. The stop at
        // 0.60 is therefore fully transparent about 0.42 of the width from the centre, roughly 178
        // of the 420 pixels, inside the ellipse's own edge at 0.5.
        soft.Fill = new RadialGradientBrush
        {
            RadiusX = Math.Sqrt(0.5), RadiusY = Math.Sqrt(0.5),
            GradientStops = { new GradientStop { Color = bloom, Offset = 0 }, new GradientStop { Color = Windows.UI.Color.FromArgb(0, bloom.R, bloom.G, bloom.B), Offset = 0.60 } },
        };
        // The bloom is left out under high contrast or reduced transparency; the orb and the line
        // still show.
        if (!Appearance.IsContrast && !Appearance.ReduceTransparency) layer.Children.Add(soft);

        var stack = new StackPanel { Spacing = 22, HorizontalAlignment = HorizontalAlignment.Center };
        var orb = MakeOrb(112);
        // The fixed pose and the bloom start only once the orb has loaded.
        orb.Loaded += (_, _) => { orb.SetPose(new OrbPose(1, 1.15, 1, 1)); orb.Bloom(); };
        stack.Children.Add(orb);
        // One polite announcement of the result.
        var dont = Text(_state.StayedOffLine, "VeilTitle");
        AutomationProperties.SetLiveSetting(dont, AutomationLiveSetting.Polite);
        stack.Children.Add(dont);
        layer.Children.Add(stack);
        return layer;
    }

    UIElement Resting()
    {
        var stack = new StackPanel
        {
            Spacing = 14, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
            MaxWidth = M.Column,
        };
        // A 56-pixel orb with Dimmed set to 0.70, far smaller than any other step's orb.
        var orb = MakeOrb(56);
        orb.Dimmed = 0.70;
        stack.Children.Add(orb);
        stack.Children.Add(Text(_state.RestingLine, "VeilResting"));
        if (_state.RestingDetail is { } detail) stack.Children.Add(Text(detail, "VeilChip", true, "DalraroTextPrimaryBrush"));
        stack.Margin = new Thickness(28, 0, 28, 0);
        return stack;
    }

    void OnKeyDown(object sender, KeyRoutedEventArgs e)
    {
        // Without actions every key passes through unhandled. A key is marked handled only when a
        // case matched, because each default branch returns first.
        if (Actions is null) return;

        // Each step takes only its own keys; anything else passes through unhandled.
        switch (_state.Step)
        {
            case PauseStep.Picker:
                switch (e.Key)
                {
                    // Only the first three tiles have number keys, however many Tiles holds.
                    case VirtualKey.Number1 or VirtualKey.NumberPad1: Actions.SelectLength(0); break;
                    case VirtualKey.Number2 or VirtualKey.NumberPad2: Actions.SelectLength(1); break;
                    case VirtualKey.Number3 or VirtualKey.NumberPad3: Actions.SelectLength(2); break;
                    // A radio group's roving focus is an arrow matter, never an unmodified letter.
                    case VirtualKey.Left: Actions.SelectLength(Math.Max(0, _state.SelectedTile - (FlowDirection == FlowDirection.RightToLeft ? -1 : 1))); break;
                    case VirtualKey.Right: Actions.SelectLength(Math.Min(_state.Tiles.Count - 1, _state.SelectedTile + (FlowDirection == FlowDirection.RightToLeft ? -1 : 1))); break;
                    case VirtualKey.Enter: Actions.Begin(); break;
                    case VirtualKey.Escape: Actions.StayOff(); break;
                    default: return;
                }
                break;
            case PauseStep.Player:
                // Escape ends the breath here instead of staying off, and Space toggles pause. The
                // focused player control receives these keys first.
                switch (e.Key)
                {
                    case VirtualKey.Escape: Actions.EndBreath(); break;
                    case VirtualKey.Space: Actions.TogglePause(); break;
                    default: return;
                }
                break;
            case PauseStep.CheckIn:
            case PauseStep.Ended:
                switch (e.Key)
                {
                    // When the source is a button, the guard fails and Enter reaches default,
                    // returning unhandled. From anywhere else, Enter, like Escape, calls StayOff.
                    case VirtualKey.Enter when e.OriginalSource is not ButtonBase: // A focused button already fired its own click.
                    case VirtualKey.Escape: Actions.StayOff(); break;
                    default: return;
                }
                break;
            default: return;
        }
        e.Handled = true;
    }
}
