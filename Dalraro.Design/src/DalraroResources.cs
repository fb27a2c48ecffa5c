using System.Reflection;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;

namespace Dalraro.Design;

/// <summary>
/// What the design puts in the application's resources at start: a <c>Dalraro…Brush</c> for every
/// colour token, one per appearance, and the default style of each control that sets its own
/// DefaultStyleKey, each read from its XAML text with XamlReader.
/// </summary>
public static class DalraroResources
{
    /// <summary>Adds the brushes and the controls' styles to <paramref name="resources"/>.</summary>
    public static void AddTo(ResourceDictionary resources)
    {
        ArgumentNullException.ThrowIfNull(resources);
        resources.ThemeDictionaries["Default"] = Brushes(dark: true);
        resources.ThemeDictionaries["Dark"] = Brushes(dark: true);
        resources.ThemeDictionaries["Light"] = Brushes(dark: false);
        resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Load(Styles));
    }

    /// <summary>Every colour token as <c>Dalraro{Name}Brush</c>, in one appearance.</summary>
    public static ResourceDictionary Brushes(bool dark)
    {
        var brushes = new ResourceDictionary();
        foreach (var (name, color) in Tokens())
            brushes["Dalraro" + name + "Brush"] = new SolidColorBrush(color.For(dark).ToColor());
        return brushes;
    }

    /// <summary>The colour tokens by name.</summary>
    public static IEnumerable<(string Name, ThemeColor Color)> Tokens() =>
        typeof(DalraroTokens.Colors).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(field => field.FieldType == typeof(ThemeColor))
            .Select(field => (field.Name, (ThemeColor)field.GetValue(null)!));

    private const string Styles = """
        <ResourceDictionary
            xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation"
            xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml"
            xmlns:local="using:Dalraro.Design">
          <Style TargetType="local:Keycap">
            <Setter Property="Template"><Setter.Value><ControlTemplate TargetType="local:Keycap">
              <Border BorderBrush="{ThemeResource DalraroKeycapEdgeBrush}" BorderThickness="1" CornerRadius="4" Padding="4,0">
                <TextBlock Text="{TemplateBinding Text}" FontSize="11" Foreground="{ThemeResource DalraroTextSecondaryBrush}"/>
              </Border>
            </ControlTemplate></Setter.Value></Setter>
          </Style>
          <Style TargetType="local:CapsuleButton" BasedOn="{StaticResource DefaultButtonStyle}">
            <Setter Property="Template"><Setter.Value><ControlTemplate TargetType="local:CapsuleButton">
              <Border Background="{ThemeResource DalraroAccentFillBrush}" CornerRadius="{TemplateBinding CornerRadius}" Padding="20,0">
                <StackPanel Orientation="Horizontal" Spacing="8" HorizontalAlignment="Center" VerticalAlignment="Center">
                  <TextBlock Text="{TemplateBinding Label}" Foreground="{ThemeResource DalraroAccentOnBrush}" VerticalAlignment="Center"/>
                  <local:Keycap Text="{TemplateBinding KeyText}" VerticalAlignment="Center"/>
                </StackPanel>
              </Border>
            </ControlTemplate></Setter.Value></Setter>
          </Style>
          <Style TargetType="local:QuietButton" BasedOn="{StaticResource DefaultButtonStyle}">
            <Setter Property="Template"><Setter.Value><ControlTemplate TargetType="local:QuietButton">
              <Border Background="Transparent" Padding="12,6">
                <StackPanel Orientation="Horizontal" Spacing="8" HorizontalAlignment="Center">
                  <TextBlock Text="{TemplateBinding Label}" Foreground="{ThemeResource DalraroTextPrimaryBrush}"/>
                  <local:Keycap Text="{TemplateBinding KeyText}"/>
                </StackPanel>
              </Border>
            </ControlTemplate></Setter.Value></Setter>
          </Style>
          <Style TargetType="local:PlainButton" BasedOn="{StaticResource DefaultButtonStyle}"/>
          <Style TargetType="local:OpenChip" BasedOn="{StaticResource DefaultButtonStyle}"/>
          <Style TargetType="local:MoodChip" BasedOn="{StaticResource DefaultRadioButtonStyle}"/>
          <Style TargetType="local:LengthTile" BasedOn="{StaticResource DefaultRadioButtonStyle}">
            <Setter Property="Template"><Setter.Value><ControlTemplate TargetType="local:LengthTile">
              <Border Background="{ThemeResource DalraroWinButtonFillBrush}" BorderBrush="{ThemeResource DalraroWinButtonLineBrush}" BorderThickness="1" CornerRadius="12" Padding="16,12">
                <StackPanel Spacing="2">
                  <TextBlock Text="{TemplateBinding LengthText}" FontSize="17" Foreground="{ThemeResource DalraroTextPrimaryBrush}"/>
                  <TextBlock Text="{TemplateBinding NameText}" Foreground="{ThemeResource DalraroTextSecondaryBrush}"/>
                  <local:Keycap Text="{TemplateBinding KeyText}" HorizontalAlignment="Right"/>
                </StackPanel>
              </Border>
            </ControlTemplate></Setter.Value></Setter>
          </Style>
          <Style TargetType="local:NoticeBar">
            <Setter Property="Template"><Setter.Value><ControlTemplate TargetType="local:NoticeBar">
              <Border Background="{ThemeResource DalraroNoticeFillBrush}" BorderBrush="{ThemeResource DalraroNoticeLineBrush}" BorderThickness="1" CornerRadius="8" Padding="12,8">
                <StackPanel Spacing="4">
                  <TextBlock Text="{TemplateBinding Message}" TextWrapping="Wrap" Foreground="{ThemeResource DalraroNoticeTextBrush}"/>
                  <StackPanel Orientation="Horizontal" Spacing="12">
                    <HyperlinkButton x:Name="Action" Content="{TemplateBinding ActionText}"/>
                    <HyperlinkButton x:Name="Secondary" Content="{TemplateBinding SecondaryText}"/>
                  </StackPanel>
                </StackPanel>
              </Border>
            </ControlTemplate></Setter.Value></Setter>
          </Style>
        </ResourceDictionary>
        """;
}
