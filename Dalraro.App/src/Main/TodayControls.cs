using Dalraro.Design;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace Dalraro.App.Main;

/// The shapes the Today page builds by hand instead of letting WinUI measure.
internal static class TodayControls
{
    /// One line of text at a named role, already in the theme's colours.
    public static TextBlock Text(string text, string role, string brush = "DalraroTextPrimaryBrush")
    {
        var block = new TextBlock { Text = text };
        block.SetValue(Dalraro.Design.Text.RoleProperty, role);
        block.Foreground = Palette.Brush(brush);
        return block;
    }

    /// The thin bar under the focus and the break — a track with a fill the rest of it is measured from.
    public static Grid ProgressLine(double left, out Border fill)
    {
        var bar = new Grid { Height = 3, CornerRadius = new CornerRadius(2), Background = Palette.Brush("DalraroRingTrackBrush") };
        var f = new Border { CornerRadius = new CornerRadius(2), Background = Palette.Brush("DalraroAccentTextBrush"), HorizontalAlignment = HorizontalAlignment.Left };
        bar.Children.Add(f);
        // Tag holds the share as a boxed double between 0 and 1. SetProgress and the SizeChanged
        // handler both cast it back, so nothing else may be stored there.
        bar.Tag = Math.Clamp(left, 0, 1);
        // The fill has no width of its own. It follows the bar's width times the share kept in
        // Tag, so a bar that resizes keeps the same share. For example, 0.25 on a 200-wide bar
        // gives a 50-wide fill.
        bar.SizeChanged += (_, e) => f.Width = e.NewSize.Width * (double)bar.Tag;
        // The bar is visual only and is kept out of the automation tree.
        AutomationProperties.SetAccessibilityView(bar, AccessibilityView.Raw);
        fill = f;
        return bar;
    }

    /// Moves the fill to the new share of the bar's current width.
    public static void SetProgress(Grid bar, Border fill, double left)
    {
        bar.Tag = Math.Clamp(left, 0, 1);
        // Before the first layout ActualWidth is 0, so the fill stays empty until SizeChanged
        // applies the stored share.
        fill.Width = bar.ActualWidth * (double)bar.Tag;
    }

    /// The mode chip under the next block.
    public static Border ModeChip(string mode)
    {
        var text = Text(mode, "FlyoutChip", "DalraroTextSecondaryBrush");
        text.VerticalAlignment = VerticalAlignment.Center;
        text.TextWrapping = TextWrapping.NoWrap;
        return new Border
        {
            MinHeight = 22, Padding = new Thickness(9, 1, 9, 1), CornerRadius = new CornerRadius(11),
            BorderThickness = new Thickness(1), BorderBrush = Palette.Brush("DalraroLineStrongBrush"), VerticalAlignment = VerticalAlignment.Center,
            Child = text,
        };
    }

