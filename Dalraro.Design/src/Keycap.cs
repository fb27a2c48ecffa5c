/*
 * A templated control that shows Text as a key. It is removed from the tab order and placed in the
 * Raw accessibility view, so neither keyboard focus nor UI Automation's control and content views
 * reach it.
 */
using Microsoft.UI;
using Microsoft.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using HVisibility = Microsoft.UI.Xaml.Visibility;
namespace Dalraro.Design;
/// <summary>Keycap. Does not take focus.</summary>
public sealed partial class Keycap : Control
{
    public Keycap()
    {
        DefaultStyleKey = typeof(Keycap);
        IsTabStop = false;
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAccessibilityView(this,
            Microsoft.UI.Xaml.Automation.Peers.AccessibilityView.Raw);
    }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text), typeof(string), typeof(Keycap), new PropertyMetadata(""));
}
