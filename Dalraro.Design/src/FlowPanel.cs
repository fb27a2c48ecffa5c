/*
 * Measure fills rows greedily and records how many children each row holds. Arrange replays those
 * counts and centres each row, so it depends on Measure having run over the same children in the
 * same order. Each child is measured with unbounded space, so it keeps its natural size.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml.Controls;
namespace Dalraro.Design;

/// <summary>Lays children out in centred rows; a row wider than the panel
/// wraps instead of being clipped.</summary>
public sealed partial class FlowPanel : Panel
{
    /// <summary>
    /// Holds the child count of each row; Measure rebuilds it and Arrange reads it.
    /// </summary>
    readonly List<int> _rowLengths = new();

    public double Spacing { get; set; } = 8;
    public double RowSpacing { get; set; } = 8;

    protected override Windows.Foundation.Size MeasureOverride(Windows.Foundation.Size availableSize)
    {
        _rowLengths.Clear();
        double width = 0, height = 0;
        double rowWidth = 0, rowHeight = 0;
        int inRow = 0;
        foreach (var child in Children)
        {
            child.Measure(new Windows.Foundation.Size(double.PositiveInfinity,
                double.PositiveInfinity));
            var d = child.DesiredSize;
            // Example: width 100, Spacing 8 and three 40-wide children give 40, then 88, then 136.
            // Only 136 exceeds 100.5, so the rows are [2, 1]. A child wider than the panel still
            // sits alone in a row, because wrapping needs inRow > 0.
            double next = inRow == 0 ? d.Width : rowWidth + Spacing + d.Width;
            if (inRow > 0 && next > availableSize.Width + 0.5)
            {
                _rowLengths.Add(inRow);
                width = System.Math.Max(width, rowWidth);
                height += rowHeight + RowSpacing;
                (rowWidth, rowHeight, inRow) = (d.Width, d.Height, 1);
            }
            else
            {
                rowWidth = next;
                rowHeight = System.Math.Max(rowHeight, d.Height);
                inRow++;
            }
        }
        // With no children, no row is recorded and the result is 0 by 0.
        if (inRow > 0) _rowLengths.Add(inRow);
        width = System.Math.Max(width, rowWidth);
        height += rowHeight;
        // The width is clamped to the available width unless that width is infinite.
        return new Windows.Foundation.Size(
            double.IsInfinity(availableSize.Width) ? width : System.Math.Min(width, availableSize.Width),
            height);
    }

    protected override Windows.Foundation.Size ArrangeOverride(Windows.Foundation.Size finalSize)
    {
        double y = 0;
        int index = 0;
        foreach (int length in _rowLengths)
        {
            var row = Children.Skip(index).Take(length).ToList();
            index += length;
            double total = row.Sum(c => c.DesiredSize.Width) + Spacing * (row.Count - 1);
            double rowHeight = row.Max(c => c.DesiredSize.Height);
            // Max with 0 starts a row wider than the panel at the left edge, not at a negative x.
            double x = System.Math.Max(0, (finalSize.Width - total) / 2);
            foreach (var child in row)
            {
                var d = child.DesiredSize;
                // The framework mirrors arrangement for right-to-left flow, so x is used as is.
                // Shorter children are centred vertically within the row's tallest height.
                child.Arrange(new Windows.Foundation.Rect(x, y + (rowHeight - d.Height) / 2,
                    d.Width, d.Height));
                x += d.Width + Spacing;
            }
            y += rowHeight + RowSpacing;
        }
        return finalSize;
    }
}
