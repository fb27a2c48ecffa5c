using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// The primary capsule button of TDS. Its width is bounded by its
/// <see cref="CapsuleSize"/>, and the 40 px height is fixed.
///
/// A WinUI Button fully wraps whatever is in its Content, hit test and focus
/// included, so CapsuleButton is built as its own ControlTemplate on
/// CapsuleButtonStyle rather than setting Content to a panel.
/// </summary>
public class CapsuleButton : Button
{
    /// <summary>
    /// All four properties default to the empty string or false, so the template must render
    /// sensibly when none is set; TextToVisibility can collapse an empty key legend.
    /// </summary>
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(
            nameof(Label),
            typeof(string),
            typeof(CapsuleButton),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty KeyTextProperty =
        DependencyProperty.Register(
            nameof(KeyText),
            typeof(string),
            typeof(CapsuleButton),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty ShowsOrbProperty =
        DependencyProperty.Register(
            nameof(ShowsOrb),
            typeof(bool),
            typeof(CapsuleButton),
            new PropertyMetadata(false));

    /// <summary>
    /// Room is the default, so a capsule without an explicit Size takes the ordinary room bounds.
    /// The template reads this value; it has no change callback here.
    /// </summary>
    public static readonly DependencyProperty SizeProperty =
        DependencyProperty.Register(
            nameof(Size),
            typeof(CapsuleSize),
            typeof(CapsuleButton),
            new PropertyMetadata(CapsuleSize.Room));

    /// <summary>
    /// Accessor wrappers only. XAML bindings and styles go through the DependencyProperty, so logic
    /// put in these setters would be skipped.
    /// </summary>
    public string Label
    {
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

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
}
