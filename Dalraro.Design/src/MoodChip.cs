/*
 * A RadioButton with its own default style key and no added behaviour.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace Dalraro.Design;
/// <summary>A radio-button-like chip.</summary>
public sealed partial class MoodChip : RadioButton
{
    public MoodChip()
    {
        DefaultStyleKey = typeof(MoodChip);
    }
}