    /// A flat segmented item: a bordered RadioButton whose whole fill is the hover wash. The stock button buries its own
    /// padding and colours under a brush that moves on hover and press, so both live here instead.
    public static RadioButton Radio(string group, object content)
    {
        // The style is parsed once and shared by every segmented item that is built afterwards.
        s_radioStyle ??= (Style)XamlReader.Load(
            """
            <Style xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml" TargetType="RadioButton">
              <Setter Property="MinWidth" Value="0" />
              <Setter Property="UseSystemFocusVisuals" Value="True" />
              <Setter Property="FocusVisualPrimaryThickness" Value="2" />
              <Setter Property="FocusVisualSecondaryThickness" Value="1" />
              <Setter Property="Template">
                <Setter.Value>
                  <ControlTemplate TargetType="RadioButton">
                    <Grid x:Name="Root" Background="{TemplateBinding Background}" BorderBrush="{TemplateBinding BorderBrush}"
                          BorderThickness="{TemplateBinding BorderThickness}" CornerRadius="{TemplateBinding CornerRadius}">
                      <VisualStateManager.VisualStateGroups>
                        <VisualStateGroup x:Name="CommonStates">
                          <VisualState x:Name="Normal" />
                          <VisualState x:Name="PointerOver"><VisualState.Setters><Setter Target="Wash.Opacity" Value="1" /></VisualState.Setters></VisualState>
                          <VisualState x:Name="Pressed"><VisualState.Setters><Setter Target="Wash.Opacity" Value="1" /></VisualState.Setters></VisualState>
                          <VisualState x:Name="Disabled"><VisualState.Setters><Setter Target="Root.Opacity" Value="0.5" /></VisualState.Setters></VisualState>
                        </VisualStateGroup>
                        <VisualStateGroup x:Name="CheckStates">
                          <VisualState x:Name="Checked" />
                          <VisualState x:Name="Unchecked" />
                          <VisualState x:Name="Indeterminate" />
                        </VisualStateGroup>
                      </VisualStateManager.VisualStateGroups>
                      <Border x:Name="Wash" Background="{ThemeResource DalraroHoverFillBrush}" Opacity="0" CornerRadius="{TemplateBinding CornerRadius}" />
                      <ContentPresenter Content="{TemplateBinding Content}" Margin="{TemplateBinding Padding}" Foreground="{TemplateBinding Foreground}"
                                        HorizontalAlignment="Center" VerticalAlignment="Center" />
                    </Grid>
                  </ControlTemplate>
                </Setter.Value>
              </Setter>
            </Style>
            """);
        // The focus brushes are set per button and not in the style, because they come from
        // Palette instead of from XAML resources.
        return new RadioButton
        {
            Style = s_radioStyle, GroupName = group, Content = content,
            FocusVisualPrimaryBrush = Palette.Brush("DalraroTextPrimaryBrush"), FocusVisualSecondaryBrush = Palette.Brush("DalraroBgBrush"),
        };
    }

    private static Style? s_radioStyle;

    /// <summary>
    /// This is a depth-first search that returns the first element of type T with the given name,
    /// or null. A null root is passed straight to VisualTreeHelper.
    /// </summary>
    public static T? Find<T>(DependencyObject? root, string name) where T : FrameworkElement
    {
        for (int i = VisualTreeHelper.GetChildrenCount(root!), j = 0; j < i; j++)
        {
            var child = VisualTreeHelper.GetChild(root!, j);
            if (child is T match && match.Name == name)
                return match;
            if (Find<T>(child, name) is { } deeper)
                return deeper;
        }
        return null;
    }
}

/// Children in rows no wider than the page, each row starting where the flow direction starts.
internal sealed class TodayWrapRow : Panel
{
    public double Spacing { get; set; } = 8;
    public double RowSpacing { get; set; } = 8;
    /// Whether a child shorter than its row sits in the vertical middle of that row rather than at its top.
    public bool CentreInRow { get; set; } = true;

    protected override Size MeasureOverride(Size availableSize)
    {
        double width = 0, height = 0, row = 0, rowHeight = 0;
        foreach (var child in Children)
        {
            // Each child is measured against the full width with unbounded height, so a child
            // wider than the panel still reports its own width.
            child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
            var size = child.DesiredSize;
            // A row always takes at least one child, so a child that is too wide sits alone on its
            // own row instead of forcing an empty one.
            if (row > 0 && row + Spacing + size.Width > availableSize.Width)
            {
                width = Math.Max(width, row);
                height += rowHeight + RowSpacing;
                row = size.Width;
                rowHeight = size.Height;
            }
            else
            {
                // Spacing only goes between children. For example, widths 40 and 60 with a spacing
                // of 8 make a 108-wide row.
                row = row == 0 ? size.Width : row + Spacing + size.Width;
                rowHeight = Math.Max(rowHeight, size.Height);
            }
        }
        width = Math.Max(width, row);
        height += rowHeight;
        // When the width is unbounded the panel reports its widest row. Otherwise it never reports
        // more than it was offered.
        return new Size(double.IsInfinity(availableSize.Width) ? width : Math.Min(width, availableSize.Width), height);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var rows = new List<(List<UIElement> Items, double Height)>();
        List<UIElement> current = [];
        double row = 0, rowHeight = 0;
        foreach (var child in Children)
        {
            var size = child.DesiredSize;
            // This must break rows exactly as MeasureOverride does, or the height that measure
            // reported will not match the rows placed here.
            if (current.Count > 0 && row + Spacing + size.Width > finalSize.Width)
            {
                rows.Add((current, rowHeight));
                current = [];
                row = rowHeight = 0;
            }
            row = current.Count == 0 ? size.Width : row + Spacing + size.Width;
            rowHeight = Math.Max(rowHeight, size.Height);
            current.Add(child);
        }
        if (current.Count > 0)
            rows.Add((current, rowHeight));

        double y = 0;
        foreach (var (items, height) in rows)
        {
            double x = 0;
            foreach (var child in items)
            {
                var size = child.DesiredSize;
                // A child wider than the panel is clipped to the panel's width.
                double width = Math.Min(size.Width, finalSize.Width);
                double top = CentreInRow ? y + (height - size.Height) / 2 : y;
                // In right-to-left flow, the framework mirrors the panel, so x ends up measured from the
                // right edge. Each row then starts at the right and runs leftward.
                child.Arrange(new Rect(x, top, width, size.Height));
                x += width + Spacing;
            }
            y += height + RowSpacing;
        }
        return finalSize;
    }
}

