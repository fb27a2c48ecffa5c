/*
 * A Button with Label, KeyText and Role string properties for its style. As in CapsuleButton,
 * every Label change runs Labels.NameFromLabel. Role defaults to "VeilButton", and KeyText
 * defaults to null.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace Dalraro.Design;
public sealed partial class QuietButton : Button
{
    public QuietButton()
    {
        DefaultStyleKey = typeof(QuietButton);
    }
    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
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

    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        nameof(Label), typeof(string), typeof(QuietButton), new(string.Empty, Labels.NameFromLabel));
    public static readonly DependencyProperty KeyTextProperty = DependencyProperty.Register(
        nameof(KeyText), typeof(string), typeof(QuietButton), new PropertyMetadata(null));
    public static readonly DependencyProperty RoleProperty = DependencyProperty.Register(
        nameof(Role), typeof(string), typeof(QuietButton), new PropertyMetadata("VeilButton"));
}
