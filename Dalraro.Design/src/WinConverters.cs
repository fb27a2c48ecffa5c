/*
 * Binding converters that map values to Visibility.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using HVisibility = Microsoft.UI.Xaml.Visibility;
namespace Dalraro.Design;
public sealed partial class BoolToVisibility : IValueConverter
{
    /// <summary>
    /// Only a boxed true gives Visible; false, null and non-bool values give Collapsed.
    /// </summary>
    public object Convert(object value, System.Type targetType, object parameter, string language) =>
        value is true ? HVisibility.Visible : HVisibility.Collapsed;
    public object ConvertBack(object value, System.Type targetType, object parameter, string language) =>
        value is HVisibility v && v == HVisibility.Visible;
}
public sealed partial class TextToVisibility : IValueConverter
{
    /// <summary>
    /// A non-empty string gives Visible; null, empty and non-string values give Collapsed.
    /// ConvertBack throws, so this converter works only one way.
    /// </summary>
    public object Convert(object value, System.Type targetType, object parameter, string language) =>
        value is string s && s.Length > 0 ? HVisibility.Visible : HVisibility.Collapsed;
    public object ConvertBack(object value, System.Type targetType, object parameter, string language) =>
        throw new System.NotSupportedException();
}
