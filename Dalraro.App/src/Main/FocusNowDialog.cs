/*
 * Builds and runs a modal dialog for starting a focus session at once, with duration tiles, list
 * chips, a gentle/firm choice, an ultra-hard switch that is visible only in Firm mode, and an
 * optional arrive breathing phase. Every control writes into one immutable FocusSetup record with
 * `with` and then calls Refresh. Refresh repaints every control from that record and enables the
 * start button only while CanStart holds. Turning ultra-hard on hides the dialog, and the RunAsync
 * loop runs SafetyCheck outside it and then shows the same dialog again with the result. Starting
 * either calls StartFocus at once or swaps the content to a breathing player, and the end of that
 * player starts the focus.
 */
using Dalraro.App.Breathing;
using Dalraro.AppCore;
using Dalraro.Breathing;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;

namespace Dalraro.App.Main;

/// <summary>
/// Start a focus block now — the tray's primary action, and the same surface a
/// planning block's "Start now" opens with its own settings already on it.
/// </summary>
internal sealed class FocusNowDialog : IDisposable
{
    /// <summary>
    /// Order matters: Form adds tile i for Durations[i], and Refresh pairs them back by the same
    /// index, so both must stay aligned.
    /// </summary>
    private static readonly FocusDuration[] Durations =
    [
        FocusDuration.TwentyFive,
        FocusDuration.Fifty,
        FocusDuration.Ninety,
    ];

    private readonly XamlRoot _root;
    private readonly AppModel _model;
    /// <summary>
    /// Unique per instance, so the "len" and "mode" radio groups of two open dialogs never share a
    /// group name.
    /// </summary>
    private readonly string _group = Guid.NewGuid().ToString("N");

    /// <summary>
    /// The form's single source of truth. Each change replaces it whole and is followed by Refresh.
    /// </summary>
    private FocusSetup _setup;
    /// <summary>
    /// Assigned in RunAsync before Refresh or any handler can touch it.
    /// </summary>
    private ContentDialog _dialog = null!;
    private TextBlock _endsAt = null!;
    private TodayWrapRow _chips = null!;
    private TextBlock _modeDetail = null!;
    private Grid _ultra = null!;
    private ToggleSwitch _ultraSwitch = null!;
    private TextBlock _ultraState = null!;
    private TextBlock _reason = null!;
    /// <summary>
    /// Set by OnUltraHard so the RunAsync loop knows the dialog hid for the safety check, not
    /// because the user closed it.
    /// </summary>
    private bool _safetyPending;
    /// <summary>
    /// True once the breathing view has replaced the form. From then on the primary button ends the
    /// breath instead of starting again.
    /// </summary>
    private bool _arriving;
    /// <summary>
    /// Marks a close without a primary result. The breath player's Ended handler checks it, so a
    /// cancelled dialog does not start a focus.
    /// </summary>
    private bool _closing;
    private BreathPlayer? _player;
    private readonly List<RadioButton> _tiles = [];
    private readonly List<RadioButton> _modes = [];

    /// <summary>Re-confirms account identity once per arming (same gate as planning).</summary>
    public static Func<XamlRoot, FocusSetup, Task<bool>>? SafetyCheck { get; set; }

    private FocusNowDialog(XamlRoot root, AppModel model, FocusSetup setup)
    {
        _root = root;
        _model = model;
        _setup = setup;
    }

    /// <summary>
    /// An unknown fromBlock id falls back to model.FocusSetup. With previewArrive set, the dialog
    /// opens straight into the breathing view at that elapsed value, without a live player.
    /// </summary>
    public static Task ShowAsync(XamlRoot root, AppModel model, Guid? fromBlock = null, double? previewArrive = null)
    {
        var setup = model.FocusSetup;
        // "Start now" from a planning block keeps that block's mode and lists on
        // the dialog instead of quietly swapping in a later one's.
        if (fromBlock is { } id && model.Block(id) is { } block)
        {
            // UltraHard is cleared so a block can never bring ultra-hard into the dialog already
            // armed, without passing SafetyCheck.
            setup = setup with { ListIds = block.ListIds, Mode = block.Mode, UltraHard = false };
        }
        return RunAsync(new FocusNowDialog(root, model, setup), previewArrive);
    }

    internal static async Task RunAsync(FocusNowDialog dialog, double? previewArrive)
    {
        // The using block disposes the breath player even when the inner RunAsync throws.
        using (dialog)
        {
            await dialog.RunAsync(previewArrive);
        }
    }

