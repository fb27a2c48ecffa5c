/*
 * Adds three string dependency properties to a Button, each registered on QuietButton with an
 * empty-string default. Each CLR wrapper reads and writes only through GetValue and SetValue, so
 * XAML bindings, style setters and code all reach the same stored value.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// The Quiet style capsule: flat text with no border in rest. Role is the
/// availability type read by assistive technology (Room-selective,
/// Veil-confrontative, Sanctum-readiness).
/// </summary>
public class QuietButton : Button
{
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(
            nameof(Label),
            typeof(string),
            typeof(QuietButton),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty KeyTextProperty =
        DependencyProperty.Register(
            nameof(KeyText),
            typeof(string),
            typeof(QuietButton),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// Role takes any string; nothing here checks it against the AvailabilityRole constants.
    /// </summary>
    public static readonly DependencyProperty RoleProperty =
        DependencyProperty.Register(
            nameof(Role),
            typeof(string),
            typeof(QuietButton),
            new PropertyMetadata(string.Empty));

    public string Label
    {
        // An unset property returns the registered empty-string default rather than null.
        get => (string)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public string KeyText
    {
        get => (string)GetValue(KeyTextProperty);
        set => SetValue(KeyTextProperty, value);
    }

    public string Role
    {
        get => (string)GetValue(RoleProperty);
        set => SetValue(RoleProperty, value);
    }
}
