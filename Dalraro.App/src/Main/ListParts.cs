using System;
using Dalraro.AppCore;
using Dalraro.Design;
using Dalraro.Domain;
using Dalraro.Localization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace Dalraro.App.Main;

/// <summary>
/// The pieces the Lists page and the list editor are built from: words, cards, fields, buttons
/// and the rows of apps and websites. The plain ones are the settings pages' own.
/// </summary>
internal static class ListParts
{
    public static Brush B(string key) => SettingsUi.B(key);

    public static TextBlock Words(string text, string role, string brush = "DalraroTextPrimaryBrush") =>
        SettingsUi.Words(text, role, brush);

    /// <summary>A stroked path on the 16-unit grid, drawn at a size and stroke of its own.</summary>
    public static FrameworkElement Glyph(string data, double box, double size, double stroke, Brush brush)
    {
        var path = new Path
        {
            Data = (Geometry)XamlBindingHelper.ConvertValue(typeof(Geometry), data),
            Stroke = brush, StrokeThickness = stroke, Width = box, Height = box,
            StrokeLineJoin = PenLineJoin.Round, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round,
        };
        var view = new Viewbox { Width = size, Height = size, Child = new Grid { Width = box, Height = box, Children = { path } }, IsHitTestVisible = false };
        AutomationProperties.SetAccessibilityView(view, AccessibilityView.Raw);
        return view;
    }

    /// <summary>A lit card around rows, named for screen readers when it has a title.</summary>
    public static LitCard Card(UIElement rows, double radius, Thickness inner, string? name)
    {
        var card = PageParts.Card(rows, inner, radius);
        if (name is not null) AutomationProperties.SetName(card, name);
        return card;
    }

    public static TextBox Field(string placeholder, string name, double height = 36)
    {
        var field = new TextBox { PlaceholderText = placeholder, MinHeight = height };
        AutomationProperties.SetName(field, name);
        Restyle(field);
        return field;
    }

    /// <summary>Paints a field in the current theme's brushes.</summary>
    public static void Restyle(TextBox field)
    {
        field.Background = B("DalraroWinButtonFillBrush");
        field.BorderBrush = B("DalraroWinButtonLineBrush");
        field.Foreground = B("DalraroTextPrimaryBrush");
    }

    public static PlainButton Standard(string label, double minWidth = 96, double padding = 12)
    {
        var button = WinButton.Standard(label);
        button.MinWidth = minWidth;
        button.Padding = new Thickness(padding, 0, padding, 0);
        return button;
    }

    /// <summary>The page's one strong action: a standard button in the accent fill, rounded.</summary>
    public static PlainButton Capsule(string label, double minWidth = 120)
    {
        var button = Standard(label, minWidth, 20);
        button.Background = B("DalraroAccentFillBrush");
        button.BorderThickness = new Thickness(0);
        button.CornerRadius = new CornerRadius(16);
        if (button.Content is StackPanel { Children: [.., TextBlock words] }) words.Foreground = B("DalraroAccentOnBrush");
        return button;
    }

    /// <summary>Enables or greys out a button, and says so to screen readers.</summary>
    public static void SetUsable(Control button, bool usable)
    {
        button.IsEnabled = usable;
        button.Opacity = usable ? 1 : 0.5;
    }

    /// <summary>The fill a card row takes under the pointer.</summary>
    public static void PreviewHover(Grid row) => row.Background = B("DalraroHoverFillBrush");

    public static Grid AppRow(IAppCatalog catalog, AppRef app, bool last, Action? remove = null)
    {
        var installed = catalog.IsInstalled(app.Id);
        var name = ListsText.AppName(catalog, app);
        var words = Words(installed ? name : $"{name} · {Copy.ListsPage.NotInstalled}", "WinBody",
            installed ? "DalraroTextPrimaryBrush" : "DalraroTextSecondaryBrush");
        return Row(new AppIconView(catalog, app.Id, 24, 6, installed), words, name, last, remove);
    }

    public static Grid WebsiteRow(string site, bool last, Action? remove = null) =>
        Row(null, Words(site, "WinBody"), site, last, remove);

    /// <summary>The row saying that games are picked up as they are installed.</summary>
    public static Grid CategoryRow(bool last)
    {
        var words = new StackPanel { Children = { Words(Copy.ListsPage.GamesCategory, "WinBody"), Words(Copy.ListsPage.GamesCategoryNote, "WinCaption", "DalraroTextSecondaryBrush") } };
        return Row(null, words, Copy.ListsPage.GamesCategory, last, null);
    }

    // One row: an icon, the words, and a remove button at the end when the list may lose items;
    // a divider beneath unless it is the last.
    private static Grid Row(UIElement? icon, FrameworkElement words, string name, bool last, Action? remove)
    {
        var row = new Grid { ColumnSpacing = 12, MinHeight = 44, Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent) };
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        words.VerticalAlignment = VerticalAlignment.Center;
        if (icon is not null) row.Children.Add(icon);
        Grid.SetColumn(words, 1);
        row.Children.Add(words);
        if (remove is not null)
        {
            var button = Standard(Copy.ListEditor.Remove, 0, 12);
            AutomationProperties.SetName(button, Copy.ListEditor.RemoveItem(name));
            button.Click += (_, _) => remove();
            Grid.SetColumn(button, 2);
            row.Children.Add(button);
        }
        if (!last) row.BorderBrush = B("DalraroLineBrush");
        row.BorderThickness = new Thickness(0, 0, 0, last ? 0 : 1);
        row.PointerEntered += (_, _) => PreviewHover(row);
        row.PointerExited += (_, _) => row.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        AutomationProperties.SetName(row, name);
        return row;
    }
}