    public void Dispose() => _player?.Dispose();

    private async Task RunAsync(double? previewArrive)
    {
        // Form() builds every control first, because Refresh below reads all of them as well as
        // _dialog.
        _dialog = DialogLook.Create(_root, Copy.FocusNow.Title, Form(), Copy.FocusNow.Start,
            null, Copy.Today.Cancel, 520);
        _dialog.PrimaryButtonClick += OnPrimary;
        // Any close whose result is not Primary sets _closing, including the Hide used for the
        // safety check. The loop clears the flag again before it shows the dialog once more.
        _dialog.Closing += (_, args) =>
        {
            if (args.Result != ContentDialogResult.Primary)
            {
                _closing = true;
            }
        };
        // First paint: sets the chosen tile and segment, builds the chips and sets the start
        // button before the dialog is shown.
        Refresh();

        if (previewArrive is { } peek)
        {
            // Preview path: the form is replaced by the breathing view before the first show.
            Arrive(peek);
        }

        try
        {
            // ShowAsync returns every time the dialog hides. Only a hide caused by OnUltraHard
            // shows the dialog again; any other return ends the run.
            while (true)
            {
                _closing = false;
                await _dialog.ShowAsync();
                if (!_safetyPending)
                {
                    return;
                }

                _safetyPending = false;
                // With no SafetyCheck set, confirmed is false. The check receives the setup as it
                // would be when armed. A refusal writes UltraHard = false, and Refresh then turns
                // the switch back off.
                var confirmed = SafetyCheck is not null
                    && await SafetyCheck(_root, _setup with { UltraHard = true });
                _setup = _setup with { UltraHard = confirmed };
                Refresh();
            }
        }
        finally
        {
            _player?.Dispose();
        }
    }

    private StackPanel Form()
    {
        var stack = new StackPanel { Spacing = 14 };

        // The star columns below split the width equally among the tiles.
        var sessions = new Grid { ColumnSpacing = 8 };
        AutomationProperties.SetName(sessions, Copy.FocusNow.Length);
        for (var i = 0; i < Durations.Length; i++)
        {
            var duration = Durations[i];
            sessions.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Every tile is the same height: the longest caption wraps to two
            // lines and the rest wrap to the same two, so the grid always fits.
            var caption = TodayControls.Text(Copy.FocusNow.Minutes(Formats.N(duration.Minutes)),
                "WinTile", "DalraroTextPrimaryBrush");
            caption.TextWrapping = TextWrapping.Wrap;
            var tile = TodayControls.Radio(_group + "len", caption);
            tile.MinHeight = 52;
            tile.HorizontalAlignment = HorizontalAlignment.Stretch;
            tile.CornerRadius = new CornerRadius(16);
            tile.BorderThickness = new Thickness(1);
            tile.Padding = new Thickness(8, 6, 8, 6);
            // Initial state only; Refresh keeps the checked tile in step afterwards.
            tile.IsChecked = _setup.Duration == duration;
            AutomationProperties.SetName(tile, Copy.FocusNow.MinutesSpoken(duration.Minutes));
            // Each handler captures its own loop's duration, so a tile sets exactly its own
            // length.
            tile.Checked += (_, _) => { _setup = _setup with { Duration = duration }; Refresh(); };
            Grid.SetColumn(tile, i);
            sessions.Children.Add(tile);
            _tiles.Add(tile);
        }
        stack.Children.Add(sessions);
        _endsAt = TodayControls.Text("", "Footnote", "DalraroTextSecondaryBrush");
        _endsAt.Margin = new Thickness(0, -4, 0, 0);
        stack.Children.Add(_endsAt);

        var lists = new StackPanel { Spacing = 8 };
        lists.Children.Add(TodayControls.Text(Copy.FocusNow.KeepQuiet, "WinLabel", "DalraroTextPrimaryBrush"));
        _chips = new TodayWrapRow { Spacing = 8, RowSpacing = 8 };
        AutomationProperties.SetName(_chips, Copy.FocusNow.KeepQuiet);
        lists.Children.Add(_chips);
        stack.Children.Add(lists);

        var mode = new StackPanel { Spacing = 8 };
        mode.Children.Add(TodayControls.Text(Copy.FocusNow.HowFirm, "WinLabel", "DalraroTextPrimaryBrush"));
        var segments = new StackPanel { Orientation = Orientation.Horizontal };
        AutomationProperties.SetName(segments, Copy.FocusNow.HowFirm);
        // Refresh selects segment i when (int)_setup.Mode equals i, so this order relies on Gentle
        // casting to 0 and Firm to 1.
        foreach (var candidate in new[] { Mode.Gentle, Mode.Firm })
        {
            var word = TodayControls.Text(candidate == Mode.Gentle ? Copy.Core.Gentle : Copy.Core.Firm,
                "WinBody", "DalraroTextPrimaryBrush");
            word.TextWrapping = TextWrapping.Wrap;
            var segment = TodayControls.Radio(_group + "mode", word);
            segment.MinHeight = 28;
            segment.Padding = new Thickness(16, 2, 16, 2);
            segment.CornerRadius = new CornerRadius(4);
            segment.IsChecked = _setup.Mode == candidate;
            segment.Checked += (_, _) =>
            {
                // Leaving Firm always disarms ultra-hard. Choosing Firm keeps the current value,
                // which is false after any earlier switch to Gentle.
                _setup = _setup with
                {
                    Mode = candidate,
                    UltraHard = candidate == Mode.Firm && _setup.UltraHard,
                };
                Refresh();
            };
            segments.Children.Add(segment);
            _modes.Add(segment);
        }
        mode.Children.Add(new Border
        {
            Padding = new Thickness(2),
            CornerRadius = new CornerRadius(6),
            HorizontalAlignment = HorizontalAlignment.Left,
            Background = Palette.Brush("DalraroTodaySegmentedFillBrush"),
            BorderBrush = Palette.Brush("DalraroTodayChipLineBrush"),
            BorderThickness = new Thickness(1),
            Child = segments,
        });
        _modeDetail = TodayControls.Text("", "WinCaption", "DalraroTextSecondaryBrush");
        mode.Children.Add(_modeDetail);
        stack.Children.Add(mode);

        stack.Children.Add(UltraHard());
        stack.Children.Add(Arrive());

        // Visible only while CanStart fails, because Refresh collapses it as soon as the setup can
        // start.
        _reason = TodayControls.Text(Copy.FocusNow.PickAList, "Footnote", "DalraroTextSecondaryBrush");
        stack.Children.Add(_reason);

        return stack;
    }

