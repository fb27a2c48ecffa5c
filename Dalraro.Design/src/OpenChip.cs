/*
 * Drives a LastChoice or NotLastChoice visual state from IsLastChoice. UpdateState runs on Loaded,
 * on template application and on every property change, because states set before the template
 * exists have nothing to apply to.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace Dalraro.Design;
/// <summary>A chip button whose visual state shows whether it is the last choice.</summary>
public sealed partial class OpenChip : Button
{
    public OpenChip()
    {
        DefaultStyleKey = typeof(OpenChip);
        Loaded += (_, _) => UpdateState();
    }
    public bool IsLastChoice
    {
        get => (bool)GetValue(IsLastChoiceProperty);
        set => SetValue(IsLastChoiceProperty, value);
    }
    protected override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        UpdateState();
    }
    /// <summary>
    /// Passing false switches state without a transition animation.
    /// </summary>
    void UpdateState() =>
        VisualStateManager.GoToState(this, IsLastChoice ? "LastChoice" : "NotLastChoice", false);
    public static readonly DependencyProperty IsLastChoiceProperty = DependencyProperty.Register(
        nameof(IsLastChoice), typeof(bool), typeof(OpenChip), new PropertyMetadata(false, (d, _) => ((OpenChip)d).UpdateState()));
}
