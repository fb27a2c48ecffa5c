using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// The open-now chip of the top bar. It is not a ToggleButton: IsLastChoice
/// marks the chip that was chosen last.
/// </summary>
public class OpenChip : Button
{
    /// <summary>
    /// Set by the owner; clicking the chip never changes it, since Button has no checked state.
    /// </summary>
    public static readonly DependencyProperty IsLastChoiceProperty =
        DependencyProperty.Register(
            nameof(IsLastChoice),
            typeof(bool),
            typeof(OpenChip),
            new PropertyMetadata(false));

    public bool IsLastChoice
    {
        get => (bool)GetValue(IsLastChoiceProperty);
        set => SetValue(IsLastChoiceProperty, value);
    }
}