    private Grid UltraHard()
    {
        // The label column takes the remaining width, and the switch column sizes to its content.
        _ultra = new Grid { ColumnSpacing = 12, Padding = new Thickness(0, 4, 0, 0) };
        _ultra.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        _ultra.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var labels = new StackPanel();
        labels.Children.Add(TodayControls.Text(Copy.FocusNow.UltraHardTitle, "WinLabel", "DalraroTextPrimaryBrush"));
        labels.Children.Add(TodayControls.Text(Copy.FocusNow.UltraHardDetail, "WinCaption", "DalraroTextSecondaryBrush"));
        _ultra.Children.Add(labels);

        // A switch alone does not say what state it is in - the on/off word
        // beside it does that.
        var control = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 10,
            VerticalAlignment = VerticalAlignment.Top,
        };
        _ultraState = TodayControls.Text("", "WinBody", "DalraroTextPrimaryBrush");
        _ultraState.VerticalAlignment = VerticalAlignment.Center;
        _ultraState.TextWrapping = TextWrapping.Wrap;
        // Raw view keeps the on/off word out of the accessibility tree, so the switch's own toggle
        // state is announced once instead of twice.
        AutomationProperties.SetAccessibilityView(_ultraState, AccessibilityView.Raw);
        control.Children.Add(_ultraState);
        _ultraSwitch = Switch(Copy.FocusNow.UltraHardTitle);
        // Toggled also fires when Refresh sets IsOn in code. OnUltraHard's first test turns that
        // case into a no-op.
        _ultraSwitch.Toggled += OnUltraHard;
        control.Children.Add(_ultraSwitch);

