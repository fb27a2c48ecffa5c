/*
 * A RadioButton with four string properties for its style: the length numeral, a name, key text,
 * and a text role that defaults to "Headline". Grouping and checked state come from RadioButton
 * itself.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace Dalraro.Design;
/// <summary>The selectable length tile: radio-button like, carries its numeral.</summary>
public sealed partial class LengthTile : RadioButton
{
    public LengthTile()
    {
        DefaultStyleKey = typeof(LengthTile);
    }
    public string LengthText
    {
        get => (string)GetValue(LengthTextProperty);
        set => SetValue(LengthTextProperty, value);
    }
    public string NameText
    {
        get => (string)GetValue(NameTextProperty);
        set => SetValue(NameTextProperty, value);
    }
    public string KeyText
    {
        get => (string)GetValue(KeyTextProperty);
        set => SetValue(KeyTextProperty, value);
    }
    public string LengthRole
    {
        get => (string)GetValue(LengthRoleProperty);
        set => SetValue(LengthRoleProperty, value);
    }
    public static readonly DependencyProperty LengthTextProperty = DependencyProperty.Register(
        nameof(LengthText), typeof(string), typeof(LengthTile), new PropertyMetadata(""));
    public static readonly DependencyProperty NameTextProperty = DependencyProperty.Register(
        nameof(NameText), typeof(string), typeof(LengthTile), new PropertyMetadata(""));
    /// <summary>
    /// KeyText defaults to null, while LengthText and NameText default to empty strings.
    /// </summary>
    public static readonly DependencyProperty KeyTextProperty = DependencyProperty.Register(
        nameof(KeyText), typeof(string), typeof(LengthTile), new PropertyMetadata(null));
    public static readonly DependencyProperty LengthRoleProperty = DependencyProperty.Register(
        nameof(LengthRole), typeof(string), typeof(LengthTile), new PropertyMetadata("Headline"));
}
