using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// One tile of the open-now Message-length grid: the localized length phrase
/// large, the length name beneath it, and the key legend in the bottom-right.
/// LengthRole carries the raw length name for assistive technology.
/// </summary>
public class LengthTile : RadioButton
{
    /// <summary>
    /// LengthText is the large localized phrase and NameText the smaller name beneath it. All four
    /// default to empty.
    /// </summary>
    public static readonly DependencyProperty LengthTextProperty =
        DependencyProperty.Register(
            nameof(LengthText),
            typeof(string),
            typeof(LengthTile),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty NameTextProperty =
        DependencyProperty.Register(
            nameof(NameText),
            typeof(string),
            typeof(LengthTile),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// KeyText comes from the platform shell. When empty, the template can collapse the corner
    /// legend through TextToVisibility.
    /// </summary>
    public static readonly DependencyProperty KeyTextProperty =
        DependencyProperty.Register(
            nameof(KeyText),
            typeof(string),
            typeof(LengthTile),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// LengthRole is the unlocalized length name, so assistive technology reads a stable value
    /// whatever the display language.
    /// </summary>
    public static readonly DependencyProperty LengthRoleProperty =
        DependencyProperty.Register(
            nameof(LengthRole),
            typeof(string),
            typeof(LengthTile),
            new PropertyMetadata(string.Empty));

    public string LengthText
    {
        get => (string)GetValue(LengthTextProperty);
        set => SetValue(LengthTextProperty, value);
    }

    public string NameText
    {
        get => (string)GetValue(NameTextProperty);
        set => SetValue(NameTextProperty, value);
    }

    public string KeyText
    {
        get => (string)GetValue(KeyTextProperty);
        set => SetValue(KeyTextProperty, value);
    }

    public string LengthRole
    {
        get => (string)GetValue(LengthRoleProperty);
        set => SetValue(LengthRoleProperty, value);
    }
}