        Grid.SetColumn(control, 1);
        _ultra.Children.Add(control);
        return _ultra;
    }

    private CheckBox Arrive()
    {
        var label = TodayControls.Text(Copy.FocusNow.Arrive, "WinBody", "DalraroTextPrimaryBrush");
        var check = new CheckBox
        {
            Content   = label,
            IsChecked = _setup.Arrive,
            MinWidth  = 0,
            Padding   = new Thickness(8, 0, 0, 0),
        };
        // A checkbox never joins the app's colour theme on its own: without
        // these its check stays accent-coloured. The full Checked/Unchecked set
        // is pinned for each pointer state.
        var colors = check.Resources;
        // The empty prefix yields the resting-state key, for example
        // "CheckBoxCheckBackgroundFillChecked"; the other two yield its PointerOver and Pressed
        // variants.
        foreach (var prefix in new[] { "", "PointerOver", "Pressed" })
        {
            colors["CheckBoxCheckBackgroundFillChecked" + prefix]   = Palette.Brush("DalraroToggleOnBrush");
            colors["CheckBoxCheckBackgroundStrokeChecked" + prefix] = Palette.Brush("DalraroToggleOnBrush");
            colors["CheckBoxCheckGlyphForegroundChecked" + prefix]  = Palette.Brush("DalraroSurface1Brush");
            colors["CheckBoxCheckBackgroundStrokeUnchecked" + prefix] = Palette.Brush("DalraroTextSecondaryBrush");
            colors["CheckBoxForegroundChecked" + prefix]            = Palette.Brush("DalraroTextPrimaryBrush");
            colors["CheckBoxForegroundUnchecked" + prefix]          = Palette.Brush("DalraroTextPrimaryBrush");
        }
        // Arrive moves the ends-at time, so Refresh must recompute it.
        check.Checked += (_, _) => { _setup = _setup with { Arrive = true }; Refresh(); };
        check.Unchecked += (_, _) => { _setup = _setup with { Arrive = false }; Refresh(); };
        return check;
    }

    /// <summary>
    /// A sliding on/off control, themed like the rest of the window, with no
    /// on/off words of its own.
    /// </summary>
    private static ToggleSwitch Switch(string name)
    {
        var control = new ToggleSwitch
        {
            MinWidth = 0,
            OnContent = null,
            OffContent = null,
            VerticalAlignment = VerticalAlignment.Center,
        };
        // A switch colours its track from "ToggleSwitchFillOn/Off" (and stroke,
        // knob) with a pointer-state set. Pin both states so it stays neutral
        // and adapts, like a checkbox.
        var colors = control.Resources;
        foreach (var prefix in new[] { "", "PointerOver", "Pressed" })
        {
            colors["ToggleSwitchFillOn" + prefix]       = Palette.Brush("DalraroToggleOnBrush");
            colors["ToggleSwitchStrokeOn" + prefix]     = Palette.Brush("DalraroToggleOnBrush");
            colors["ToggleSwitchKnobFillOn" + prefix]   = Palette.Brush("DalraroSurface1Brush");
            // A transparent off track leaves only the stroke and knob visible.
            colors["ToggleSwitchFillOff" + prefix]      = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            colors["ToggleSwitchStrokeOff" + prefix]    = Palette.Brush("DalraroTextSecondaryBrush");
            colors["ToggleSwitchKnobFillOff" + prefix]  = Palette.Brush("DalraroTextSecondaryBrush");
        }
        // Zero margins drop the space kept beside the switch for on/off content, which is null
        // here.
        colors["ToggleSwitchPreContentMargin"]  = 0.0;
        colors["ToggleSwitchPostContentMargin"] = 0.0;
        AutomationProperties.SetName(control, name);
        return control;
    }

    private void OnUltraHard(object sender, RoutedEventArgs e)
    {
        // The switch already agrees with the record, for example right after Refresh set it, so
        // nothing changes.
        if (_ultraSwitch.IsOn == _setup.UltraHard)
        {
            return;
        }
        if (!_ultraSwitch.IsOn)
        {
            _setup = _setup with { UltraHard = false };
            Refresh();
            return;
        }
        // Without a check, arming is refused and the switch snaps back. The Toggled event this
        // raises returns at the first test, because IsOn now equals UltraHard.
        if (SafetyCheck is null)
        {
            _ultraSwitch.IsOn = false;
            return;
        }
        // Arming is gated on re-confirming which account is signed in.
        _safetyPending = true;
        // Hide ends the pending ShowAsync. The RunAsync loop then runs SafetyCheck and shows the
        // dialog again.
        _dialog.Hide();
    }

    private void Refresh()
    {
        for (var i = 0; i < _tiles.Count; i++)
        {
            // Tile i matches Durations[i] because Form built the tiles in that order.
            Tile(_tiles[i], _setup.Duration == Durations[i]);
        }
        for (var i = 0; i < _modes.Count; i++)
        {
            Segment(_modes[i], (int)_setup.Mode == i);
        }

        // The breath length is counted as whole minutes of lead time. If the cast gives 3 and
        // Duration is 25 minutes, a 9:00 start shows 9:28.
        var lead = _setup.Arrive
            ? TimeSpan.FromMinutes((int)FocusSetup.ArriveBreath.Length)
            : TimeSpan.Zero;
        _endsAt.Text = Copy.FocusNow.EndsAt(Formats.Time(
            _model.Env.Clocks.Now() + lead + _setup.Duration.Interval,
            _model.Env.Calendar.TimeZone));

        // Chips are torn down and rebuilt on every Refresh, so chip controls never outlive one
        // refresh.
        Chips();

        _modeDetail.Text = _setup.Mode == Mode.Gentle ? Copy.FocusNow.GentleDetail : Copy.FocusNow.FirmDetail;

        // Ultra-hard is only offered in Firm mode. Leaving Firm has already cleared UltraHard in
        // the segment handler.
        _ultra.Visibility = _setup.Mode == Mode.Firm ? Visibility.Visible : Visibility.Collapsed;
        // IsOn is written only on a change, and each write raises Toggled into OnUltraHard.
        if (_ultraSwitch.IsOn != _setup.UltraHard)
        {
            _ultraSwitch.IsOn = _setup.UltraHard;
        }
        _ultraState.Text = _setup.UltraHard ? Copy.FocusNow.On : Copy.FocusNow.Off;

        // OnPrimary tests the same rule again, so a start cannot slip through between refreshes.
        var ready = _setup.CanStart(_model.ListsById);
        _reason.Visibility = ready ? Visibility.Collapsed : Visibility.Visible;
        _dialog.IsPrimaryButtonEnabled = ready;
    }

    /// <summary>
    /// One session-length tile: a bordered, radio-semantics select card —
    /// hover-gray fill when off, a lifted fill and strong edge when on.
    /// </summary>
    private static void Tile(RadioButton tile, bool chosen)
    {
        tile.Background = Palette.Brush(chosen ? "DalraroSurface2Brush" : "DalraroHoverFillBrush");
        tile.BorderBrush = Palette.Brush(chosen ? "DalraroTileEdgeSelectedBrush" : "DalraroLineBrush");
        // Written only on a change, because checking a tile raises its Checked handler, which
        // calls Refresh again.
        if (tile.IsChecked != chosen)
        {
            tile.IsChecked = chosen;
        }
    }

    /// <summary>A checked segment lifts to match the chips around it; the rest blend with the dialog.</summary>
    private static void Segment(RadioButton segment, bool chosen)
    {
        segment.Background = chosen ? Palette.Brush("DalraroSurface2Brush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        // Form always gives each segment a TextBlock, so this branch applies to both segments.
        if (segment.Content is TextBlock label)
        {
            label.FontWeight = chosen ? Microsoft.UI.Text.FontWeights.Bold : Microsoft.UI.Text.FontWeights.Normal;
        }
        if (segment.IsChecked != chosen)
        {
            segment.IsChecked = chosen;
        }
    }

    private void Chips()
    {
        _chips.Children.Clear();
        foreach (var id in _setup.ListIds)
        {
            var list = _model.List(id);
            // Ids with no matching list get no chip but stay in ListIds.
            if (list is null)
            {
                continue;
            }

            // A settled chip with the remove affordance as a small dimmer glyph
            // inside it rather than a separate control.
            var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
            var words = TodayControls.Text(list.Name, "Footnote", "DalraroTextPrimaryBrush");
            words.TextWrapping = TextWrapping.Wrap;
            words.VerticalAlignment = VerticalAlignment.Center;
            content.Children.Add(words);
            content.Children.Add(new FontIcon
            {
                Glyph = "\uE711",
                FontSize = 10,
                Foreground = Palette.Brush("DalraroTextSecondaryBrush"),
                VerticalAlignment = VerticalAlignment.Center,
            });
            var chip = new PlainButton
            {
                Content = content,
                MinHeight = 28,
                Padding = new Thickness(12, 0, 8, 0),
                CornerRadius = new CornerRadius(14),
                Background = Palette.Brush("DalraroHoverFillBrush"),
                BorderBrush = Palette.Brush("DalraroTodayChipLineBrush"),
                BorderThickness = new Thickness(1),
                HorizontalAlignment = HorizontalAlignment.Left,
            };
            var name = Copy.FocusNow.RemoveList(list.Name);
            AutomationProperties.SetName(chip, name);
            ToolTipService.SetToolTip(chip, name);
            chip.Click += (_, _) =>
            {
                // The chip's own id is removed from the list ids, and the result is assigned back
                // into a new setup.
                _setup = _setup with { ListIds = _setup.ListIds.Remove(id) };
                Refresh();
                // Refresh has just rebuilt every chip, so the clicked control is gone. Focus moves
                // to the row's last child to keep keyboard users inside the row.
                KeepFocusInChips();
            };
            _chips.Children.Add(chip);
        }

        // Lists already chosen are left out of the menu. When every list is chosen, no add button
        // appears at all.
        var available = _model.Lists.Where(l => !_setup.ListIds.Contains(l.Id)).ToList();
        if (available.Count == 0)
        {
            return;
        }

        var add = WinButton.TextAction(Copy.FocusNow.AddList, "VeilChipStrong");
        var menu = new MenuFlyout { Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft };
        foreach (var list in available)
        {
            var item = new MenuFlyoutItem { Text = list.Name };
            var id = list.Id;
            item.Click += (_, _) =>
            {
                _setup = _setup with { ListIds = _setup.ListIds.Add(id) };
                Refresh();
                KeepFocusInChips();
            };
            menu.Items.Add(item);
        }
        // The flyout is anchored under the add button and is built again on each Refresh.
        add.Click += (_, _) => menu.ShowAt(add);
        _chips.Children.Add(add);
    }

    private void KeepFocusInChips()
    {
        // An empty row, with no chips and no add button, leaves focus where it was.
        if (_chips.Children.LastOrDefault() is Control last)
        {
            last.Focus(FocusState.Keyboard);
        }
    }

    private void OnPrimary(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // During breathing the primary button reads "Start now". It ends the player early and
        // keeps the dialog open; with no player, as in preview, it does nothing.
        if (_arriving)
        {
            args.Cancel = true;
            _player?.End();
            return;
        }
        if (!_setup.CanStart(_model.ListsById))
        {
            args.Cancel = true;
            return;
        }
        // Without arrive the focus starts here and the dialog closes normally with a primary
        // result.
        if (!_setup.Arrive)
        {
            _model.StartFocus(_setup);
            return;
        }
        // Cancelling the close keeps the dialog open while its content swaps to the breathing
        // view.
        args.Cancel = true;
        Arrive(null);
    }

    /// <summary>
    /// The optional breathing phase before the timer: its real captions and a
    /// way to start at once. Finishing begins the timer.
    /// </summary>
    private void Arrive(double? previewElapsed)
    {
        // Set before anything else, so any primary click from here on takes the breathing branch
        // of OnPrimary.
        _arriving = true;
        ((TextBlock)_dialog.Title).Text = Copy.FocusNow.ArriveTitle;
        var stack = new StackPanel { Spacing = 14 };
        stack.Children.Add(Dialogs.Paragraph(Copy.FocusNow.ArriveDetail, true));
        var key = FocusSetup.ArriveBreath;
        var breaths = new DialogBreath((int)key.Length);
        stack.Children.Add(breaths);
        _dialog.Content = stack;
        _dialog.PrimaryButtonText = Copy.FocusNow.StartNow;
        _dialog.IsPrimaryButtonEnabled = true;

        // Preview draws the script at the given elapsed value and returns without creating a
        // player, so nothing ends or starts a focus.
        if (previewElapsed is { } peek)
        {
            breaths.Preview(
                _model.Env.Breathing.Script(key, SessionVariants.For(BreathEntry.Arrive)),
                peek,
                _model.CaptionsOn);
            return;
        }

        _player = new BreathPlayer(key, BreathEntry.Arrive, _model,
            DispatcherQueue.GetForCurrentThread());
        _player.Ended += (_, _) =>
        {
            // A dialog already closed by cancel must not start a focus when the breath finishes.
            if (_closing)
            {
                return;
            }
            // The focus starts before Hide, and ShowAsync then returns with _safetyPending false,
            // so the run ends.
            _model.StartFocus(_setup);
            _dialog.Hide();
        };
        breaths.Attach(_player);
        _player.Start();
        // Focus moves into the breathing view because the form controls it replaced are gone.
        breaths.Focus(FocusState.Programmatic);
    }
}
