/*
 * Builds the WinUI elements that settings panes are made of, all in code: role-tagged text, cards
 * that pair a label with a control, notes, banners, switches, combo boxes, buttons, links, chips
 * and shortcut fields. Colours come from Palette brush keys through B. Controls are themed by
 * overriding template resource keys in each instance's own Resources dictionary, so no shared
 * style is involved. Switch, Choice, Button, Link and ShortcutBox pass each new control through
 * frame.Register under a caller-given id before wiring its events, and Switch and Choice queue
 * their change callbacks on the control's DispatcherQueue. When Appearance.IsContrast is true,
 * disabled or dimmed pieces are recoloured with the system GrayText colour instead of being faded
 * to half opacity.
 */
#pragma warning disable WINUI0011
using System;
using System.Collections.Generic;
using Dalraro.Design;
using Dalraro.Localization;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using WinUIGeometry = Microsoft.UI.Xaml.Media.Geometry;
using Windows.Foundation;

namespace Dalraro.App.Main;

/// <summary>Composition shared by every settings window: typed rows, stateful switches, footer actions, and notices.
/// Everything here decides presentation only.</summary>
internal static class SettingsUi
{
    /// <summary>
    /// Symbol name handed to IdentityIcon by External to draw the small external-link mark.
    /// </summary>
    private const string ExternalIcon = "external";
    /// <summary>
    /// Path markup for the banner's lock glyph, parsed by Glyph and drawn on its 16 by 16 canvas.
    /// </summary>
    private const string LockPath = "M5 7h6a1.5 1.5 0 0 1 1.5 1.5v3.5a1.5 1.5 0 0 1-1.5 1.5H5a1.5 1.5 0 0 1-1.5-1.5V8.5A1.5 1.5 0 0 1 5 7Z M5.5 7V5.2a2.5 2.5 0 0 1 5 0V7";
    /// <summary>
    /// Path markup for the glyph on the shortcut field's clear button, drawn through Glyph at size
    /// 14.
    /// </summary>
    private const string ClearPath = "M3.5 3.5l9 9 M12.5 3.5l-9 9";

    /// <summary>
    /// Every brush key in this class resolves through this shorthand, so an unknown key surfaces
    /// wherever Palette.Brush handles it.
    /// </summary>
    public static Brush B(string key) => Palette.Brush(key);

    /// <summary>
    /// Typography is not set here: the block is tagged with a role through the attached
    /// Text.RoleProperty, and only the foreground is chosen, by palette key, defaulting to primary
    /// text.
    /// </summary>
    public static TextBlock Words(string text, string role, string brush = "DalraroTextPrimaryBrush")
    {
        TextBlock block = new() { Text = text };
        block.SetValue(Text.RoleProperty, role);
        block.Foreground = B(brush);
        return block;
    }

    /// <summary>
    /// Two-tone system focus visual: a 2px ring in the primary text brush and a 1px ring in the
    /// background brush, so the ring stays visible on light and dark fills.
    /// </summary>
    public static void FocusRing(Microsoft.UI.Xaml.Controls.Control control)
    {
        control.UseSystemFocusVisuals = true;
        control.FocusVisualPrimaryBrush = B("DalraroTextPrimaryBrush");
        control.FocusVisualSecondaryBrush = B("DalraroBgBrush");
        control.FocusVisualPrimaryThickness = new Thickness(2);
        control.FocusVisualSecondaryThickness = new Thickness(1);
    }

    /// <summary>
    /// Template resources are overridden on this button's own dictionary only, so other buttons
    /// keep the default look; background and border stay transparent at rest and when disabled,
    /// with palette fills only on hover and press.
    /// </summary>
    public static void Quiet(Button button)
    {
        ResourceDictionary r = button.Resources;
        // One transparent brush instance is shared by every rest, border and disabled key below.
        SolidColorBrush clear = new(Colors.Transparent);
        r["ButtonBackground"] = clear;
        r["ButtonBackgroundPointerOver"] = B("DalraroHoverFillBrush");
        r["ButtonBackgroundPressed"] = B("DalraroPressedFillBrush");
        r["ButtonBackgroundDisabled"] = clear;
        r["ButtonBorderBrush"] = clear;
        r["ButtonBorderBrushPointerOver"] = clear;
        r["ButtonBorderBrushPressed"] = clear;
        r["ButtonBorderBrushDisabled"] = clear;
        r["ButtonForeground"] = B("DalraroTextPrimaryBrush");
        r["ButtonForegroundPointerOver"] = B("DalraroTextPrimaryBrush");
        r["ButtonForegroundPressed"] = B("DalraroTextPrimaryBrush");
        button.Background = clear;
        button.CornerRadius = new CornerRadius(4);
        FocusRing(button);
    }

