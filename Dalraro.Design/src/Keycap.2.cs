using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// The physical-key legend beside a capsule label. The legend names the key the
/// client target will emit and changes between platforms; the platform shell
/// supplies it.
///
/// Built as a custom control rather than as XAML: an absent legend must be a true
/// zero-size element, since a Viewbox with zero-valued content inside a Grid still
/// reports a nonzero desired size and leaks its gap into the host layout.
/// </summary>
public sealed partial class Keycap : Control
{
    /// <summary>
    /// OnBindPropertyChanged runs on every change, including a change back to empty, which must
    /// leave the legend at zero size.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text),
        typeof(string),
        typeof(Keycap),
        new PropertyMetadata(string.Empty, OnBindPropertyChanged));

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }
}
