/*
 * Builds the app's standard WinUI controls and returns them ready to place, each styled from
 * palette keys that B resolves through Palette.Brush. Most builders restyle a control by writing
 * brushes into that control's own Resources under the template's resource keys. A key is built as
 * a base name plus a visual-state suffix, and the empty suffix gives the base key, so the change
 * reaches only that instance. Every interactive builder also sets the automation name. Toggle and
 * Radio share two templates, each parsed from a XAML string on first use and kept in static
 * fields. Lit is a layout helper that frames content in a ringed border with a top highlight line.
 */
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Markup;
using Dalraro.App;
using Dalraro.Design;

namespace Dalraro.App.Main;

/// <summary>
/// Builds the block controls from shipped WinUI controls, with states as real
/// properties and names as automation properties.
/// </summary>
internal static class BlockControls {
    /// <summary>
    /// Templates cached for the life of the process; each is null until the first Toggle or Radio
    /// call, and every later control shares that one parsed instance.
    /// </summary>
    private static ControlTemplate? s_toggle, s_radio;

    public static Brush B(string key) => Palette.Brush(key);

    /// <summary>
    /// Any brush that is not a SolidColorBrush, such as a gradient, and a null result both fall
    /// through to default, which is a fully transparent colour.
    /// </summary>
    private static Windows.UI.Color C(string key) => B(key) is SolidColorBrush brush ? brush.Color : default;

    /// <summary>
    /// The Role attached property hands font choice to the Dalraro.Design text ramp, so this method
    /// only sets the text and the foreground.
    /// </summary>
    public static TextBlock Text(string text, string role, string brush = "DalraroTextPrimaryBrush") {
        var block = new TextBlock { Text = text };
        block.SetValue(Dalraro.Design.Text.RoleProperty, role);
        block.Foreground = B(brush);
        return block;
    }

    public static TextBlock Label(string text) => Text(text, "WinBody", "DalraroTextPrimaryBrush");
    public static TextBlock Caption(string text) => Text(text, "WinCaption", "DalraroTextSecondaryBrush");
    /// <summary>
    /// Same caption styling as Caption, in the notice colour.
    /// </summary>
    public static TextBlock Problem(string text) {
        var block = Text(text, "WinCaption", "DalraroNoticeTextBrush");
        // A polite live region lets assistive technology announce a changed problem text without
        // interrupting what it is already reading.
        AutomationProperties.SetLiveSetting(block, AutomationLiveSetting.Polite);
        return block;
    }

