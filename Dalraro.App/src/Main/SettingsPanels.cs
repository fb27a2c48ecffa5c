using System;
using System.Linq;
using Dalraro.Design;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using UIElement = Microsoft.UI.Xaml.UIElement;

namespace Dalraro.App.Main;

/// <summary>
/// A settings row: the first child takes the width left beside the second, which keeps its
/// desired size at the right edge. When that leaves too little for the first child, the second
/// is stacked below it instead.
/// </summary>
internal sealed class SettingsRowPanel : Panel
{
    const double StackGap = 8;
    bool _stacked;

    protected override Size MeasureOverride(Size availableSize)
    {
        var grid = Children[0];
        // With a single child it takes the full width on offer; under infinite width it reports
        // the child's own width.
        if (Children.Count < 2)
        {
            grid.Measure(availableSize);
            return new Size(double.IsInfinity(availableSize.Width) ? grid.DesiredSize.Width : availableSize.Width,
                grid.DesiredSize.Height);
        }
        var grow = Children[1];
        // The trailing child is measured with no limit so its natural width decides how much the
        // first child gets.
        grow.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        double gap = 16;
        double width = availableSize.Width - grow.DesiredSize.Width - gap;
        // Stacks when the first child would get under 200 or under 40% of the row. With 600
        // available and a 250 wide control: 600 - 250 - 16 = 334, above max(200, 240), so the row
        // stays side by side. An infinite width never stacks.
        _stacked = !double.IsInfinity(availableSize.Width) &&
            width < Math.Max(200, availableSize.Width * 0.4);
        if (!_stacked)
        {
            // Negative widths are clamped to zero, since Measure rejects them.
            grid.Measure(new Size(Math.Max(0, width), availableSize.Height));
            return new Size(double.IsInfinity(availableSize.Width) ? grid.DesiredSize.Width + gap + grow.DesiredSize.Width : availableSize.Width,
                Math.Max(grid.DesiredSize.Height, grow.DesiredSize.Height));
        }
        grid.Measure(new Size(availableSize.Width, double.PositiveInfinity));
        grow.Measure(new Size(availableSize.Width, double.PositiveInfinity));
        return new Size(availableSize.Width, grid.DesiredSize.Height + StackGap + grow.DesiredSize.Height);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var grid = Children[0];
        if (Children.Count < 2)
        {
            grid.Arrange(new Rect(0, (finalSize.Height - grid.DesiredSize.Height) / 2,
                finalSize.Width, grid.DesiredSize.Height));
            return finalSize;
        }
        var grow = Children[1];
        var size = grow.DesiredSize;
        var gridSize = grid.DesiredSize;
        // _stacked is the choice made in the last measure; arrange relies on measure having run at
        // the current width.
        if (_stacked)
        {
            grid.Arrange(new Rect(0, 0, finalSize.Width, gridSize.Height));
            grow.Arrange(new Rect(0, gridSize.Height + StackGap,
                Math.Min(size.Width, finalSize.Width), size.Height));
            return finalSize;
        }
        double gap = 16;
        // Matches the measure step: the first child gets what is left after the trailing child and
        // the 16 gap, never below zero.
        double gridWidth = Math.Max(0, finalSize.Width - size.Width - gap);
        grid.Arrange(new Rect(0, (finalSize.Height - gridSize.Height) / 2, gridWidth, gridSize.Height));
        grow.Arrange(new Rect(finalSize.Width - size.Width, (finalSize.Height - size.Height) / 2,
            size.Width, size.Height));
        return finalSize;
    }
}

/// <summary>
/// Lays its children out in lines and wraps to a new line instead of scrolling. Every child is
/// arranged at its desired width (capped at the panel width), and each line is left aligned or,
/// with AlignEnd, right aligned.
/// </summary>
internal class SettingsWrapRow : Panel
{
    /// <summary>
    /// A one pixel allowance keeps rounding in desired widths from pushing the last item onto a new
    /// line.
    /// </summary>
    const double Slack = 1;

    public bool AlignEnd { get; set; }

    public double Spacing { get; set; } = 8;
    public double RowSpacing { get; set; } = 8;

