/*
 * Builds the breathing page: an orb on a radial halo, with the style's name, length tiles and a
 * begin button in one column, and cards for voice and sound, breathe breaks and recent breaths in
 * another. Render is the single entry point. It captures focus, refreshes the halo and the
 * two-column arrangement, and then rebuilds each section only when that section's key string
 * changes. Every control writes through Change to the model with a new settings record. The halo
 * is re-centred on the orb after every layout pass and scroll, and a size change re-renders only
 * when the layout breakpoint is crossed.
 */
using Windows.Foundation;
using Windows.System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;

namespace Dalraro.App.Main;

/// <summary>The pause surface. The orb with style and length above the
/// begin button; voice, sound, breaks and recent breaths to one side.
/// The orb sits on a warm halo.</summary>
internal sealed class BreathePage : IMainPage
{
    private readonly AppModel _model;
    private readonly Router _router;
    /// <summary>
    /// PlaceGlow takes the orb's centre from its actual size, so the halo stays centred whatever
    /// size the orb has.
    /// </summary>
    private readonly Orb _orb = new()
        { Width = 160, Height = 160, Ambient = true, HorizontalAlignment = HorizontalAlignment.Center };
    /// <summary>
    /// The layer takes no pointer input, so the decorative halo never intercepts clicks meant for
    /// the page.
    /// </summary>
    private readonly Canvas _glowLayer = new() { IsHitTestVisible = false };
    private readonly Ellipse _glow = new() { Width = Glow, Height = Glow };
    /// <summary>
    /// Halo diameter in pixels; PlaceGlow subtracts half of it (320) from the orb centre to find
    /// the top-left corner.
    /// </summary>
    private const double Glow = 640;
    /// <summary>
    /// This is null until the first Arrange, so the first comparison against a real bool always
    /// differs and a layout is always applied.
    /// </summary>
    private bool? _sideBySide;

    // Rebuilt only when something these read would actually change, so
    // the style's weight stays under the finger.
    private readonly PageParts.PageFrame _frame = new();
    /// <summary>
    /// Focus is saved and restored by string keys such as "tile.1" or "begin", because sections
    /// replace their controls when rebuilt.
    /// </summary>
    private readonly PageParts.KeyedFocus _focus = new();
    private readonly PageParts.Section _style = new();
    private readonly PageParts.Section _name = new();
    private readonly PageParts.Section _tiles = new();
    private readonly PageParts.Section _begin = new();
    private readonly PageParts.Section _options = new();
    private readonly PageParts.Section _break = new();
    private readonly PageParts.Section _recent = new();
    private readonly Grid _layout = new();
    private readonly StackPanel _picker = new() { Spacing = 16, Padding = new Thickness(0, 16, 0, 0) };
    private readonly StackPanel _side = new() { Spacing = 12 };
    /// <summary>
    /// Holds the appearance key last applied to the halo, so Restyle rebuilds the brush only when
    /// that key changes.
    /// </summary>
    private string _glowLook = "";

