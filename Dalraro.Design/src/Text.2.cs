using Microsoft.UI.Xaml;

namespace Dalraro.Design;

/// <summary>
/// Writing-role marker attached to a TextBlock: Role="Heading" uses the Heading
/// style, Role="Body" the Text body style, Role="Display" the display size.
/// </summary>
public static class Text
{
    /// <summary>
    /// Writing.OnRolePropertyChanged applies the style whenever the role changes. Values other than
    /// Heading, Body or Display, including the empty default, follow that handler's rules.
    /// </summary>
    public static readonly DependencyProperty RoleProperty =
        DependencyProperty.RegisterAttached(
            "Role",
            typeof(string),
            typeof(Text),
            new PropertyMetadata(string.Empty, Writing.OnRolePropertyChanged));

    public static string GetRole(DependencyObject obj)
    {
        return (string)obj.GetValue(RoleProperty);
    }

    public static void SetRole(DependencyObject obj, string value)
    {
        obj.SetValue(RoleProperty, value);
    }
}