    protected override Size MeasureOverride(Size availableSize)
    {
        double maxWidth = 0, width = 0, lineHeight = 0, height = 0;
        foreach (UIElement item in Children)
        {
            item.Measure(new Size(availableSize.Width, double.PositiveInfinity));
            var size = item.DesiredSize;
            // The first item on a line has no spacing before it.
            double measured = width == 0 ? size.Width : width + Spacing + size.Width;
            // A line break needs an item already on the line, so a single item wider than the
            // panel takes a line of its own instead of leaving an empty line.
            if (width > 0 && measured > availableSize.Width + Slack)
            {
                maxWidth = Math.Max(maxWidth, width);
                height += lineHeight + RowSpacing;
                width = size.Width;
                lineHeight = size.Height;
            }
            else
            {
                width = measured;
                lineHeight = Math.Max(lineHeight, size.Height);
            }
        }
        maxWidth = Math.Max(maxWidth, width);
        height += lineHeight;
        // Under infinite width it reports the widest line; otherwise never more than the width on
        // offer.
        return new Size(double.IsInfinity(availableSize.Width) ? maxWidth : Math.Min(maxWidth, availableSize.Width), height);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var lines = new System.Collections.Generic.List<(System.Collections.Generic.List<UIElement> items, double width, double height)>();
        var items = new System.Collections.Generic.List<UIElement>();
        double width = 0;
        double lineHeight = 0;
        foreach (UIElement item in Children)
        {
            var size = item.DesiredSize;
            // Arrange repeats the same line breaking as measure, but against the final width, so
            // the lines can differ when the final width is not the measured one.
            double measured = width == 0 ? size.Width : width + Spacing + size.Width;
            if (items.Count > 0 && measured > finalSize.Width + Slack)
            {
                lines.Add((items, width, lineHeight));
                items = new System.Collections.Generic.List<UIElement>();
                width = size.Width;
                lineHeight = size.Height;
            }
            else
            {
                width = measured;
                lineHeight = Math.Max(lineHeight, size.Height);
            }
            items.Add(item);
        }
        if (items.Count > 0) lines.Add((items, width, lineHeight));

        // Then place each line, left or right aligned, centring every child vertically in it.
        double y = 0;
        foreach ((var row, double rowWidth, double rowHeight) in lines)
        {
            // With AlignEnd a line wider than the panel starts at zero, not at a negative offset.
            double x = AlignEnd ? Math.Max(0, finalSize.Width - rowWidth) : 0;
            foreach (UIElement item in row)
            {
                var size = item.DesiredSize;
                item.Arrange(new Rect(x, y + (rowHeight - size.Height) / 2, Math.Min(size.Width, finalSize.Width), size.Height));
                x += size.Width + Spacing;
            }
            // RowSpacing follows every line, the last included; it only affects y after the last
            // line.
            y += rowHeight + RowSpacing;
        }
        return finalSize;
    }
}

/// <summary>
/// A tab in a page's own tab strip. Fit-sized; the selected tab shows a stronger text role and
/// an accent rule below its label.
/// </summary>
internal sealed class PaneTab : Button
{
    public PaneTabStrip Strip { get; }
    public bool IsSelected { get; }

    public PaneTab(PaneTabStrip strip, string label, bool selected)
    {
        Strip = strip;
        IsSelected = selected;
        var text = new TextBlock { Text = label, VerticalAlignment = VerticalAlignment.Center };
        // Text role, colour and the accent rule below all follow the selection.
        text.SetValue(Dalraro.Design.Text.RoleProperty,
            selected ? "SettingsStrong" : "WinBody");
        // The label stays on one line; the strip wraps whole tabs instead.
        text.TextWrapping = TextWrapping.NoWrap;
        text.Foreground = Palette.Brush(
            selected ? "DalraroTextPrimaryBrush" : "DalraroTextSecondaryBrush");
        var content = new Grid { MinHeight = 40 };
        content.Children.Add(text);
        // The accent rule is always present; unselected tabs give it no background so every tab
        // keeps the same layout height.
        content.Children.Add(new Border
        {
            Height = 3,
            CornerRadius = new CornerRadius(2),
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(0, 0, 0, -1),
            Background = selected ? Palette.Brush("DalraroToggleOnBrush") : null,
        });
        Content = content;
        Padding = new Thickness(12, 0, 12, 0);
        BorderThickness = new Thickness(0);
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        // Only the selected tab is a tab stop; the arrow keys move between tabs.
        IsTabStop = selected;
        SettingsUi.Quiet(this);
        AutomationProperties.SetName(this, label);
    }