    public BreathePage(AppModel model, Router router)
    {
        _model = model;
        _router = router;
        // The style switch sits in the frame's action slot rather than in the picker column.
        _frame.Action.Child = _style.Host;

        _picker.Children.Add(_orb);
        _picker.Children.Add(_name.Host);
        _picker.Children.Add(_tiles.Host);
        _picker.Children.Add(_begin.Host);
        _side.Children.Add(_options.Host);
        _side.Children.Add(_break.Host);
        _side.Children.Add(_recent.Host);
        _layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Column 1 starts at 340 wide; Arrange later shrinks it to zero when the page is stacked.
        _layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(340) });
        _layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        _layout.Children.Add(_picker);
        // Both panels start in row 0, column 0; Arrange places _side before anything is shown as
        // laid out.
        _layout.Children.Add(_side);
        _frame.Body.Child = _layout;

        _glowLayer.Children.Add(_glow);
        // Screen readers skip the halo, which is purely decorative.
        AutomationProperties.SetAccessibilityView(_glowLayer, AccessibilityView.Raw);
        Grid.SetRowSpan(_glowLayer, 2);
        // Inserting at index 0 makes the halo draw beneath every other child of the root.
        _frame.Root.Children.Insert(0, _glowLayer);
        // Layout passes and scrolling both move the orb relative to the root, so either can
        // require the halo to move.
        _frame.Root.LayoutUpdated += (_, _) => PlaceGlow();
        _frame.Scroll.ViewChanging += (_, _) => PlaceGlow();
        _frame.Root.SizeChanged += (_, e) =>
        {
            // The 640-pixel halo is clipped to the root so it never paints past the page edges.
            _glowLayer.Clip = new RectangleGeometry
                { Rect = new Rect(0, 0, e.NewSize.Width, e.NewSize.Height) };
            // Only crossing the side-by-side breakpoint needs a re-render; other resizes are
            // handled by layout alone.
            if (SideBySide != _sideBySide) Render();
        };
    }

    public FrameworkElement View => _frame.Root;

    /// <summary>Whether the choices have room beside the orb. A reader's
    /// large type turns this off early; so does a window so narrow the
    /// two columns would crush both.</summary>
    private bool SideBySide => !Appearance.IsLargeText && (
        _frame.Root.ActualWidth <= 0 || _frame.InnerWidth >= 632 + 24 + 12 + 28 + 8);

    public void Render()
    {
        // Focus is captured before any section can replace the focused control.
        var focus = _focus.Take(_frame.Root.XamlRoot);
        _frame.SetTitle(Copy.Main.Breathe);
        Restyle();
        Arrange();

        // The appearance key is part of every section key, so a theme, contrast or text-size
        // change rebuilds all sections.
        string copy = PageParts.AppearanceKey;
        var s = _model.Settings;
        // The recent rows are fetched once and used for both the key and the builder, so both see
        // the same rows.
        var recent = RecentBreaths.Rows(_model, 4);
        // The non-short-circuiting | makes every section's Update run. With ||, the first section
        // to report a rebuild would stop the later sections from refreshing. Focus is restored
        // only when at least one section was rebuilt.
        if (_style.Update($"{copy}|{s.Style}", StyleSwitch)
            | _name.Update($"{copy}|{s.Style}", Name)
            | _tiles.Update($"{copy}|{s.Length}", Tiles)
            | _begin.Update(copy, Begin)
            | _options.Update($"{copy}|{s.Voice}|{s.Ambience}|{s.Captions}", Options)
            | _break.Update($"{copy}|{s.BreatheBreak}", BreatheBreak)
            | _recent.Update($"{copy}|" + string.Join('\u00a6', recent), () => Recent(recent)))
            _focus.Restore(focus);
    }

    /// <summary>The two arrangements on one element; the controls move
    /// rather than being recreated, so focus and animation survive.</summary>
    private void Arrange()
    {
        bool side = SideBySide;
        // The same _side panel is moved between grid cells, so nothing is recreated when the
        // breakpoint is crossed.
        if (side == _sideBySide) return;
        _sideBySide = side;
        // Side by side puts 24 pixels between the columns, a 340-wide second column and _side at
        // row 0, column 1. Stacked moves _side to row 1, column 0, puts 24 pixels between the rows
        // and collapses column 1 to width 0.
        _layout.ColumnSpacing = side ? 24 : 0;
        _layout.RowSpacing = side ? 0 : 24;
        _layout.ColumnDefinitions[1].Width = new GridLength(side ? 340 : 0);
        Grid.SetRow(_side, side ? 0 : 1);
        Grid.SetColumn(_side, side ? 1 : 0);
    }

    /// <summary>The halo centres on the orb, wherever the orb currently
    /// lies inside the scroller.</summary>
    private void PlaceGlow()
    {
        // Before the orb is measured or the layer is attached to a XamlRoot, there is no
        // meaningful position to transform.
        if (_orb.ActualWidth <= 0 || _glowLayer.XamlRoot is null) return;
        // The orb's centre is expressed in the halo layer's coordinates, which already reflects
        // any scroll offset.
        var c = _orb.TransformToVisual(_glowLayer)
            .TransformPoint(new Point(_orb.ActualWidth / 2, _orb.ActualHeight / 2));
        // With an orb centre of (400, 200), the halo goes at left 80 and top -120. Values are
        // rounded to whole pixels.
        double left = Math.Round(c.X - Glow / 2), top = Math.Round(c.Y - Glow / 2);
        // The position is written only when it differs. Each write invalidates layout and raises
        // LayoutUpdated, which calls this method again.
        if (Canvas.GetLeft(_glow) != left) Canvas.SetLeft(_glow, left);
        if (Canvas.GetTop(_glow) != top) Canvas.SetTop(_glow, top);
    }

    private void Restyle()
    {
        string look = PageParts.AppearanceKey;
        if (look == _glowLook) return;
        _glowLook = look;
        // In high contrast or with reduced transparency the halo is hidden, but the brush is still
        // rebuilt.
        _glowLayer.Visibility = Appearance.IsContrast || Appearance.ReduceTransparency
            ? Visibility.Collapsed : Visibility.Visible;
        var glow = DalraroTokens.Colors.VeilGlow.For(Appearance.IsDark);
        // With the default bounding-box mapping, a radius of sqrt(0.5), about 0.707, reaches the
        // square's corners. The 0.62 stop then fades to transparent about 0.707 × 0.62 × 640 ≈ 281
        // pixels from the centre.
        var brush = new RadialGradientBrush
            { RadiusX = Math.Sqrt(0.5), RadiusY = Math.Sqrt(0.5) };
        brush.GradientStops.Add(new GradientStop { Offset = 0.0, Color = glow.ToColor() });
        brush.GradientStops.Add(new GradientStop { Offset = 0.62, Color = glow.WithAlpha(0.0).ToColor() });
        _glow.Fill = brush;
    }

    /// <summary>
    /// Every edit goes through the model as a function from the current settings to a new record
    /// built with a with-expression.
    /// </summary>
    private void Change(Func<WindowsSettings, WindowsSettings> change) => _model.Update(change);

    private UIElement StyleSwitch()
    {
        // The array order sets the order of both the segment labels and the index mapped back on
        // selection.
        var styles = new[] { BreathStyle.Calm, BreathStyle.Reset, BreathStyle.Ground };
        return PageParts.Segments(Copy.BreathePage.StyleGroup, [.. styles.Select(RecentBreaths.StyleName)],
            Array.IndexOf(styles, _model.Settings.Style),
            index => Change(settings => settings with { Style = styles[index] }), _focus, "style");
    }

    private UIElement Name()
    {
        var style = _model.Settings.Style;
        var name = new StackPanel { Spacing = 4, HorizontalAlignment = HorizontalAlignment.Center };
        // The detail text may be 360 wide, or 600 with large text.
        var maximum = 360 + (Appearance.IsLargeText ? 240 : 0);
        var title = PageParts.Label(RecentBreaths.StyleName(style), "WinTitleSerif", "DalraroTextPrimaryBrush");
        title.TextAlignment = TextAlignment.Center;
        title.HorizontalAlignment = HorizontalAlignment.Center;
        AutomationProperties.SetHeadingLevel(title, AutomationHeadingLevel.Level2);
        name.Children.Add(title);
        // Calm and any style not listed fall through to the calm description.
        var detail = PageParts.Label(style switch
        {
            BreathStyle.Reset => Copy.BreathePage.ResetDetail,
            BreathStyle.Ground => Copy.BreathePage.GroundDetail,
            _ => Copy.BreathePage.CalmDetail,
        }, "WinBody", "DalraroTextSecondaryBrush");
        detail.TextAlignment = TextAlignment.Center;
        detail.HorizontalAlignment = HorizontalAlignment.Center;
        detail.MaxWidth = maximum;
        name.Children.Add(detail);
        return name;
    }

    private UIElement Tiles()
    {
        var lengths = new[] { BreathLength.One, BreathLength.Three, BreathLength.Five };
        var labels = new[] { Copy.Pause.Reset, Copy.Pause.Settle, Copy.Pause.Deep };
        // This is the position of the current length among the three tiles and decides which tile
        // is checked.
        int chosen = Array.IndexOf(lengths, _model.Settings.Length);

        var row = new FlowPanel { Spacing = 8, RowSpacing = 8,
            HorizontalAlignment = HorizontalAlignment.Center };
        // A fresh group name on each build makes the tiles exclusive only among themselves.
        string group = Guid.NewGuid().ToString("N");
        for (int i = 0; i < lengths.Length; i++)
        {
            // A per-iteration copy of i, because the handlers below would otherwise all see the
            // loop variable's final value.
            int index = i;
            int minutes = lengths[i].Minutes;
            var tile = new LengthTile
            {
                LengthText = Copy.Pause.TileLength(Formats.N(minutes)),
                NameText = labels[i],
                GroupName = group,
                IsChecked = i == chosen,
                IsTabStop = i == chosen,
                Width = 108 + (Appearance.IsLargeText ? 24 : 0),
                Height = 72 + (Appearance.IsLargeText ? 24 : 0),
                LengthRole = "BreathePageTile",
            };
            // The spoken name includes the tile's position, such as 2 of 3, alongside the length
            // and its label.
            AutomationProperties.SetName(tile, Copy.Pause.TileLabel(
                minutes, labels[i], Formats.N(i + 1), Formats.N(lengths.Length)));
            AutomationProperties.SetPositionInSet(tile, i + 1);
            AutomationProperties.SetSizeOfSet(tile, lengths.Length);
            _focus.Track(tile, $"tile.{i}");
            tile.Checked += (_, _) =>
            {
                // The guard skips a model update when the tile that is already chosen reports
                // Checked.
                if (index != chosen) Change(settings => settings with { Length = lengths[index] });
            };

            tile.KeyDown += (_, e) =>
            {
                // A step of 0 means the key is not a navigation key, and the event passes on
                // unhandled.
                int step = PageParts.Step(e.Key, tile.FlowDirection);
                if (step == 0) return;
                e.Handled = true;
                // There is no wrapping. From the last tile (index 2), a step of +1 clamps back to
                // 2 and returns, although the key is still marked handled.
                int next = Math.Clamp(index + step, 0, lengths.Length - 1);
                if (next == index) return;
                // Records the key of the tile that should hold focus once the tiles are rebuilt
                // for the new length.
                _focus.Want($"tile.{next}");
                Change(settings => settings with { Length = lengths[next] });
            };
            row.Children.Add(tile);
        }
        return row;
    }

    private UIElement Begin()
    {
        var block = new StackPanel { Spacing = 16, HorizontalAlignment = HorizontalAlignment.Center };
        var begin = new CapsuleButton
            { Label = Copy.Pause.Begin, KeyText = Copy.Pause.EnterKey, Size = CapsuleSize.Room };
        if (Appearance.IsLargeText)
        {
            // A NaN height lets the button grow with large text, and the handler keeps the corners
            // at half the height so the capsule shape survives.
            begin.Height = double.NaN;
            begin.SizeChanged += (_, e) => begin.CornerRadius = new CornerRadius(e.NewSize.Height / 2);
        }
        AutomationProperties.SetName(begin, Copy.Pause.Begin);
        AutomationProperties.SetHelpText(begin, Copy.BreathePage.BeginHint);
        AutomationProperties.SetAcceleratorKey(begin, Copy.Pause.EnterKey);
        var accelerator = new KeyboardAccelerator { Key = VirtualKey.Enter, ScopeOwner = _frame.Root };
        begin.KeyboardAccelerators.Add(accelerator);
        // Return works wherever focus is on this page; the accelerator
        // never appears in a tooltip.
        begin.KeyboardAcceleratorPlacementMode = KeyboardAcceleratorPlacementMode.Hidden;
        // Begin opens the breathe window with the session taken from the current settings.
        begin.Click += (_, _) => _router.Show(new Dalraro.AppCore.Window.Breathe(_model.Settings.Session));
        _focus.Track(begin, "begin");
        block.Children.Add(begin);

        var note = PageParts.Label(Copy.BreathePage.OpensInWindow, "WinCaption", "DalraroTextSecondaryBrush");
        note.TextAlignment = TextAlignment.Center;
        note.HorizontalAlignment = HorizontalAlignment.Center;
        block.Children.Add(note);
        return block;
    }

    private UIElement Options()
    {
        var s = _model.Settings;
        var panel = new PageParts.Spoken(AutomationControlType.Group, Copy.BreathePage.VoiceAndSound);
        var stack = new StackPanel();
        // Null stands for voice off. These three entries line up by index with the three labels
        // below.
        Voice?[] voices = [null, Voice.Lower, Voice.Higher];
        stack.Children.Add(Row(Copy.BreathePage.Voice, PageParts.Combo(Copy.BreathePage.Voice,
            [Copy.BreathePage.VoiceOff, Copy.BreathePage.VoiceLower, Copy.BreathePage.VoiceHigher],
            Array.IndexOf(voices, s.Voice),
            index => Change(settings => settings with { Voice = voices[index] }), _focus, "voice")));
        stack.Children.Add(PageParts.Hairline());
        // The order matches the four sound labels, so a selected index maps straight back to an
        // ambience.
        var sounds = new[] { Ambience.None, Ambience.Rain, Ambience.Ocean, Ambience.RoomTone };
        stack.Children.Add(Row(Copy.BreathePage.Sound, PageParts.Combo(Copy.BreathePage.Sound,
            [Copy.BreathePage.SoundNone, Copy.BreathePage.SoundRain,
                Copy.BreathePage.SoundOcean, Copy.BreathePage.SoundRoom],
            Array.IndexOf(sounds, s.Ambience),
            index => Change(settings => settings with { Ambience = sounds[index] }), _focus, "sound")));
        stack.Children.Add(PageParts.Hairline());
        stack.Children.Add(Row(Copy.BreathePage.Captions, PageParts.Switch(Copy.BreathePage.Captions,
            s.Captions != CaptionsSetting.Off,
            on => Change(settings => settings with
            {
                Captions = on ? CaptionsSetting.Always : CaptionsSetting.Off
            }), _focus, "captions")));
        var detail = PageParts.Label(Copy.BreathePage.CaptionsDetail, "WinCaption", "DalraroTextSecondaryBrush");
        detail.Margin = new Thickness(0, 6, 0, 0);
        stack.Children.Add(detail);
        panel.Children.Add(stack);
        return PageParts.Card(panel, new Thickness(16, 4, 16, 12), 16);
    }

    private static Grid Row(string label, FrameworkElement control)
    {
        // The label is hidden from screen readers because the control already carries the same
        // text as its own name.
        var row = new Grid { ColumnSpacing = 10, MinHeight = 43 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var heading = PageParts.Label(label, "WinBody", "DalraroTextPrimaryBrush");
        heading.VerticalAlignment = VerticalAlignment.Center;
        AutomationProperties.SetAccessibilityView(heading, AccessibilityView.Raw);
        row.Children.Add(heading);
        control.Margin = new Thickness(0, 6, 0, 6);
        Grid.SetColumn(control, 1);
        row.Children.Add(control);
        return row;
    }

    private UIElement BreatheBreak()
    {
        var panel = new StackPanel { Spacing = 6 };
        var row = new Grid { ColumnSpacing = 10 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var label = PageParts.Label(Copy.BreathePage.BreatheBreak, "BreathePageHeading",
            "DalraroTextPrimaryBrush");
        label.VerticalAlignment = VerticalAlignment.Center;
        // The break label is announced as a level-3 heading, matching the recent-breaths card.
        AutomationProperties.SetHeadingLevel(label, AutomationHeadingLevel.Level3);
        row.Children.Add(label);
        var toggle = PageParts.Switch(Copy.BreathePage.BreatheBreak, _model.Settings.BreatheBreak,
            on => Change(settings => settings with { BreatheBreak = on }), _focus, "break");
        Grid.SetColumn(toggle, 1);
        row.Children.Add(toggle);
        panel.Children.Add(row);
        panel.Children.Add(PageParts.Label(Copy.BreathePage.BreatheBreakDetail, "WinCaption", "DalraroTextSecondaryBrush"));
        return PageParts.Card(panel, new Thickness(16, 12, 16, 12), 16);
    }

    private static UIElement Recent(IReadOnlyList<RecentBreaths.Row> rows)
    {
        var panel = new StackPanel();
        var heading = PageParts.Label(Copy.BreathePage.Recent, "BreathePageHeading", "DalraroTextPrimaryBrush");
        heading.Margin = new Thickness(0, 0, 0, 2);
        AutomationProperties.SetHeadingLevel(heading, AutomationHeadingLevel.Level3);
        panel.Children.Add(heading);
        // With no rows, a short note takes the place of the list under the heading.
        if (rows.Count == 0)
        {
            var none = PageParts.Label(Copy.BreathePage.NoRecent, "WinCaption", "DalraroTextSecondaryBrush");
            none.Margin = new Thickness(0, 6, 0, 10);
            panel.Children.Add(none);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            var row = rows[i];
            var cell = new Grid { ColumnSpacing = 10, MinHeight = 35 };
            cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var when = PageParts.Label(row.When, "Footnote", "DalraroTextSecondaryBrush");
            // Tabular numerals and a minimum width keep the times aligned from row to row.
            when.MinWidth = 66;
            when.VerticalAlignment = VerticalAlignment.Center;
            Microsoft.UI.Xaml.Documents.Typography.SetNumeralAlignment(when,
                FontNumeralAlignment.Tabular);
            // This label speaks the whole row; the two labels beside it are hidden from screen
            // readers so the row is announced once.
            AutomationProperties.SetName(when, Copy.BreathePage.RecentSpoken(row.When, row.What, row.From));
            cell.Children.Add(when);
            var words = new PageParts.SplitPanel { VerticalAlignment = VerticalAlignment.Center };
            var what = PageParts.Label(row.What, "Footnote", "DalraroTextPrimaryBrush");
            AutomationProperties.SetAccessibilityView(what, AccessibilityView.Raw);
            words.Children.Add(what);
            var from = PageParts.Label(row.From, "WinCaption", "DalraroTextSecondaryBrush");
            AutomationProperties.SetAccessibilityView(from, AccessibilityView.Raw);
            words.Children.Add(from);
            Grid.SetColumn(words, 1);
            cell.Children.Add(words);
            panel.Children.Add(cell);
            // Hairlines go between rows only, never after the last one.
            if (i < rows.Count - 1) panel.Children.Add(PageParts.Hairline());
        }
        return PageParts.Card(panel, new Thickness(16, 10, 16, 4), 16);
    }
}