/// The close prompt's two parts: the sentence beside the buttons when both fit, the buttons under the sentence when the
/// window is too narrow to keep them beside it.
internal sealed class NoticeLayout : Panel
{
    private const double MinText = 300;
    private const double Gap = 16, RowGap = 6;

    /// <summary>
    /// This flag is set during measure and read during arrange, so arrange depends on measure
    /// having run first with the same width.
    /// </summary>
    private bool _sideBySide;

    public NoticeLayout(UIElement sentence, UIElement buttons)
    {
        Sentence = sentence;
        Buttons = buttons;
        Children.Add(sentence);
        Children.Add(buttons);
    }

    public UIElement Sentence { get; }
    public UIElement Buttons { get; }

    protected override Size MeasureOverride(Size availableSize)
    {
        if (Sentence is null || Buttons is null)
            return new Size();

        // The buttons at their own size decide whether the sentence still has room beside them.
        Buttons.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        var wanted = Buttons.DesiredSize;
        double width = availableSize.Width;
        // Side by side needs at least MinText left for the sentence after the buttons and the gap.
        // For example, a width of 560 with 200-wide buttons leaves 344, which is enough. Unbounded
        // width always counts as side by side.
        _sideBySide = double.IsInfinity(width) || width - wanted.Width - Gap >= MinText;
        if (_sideBySide)
        {
            Sentence.Measure(new Size(double.IsInfinity(width) ? double.PositiveInfinity : width - wanted.Width - Gap, double.PositiveInfinity));
            return new Size(double.IsInfinity(width) ? Sentence.DesiredSize.Width + Gap + wanted.Width : width, Math.Max(Sentence.DesiredSize.Height, wanted.Height));
        }
        // Stacked, the buttons are measured against the whole line they arrange in.
        Buttons.Measure(new Size(width, double.PositiveInfinity));
        Sentence.Measure(new Size(width, double.PositiveInfinity));
        return new Size(width, Sentence.DesiredSize.Height + RowGap + Buttons.DesiredSize.Height);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        if (Sentence is null || Buttons is null)
            return finalSize;

        // In right-to-left flow the framework mirrors the panel, so the left-to-right places land
        // on the mirrored sides.
        var sentence = Sentence.DesiredSize;
        var buttons = Buttons.DesiredSize;
        if (_sideBySide)
        {
            double height = Math.Max(sentence.Height, buttons.Height);
            double textWidth = Math.Max(0, finalSize.Width - buttons.Width - Gap);
            // Both parts are centred vertically within the taller of the two. The sentence takes
            // whatever width the buttons leave, on the side where the flow starts.
            Sentence.Arrange(new Rect(0, (height - sentence.Height) / 2, textWidth, sentence.Height));
            Buttons.Arrange(new Rect(finalSize.Width - buttons.Width, (height - buttons.Height) / 2, buttons.Width, buttons.Height));
        }
        else
        {
            Sentence.Arrange(new Rect(0, 0, finalSize.Width, sentence.Height));
            double width = Math.Min(buttons.Width, finalSize.Width);
            // When stacked, the buttons sit under the sentence at the edge where the flow starts,
            // and are never wider than the line.
            Buttons.Arrange(new Rect(0, sentence.Height + RowGap, width, buttons.Height));
        }
        return finalSize;
    }
}
