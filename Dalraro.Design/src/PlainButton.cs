/*
 * A Button with two optional brushes, HoverFill and PressedFill, both null by default. They are
 * stored for the style to bind, and the class adds no behaviour of its own.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
namespace Dalraro.Design;
public sealed partial class PlainButton : Button
{
    public PlainButton()
    {
        DefaultStyleKey = typeof(PlainButton);
    }
    public Brush? HoverFill { get => (Brush?)GetValue(HoverFillProperty); set => SetValue(HoverFillProperty, value); }
    public Brush? PressedFill { get => (Brush?)GetValue(PressedFillProperty); set => SetValue(PressedFillProperty, value); }

    public static readonly DependencyProperty HoverFillProperty = DependencyProperty.Register(
        nameof(HoverFill), typeof(Brush), typeof(PlainButton), new PropertyMetadata(null));
    public static readonly DependencyProperty PressedFillProperty = DependencyProperty.Register(
        nameof(PressedFill), typeof(Brush), typeof(PlainButton), new PropertyMetadata(null));
}