    /// Switch block: a WinUI ToggleSwitch beside a text state, so the state
    /// reads without the pill.
    public static (StackPanel panel, ToggleSwitch toggle) Switch(bool on, string name, string? lockedReason = null) {
        // Seeds the visible state from the initial flag; the Toggled handler below keeps it in
        // step afterwards.
        var state = Text(on ? Dalraro.Localization.Copy.Blocks.SwitchOn : Dalraro.Localization.Copy.Blocks.SwitchOff, "WinBody", "DalraroTextPrimaryBrush");
        state.VerticalAlignment = VerticalAlignment.Center;
        state.TextWrapping = TextWrapping.NoWrap;
        // The state text is decoration for the reader; the toggle carries the name.
        AutomationProperties.SetAccessibilityView(state, AccessibilityView.Raw);
        // Null OnContent and OffContent drop the built-in On/Off labels, since the text beside the
        // switch takes their place. MinWidth 0 lets the switch fit the 40 wide cell it is placed
        // in. A locked switch is both disabled and faded to half opacity.
        var toggle = new ToggleSwitch {
            IsOn = on,
            OnContent = null,
            OffContent = null,
            MinWidth = 0,
            VerticalAlignment = VerticalAlignment.Center,
            IsEnabled = lockedReason is null,
            Opacity = lockedReason is null ? 1 : 0.5,
            // A neutral focus ring, not the accent.
            FocusVisualPrimaryBrush = B("DalraroTextPrimaryBrush"),
            FocusVisualSecondaryBrush = B("DalraroBgBrush")
        };
        // Entries in the toggle's own Resources override the theme keys its template looks up; for
        // example, the empty suffix writes ToggleSwitchFillOn and "Pressed" writes
        // ToggleSwitchFillOnPressed.
        var ts = toggle.Resources;
        foreach (var visualState in new[] { "", "PointerOver", "Pressed", "Disabled" }) {
            // Track and thumb follow the state, not the system accent.
            ts["ToggleSwitchFillOn" + visualState] = B("DalraroToggleOnBrush");
            ts["ToggleSwitchStrokeOn" + visualState] = B("DalraroToggleOnBrush");
            ts["ToggleSwitchKnobFillOn" + visualState] = B("DalraroAccentOnBrush");
        }
        // When off, the track is transparent except in the hover and pressed states, and its
        // outline and knob use the secondary text colour.
        foreach (var visualState in new[] { "", "PointerOver", "Pressed", "Disabled" }) {
            ts["ToggleSwitchFillOff" + visualState] = visualState == "PointerOver" ? B("DalraroHoverFillBrush")
                : visualState == "Pressed" ? B("DalraroPressedFillBrush")
                : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            ts["ToggleSwitchStrokeOff" + visualState] = B("DalraroTextSecondaryBrush");
            ts["ToggleSwitchKnobFillOff" + visualState] = B("DalraroTextSecondaryBrush");
        }
        // With no On/Off content there is nothing to space around, so the template's margins
        // around the content are zeroed.
        ts["ToggleSwitchPreContentMargin"] = 0d;
        ts["ToggleSwitchPostContentMargin"] = 0d;
        AutomationProperties.SetName(toggle, name);
        if (lockedReason is not null) {
            // State a locked control as the reason, not only its fade.
            AutomationProperties.SetHelpText(toggle, lockedReason);
            ToolTipService.SetToolTip(toggle, lockedReason);
        }
        // The handler reads IsOn after the change, so the text always matches the toggle's current
        // value.
        toggle.Toggled += (_, _) => state.Text = toggle.IsOn ? Dalraro.Localization.Copy.Blocks.SwitchOn : Dalraro.Localization.Copy.Blocks.SwitchOff;
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
        row.Children.Add(state);
        // The fixed 40 wide Grid caps how much room the switch takes in the row.
        row.Children.Add(new Grid { Width = 40, Children = { toggle } });
        // The reason also shows on the whole row.
        if (lockedReason is not null) ToolTipService.SetToolTip(row, lockedReason);
        // The toggle is returned as well so callers can read IsOn and handle Toggled without
        // searching the row.
        return (row, toggle);
    }

    /// Text-field block: an empty value shows the placeholder.
    public static TextBox TextField(string text, string placeholder, string name) {
        // A TextBox has no Role property, so the role's family and scaled size are copied in by
        // hand. Turning off the system text scale factor leaves Appearance.Scaled as the only
        // scaling.
        var role = Dalraro.Design.Text.Find("WinBody");
        var box = new TextBox {
            Text = text,
            PlaceholderText = placeholder,
            MinHeight = 32,
            FontFamily = Dalraro.Design.Text.FamilyFor(role),
            FontSize = Appearance.Scaled(role.Size),
            IsTextScaleFactorEnabled = false,
            CornerRadius = new CornerRadius(4),
            Foreground = B("DalraroTextPrimaryBrush")
        };
        var tr = box.Resources;
        // Each pass covers one visual state, with the empty string as the rest state.
        foreach (var state in new[] { "", "PointerOver", "Focused", "Disabled" }) {
            tr["TextControlForeground" + state] = B("DalraroTextPrimaryBrush");
            tr["TextControlBackground" + state] = B("DalraroWinButtonFillBrush");
            // Focused draws the underline brush.
            tr["TextControlBorderBrush" + state] = state == "Focused" ? UnderlineBrush() : B("DalraroWinButtonLineBrush");
            // Placeholder stays at the secondary text level.
            tr["TextControlPlaceholderForeground" + state] = B("DalraroTextSecondaryBrush");
        }
        tr["TextControlSelectionHighlightColor"] = B("DalraroToggleOnBrush");
        tr["TextControlButtonForeground"] = B("DalraroTextSecondaryBrush");
        AutomationProperties.SetName(box, name); // target whose value is the typed string
        return box;
    }

