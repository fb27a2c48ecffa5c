using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// One chip of the mood grid, with its label and the key legend drawn at the
/// chip's bottom-right edge.
/// </summary>
public partial class MoodChip : RadioButton
{
    /// <summary>
    /// RadioButton gives single selection within a group. Label and KeyText only supply the chip's
    /// text and legend.
    /// </summary>
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(
            nameof(Label),
            typeof(string),
            typeof(MoodChip),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty KeyTextProperty =
        DependencyProperty.Register(
            nameof(KeyText),
            typeof(string),
            typeof(MoodChip),
            new PropertyMetadata(string.Empty));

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
}
