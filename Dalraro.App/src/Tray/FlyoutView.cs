using System;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Dalraro.Design;
using Windows.System;
using Windows.UI;
using Microsoft.UI.Xaml.Markup;
using Windows.Foundation;
using FontWeight = Windows.UI.Text.FontWeight;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace Dalraro.App.Tray;

/// <summary>
/// The flyout surface as a XAML element.
/// </summary>
sealed class FlyoutView : UserControl
{
    readonly Border _root = new();
    readonly StackPanel _stack = new() { Spacing = 14 };
    PlainButton? _breathe;
    FlyoutState _state = new();
    TextBlock? _countdown;
    // The moving parts of the unlock card, kept so a countdown refresh updates
    // only them rather than rebuilding the flyout.
    Border? _unlockBar;
    FrameworkElement? _unlockTrack;

    /// Whether the card paints its own fill; off when the window's backdrop
    /// supplies it.
    public bool DrawsFill { get; set; } = true;

    public FlyoutView()
    {
        _root.Child = _stack;
        _root.Width = 320;
        _root.Padding = new Thickness(16);
        _root.CornerRadius = new CornerRadius(8);
        _root.BorderThickness = new Thickness(1);
        Content = _root;
        IsTabStop = false;
        KeyDown += OnKeyDown;
        // Re-render on appearance changes, but only while loaded.
        Loaded += (_, _) => Appearance.Changed += OnAppearance;
        Unloaded += (_, _) => Appearance.Changed -= OnAppearance;
        AutomationProperties.SetLandmarkType(this, AutomationLandmarkType.Custom);
    }

    /// Carries the command that was clicked; MainWindow owns what it does and
    /// when the flyout closes, because several commands close it first.
    public event EventHandler<TrayCommand>? Invoked;
    public event EventHandler? CloseRequested;

    /// <summary>The state Render last painted — what a focus move is pointed at.</summary>
    public FlyoutState State => _state;

    void OnAppearance(object? sender, EventArgs e)
    {
        // This posts to the control's dispatcher queue, so the repaint runs on the UI thread and
        // re-renders the last state.
        DispatcherQueue.TryEnqueue(() => { _countdown = null; Render(_state); });
    }

    // ---------------------------------------------------------------------
    // Rendering
    // ---------------------------------------------------------------------

    static Brush B(string key) => Palette.Brush(key);

    static TextBlock Text(string text, string role, string brush = "DalraroTextPrimaryBrush")
    {
        var t = new TextBlock { Text = text };
        t.SetValue(Dalraro.Design.Text.RoleProperty, role);
        t.Foreground = B(brush);
        return t;
    }

    /// <summary>
    /// Paints the surface from a view state. Called by MainWindow after a
    /// persisted change or the periodic resync; the rows are cheap to rebuild,
    /// and rebuilding from a complete state is what removes stale controls.
    /// </summary>
    /// When only the countdown has moved, update it in place and leave the rest
    /// of the card alone, so focus and what a screen reader is reading survive.
    public void Render(FlyoutState state)
    {
        // The fast path needs an unlock both before and after, and a countdown built by the last
        // full render. Anything else, such as an unlock that starts or ends, or a changed line,
        // name or row, falls through to a full rebuild.
        if (_countdown is not null && state.Unlock is { } u && _state.Unlock is not null && SameShape(_state, state))
        {
            // The state is stored before the update so State and any later comparison see the
            // newest countdown, even though nothing else was repainted.
            _state = state;
            SetCountdown(u);
            return;
        }
        _state = state;

        // With reduced transparency outside contrast mode the fill is the solid
        // popover colour; otherwise the themed brush. Without DrawsFill the
        // window's backdrop shows through.
        _root.Background = !DrawsFill ? null
            : Appearance.ReduceTransparency && !Appearance.IsContrast
                ? new SolidColorBrush(DalraroTokens.Solid.PopoverFill.For(Appearance.IsDark).ToColor())
                : B("DalraroPopoverFillBrush");
        _root.BorderBrush = B("DalraroLineBrush");
        // The group name, read when focus moves into the content: "Lit" or
        // "Off" alone says nothing about what is being toggled.
        AutomationProperties.SetName(this, state.Group);
        _stack.Children.Clear();
        // These references point into the children just cleared. Resetting them stops the fast
        // path and SetCountdown from writing to controls that are no longer shown; UnlockCard and
        // BreatheNow set them again when rebuilt.
        _countdown = null;
        _unlockBar = null;
        _unlockTrack = null;
        _breathe = null;

        // One block of current state: a named row when something runs, the
        // caption-sized reason when it does not.
        if (state.Now is { } now) _stack.Children.Add(Now(now, state));
        else if (state.NoneTitle is { } none) _stack.Children.Add(None(none, state.NoneDetail));

        var divider = new Border { Height = 1, Background = B("DalraroLineBrush") };
        _stack.Children.Add(divider);
        _stack.Children.Add(Numbers(state));
        _stack.Children.Add(BreatheNow(state));
        _stack.Children.Add(Rows(state));
        if (state.UltraNote is { Length: > 0 } note)
        {
            var ultra = Text(note, "WinCaption", "DalraroTextSecondaryBrush");
            ultra.Margin = new Thickness(0, -6, 0, 0);
            _stack.Children.Add(ultra);
        }
        if (state.FixLine is { Length: > 0 } fix)
            _stack.Children.Add(Fix(fix, state.FixAction));
    }