    private static LinearGradientBrush UnderlineBrush() {
        // Absolute mapping from y 0 to y 2 makes both stops sit at 2 pixels. The toggle-on colour
        // fills y below 2 and the line colour fills everything beyond. ScaleY -1 about relative
        // centre 0.5 flips that band to the bottom edge, so a focused box draws a 2 pixel accent
        // underline under a border in the line colour.
        var brush = new LinearGradientBrush {
            MappingMode = BrushMappingMode.Absolute,
            StartPoint = new Windows.Foundation.Point(0, 0),
            EndPoint = new Windows.Foundation.Point(0, 2),
            RelativeTransform = new ScaleTransform { ScaleY = -1, CenterY = 0.5 }
        };
        // Both stops share offset 1, so the colour switches sharply with no blend; the order of
        // the two Add calls decides which colour lies on which side.
        brush.GradientStops.Add(new GradientStop { Offset = 1, Color = C("DalraroToggleOnBrush") });
        brush.GradientStops.Add(new GradientStop { Offset = 1, Color = C("DalraroWinButtonLineBrush") });
        return brush;
    }

    /// Select block: the system ComboBox.
    public static ComboBox Combo(string name) {
        // The font is set the same way as in TextField, so a combo and a text field side by side
        // use the same type.
        var role = Dalraro.Design.Text.Find("WinBody");
        var box = new ComboBox {
            // Same height as the neighbouring fields.
            MinHeight = 32,
            FontFamily = Dalraro.Design.Text.FamilyFor(role),
            FontSize = Appearance.Scaled(role.Size),
            IsTextScaleFactorEnabled = false,
            // Restrained control corners.
            CornerRadius = new CornerRadius(4),
            VerticalAlignment = VerticalAlignment.Center,
            FocusVisualPrimaryBrush = B("DalraroTextPrimaryBrush"),
            FocusVisualSecondaryBrush = B("DalraroBgBrush")
        };
        var tr = box.Resources;
        // Unlike the text field, Pressed is styled here too, and only PointerOver departs from the
        // button fill.
        foreach (var state in new[] { "", "PointerOver", "Pressed", "Disabled", "Focused" }) {
            // PointerOver is hover, not focus
            tr["ComboBoxBackground" + state] = B(state == "PointerOver" ? "DalraroHoverFillBrush" : "DalraroWinButtonFillBrush");
            tr["ComboBoxBorderBrush" + state] = B("DalraroWinButtonLineBrush");
            tr["ComboBoxForeground" + state] = B("DalraroTextPrimaryBrush");
        }
        tr["ComboBoxDropDownGlyphForeground"] = B("DalraroTextSecondaryBrush");
        tr["ComboBoxDropDownBackground"] = B("DalraroSurface1Brush");
        tr["ComboBoxDropDownBorderBrush"] = B("DalraroLineBrush");
        tr["ComboBoxItemForeground"] = B("DalraroTextPrimaryBrush");
        tr["ComboBoxItemForegroundSelected"] = B("DalraroTextPrimaryBrush");
        tr["ComboBoxItemBackgroundSelected"] = B("DalraroSelectionFillBrush");
        // PointerOver inside an open list is hover, not focus
        tr["ComboBoxItemBackgroundPointerOver"] = B("DalraroHoverFillBrush");
        // The selected item's pill mark.
        tr["ComboBoxItemPillFillBrush"] = B("DalraroToggleOnBrush");
        // The box is returned with no items; whatever fills it is added after this call.
        AutomationProperties.SetName(box, name);
        return box;
    }

