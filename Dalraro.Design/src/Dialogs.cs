/*
 * Builds ContentDialogs for the app. Create overrides the dialog's own theme resource keys, so the
 * stock template draws with Dalraro palette brushes without a custom style. Theme and flow
 * direction are read once, when the dialog is built, so a dialog keeps the appearance and
 * direction it was created with. Paragraph makes wrapping body text in the same brushes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
namespace Dalraro.Design;
/// <summary>ContentDialog factory for WinUI dialogs, in both appearances.
/// Styled by resource swap.</summary>
public static class Dialogs
{
    /// <summary>Dialog widths.</summary>
    public const double Confirmation = 440;
    /// <summary>
    /// Standard is Create's default width.
    /// </summary>
    public const double Standard = 520;
    public const double Wide = 560;

    /// <summary>
    /// A null primary or secondary becomes an empty string, which ContentDialog treats as no
    /// button. The default button is Close when defaultIsClose is set or there is no primary, and
    /// Primary otherwise. For example, primary "Save" with defaultIsClose false gives Primary, and
    /// primary null gives Close.
    /// </summary>
    public static ContentDialog Create(XamlRoot root, string title, UIElement body,
        string? primary, string? secondary, string close,
        double width = Standard, bool defaultIsClose = false)
    {
        var titleText = new TextBlock { Text = title };
        titleText.SetValue(Text.RoleProperty, "WinDialogTitle");
        titleText.Foreground = Palette.Brush("DalraroTextPrimaryBrush");
        var d = new ContentDialog
        {
            XamlRoot = root,
            Title = titleText,
            Content = body,
            PrimaryButtonText = primary ?? "",
            SecondaryButtonText = secondary ?? "",
            CloseButtonText = close,
            DefaultButton = defaultIsClose ? ContentDialogButton.Close
                : primary is null ? ContentDialogButton.Close : ContentDialogButton.Primary,
            CornerRadius = new CornerRadius(8),
            RequestedTheme = Appearance.IsDark ? ElementTheme.Dark : ElementTheme.Light,
            FlowDirection = Dalraro.Localization.Strings.IsRightToLeft
                ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
        };
        // These keys sit in the dialog's own Resources, so they affect only this dialog, not the
        // app-wide theme dictionaries. Min and max width are set to the same value, which fixes
        // the dialog at that width.
        var r = d.Resources;
        r["ContentDialogMinWidth"] = width;
        r["ContentDialogMaxWidth"] = width;
        r["ContentDialogPadding"] = new Thickness(24);
        r["ContentDialogTopOverlay"] = Palette.Brush("DalraroBgBrush");
        r["ContentDialogBackground"] = Palette.Brush("DalraroFootBrush");
        r["ContentDialogBorderBrush"] = Palette.Brush("DalraroLineBrush");
        r["ContentDialogForeground"] = Palette.Brush("DalraroTextPrimaryBrush");
        // The smoke colour is picked for the current appearance and wrapped in a new brush, not
        // taken from the palette.
        r["ContentDialogSmokeFill"] = new SolidColorBrush(
            DalraroTokens.Colors.Smoke.For(Appearance.IsDark).ToColor());
        // The same brush for rest, pointer-over and pressed means the accent button shows no hover
        // or press colour change.
        r["AccentButtonBackground"] = Palette.Brush("DalraroAccentFillBrush");
        r["AccentButtonBackgroundPointerOver"] = Palette.Brush("DalraroAccentFillBrush");
        r["AccentButtonBackgroundPressed"] = Palette.Brush("DalraroAccentFillBrush");
        r["AccentButtonForeground"] = Palette.Brush("DalraroAccentOnBrush");
        r["AccentButtonForegroundPointerOver"] = Palette.Brush("DalraroAccentOnBrush");
        r["AccentButtonForegroundPressed"] = Palette.Brush("DalraroAccentOnBrush");
        r["ButtonBackground"] = Palette.Brush("DalraroWinButtonFillBrush");
        r["ButtonBorderBrush"] = Palette.Brush("DalraroWinButtonLineBrush");
        r["ButtonForeground"] = Palette.Brush("DalraroTextPrimaryBrush");
        return d;
    }

    /// <summary>
    /// When secondary is true, the text uses the secondary brush instead of the primary one.
    /// </summary>
    public static TextBlock Paragraph(string text, bool secondary = false)
    {
        var t = new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap };
        t.SetValue(Text.RoleProperty, "WinBody");
        t.Foreground = Palette.Brush(
            secondary ? "DalraroTextSecondaryBrush" : "DalraroTextPrimaryBrush");
        return t;
    }
}
