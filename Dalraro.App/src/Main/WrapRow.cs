using WinRT;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Interop;
using Windows.Foundation;

namespace Dalraro.App.Main;

/// <summary>
/// Sibling controls in one line, wrapping when the line runs out. Each line
/// centers its children vertically and mirrors under right-to-left flow.
/// </summary>
internal sealed class WrapRow : Panel {
    /// <summary>
    /// Children are measured with the panel's width and unbounded height, so each reports its
    /// natural size before lines are formed.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize) {
        var width = availableSize.Width;
        double lineWidth = 0, totalWidth = 0, lineHeight = 0, totalHeight = 0;

        foreach (UIElement child in Children) {
            child.Measure(new Size(width, double.PositiveInfinity));
            var childSize = child.DesiredSize;
            // A child that measured to zero in both directions takes no slot and no spacing, so a
            // collapsed child never starts a line or leaves a gap.
            if (childSize.Width == 0 && childSize.Height == 0) continue; // collapsed
            // With Spacing 8, a 100 wide line plus a 60 wide child needs 168, and it wraps when
            // the available width is below that.
            var next = lineWidth == 0 ? childSize.Width : lineWidth + Spacing + childSize.Width;
            // A line always takes its first child even when that child is wider than the panel, so
            // an oversized child sits alone on its own line and the loop never stalls.
            if (lineWidth > 0 && next > availableSize.Width) {
                totalWidth = Math.Max(totalWidth, lineWidth);
                totalHeight += lineHeight + RowSpacing;
                lineWidth = childSize.Width;
                lineHeight = childSize.Height;
            } else {
                lineWidth = next;
                lineHeight = Math.Max(lineHeight, childSize.Height);
            }
        }
        totalWidth = Math.Max(totalWidth, lineWidth);
        totalHeight += lineHeight;
        // Under infinite width the widest line is reported; otherwise the width is clamped, so one
        // oversized child cannot ask for more than offered.
        return new Size(double.IsInfinity(availableSize.Width) ? totalWidth : Math.Min(totalWidth, availableSize.Width), totalHeight);
    }

    protected override Size ArrangeOverride(Size finalSize) {
        double lineWidth = 0, y = 0, lineHeight = 0;
        var line = new List<UIElement>();

        void ArrangeLine() {
            double x = 0;
            foreach (var child in line) {
                var size = child.DesiredSize;
                // Under right-to-left flow the framework mirrors the panel's coordinates, so x
                // counts from the left edge here and lands on the right edge on screen.
                // Each child is centred in its line: a 20 high child in a 32 high line sits 6
                // below the line top.
                child.Arrange(new Rect(x, y + (lineHeight - size.Height) / 2, size.Width, size.Height));
                x += size.Width + Spacing;
            }
        }

        foreach (UIElement child in Children) {
            var size = child.DesiredSize;
            // Zero-sized children still get an empty arrange, matching the skip in measure, so the
            // two passes break lines at the same children.
            if (size.Width == 0 && size.Height == 0) { child.Arrange(new Rect(0, 0, 0, 0)); continue; }
            var nextWidth = lineWidth == 0 ? size.Width : lineWidth + Spacing + size.Width;
            // This break test must stay identical to the one in measure, or the arranged lines
            // would not fit the height measure reported.
            if (lineWidth > 0 && nextWidth > finalSize.Width) {
                ArrangeLine();
                y += lineHeight + RowSpacing;
                line.Clear(); lineWidth = 0; lineHeight = 0;
                nextWidth = size.Width;
            }
            line.Add(child);
            lineWidth = nextWidth;
            lineHeight = Math.Max(lineHeight, size.Height);
        }
        // The last line has no following child to trigger its arrange, so it is placed here; with
        // no children the list is empty and nothing is placed.
        ArrangeLine();
        return finalSize;
    }

    public double Spacing { get; set; } = 8;
    public double RowSpacing { get; set; } = 8;
}