    /// Check block.
    public static CheckBox Check(string label, bool isChecked) {
        // The label is content, not a string, so the automation name is set from the label text
        // further down.
        var box = new CheckBox {
            Content = Text(label, "WinBody", "DalraroTextPrimaryBrush"),
            IsChecked = isChecked,
            MinWidth = 0, VerticalAlignment = VerticalAlignment.Center,
            // A quiet neutral focus ring.
            FocusVisualPrimaryBrush = B("DalraroTextPrimaryBrush"),
            FocusVisualSecondaryBrush = B("DalraroBgBrush")
        };
        // Checked and unchecked brushes for every state.
        var crs = box.Resources;
        // The outer background and border are transparent in every state, so only the small check
        // square and the label show.
        foreach (var state in new[] { "", "PointerOver", "Pressed", "Disabled" }) {
            crs["CheckBoxForegroundUnchecked" + state] = B("DalraroTextPrimaryBrush");
            crs["CheckBoxForegroundChecked" + state] = B("DalraroTextPrimaryBrush");
            crs["CheckBoxBackgroundUnchecked" + state] = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            crs["CheckBoxBackgroundChecked" + state] = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            crs["CheckBoxBorderBrushUnchecked" + state] = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            crs["CheckBoxBorderBrushChecked" + state] = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            crs["CheckBoxCheckBackgroundStrokeUnchecked" + state] = B("DalraroTextSecondaryBrush");
            // Only the unchecked square gets a hover fill; a checked square keeps the toggle-on
            // fill in every state.
            crs["CheckBoxCheckBackgroundFillUnchecked" + state] = state == "PointerOver" ? B("DalraroHoverFillBrush") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            crs["CheckBoxCheckBackgroundFillChecked" + state] = B("DalraroToggleOnBrush");
            crs["CheckBoxCheckBackgroundStrokeChecked" + state] = B("DalraroToggleOnBrush");
            // The check mark uses the on-accent brush because it sits on the toggle-on fill.
            crs["CheckBoxCheckGlyphForegroundChecked" + state] = B("DalraroAccentOnBrush");
        }
        AutomationProperties.SetName(box, label);
        return box;
    }

    /// Segmented block: a toggle button with a custom template that lays
    /// hover and press fills under its content.
    public static ToggleButton Toggle(UIElement content, bool on, string name) {
        // XamlReader.Load returns an object, so the cast fixes the type; the parse cost is paid
        // once per process.
        s_toggle ??= (ControlTemplate)XamlReader.Load(ToggleXaml);
        // Padding and BorderThickness reach the template's Grid through TemplateBinding.
        // Background and BorderBrush are left unset here, so they fall back to defaults unless set
        // after the call.
        var control = new ToggleButton {
            Template = s_toggle,
            Content = content, IsChecked = on,
            Padding = new Thickness(0), BorderThickness = new Thickness(1),
            UseSystemFocusVisuals = true,
            FocusVisualPrimaryBrush = B("DalraroTextPrimaryBrush"),
            FocusVisualSecondaryBrush = B("DalraroBgBrush")
        };
        AutomationProperties.SetName(control, name);
        return control;
    }

    /// Single choice within a group.
    public static RadioButton Radio(UIElement content, bool on, string group, string name) {
        // Parsed lazily and cached the same way as the toggle template.
        s_radio ??= (ControlTemplate)XamlReader.Load(RadioXaml);
        // A negative FocusVisualMargin draws the focus ring 14 pixels outside the button on every
        // side, since the template itself has no padding.
        var control = new RadioButton {
            Template = s_radio,
            Content = content, IsChecked = on, GroupName = group,
            Padding = new Thickness(0), MinWidth = 0,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            UseSystemFocusVisuals = true,
            FocusVisualPrimaryBrush = B("DalraroTextPrimaryBrush"),
            FocusVisualSecondaryBrush = B("DalraroBgBrush"),
            FocusVisualMargin = new Thickness(-14)
        };
        AutomationProperties.SetName(control, name);
        return control;
    }