    protected override AutomationPeer OnCreateAutomationPeer() => new PaneTabPeer(this);
}

/// <summary>
/// Exposes a PaneTab as a tab item with the SelectionItem pattern. Select() runs the strip's own
/// switch, the same one a click reaches.
/// </summary>
internal sealed class PaneTabPeer : ButtonAutomationPeer, ISelectionItemProvider
{
    readonly PaneTab _tab;

    public PaneTabPeer(PaneTab owner) : base(owner) => _tab = owner;

    public bool IsSelected => _tab.IsSelected;
    public IRawElementProviderSimple SelectionContainer =>
        ProviderFromPeer(FrameworkElementAutomationPeer.CreatePeerForElement(_tab.Strip));

    protected override AutomationControlType GetAutomationControlTypeCore() =>
        AutomationControlType.TabItem;
    protected override string GetClassNameCore() => "PaneTab";
    protected override object GetPatternCore(PatternInterface patternInterface) =>
        patternInterface == PatternInterface.SelectionItem ? this : base.GetPatternCore(patternInterface);

    public void AddToSelection() => Select();
    // Radio-like container: there is nothing to "remove"; every item is selected or becomes so.
    public void RemoveFromSelection() { }
    /// <summary>
    /// The tab's index in the strip is its position as passed to Set, the same index a click sends.
    /// </summary>
    public void Select() => _tab.Strip.Select(_tab.Strip.Children.IndexOf(_tab));
}

internal sealed class PaneTabStrip : SettingsWrapRow
{
    int _selected;
    Action<int>? _select;
    public PaneTab? SelectedTab => Children.ElementAtOrDefault(_selected) as PaneTab;
    public int SelectedIndex => _selected;

    public PaneTabStrip()
    {
        Spacing = 4;
        RowSpacing = 0;
    }

    public void Set(System.Collections.Generic.IReadOnlyList<string> labels, int selected,
        Action<int> select, PaneFrame frame)
    {
        // The selected index is stored as given; SelectedTab is null when it is out of range.
        _selected = selected;
        _select = select;
        Children.Clear();
        for (int index = 0; index < labels.Count; index++)
        {
            // A copy of the loop index for the click handler, so each tab sends its own index.
            int item = index;
            // Registering under "tab.N" is what lets the frame put focus back on a tab after the
            // strip is rebuilt.
            var tab = frame.Register($"tab.{index}", new PaneTab(this, labels[index], index == selected));
            AutomationProperties.SetPositionInSet(tab, index + 1);
            AutomationProperties.SetSizeOfSet(tab, labels.Count);
            tab.Click += (_, _) => select(item);
            Children.Add(tab);
        }
    }

    public bool Move(int step)
    {
        int target = _selected + step;
        // Out of range or before any Set, the move is refused and the key goes unhandled.
        if (target < 0 || target >= Children.Count || _select == null) return false;
        _select(target);
        return true;
    }

    public void Select(int index) => _select?.Invoke(index);

    protected override AutomationPeer OnCreateAutomationPeer() => new PaneTabStripPeer(this);
}

/// <summary>
/// Exposes the strip as a tab list with the Selection pattern: a single selection that is always
/// required, reporting the selected tab.
/// </summary>
internal sealed class PaneTabStripPeer : FrameworkElementAutomationPeer, ISelectionProvider
{
    readonly PaneTabStrip _strip;

    public PaneTabStripPeer(PaneTabStrip owner) : base(owner) => _strip = owner;

    public bool CanSelectMultiple => false;
    public bool IsSelectionRequired => true;

    protected override AutomationControlType GetAutomationControlTypeCore() =>
        AutomationControlType.Tab;
    protected override string GetClassNameCore() => "PaneTabStrip";
    protected override object GetPatternCore(PatternInterface patternInterface) =>
        patternInterface == PatternInterface.Selection ? this : base.GetPatternCore(patternInterface);

    public IRawElementProviderSimple[] GetSelection()
    {
        var selected = _strip.SelectedTab;
        if (selected == null ||
            FrameworkElementAutomationPeer.FromElement(selected) is not { } peer)
            return [];
        return [ProviderFromPeer(peer)];
    }
}