    /// <summary>
    /// The markup is converted to a Geometry with XamlBindingHelper.ConvertValue and stroked on a
    /// fixed 16 by 16 grid; the Viewbox scales the whole grid, stroke included, so at size 14 the
    /// 1.3 stroke renders at about 1.3 × 14 / 16 ≈ 1.14.
    /// </summary>
    public static FrameworkElement Glyph(string data, double size, string brush)
    {
        Shape path = new Microsoft.UI.Xaml.Shapes.Path { Data = (WinUIGeometry)XamlBindingHelper.ConvertValue(typeof(WinUIGeometry), data),
            Stroke = B(brush), StrokeThickness = 1.3,
            StrokeLineJoin = PenLineJoin.Round, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round,
            Width = 16, Height = 16 };
        Microsoft.UI.Xaml.Controls.Viewbox viewbox = new() { Width = size, Height = size,
            Child = new Grid { Width = 16, Height = 16, Children = { path } }, IsHitTestVisible = false };
        // With hit testing off and a raw accessibility view, the glyph neither takes pointer input
        // nor appears to assistive technology; the control that holds it carries the meaning.
        AutomationProperties.SetAccessibilityView(viewbox, AccessibilityView.Raw);
        return viewbox;
    }

    /// <summary>
    /// Secondary-colour body text, capped at 760 wide and held to the left so long intros do not
    /// stretch across wide windows.
    /// </summary>
    public static TextBlock Intro(string text)
    {
        TextBlock intro = Words(text, "WinBody", "DalraroTextSecondaryBrush");
        intro.MaxWidth = 760;
        intro.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left;
        return intro;
    }

    /// <summary>
    /// A null title adds no heading, and null cards are skipped, so callers can pass conditional
    /// cards inline; the heading is marked level 2 for automation.
    /// </summary>
    public static StackPanel Section(string? title = null, params UIElement?[] cards)
    {
        StackPanel section = new() { Spacing = 4 };
        if (title is not null)
        {
            var h = Words(title, "SettingsStrong", "DalraroTextPrimaryBrush");
            h.Margin = new Thickness(0, 6, 0, 4);
            AutomationProperties.SetHeadingLevel(h, AutomationHeadingLevel.Level2);
            section.Children.Add(h);
        }
        foreach (var card in cards) if (card is not null) section.Children.Add(card);
        return section;
    }

    /// <summary>Label on the left (with optional detail beneath), control on the right: one grid so every row aligns.</summary>
    public static Border Card(string title, string? detail, FrameworkElement? control = null, bool emphasized = false, bool dim = false)
    {
        // Dimming has two forms: in contrast mode (muted) the text turns GrayText at full opacity;
        // otherwise the whole card is faded to 0.5 through Opacity below.
        bool muted = dim && Appearance.IsContrast;
        StackPanel text = new() { VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center };
        TextBlock titleText = Words(title, "WinBody", "DalraroTextPrimaryBrush");
        if (muted) titleText.Foreground = Gray();
        text.Children.Add(titleText);
        // An empty detail counts as none: no caption is added, and the card's minimum height stays
        // 48 rather than 64.
        if (detail is { Length: > 0 })
        {
            TextBlock d = Words(detail, "WinCaption", emphasized ? "DalraroNoticeTextBrush" : "DalraroTextSecondaryBrush");
            if (muted) d.Foreground = Gray();
            text.Children.Add(d);
        }
        SettingsRowPanel row = new() { VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center };
        row.Children.Add(text);
        if (control is not null)
        {
            row.Children.Add(control);
            // Gives an unnamed switch or combo box inside the control the row title as its
            // accessible name.
            NameBy(control, title, detail);
            // Only a plain TextBlock control is greyed here; switches, combo boxes and buttons
            // apply their own disabled colours when built.
            if (muted && control is TextBlock inlineLink) inlineLink.Foreground = Gray();
        }
        return new Border
        {
            MinHeight = detail is { Length: > 0 } ? 64 : 48,
            Padding = new Thickness(16, 10, 16, 10),
            CornerRadius = new CornerRadius(8),
            Background = B("DalraroSurface1Brush"),
            BorderBrush = B("DalraroSettingsCardLineBrush"),
            BorderThickness = new Thickness(1),
            Opacity = dim && !muted ? 0.5 : 1,
            Child = row
        };
    }