    /// <summary>
    /// Checked states carry no setters, so a checked button looks like an unchecked one except
    /// through Background, BorderBrush or Content. Hover and Press are stacked fills under the
    /// content that the visual states raise from opacity 0 to 1.
    /// </summary>
    const string ToggleXaml = """
<ControlTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" TargetType="ToggleButton">
    <Grid Background="{TemplateBinding Background}" BorderBrush="{TemplateBinding BorderBrush}" BorderThickness="{TemplateBinding BorderThickness}" CornerRadius="{TemplateBinding CornerRadius}">
        <VisualStateManager.VisualStateGroups>
            <VisualStateGroup x:Name="CommonStates">
                <VisualState x:Name="Normal" />
                <VisualState x:Name="PointerOver"><VisualState.Setters><Setter Target="Hover.Opacity" Value="1" /></VisualState.Setters></VisualState>
                <VisualState x:Name="Pressed"><VisualState.Setters><Setter Target="Press.Opacity" Value="1" /></VisualState.Setters></VisualState>
                <VisualState x:Name="Disabled" />
                <VisualState x:Name="Checked" />
                <VisualState x:Name="CheckedPointerOver"><VisualState.Setters><Setter Target="Hover.Opacity" Value="1" /></VisualState.Setters></VisualState>
                <VisualState x:Name="CheckedPressed"><VisualState.Setters><Setter Target="Press.Opacity" Value="1" /></VisualState.Setters></VisualState>
                <VisualState x:Name="CheckedDisabled" />
            </VisualStateGroup>
        </VisualStateManager.VisualStateGroups>
        <Border x:Name="Hover" Background="{ThemeResource DalraroHoverFillBrush}" Opacity="0" CornerRadius="{TemplateBinding CornerRadius}" />
        <Border x:Name="Press" Background="{ThemeResource DalraroPressedFillBrush}" Opacity="0" CornerRadius="{TemplateBinding CornerRadius}" />
        <ContentPresenter Content="{TemplateBinding Content}" Padding="{TemplateBinding Padding}" HorizontalAlignment="Center" VerticalAlignment="Center" />
    </Grid>
</ControlTemplate>
""";

    /// <summary>
    /// Every visual state is empty, so the template shows no check mark or hover. Grouping by
    /// GroupName still works because RadioButton handles it itself, and the Transparent background
    /// makes the whole cell respond to the pointer.
    /// </summary>
    const string RadioXaml = """
<ControlTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" TargetType="RadioButton">
    <Grid Background="Transparent">
        <VisualStateManager.VisualStateGroups>
            <VisualStateGroup x:Name="CommonStates">
                <VisualState x:Name="Normal" />
                <VisualState x:Name="PointerOver" />
                <VisualState x:Name="Pressed" />
                <VisualState x:Name="Disabled" />
            </VisualStateGroup>
            <VisualStateGroup x:Name="CheckStates">
                <VisualState x:Name="Checked" />
                <VisualState x:Name="Unchecked" />
                <VisualState x:Name="Indeterminate" />
            </VisualStateGroup>
        </VisualStateManager.VisualStateGroups>
        <ContentPresenter Content="{TemplateBinding Content}" Padding="{TemplateBinding Padding}" HorizontalContentAlignment="Stretch" />
    </Grid>
</ControlTemplate>
""";

    /// Lit edge: a full 1px ring at the ring colour, with a thin line across
    /// the top only. The padding is inset by the 1px stroke, so the inside
    /// geometry is unchanged. In the contrast tier the top line drops.
    public static Grid Lit(UIElement child, double radius, Thickness padding, string fill = "DalraroSurface1Brush", string ring = "DalraroLitEdgeRingBrush", string top = "DalraroLitEdgeTopBrush") {
        var stack = new Grid();
        // The padding is cut by the 1 pixel stroke: padding 12 becomes 11 plus the stroke, so
        // content stays 12 in from the outer edge, and padding 0 is clamped at 0.
        stack.Children.Add(new Border {
            CornerRadius = new CornerRadius(radius),
            Background = B(fill),
            BorderBrush = B(ring),
            BorderThickness = new Thickness(1),
            Padding = new Thickness(Math.Max(0, padding.Left - 1), Math.Max(0, padding.Top - 1), Math.Max(0, padding.Right - 1), Math.Max(0, padding.Bottom - 1)),
            Child = child
        });
        // The line is inset by the corner radius on both sides: a radius of 8 starts it 8 in from
        // each end, so it never crosses a rounded corner. It is not hit-test visible, so clicks
        // pass through to the content.
        if (!Appearance.IsContrast) {
            // The top line runs straight between the rounded corners.
            stack.Children.Add(new Border {
                Height = 1,
                Margin = new Thickness(radius, 0, radius, 0),
                VerticalAlignment = VerticalAlignment.Top,
                Background = B(top),
                IsHitTestVisible = false
            });
        }
        // Both layers share the Grid's single cell, and the top line is added after the border so
        // it draws on top.
        return stack;
    }
}
