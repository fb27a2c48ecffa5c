/*
 * Declares a three-member variant enumeration in the Dalraro.Design namespace.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace Dalraro.Design;

/// <summary>
/// Values are implicit, Veil 0 through Tab 2, so reordering members changes their integer values.
/// </summary>
public enum VeilVariant
{
    Veil,
    Room,
    Tab,
}
