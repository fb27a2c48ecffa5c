/*
 * Sizes a Button as a pill from its Size value: the height is chosen per size, and the corner
 * radius is half that height. Label, KeyText and ShowsOrb are dependency properties that only
 * store values for the style, while any change to Size reruns ApplySize through its property
 * callback.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace Dalraro.Design;
public sealed partial class CapsuleButton : Button
{
    public CapsuleButton()
    {
        DefaultStyleKey = typeof(CapsuleButton);
        // A property-changed callback does not fire for a default value, so without this call the
        // default Size would never set Height or CornerRadius.
        ApplySize();
    }
    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
    public string KeyText
    {
        get => (string)GetValue(KeyTextProperty);
        set => SetValue(KeyTextProperty, value);
    }
    public bool ShowsOrb
    {
        get => (bool)GetValue(ShowsOrbProperty);
        set => SetValue(ShowsOrbProperty, value);
    }
    public CapsuleSize Size
    {
        get => (CapsuleSize)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }

    void ApplySize()
    {
        // Example: Veil gives height 44 and radius 22; Window, the default, falls to the discard
        // arm and gives 40 with radius 20.
        Height = Size switch { CapsuleSize.Veil => 44, CapsuleSize.Dialog => 32, CapsuleSize.Room => 48, _ => 40 };
        CornerRadius = new CornerRadius(Height / 2);
        MinHeight = Height;
    }

    /// <summary>
    /// Each change to Label also runs Labels.NameFromLabel as its property-changed callback.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        nameof(Label), typeof(string), typeof(CapsuleButton), new(string.Empty, Labels.NameFromLabel));
    public static readonly DependencyProperty KeyTextProperty = DependencyProperty.Register(
        nameof(KeyText), typeof(string), typeof(CapsuleButton), new PropertyMetadata(null));
    public static readonly DependencyProperty ShowsOrbProperty = DependencyProperty.Register(
        nameof(ShowsOrb), typeof(bool), typeof(CapsuleButton), new PropertyMetadata(false));
    public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
        nameof(Size), typeof(CapsuleSize), typeof(CapsuleButton), new PropertyMetadata(CapsuleSize.Window, (d, _) => ((CapsuleButton)d).ApplySize()));
}
