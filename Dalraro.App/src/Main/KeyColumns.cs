using Microsoft.UI.Xaml;
using Dalraro.Design;
using Microsoft.UI;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using System;
using System.Linq;
namespace Dalraro.App.Main;

/// <summary>
/// The key-stats cards laid out in at most two equal columns.
/// </summary>
/// <remarks>
/// A plain <see cref="Grid"/> would give every child the width of its widest one,
/// leaving the smaller cards with a wasted edge; this measures each child against
/// the width it will really be given and places each one into the shorter
/// column. Two columns always divide the available width evenly.
/// </remarks>
sealed class KeyColumns : Panel
{
    /// <summary>
    /// One column when the text would not fit; two above that.
    /// </summary>
    /// <remarks>
    /// Capped at two. Large text always gets a single column.
    /// </remarks>
    static int Columns(double width) =>
        !Appearance.IsLargeText && !double.IsInfinity(width) && width >= 694 ? 2 : 1;

    /// <summary>
    /// Each gap between columns is 14; a 700-wide panel gives (700 - 14) / 2 = 343 per column, and
    /// one column takes the whole width.
    /// </summary>
    static double ColumnWidth(double width, int columns) =>
        (width - (columns - 1) * 14d) / columns;

    protected override Size MeasureOverride(Size availableSize)
    {
        var columns = Columns(availableSize.Width);
        // An unbounded width cannot be split, so children are measured at a fixed 340 and the
        // panel reports that width back.
        var width = double.IsInfinity(availableSize.Width) ? 340
            : ColumnWidth(availableSize.Width, columns);
        var heights = new double[columns];
        foreach (UIElement child in Children)
        {
            // Height is left unbounded so each card reports its natural height at exactly the
            // width it will be arranged at.
            child.Measure(new Size(width, double.PositiveInfinity));
            // Ties go to the leftmost column, since IndexOf finds the first minimum; the arrange
            // pass must repeat this choice to place cards where they were measured.
            var shortest = Array.IndexOf(heights, heights.Min());
            heights[shortest] += child.DesiredSize.Height + 14d;
        }
        // Every column total carries one trailing gap, removed here; with no children the totals
        // are zero and the clamp keeps the height at zero.
        var height = Math.Max(0, heights.Max() - 14d);
        return new Size(double.IsInfinity(availableSize.Width) ? width : availableSize.Width,
            height);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Columns and width are worked out again from the final size, which can differ from the
        // measured one; the card heights still come from the measure pass.
        var columns = Columns(finalSize.Width);
        var width = ColumnWidth(finalSize.Width, columns);
        var heights = new double[columns];
        foreach (UIElement child in Children)
        {
            var shortest = Array.IndexOf(heights, heights.Min());
            // Each column starts at its index times the column width plus one gap, so the second
            // column of a 700-wide panel starts at 357.
            child.Arrange(new Rect(shortest * (width + 14d), heights[shortest],
                width, child.DesiredSize.Height));
            heights[shortest] += child.DesiredSize.Height + 14d;
        }
        return finalSize;
    }
}
