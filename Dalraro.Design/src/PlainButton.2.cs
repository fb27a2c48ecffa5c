using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Dalraro.Design;

/// <summary>
/// The bare round back button. HoverFill and PressedFill are the solid layers
/// its style draws on hover and press.
/// </summary>
public class PlainButton : Button
{
    /// <summary>
    /// Both default to null. A style that binds these without a fallback draws no hover or press
    /// layer until a brush is set.
    /// </summary>
    public static readonly DependencyProperty HoverFillProperty =
        DependencyProperty.Register(
            nameof(HoverFill),
            typeof(Brush),
            typeof(PlainButton),
            new PropertyMetadata(null));

    public static readonly DependencyProperty PressedFillProperty =
        DependencyProperty.Register(
            nameof(PressedFill),
            typeof(Brush),
            typeof(PlainButton),
            new PropertyMetadata(null));

    public Brush HoverFill
    {
        get => (Brush)GetValue(HoverFillProperty);
        set => SetValue(HoverFillProperty, value);
    }

    public Brush PressedFill
    {
        get => (Brush)GetValue(PressedFillProperty);
        set => SetValue(PressedFillProperty, value);
    }
}