    /// <summary>
    /// A new brush on each call, built from the system GrayText colour returned by Palette.System
    /// rather than from a palette key.
    /// </summary>
    public static Brush Gray() => new SolidColorBrush(Palette.System("GrayText"));

    /// <summary>
    /// Used for disabled-state resources: GrayText in contrast mode, the given palette brush
    /// otherwise.
    /// </summary>
    private static Brush Off(string key) => Appearance.IsContrast ? Gray() : B(key);

    /// <summary>Toggle and Choice do not name themselves: the row title becomes their name unless one is
    /// already set, and the detail text becomes their help text. Panels and borders are searched for them.</summary>
    private static void NameBy(UIElement element, string title, string? detail)
    {
        // Panels and borders are walked recursively, so the toggle inside a Switch panel is found;
        // elements of any other type are left alone.
        switch (element)
        {
            case ToggleSwitch or ComboBox:
                // When a name is already present, the detail is not applied as help text either.
                if (AutomationProperties.GetName(element) is not { Length: > 0 })
                {
                    AutomationProperties.SetName(element, title);
                    if (detail is { Length: > 0 }) AutomationProperties.SetHelpText(element, detail);
                }
                break;
            case Panel panel:
                foreach (var child in panel.Children) NameBy(child, title, detail);
                break;
            case Border { Child: { } child }:
                NameBy(child, title, detail);
                break;
        }
    }

    /// <summary>
    /// A heading-level title over secondary body text, framed like a card but with no control
    /// column and no minimum height.
    /// </summary>
    public static Border Note(string title, string body)
    {
        StackPanel p = new() { Spacing = 4 };
        var noteTitle = Words(title, "SettingsStrong", "DalraroTextPrimaryBrush");
        AutomationProperties.SetHeadingLevel(noteTitle, AutomationHeadingLevel.Level2);
        p.Children.Add(noteTitle);
        p.Children.Add(Words(body, "WinBody", "DalraroTextSecondaryBrush"));
        return new Border
        {
            Padding = new Thickness(16, 12, 16, 14),
            CornerRadius = new CornerRadius(8),
            Background = B("DalraroSurface1Brush"),
            BorderBrush = B("DalraroSettingsCardLineBrush"),
            BorderThickness = new Thickness(1),
            Child = p
        };
    }

