using Dalraro.Design;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

// The breathing window's chips: MoodChip controls built at a given height,
// padding and corner radius. Kept apart from BreatheWindow.cs, which owns the
// window lifecycle, Shrink/Expand, and the tick.
namespace Dalraro.App.Breathe;

internal static class Chips
{
    // A chip of the given size, optionally transparent at rest, the selection
    // optionally shown in bold, with its text as its automation name.
    public static MoodChip Make(string text, string group, bool chosen, Action chose,
        double height, double padding, double radius, bool boldWhenChosen, bool fill)
    {
        var chip = new MoodChip
        {
            Content = text, GroupName = group, IsChecked = chosen,
            Height = height, MinWidth = height,
            Padding = new Thickness(padding, 0, padding, 0),
            CornerRadius = new CornerRadius(radius),
        };
        // A chip below 32 DIP has no rest border at all.
        bool bare = height < 32;
        chip.BorderBrush = bare ? new SolidColorBrush(Colors.Transparent)
            : Palette.Brush("DalraroWinButtonLineBrush");
        // Without fill the chip shows only a border or text at rest.
        if (!fill) chip.Background = new SolidColorBrush(Colors.Transparent);
        AutomationProperties.SetName(chip, text);
        // The template's TextBlock exists only after load, so styling happens on Loaded and again
        // on every check change.
        chip.Loaded += (_, _) => Restyle(chip, boldWhenChosen);
        // Restyle runs before the callback so the bold state is already correct if the callback
        // re-renders.
        chip.Checked += (_, _) => { Restyle(chip, boldWhenChosen); chose(); };
        chip.Unchecked += (_, _) => Restyle(chip, boldWhenChosen);
        return chip;
    }

    private static void Restyle(MoodChip chip, bool boldWhenChosen)
    {
        var text = Find<TextBlock>(chip);
        // Before the template is applied there is no TextBlock, and the chip is left as it is.
        if (text is null) return;
        text.SetValue(Dalraro.Design.Text.RoleProperty, "WinBody");
        text.FontWeight = boldWhenChosen && chip.IsChecked == true
            ? Microsoft.UI.Text.FontWeights.Bold : Microsoft.UI.Text.FontWeights.Normal;
    }

    /// <summary>
    /// Depth-first search returning the first T found; the root itself is never matched, and
    /// default is returned when none exists.
    /// </summary>
    private static T? Find<T>(DependencyObject root) where T : DependencyObject
    {
        for (int i = 0; i < Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(root); i++)
        {
            var child = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChild(root, i);
            if (child is T found) return found;
            if (Find<T>(child) is { } nested) return nested;
        }
        return default;
    }
}
