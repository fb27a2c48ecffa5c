/*
 * Builds ready-made PlainButton instances. Label text, an optional icon, and fill and line brushes
 * are chosen once when the button is created; the notice flag picks between two brush sets. Each
 * factory sets the automation name to the label. Labels.NameFromLabel is a property-changed
 * callback that copies a new label into the automation name, but only if nobody has given the
 * element a different name.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// The ordinary window button: neutral fill, hairline edge, optional leading mark.
/// No accent fill on any control.
/// </summary>
public static class WinButton
{
    /// <summary>
    /// With notice set, the icon brush, text brush, text role, fill and line all switch to their
    /// notice variants. Brushes are read only here and are not reapplied on Appearance.Changed.
    /// </summary>
    public static PlainButton Standard(string label, string? icon = null, bool notice = false)
    {
        var content = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            VerticalAlignment = VerticalAlignment.Center,
        };
        // When icon is null, the panel holds only the text.
        if (icon is not null)
        {
            content.Children.Add(new IdentityIcon
            {
                Symbol = icon, Width = 16, Height = 16,
                Foreground = Palette.Brush(notice ? "DalraroNoticeTextBrush" : "DalraroTextPrimaryBrush"),
            });
        }
        var text = new TextBlock
        {
            Text = label,
            VerticalAlignment = VerticalAlignment.Center,
            TextWrapping = TextWrapping.NoWrap,
        };
        text.SetValue(Text.RoleProperty, notice ? "WinBodyStrong" : "WinBody");
        text.Foreground = Palette.Brush(notice ? "DalraroNoticeTextBrush" : "DalraroTextPrimaryBrush");
        content.Children.Add(text);

        // Left alignment keeps the button at its content width instead of stretching across the
        // parent.
        var button = new PlainButton
        {
            Content = content,
            MinHeight = 32,
            Padding = new Thickness(12, 0, 12, 0),
            CornerRadius = new CornerRadius(4),
            HorizontalAlignment = HorizontalAlignment.Left,
            Background = Palette.Brush(notice ? "DalraroNoticeButtonFillBrush" : "DalraroWinButtonFillBrush"),
            BorderBrush = Palette.Brush(notice ? "DalraroNoticeLineBrush" : "DalraroWinButtonLineBrush"),
            BorderThickness = new Thickness(1),
        };
        // The content is a panel, so the label is set here as the accessible name.
        AutomationProperties.SetName(button, label);
        return button;
    }

    /// <summary>
    /// A text-only button: bold accent-colored text with no fill or border set. The role can be
    /// overridden, and the default is WinBodyStrong.
    /// </summary>
    public static PlainButton TextAction(string label, string role = "WinBodyStrong")
    {
        var text = new TextBlock { Text = label, TextWrapping = TextWrapping.NoWrap };
        text.SetValue(Text.RoleProperty, role);
        text.FontWeight = FontWeights.Bold;
        text.Foreground = Palette.Brush("DalraroAccentTextBrush");
        var button = new PlainButton
        {
            Content = text,
            Padding = new Thickness(2, 0, 2, 0),
            MinHeight = 32,
            HorizontalAlignment = HorizontalAlignment.Left,
        };
        AutomationProperties.SetName(button, label);
        return button;
    }
}

internal static class Labels
{
    public static void NameFromLabel(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        string? current = AutomationProperties.GetName(d);
        // Overwrites the name only when it is empty or still equals the previous label. If the
        // name is Save and the label changes from Save to Store, the name becomes Store, while a
        // name of Custom is kept. A null new label becomes an empty string.
        if (string.IsNullOrEmpty(current) || current == e.OldValue as string)
        {
            AutomationProperties.SetName(d, e.NewValue as string ?? "");
        }
    }
}
