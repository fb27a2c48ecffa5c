using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Dalraro.Design;

namespace Dalraro.App.Main;

// Stand-in for a section not built yet: just its title, set in the title role.
internal sealed class PlaceholderPage : IMainPage
{
    public PlaceholderPage(string title)
    {
        // Built once; Render only restyles the same element, so it can run again.
        View = new TextBlock { Text = title, Margin = new Thickness(24) };
    }

    public FrameworkElement View { get; }

    public void Render()
    {
        var title = (TextBlock)View;
        // Styling waits for Render rather than the constructor.
        title.SetValue(Text.RoleProperty, "WinTitleSerif");
        title.Foreground = Palette.Brush("DalraroTextPrimaryBrush");
    }
}