    /// <summary>
    /// Everything Render paints except the countdown, so an unlock can be
    /// followed without tearing the card down.
    /// </summary>
    static bool SameShape(FlyoutState a, FlyoutState b) =>
        a with { Unlock = null, Now = null } == b with { Unlock = null, Now = null } &&
        a.Now == b.Now && a.Unlock?.Line == b.Unlock?.Line;

    /// <summary>
    /// Moves focus into the card, called by MainWindow each time the flyout
    /// opens. <c>Loaded</c> is not that event: showing the window does not
    /// take activation, so a focus request made then goes nowhere.
    /// </summary>
    public void FocusFirst()
    {
        // BreatheNow sets this on every full render, so it is null only before the first Render,
        // and then this does nothing.
        _breathe?.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// The row identifying the active block, above the divider: a chip carrying
    /// its symbol and colour, the name, the mode, and what comes next.
    /// </summary>
    StackPanel Now(FlyoutNow now, FlyoutState state)
    {
        var stack = new StackPanel { Spacing = 8 };
        var head = new Grid { ColumnSpacing = 10 };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // Apply is called after the properties are set, so the chip draws with this symbol and
        // colour.
        var chip = new IdentityChip { Size = 30, Symbol = now.Symbol, Colour = now.Colour, VerticalAlignment = VerticalAlignment.Center };
        chip.Apply();
        head.Children.Add(chip);

        var names = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        names.Children.Add(Text(now.Name, "FlyoutName", "DalraroTextPrimaryBrush"));
        names.Children.Add(Text(now.Line, "WinCaption", "DalraroTextSecondaryBrush"));
        Grid.SetColumn(names, 1);
        head.Children.Add(names);

        var chipInner = Text(now.Mode, "FlyoutChip", "DalraroTextSecondaryBrush");
        var chipBorder = new Border
        {
            Height = 20,
            Padding = new Thickness(8, 0, 8, 0),
            CornerRadius = new CornerRadius(10),
            BorderThickness = new Thickness(1),
            BorderBrush = B("DalraroLineStrongBrush"),
            VerticalAlignment = VerticalAlignment.Center,
            Child = Centered(chipInner)
        };
        Grid.SetColumn(chipBorder, 2);
        head.Children.Add(chipBorder);

        // One sentence for the whole row, so a screen reader hears it once
        // rather than as disconnected pieces; the parts behind the name are
        // hidden from assistive tech.
        AutomationProperties.SetName(head, now.Sentence);
        AutomationProperties.SetAccessibilityView(head, AccessibilityView.Content);
        // Only the row's sentence is exposed; the chip, names and mode are not read again one by
        // one.
        foreach (UIElement child in head.Children) AutomationProperties.SetAccessibilityView(child, AccessibilityView.Raw);
        stack.Children.Add(head);

        // The block's progress line, unless the unlock card carries its own bar.
        if (now.Left is { } left && state.Unlock is null) stack.Children.Add(Bar(left, out _, out _));
        if (state.Unlock is { } unlock) stack.Children.Add(UnlockCard(unlock));
        if (state.Next is { Length: > 0 } next) stack.Children.Add(Text(next, "WinCaption", "DalraroTextSecondaryBrush"));
        return stack;
    }

    static TextBlock Centered(TextBlock t) { t.VerticalAlignment = VerticalAlignment.Center; t.TextWrapping = TextWrapping.NoWrap; return t; }

    /// A progress track with a fill, returning the fill so a later update can
    /// resize it in place rather than rebuild the surface the user is reading.
    static Grid Bar(double progress, out Border fill, out FrameworkElement track)
    {
        var bar = new Grid
        {
            Height = 3,
            CornerRadius = new CornerRadius(2),
            Background = Palette.Brush("DalraroRingTrackBrush")
        };
        fill = new Border
        {
            CornerRadius = new CornerRadius(2),
            Background = Palette.Brush("DalraroAccentTextBrush"),
            HorizontalAlignment = HorizontalAlignment.Left
        };
        bar.Children.Add(fill);
        var width = fill;
        // The progress is clamped to the range 0 to 1, so an out-of-range value can neither
        // overflow the track nor go negative. For example, a track 288 wide with progress 0.4
        // gives a fill 115.2 wide.
        var share = Math.Clamp(progress, 0, 1);
        // The share is captured once, at build time. Later countdown updates resize the fill
        // through SetCountdown, not through this handler.
        bar.SizeChanged += (_, e) => width.Width = e.NewSize.Width * share;
        // A layout aid like the divider; the text around it says the same.
        AutomationProperties.SetAccessibilityView(bar, AccessibilityView.Raw);
        track = bar;
        return bar;
    }

    /// <summary>
    /// A quiet card naming the current unlock, with a count-down and a bar
    /// across the phase. The figure updates in place through
    /// <see cref="SetCountdown"/> rather than rebuilding the flyout.
    /// </summary>
    Grid UnlockCard(FlyoutUnlock u)
    {
        var card = new Border
        {
            Padding = new Thickness(11, 9, 11, 9),
            CornerRadius = new CornerRadius(12),
            Background = Palette.Brush("DalraroSurface2Brush"),
            BorderBrush = Palette.Brush("DalraroLitActiveRingBrush"),
            BorderThickness = new Thickness(1)
        };
        var column = new StackPanel { Spacing = 6 };
        var head = new Grid { ColumnSpacing = 8 };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var label = Text(u.Line, "FlyoutUnlock", "DalraroTextPrimaryBrush");
        label.VerticalAlignment = VerticalAlignment.Bottom;
        label.Margin = new Thickness(0, 0, 0, 2);
        head.Children.Add(label);
        _countdown = Text("", "FlyoutCountdown", "DalraroTextPrimaryBrush");
        _countdown.TextWrapping = TextWrapping.NoWrap;
        _countdown.VerticalAlignment = VerticalAlignment.Bottom;
        Typography.SetNumeralAlignment(_countdown, FontNumeralAlignment.Tabular);
        Grid.SetColumn(_countdown, 1);
        head.Children.Add(_countdown);
        column.Children.Add(head);

        var bar = Bar(u.Left, out var fill, out var track);
        _unlockBar = fill;
        _unlockTrack = track;
        column.Children.Add(bar);
        card.Child = column;
        var view = new Grid { Children = { card } };
        view.Children.Add(new Border
        {
            Height = 1,
            Margin = new Thickness(12, 0, 12, 0),
            VerticalAlignment = VerticalAlignment.Top,
            Background = Palette.Brush("DalraroTileTopSelectedBrush")
        });
        SetCountdown(u);
        return view;
    }

    /// The figure carries the weight; the words around it take the caption's
    /// size and colour.
    void SetCountdown(FlyoutUnlock u)
    {
        if (_countdown is null) return;
        _countdown.Inlines.Clear();
        // The figure is found inside the full sentence by ordinal search. For example, with
        // CountdownLeft "in 4:12 left" and Countdown "4:12", at is 3, head is "in " and tail is "
        // left".
        var at = u.CountdownLeft.IndexOf(u.Countdown, StringComparison.Ordinal);
        // When at is 0 the figure opens the sentence, so there is no small head run.
        var head = at > 0 ? u.CountdownLeft[..at] : "";
        var tail = at >= 0 ? u.CountdownLeft[(at + u.Countdown.Length)..] : "";
        var small = Dalraro.Design.Text.Find("WinCaption");
        Run Small(string s) => new() { Text = s, FontSize = Appearance.Scaled(small.Size), FontWeight = new FontWeight((ushort)small.Weight), FontFamily = Dalraro.Design.Text.FamilyFor(small), Foreground = B("DalraroTextSecondaryBrush") };
        if (head.Length > 0) _countdown.Inlines.Add(Small(head));
        // When the figure is not found (at is -1), the whole sentence becomes the one weighted
        // run, with no head or tail.
        _countdown.Inlines.Add(new Run { Text = at >= 0 ? u.Countdown : u.CountdownLeft });
        if (tail.Length > 0) _countdown.Inlines.Add(Small(tail));
        // The bar tracks the phase. Its track is measured rather than taken
        // from the card, whose width would include the padding around it.
        if (_unlockBar is not null && _unlockTrack is not null)
            _unlockBar.Width = _unlockTrack.ActualWidth * Math.Clamp(u.Left, 0, 1);
        // The screen reader gets the whole sentence as one name rather than the three runs.
        AutomationProperties.SetName(_countdown, u.CountdownLeft);
    }

    static StackPanel None(string title, string? detail)
    {
        var stack = new StackPanel { Spacing = 2 };
        stack.Children.Add(Text(title, "FlyoutName", "DalraroTextPrimaryBrush"));
        if (detail is { Length: > 0 }) stack.Children.Add(Text(detail, "WinCaption", "DalraroTextSecondaryBrush"));
        return stack;
    }

    static Grid Numbers(FlyoutState state)
    {
        // Equal columns, each filling a third of the width, so a multi-digit
        // figure gets the room a single digit has.
        var row = new Grid { ColumnSpacing = 8 };
        for (var i = 0; i < 3; i++)
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        for (var i = 0; i < 3; i++)
        {
            var cell = new StackPanel();
            // A missing figure shows an en dash in the secondary colour rather than leaving the
            // column empty; a missing label shows as empty text.
            var figure = Text(state.Numbers.ElementAtOrDefault(i) ?? "–", "FlyoutNumeral", state.Numbers.ElementAtOrDefault(i) is null ? "DalraroTextSecondaryBrush" : "DalraroTextPrimaryBrush");
            // Widths do not change as the count ticks up.
            Typography.SetNumeralAlignment(figure, FontNumeralAlignment.Tabular);
            cell.Children.Add(figure);
            cell.Children.Add(Text(state.NumberLabels.ElementAtOrDefault(i) ?? "", "WinCaption", "DalraroTextSecondaryBrush"));
            Grid.SetColumn(cell, i);
            // The cell is part of a whole read in one sentence below; exposing it
            // as well would repeat "42 minutes" in both pieces.
            AutomationProperties.SetAccessibilityView(cell, AccessibilityView.Raw);
            row.Children.Add(cell);
        }
        // The whole row is read as one sentence.
        AutomationProperties.SetName(row, state.NumbersSentence);
        AutomationProperties.SetAccessibilityView(row, AccessibilityView.Content);
        return row;
    }

    /// <summary>
    /// The breath card. Its label is the name of what a click does, with the
    /// hint appended after it, dropping to its own line when it does not fit.
    /// </summary>
    PlainButton BreatheNow(FlyoutState state)
    {
        var content = new Grid { ColumnSpacing = 10 };
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // The Orb on the accent fill.
        var mark = new Orb { OnAccent = true, Width = 26, Height = 26, VerticalAlignment = VerticalAlignment.Center };
        content.Children.Add(mark);

        TextBlock label = Text("", "FlyoutAction", "DalraroAccentOnBrush");
        label.TextWrapping = TextWrapping.Wrap;
        label.VerticalAlignment = VerticalAlignment.Center;
        void Fill(TextBlock t, bool apart)
        {
            t.Inlines.Clear();
            t.Inlines.Add(new Run { Text = state.BreatheNow });
            if (state.BreatheDetail.Length == 0) return;
            if (apart) t.Inlines.Add(new LineBreak());
            var role = Dalraro.Design.Text.Find("WinBody");
            t.Inlines.Add(new Run
            {
                Text = apart ? state.BreatheDetail.TrimStart('·', ' ', '\u00A0') : " " + state.BreatheDetail,
                FontWeight = new FontWeight((ushort)role.Weight),
                FontFamily = Dalraro.Design.Text.FamilyFor(role),
                Foreground = new SolidColorBrush(WithOpacity(DalraroTokens.Colors.AccentOn, 0.75))
            });
        }
        void OnBreatheClick(object _, RoutedEventArgs _2) => Invoked?.Invoke(this, TrayCommand.BreatheNow);
        Fill(label, false);

        // The detail drops to a line of its own when the label's one-line
        // width no longer fits. That width is measured off the same text laid
        // out with nothing to wrap against.
        if (state.BreatheDetail.Length > 0)
        {
            // This block is never added to the tree. Measuring it against infinite space gives the
            // width the label needs on one line without wrapping.
            TextBlock measure = Text("", "FlyoutAction", "DalraroAccentOnBrush");
            Fill(measure, false);
            measure.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // The tolerance keeps a width at the edge from flipping back and forth.
            var oneLine = measure.DesiredSize.Width;
            // This starts as false to match the Fill(label, false) already applied above.
            var apart = false;
            label.SizeChanged += (_, e) =>
            {
                // There is a half-pixel allowance. A one-line width of 180.3 against a label 180
                // wide still counts as fitting.
                var doesNot = oneLine > e.NewSize.Width + 0.5;
                // The label is refilled only when the fit actually changes, since refilling it
                // changes its size and raises this event again.
                if (doesNot == apart) return;
                apart = doesNot;
                Fill(label, apart);
            };
        }
        Grid.SetColumn(label, 1);
        content.Children.Add(label);

        // The keyboard shortcut, shown dimmed at the card's trailing edge.
        var key = state.BreatheKey;
        if (key is { Length: > 0 })
        {
            var keyLabel = Text(key, "FlyoutShortcut", "DalraroAccentOnBrush");
            keyLabel.Opacity = 0.7;
            keyLabel.VerticalAlignment = VerticalAlignment.Center;
            keyLabel.TextWrapping = TextWrapping.NoWrap;
            Grid.SetColumn(keyLabel, 2);
            content.Children.Add(keyLabel);
        }

        var item = new PlainButton
        {
            Content = content,
            MinHeight = 40,
            CornerRadius = new CornerRadius(20),
            Padding = new Thickness(8, 0, 14, 0),
            Background = B("DalraroAccentFillBrush"),
            Foreground = B("DalraroAccentOnBrush"),
            HoverFill = new SolidColorBrush(WithOpacity(DalraroTokens.Colors.AccentOn, 0.08)),
            PressedFill = new SolidColorBrush(WithOpacity(DalraroTokens.Colors.AccentOn, 0.16))
        };
        // One utterance covers the label and its hint.
        AutomationProperties.SetName(item, (state.BreatheNow + " " + state.BreatheDetail).Trim());
        var accelerator = state.BreatheKey;
        if (accelerator is { Length: > 0 }) AutomationProperties.SetAcceleratorKey(item, accelerator);
        item.Click += OnBreatheClick;
        _breathe = item;
        return item;
    }

    // Applied as an opacity rather than a second translucent fill, which would
    // stack over the hover layer.
    static Color WithOpacity(ThemeColor c, double opacity)
    {
        if (Appearance.IsContrast)
        {
            // In contrast mode the state layer uses the system highlight text colour.
            var ink = Palette.System("HighlightText");
            // In contrast mode partial alpha is not used: the alpha is either fully opaque or
            // fully clear. An opacity of 0.75 gives 255, while the 0.08 and 0.16 hover and pressed
            // layers give 0.
            ink.A = (byte)(opacity >= 0.5 ? 255 : 0);
            return ink;
        }
        Rgba x = c.For(Appearance.IsDark);
        // Outside contrast mode the token's own alpha is scaled. For example, an opaque 255 at
        // 0.75 becomes about 191.
        return x.WithAlpha(x.A * opacity).ToColor();
    }

    /// The profile rows in configured order — which is also keyboard order. A
    /// row may show its shortcut, or a mark for opening the browser.
    StackPanel Rows(FlyoutState state)
    {
        // The negative side margins offset the rows' 8-unit button padding, so row labels line up
        // with the text above.
        var stack = new StackPanel { Margin = new Thickness(-8, -4, -8, 0) };
        foreach (var row in state.Rows)
        {
            var content = new Grid();
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var label = Text(row.Label, "WinBody", "DalraroTextPrimaryBrush");
            label.VerticalAlignment = VerticalAlignment.Center;
            content.Children.Add(label);
            if (row.Key is { Length: > 0 } key)
            {
                var shortcut = Text(key, "WinCaption", "DalraroTextSecondaryBrush");
                shortcut.VerticalAlignment = VerticalAlignment.Center;
                shortcut.TextWrapping = TextWrapping.NoWrap;
                shortcut.Margin = new Thickness(12, 0, 0, 0);
                Grid.SetColumn(shortcut, 1);
                content.Children.Add(shortcut);
            }
            else if (row.OpensBrowser is not null)
            {
                var icon = new IdentityIcon { Symbol = "external", Width = 12, Height = 12, Margin = new Thickness(12, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center, Foreground = B("DalraroTextSecondaryBrush") };
                Grid.SetColumn(icon, 1);
                content.Children.Add(icon);
            }

            var item = new PlainButton { Content = content, MinHeight = 36, Padding = new Thickness(8, 0, 8, 0) };
            // Everything the eye takes from name, key and `↗` together gets
            // said here as well.
            AutomationProperties.SetName(item, row.Label);
            if (row.OpensBrowser is { } owner) AutomationProperties.SetHelpText(item, owner);
            if (row.Key is { Length: > 0 } rowKey) AutomationProperties.SetAcceleratorKey(item, rowKey);
            var command = row.Command;
            // The command is copied into a local on each pass, so each row's handler raises its
            // own command.
            item.Click += (_, _) => Invoked?.Invoke(this, command);
            stack.Children.Add(item);
        }
        return stack;
    }

    /// <summary>
    /// A notice card: a quiet amber surface with a drawn mark, the line, and an
    /// optional action that sends the fix command.
    /// </summary>
    Border Fix(string line, string? action)
    {
        var content = new Grid { ColumnSpacing = 10 };
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        // A path rather than a glyph, so the mark does not follow the text's
        // line height; hidden from screen readers.
        var icon = new Path
        {
            Data = (Geometry)XamlBindingHelper.ConvertValue(typeof(Geometry), "M8 2.2v1.6M8 12.2v1.6M2.2 8h1.6M12.2 8h1.6 M8 4.8a3.2 3.2 0 1 0 0.01 0Z"),
            Stroke = B("DalraroNoticeIconBrush"),
            StrokeThickness = 1.3,
            StrokeStartLineCap = PenLineCap.Round,
            StrokeEndLineCap = PenLineCap.Round,
            Width = 16,
            Height = 16,
            Margin = new Thickness(0, 1, 0, 0),
            VerticalAlignment = VerticalAlignment.Top
        };
        // The mark adds nothing the line does not say.
        AutomationProperties.SetAccessibilityView(icon, AccessibilityView.Raw);
        content.Children.Add(icon);

        var text = new StackPanel { Spacing = 6 };
        text.Children.Add(Text(line, "WinCaption", "DalraroNoticeTextBrush"));
        if (action is { Length: > 0 })
        {
            var link = Text(action, "WinCaption", "DalraroAccentTextBrush");
            link.FontWeight = FontWeights.Bold;
            // A zero minimum height and padding make the action sit like an inline link under the
            // notice line.
            var fix = new PlainButton
            {
                Content = link,
                HorizontalAlignment = HorizontalAlignment.Left,
                MinHeight = 0,
                Padding = new Thickness(0)
            };
            fix.Click += (_, _) => Invoked?.Invoke(this, TrayCommand.Fix);
            text.Children.Add(fix);
        }
        Grid.SetColumn(text, 1);
        content.Children.Add(text);

        var notice = new Border
        {
            Padding = new Thickness(12, 10, 12, 10),
            CornerRadius = new CornerRadius(12),
            Background = B("DalraroNoticeFillBrush"),
            BorderBrush = B("DalraroNoticeLineBrush"),
            BorderThickness = new Thickness(1),
            Child = content
        };
        // Polite means the notice is announced when it appears, without interrupting what is being
        // read.
        AutomationProperties.SetLiveSetting(notice, AutomationLiveSetting.Polite);
        return notice;
    }

    void OnKeyDown(object? sender, KeyRoutedEventArgs e)
    {
        switch (e.Key)
        {
            case VirtualKey.Escape:
                // The view only asks to close; MainWindow decides whether and how the flyout
                // closes.
                CloseRequested?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
                break;
            case VirtualKey.Down:
                // Handled is set only when focus actually moved. At the first or last control, the
                // arrow key is left for other handlers.
                e.Handled = FocusManager.TryMoveFocus(FocusNavigationDirection.Next,
                    new FindNextElementOptions { SearchRoot = _root });
                break;
            case VirtualKey.Up:
                e.Handled = FocusManager.TryMoveFocus(FocusNavigationDirection.Previous,
                    new FindNextElementOptions { SearchRoot = _root });
                break;
        }
    }
}