    /// <summary>Notice band: a lock glyph when something is locked, otherwise an info icon;
    /// optional one-step action.</summary>
    public static Border Banner(string message, bool locked, string? action = null, Action? invoke = null, PaneFrame? frame = null)
    {
        // Three columns: icon and action size to content, and the message takes whatever width
        // remains between them.
        Grid grid = new() { ColumnSpacing = 12 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // A locked notice gets the lock path glyph; any other gets the "info" IdentityIcon, both
        // at 16px in the notice icon colour.
        FrameworkElement field = locked ? Glyph(LockPath, 16, "DalraroNoticeIconBrush") : new IdentityIcon { Symbol = "info", Width = 16, Height = 16, Foreground = B("DalraroNoticeIconBrush") };
        field.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Top;
        field.Margin = new Thickness(0, 2, 0, 0);
        grid.Children.Add(field);
        var text = Words(message, "WinBody", "DalraroNoticeTextBrush");
        text.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
        Grid.SetColumn(text, 1);
        grid.Children.Add(text);
        // The action button appears only when both a label and a callback are given; either one
        // alone adds nothing.
        if (action is not null && invoke is not null)
        {
            PlainButton fix = SettingsButton(action, external: true, notice: true);
            fix.Click += (_, _) => invoke();
            fix.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
            // The help text is the fixed OpensWindowsSettings copy, whatever invoke actually does.
            AutomationProperties.SetHelpText(fix, Localization.Copy.Settings.OpensWindowsSettings);
            // Registered under the fixed id "banner.action", and only when a frame is passed.
            frame?.Register("banner.action", fix);
            Grid.SetColumn(fix, 2);
            grid.Children.Add(fix);
        }
        Border notice = new()
        {
            Padding = new Thickness(13, 11, 13, 11),
            CornerRadius = new CornerRadius(8),
            Background = B("DalraroNoticeFillBrush"),
            BorderBrush = B("DalraroNoticeLineBrush"),
            BorderThickness = new Thickness(1),
            Child = grid
        };
        // Marked as a polite live region named by the message, so assistive technology can read
        // the notice without moving focus.
        AutomationProperties.SetLiveSetting(notice, AutomationLiveSetting.Polite);
        AutomationProperties.SetName(notice, message);
        return notice;
    }

    /// <summary>Settings switch with a visible On/Off label beside it; the change is dispatched after the toggle settles.</summary>
    public static FrameworkElement Switch(PaneFrame frame, string id, bool on, bool enabled, Action<bool> changed, bool fade = true)
    {
        // Built-in on/off content is cleared and the width fixed at 40; the visible On/Off text is
        // the separate label below.
        ToggleSwitch toggle = frame.Register(id, new ToggleSwitch { IsOn = on, OnContent = null, OffContent = null, MinWidth = 0, Width = 40, IsEnabled = enabled });
        ResourceDictionary r = toggle.Resources;
        SolidColorBrush clear = new(Colors.Transparent);
        // The empty suffix sets the rest state; e.g. "" writes ToggleSwitchFillOn and
        // "PointerOver" writes ToggleSwitchFillOnPointerOver. Off fill is transparent at rest and
        // takes the hover or pressed fill on interaction.
        foreach (string s in new[] { "", "PointerOver", "Pressed" })
        {
            r["ToggleSwitchFillOn" + s] = B("DalraroToggleOnBrush");
            r["ToggleSwitchStrokeOn" + s] = B("DalraroToggleOnBrush");
            r["ToggleSwitchKnobFillOn" + s] = B("DalraroSettingsToggleKnobOnBrush");
            r["ToggleSwitchFillOff" + s] = s == "PointerOver" ? B("DalraroHoverFillBrush") : s == "Pressed" ? B("DalraroPressedFillBrush") : clear;
            r["ToggleSwitchStrokeOff" + s] = B("DalraroTextSecondaryBrush");
            r["ToggleSwitchKnobFillOff" + s] = B("DalraroTextSecondaryBrush");
        }
        // Disabled keys go through Off, so they read GrayText in contrast mode; there the on-knob
        // instead uses the background brush to stand out from the grey fill.
        r["ToggleSwitchFillOnDisabled"] = Off("DalraroToggleOnBrush");
        r["ToggleSwitchStrokeOnDisabled"] = Off("DalraroToggleOnBrush");
        r["ToggleSwitchKnobFillOnDisabled"] = Appearance.IsContrast ? B("DalraroBgBrush") : B("DalraroSettingsToggleKnobOnBrush");
        r["ToggleSwitchFillOffDisabled"] = clear;
        r["ToggleSwitchStrokeOffDisabled"] = Off("DalraroTextSecondaryBrush");
        r["ToggleSwitchKnobFillOffDisabled"] = Off("DalraroTextSecondaryBrush");
        // Zero content margins and minimum width keep the toggle to its 40px so it lines up
        // against the label.
        r["ToggleSwitchPreContentMargin"] = 0.0;
        r["ToggleSwitchPostContentMargin"] = 0.0;
        r["ToggleSwitchThemeMinWidth"] = 0.0;
        FocusRing(toggle);
        // The label text is chosen from the initial on value.
        var label = Words(on ? Localization.Copy.Settings.On : Localization.Copy.Settings.Off, "WinBody", "DalraroTextPrimaryBrush");
        label.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
        label.TextWrapping = TextWrapping.NoWrap;
        // The label is hidden from automation; the toggle itself reports its state.
        AutomationProperties.SetAccessibilityView(label, AccessibilityView.Raw);
        // IsOn is read when Toggled fires, and the callback is queued so it runs after the
        // toggle's own event handling has returned rather than inside it.
        toggle.Toggled += (_, _) => { bool value = toggle.IsOn; toggle.DispatcherQueue.TryEnqueue(() => changed(value)); };
        StackPanel panel = new() { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 12, VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center };
        panel.Children.Add(label);
        panel.Children.Add(toggle);
        // Disabled in contrast mode: the label turns grey and nothing fades; otherwise the panel
        // fades to 0.5 only when fade is true.
        if (!enabled && Appearance.IsContrast) label.Foreground = Gray();
        else if (!enabled && fade) panel.Opacity = 0.5;
        return panel;
    }

    /// <summary>System ComboBox styled to match the settings cards.</summary>
    public static Microsoft.UI.Xaml.Controls.ComboBox Choice(PaneFrame frame, string id, IReadOnlyList<string> options, int selected, bool enabled, Action<int> changed, bool fade = true)
    {
        // Font family and size come from the WinBody role, scaled by Appearance.Scaled, and are
        // set on the combo and on every item so the dropdown matches.
        TypeRole control = Text.Find("WinBody");
        FontFamily family = Text.FamilyFor(control);
        double size = Appearance.Scaled(control.Size);
        Microsoft.UI.Xaml.Controls.ComboBox combo = frame.Register(id, new Microsoft.UI.Xaml.Controls.ComboBox { MinWidth = 120, FontFamily = family, FontSize = size, IsEnabled = enabled, VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center, CornerRadius = new CornerRadius(4) });
        foreach (string value in options) combo.Items.Add(new ComboBoxItem { Content = value, FontFamily = family, FontSize = size });
        // The initial index is set before SelectionChanged is hooked, so building the control
        // never reports a change.
        combo.SelectedIndex = selected;
        ResourceDictionary r = combo.Resources;
        // Five state suffixes; only "Disabled" routes border, text and dropdown glyph through Off,
        // and hover and pressed share the hover fill.
        foreach (string s in new[] { "", "PointerOver", "Pressed", "Disabled", "Focused" })
        {
            bool muted = s == "Disabled";
            r["ComboBoxBackground" + s] = s == "PointerOver" || s == "Pressed" ? B("DalraroHoverFillBrush") : B("DalraroWinButtonFillBrush");
            r["ComboBoxBorderBrush" + s] = muted ? Off("DalraroWinButtonLineBrush") : B("DalraroWinButtonLineBrush");
            r["ComboBoxForeground" + s] = muted ? Off("DalraroTextPrimaryBrush") : B("DalraroTextPrimaryBrush");
            r["ComboBoxDropDownGlyphForeground" + s] = muted ? Off("DalraroTextPrimaryBrush") : B("DalraroTextPrimaryBrush");
        }
        r["ComboBoxBackgroundBorderBrushFocused"] = B("DalraroWinButtonLineBrush");
        r["ComboBoxBackgroundBorderBrushUnfocused"] = B("DalraroWinButtonLineBrush");
        r["ComboBoxDropDownBackground"] = B("DalraroSurface1Brush");
        r["ComboBoxDropDownBorderBrush"] = B("DalraroLineBrush");
        r["ComboBoxItemForeground"] = B("DalraroTextPrimaryBrush");
        r["ComboBoxItemForegroundSelected"] = B("DalraroTextPrimaryBrush");
        r["ComboBoxItemForegroundPointerOver"] = B("DalraroTextPrimaryBrush");
        r["ComboBoxItemBackgroundPointerOver"] = B("DalraroHoverFillBrush");
        r["ComboBoxItemBackgroundPressed"] = B("DalraroPressedFillBrush");
        r["ComboBoxItemBackgroundSelected"] = B("DalraroSelectionFillBrush");
        r["ComboBoxItemBackgroundSelectedPointerOver"] = B("DalraroSelectionFillBrush");
        r["ComboBoxItemPillFillBrush"] = B("DalraroToggleOnBrush");
        FocusRing(combo);
        combo.SelectionChanged += (_, _) =>
        {
            int value = combo.SelectedIndex;
            // An index of -1 (nothing selected) is ignored, and the new index is compared with the
            // selected argument captured at build time: with selected 2, picking 0 queues
            // changed(0), and picking 2 afterwards queues nothing.
            if (value >= 0 && value != selected) combo.DispatcherQueue.TryEnqueue(() => changed(value));
        };
        // In contrast mode a disabled combo keeps full opacity and relies on the GrayText
        // resources set above.
        if (!enabled && fade && !Appearance.IsContrast) combo.Opacity = 0.5;
        return combo;
    }

    /// <summary>Small external-link icon placed after a label.</summary>
    private static IdentityIcon External(string brush) => new()
    {
        Symbol = ExternalIcon, Width = 12, Height = 12,
        Foreground = B(brush), VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center
    };

    /// <summary>Settings command in the standard button face, optionally marked as opening outside the app.</summary>
    public static PlainButton SettingsButton(string label, bool external = false, bool notice = false)
    {
        // The external mark is appended only when WinButton.Standard returns StackPanel content;
        // with other content the external flag has no visible effect.
        PlainButton button = WinButton.Standard(label, null, notice);
        if (external && button.Content is StackPanel content)
        {
            content.Spacing = 6;
            content.Children.Add(External(notice ? "DalraroNoticeTextBrush" : "DalraroTextPrimaryBrush"));
        }
        // Right and centre alignment seat the button in a card's control column.
        button.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Right;
        button.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
        FocusRing(button);
        return button;
    }

    public static PlainButton Button(PaneFrame frame, string id, string label, bool enabled, Action click, bool opensExternally = false, string? accent = null)
    {
        PlainButton button = frame.Register(id, SettingsButton(label, opensExternally));
        button.IsEnabled = enabled;
        // The grey treatment needs StackPanel content; a disabled button in contrast mode without
        // it falls through to the 0.5 fade.
        if (!enabled && Appearance.IsContrast && button.Content is StackPanel content)
        {
            // Border, caption and external glyph all read GrayText.
            button.BorderBrush = Gray();
            foreach (UIElement piece in content.Children)
            {
                if (piece is TextBlock text) text.Foreground = Gray();
                if (piece is IdentityIcon glyph) glyph.Foreground = Gray();
            }
        }
        else if (!enabled) button.Opacity = 0.5;
        // accent, when given, becomes the button's help text, not its name.
        if (accent is not null) AutomationProperties.SetHelpText(button, accent);
        button.Click += (_, _) => click();
        return button;
    }

    /// <summary>Accent text link, optionally marked external, with a 32px hit target.</summary>
    public static PlainButton Link(PaneFrame frame, string id, string label, Action click, bool opensExternally = true, string? accent = null)
    {
        // Accent-coloured text, kept on one line, followed by the external mark when
        // opensExternally is true (the default).
        StackPanel content = new() { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 6, VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center };
        TextBlock body = Words(label, "SettingsStrong", "DalraroAccentTextBrush");
        body.TextWrapping = TextWrapping.NoWrap;
        content.Children.Add(body);
        if (opensExternally) content.Children.Add(External("DalraroAccentTextBrush"));
        // Negative margins keep the 32px target from growing the row beyond the text's line height.
        double slack = System.Math.Max(0, 32 - Text.Find("SettingsStrong").LineHeight) / 2;
        // With a SettingsStrong line height of 20, slack is (32 − 20) / 2 = 6, so margins of −6
        // above and below let the 32px button take only 20px of row height; at line heights of 32
        // or more slack is 0. The −4 right margin offsets the 4px right padding.
        PlainButton link = frame.Register(id, new PlainButton
        {
            Content = content,
            MinHeight = 32,
            Padding = new Thickness(4, 0, 4, 0),
            Margin = new Thickness(0, -slack, -4, -slack),
            HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Right,
            VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center
        });
        // The content is a panel, so the label is set explicitly as the accessible name.
        AutomationProperties.SetName(link, label);
        if (accent is not null) AutomationProperties.SetHelpText(link, accent);
        FocusRing(link);
        link.Click += (_, _) => click();
        return link;
    }

    /// <summary>
    /// Right-aligned secondary text for showing a read-only value in a card's control column.
    /// </summary>
    public static TextBlock Value(string text)
    {
        TextBlock value = Words(text, "WinBody", "DalraroTextSecondaryBrush");
        value.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
        value.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Right;
        return value;
    }

    /// <summary>Quiet status chip: info token at rest, notice field when the fact needs attention.</summary>
    public static Border Chip(string text, ChipTone tone)
    {
        // Tone picks the look: Notice uses the notice text, fill and line; the default tone uses
        // the chip fill; any other tone has no background and only the chip line.
        TextBlock label = Words(text, "FlyoutChip", tone == ChipTone.Notice ? "DalraroNoticeTextBrush" : "DalraroTextSecondaryBrush");
        label.TextWrapping = TextWrapping.NoWrap;
        label.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
        Border chip = new()
        {
            MinHeight = 22,
            Padding = new Thickness(9, 0, 9, 0),
            Background = tone == default ? B("DalraroSettingsChipFillBrush") : tone == ChipTone.Notice ? B("DalraroNoticeFillBrush") : null,
            BorderBrush = B(tone == ChipTone.Notice ? "DalraroNoticeLineBrush" : "DalraroSettingsChipLineBrush"),
            BorderThickness = new Thickness(1),
            VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center,
            HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Right,
            Child = label
        };
        // The pill follows the measured height, so it stays a pill at every line height.
        chip.SizeChanged += (_, e) => chip.CornerRadius = new CornerRadius(e.NewSize.Height / 2);
        // Starting radius 11 is half the 22 minimum height, used until the first SizeChanged
        // replaces it.
        chip.CornerRadius = new CornerRadius(11);
        return chip;
    }

    /// <summary>
    /// Chip and button side by side, right-aligned, for a card's control column.
    /// </summary>
    public static StackPanel ChipAndButton(Border chip, PlainButton button) => new()
    {
        Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal,
        Spacing = 8,
        VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center,
        HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Right,
        Children = { chip, button }
    };

    /// <summary>Shortcut field: clicking starts listening for keys; a trailing clear button removes an assigned
    /// shortcut, and a conflicting shortcut gets a 2px notice border.</summary>
    public static Border ShortcutBox(PaneFrame frame, string id, string name, string keys, bool hasKeys, bool taken, bool listening, Action onClick, Action onClear, KeyEventHandler onKey, Action onLostFocus)
    {
        // While listening, the keys text is drawn in the secondary colour.
        TextBlock field = Words(keys, "SettingsKeys", listening ? "DalraroTextSecondaryBrush" : "DalraroTextPrimaryBrush");
        field.TextWrapping = TextWrapping.NoWrap;
        field.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
        // Right padding shrinks to 4 when a clear button follows the field, and stays 10
        // otherwise.
        PlainButton box = frame.Register(id, new PlainButton
        {
            Content = field,
            Padding = new Thickness(10, 0, hasKeys && !listening ? 4 : 10, 0),
            MinHeight = 30,
            HorizontalContentAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left
        });
        AutomationProperties.SetName(box, Localization.Copy.Settings.ShortcutSpoken(name, keys));
        AutomationProperties.SetHelpText(box, listening ? Localization.Copy.Settings.TypeShortcutDetail : Localization.Copy.Settings.ShortcutHelp);
        FocusRing(box);
        box.Click += (_, _) => onClick();
        // Key, accelerator and focus-loss handlers exist only on a box built with listening true,
        // so leaving the listening state needs the caller to build the field again.
        if (listening)
        {
            // PreviewKeyDown lets onKey see each key before the button's own key handling acts on
            // it.
            box.PreviewKeyDown += onKey;
            box.ProcessKeyboardAccelerators += (_, a) => a.Handled = true;  // Keyboard accelerators are suppressed while listening.
            box.LostFocus += (_, _) => onLostFocus();
        }
        StackPanel seat = new() { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal };
        seat.Children.Add(box);
        // The clear button exists only when keys are assigned and the field is not listening, and
        // is registered under id + ".clear".
        if (hasKeys && !listening)
        {
            PlainButton unset = frame.Register(id + ".clear", new PlainButton
            {
                Content = Glyph(ClearPath, 14, "DalraroTextSecondaryBrush"),
                Padding = new Thickness(6, 0, 8, 0),
                MinHeight = 30
            });
            AutomationProperties.SetName(unset, Localization.Copy.Settings.ClearShortcut(name));
            FocusRing(unset);
            unset.Click += (_, _) => onClear();
            seat.Children.Add(unset);
        }
        // The border is chosen in order: taken wins with a 2px notice border, then listening uses
        // the toggle-on colour at 1px, otherwise the standard button line.
        return new Border
        {
            MinHeight = 32,
            CornerRadius = new CornerRadius(4),
            BorderThickness = new Thickness(taken ? 2 : 1),
            BorderBrush = B(taken ? "DalraroNoticeIconBrush" : listening ? "DalraroToggleOnBrush" : "DalraroWinButtonLineBrush"),
            Background = B("DalraroWinButtonFillBrush"),
            VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center,
            HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Right,
            Child = seat
        };
    }
}
