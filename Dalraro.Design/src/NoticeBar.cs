/*
 * A templated notice with a message and up to two buttons. OnApplyTemplate looks up template parts
 * named "Action" and "Secondary" and forwards their Click events as ActionInvoked and
 * SecondaryInvoked. OpensSettings and the button texts are stored only for the style to read.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
namespace Dalraro.Design;
public sealed partial class NoticeBar : Control
{
    public NoticeBar()
    {
        DefaultStyleKey = typeof(NoticeBar);
    }
    public event System.EventHandler? ActionInvoked;
    public event System.EventHandler? SecondaryInvoked;

    public string Message { get => (string)GetValue(MessageProperty); set => SetValue(MessageProperty, value); }
    public string? ActionText { get => (string?)GetValue(ActionTextProperty); set => SetValue(ActionTextProperty, value); }
    public bool OpensSettings { get => (bool)GetValue(OpensSettingsProperty); set => SetValue(OpensSettingsProperty, value); }
    public string? SecondaryText { get => (string?)GetValue(SecondaryTextProperty); set => SetValue(SecondaryTextProperty, value); }
    protected override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // A part that is missing or not a ButtonBase is skipped, and its event is then never
        // raised.
        if (GetTemplateChild("Action") is ButtonBase b)
            b.Click += (_, _) => ActionInvoked?.Invoke(this, System.EventArgs.Empty);
        if (GetTemplateChild("Secondary") is ButtonBase s)
            s.Click += (_, _) => SecondaryInvoked?.Invoke(this, System.EventArgs.Empty);
    }
    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
        nameof(Message), typeof(string), typeof(NoticeBar), new PropertyMetadata(string.Empty));
    public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(
        nameof(ActionText), typeof(string), typeof(NoticeBar), new PropertyMetadata(null));
    public static readonly DependencyProperty OpensSettingsProperty = DependencyProperty.Register(
        nameof(OpensSettings), typeof(bool), typeof(NoticeBar), new PropertyMetadata(false));
    public static readonly DependencyProperty SecondaryTextProperty = DependencyProperty.Register(
        nameof(SecondaryText), typeof(string), typeof(NoticeBar), new PropertyMetadata(null));
}
