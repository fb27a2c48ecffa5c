/*
 * Declares a four-member size enumeration in the Dalraro.Design namespace.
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
/// Members take implicit values 0 to 3, so default(CapsuleSize) is Window.
/// </summary>
public enum CapsuleSize
{
    Window,
    Veil,
    Dialog,
    Room,
}
