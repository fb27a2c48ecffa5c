using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Dalraro.Design;

/// <summary>Clears transient text-editing state when a window closes. A selection highlight left in
/// a TextBox can outlive the window's teardown, so it is cleared at the Closed event.</summary>
public static class TextTeardown
{
    public static void ClearSelectionOnClose(Window window)
    {
        window.Closed += (_, _) =>
        {
            // Only the window's content tree is walked; a window with no content is skipped.
            if (window.Content is { } content) ClearSelection(content);
        };
    }

    private static void ClearSelection(DependencyObject parent)
    {
        // Collapsing the selection to zero length at its start keeps the caret where the selection
        // began.
        if (parent is TextBox box && box.SelectionLength > 0)
            box.Select(box.SelectionStart, 0);

        int count = VisualTreeHelper.GetChildrenCount(parent);
        for (int i = 0; i < count; i++)
            ClearSelection(VisualTreeHelper.GetChild(parent, i));
    }
}
