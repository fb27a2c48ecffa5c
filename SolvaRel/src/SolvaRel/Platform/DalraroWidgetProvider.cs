using System;
using SolvaRel.Board;
using SolvaRel.Cards;
using Microsoft.Windows.Widgets;
using Microsoft.Windows.Widgets.Providers;

namespace SolvaRel.Platform;

/// <summary>
/// The board's face, and nothing else: it turns the six calls Windows makes of a widget
/// provider into calls on the board, and decides nothing of its own. Keeping it that thin
/// keeps the decisions where they can be tested, and keeps the COM surface small.
/// </summary>
internal sealed class DalraroWidgetProvider : IWidgetProvider
{
    /// <summary>
    /// Only cards pinned under this definition are the board's; Recover skips every other one.
    /// </summary>
    public const string DefinitionId = "Dalraro";

    private readonly WidgetBoard _board;
    private readonly WidgetsLog _log;

    public DalraroWidgetProvider(WidgetBoard board, WidgetsLog log)
    {
        _board = board;
        _log = log;
    }

    /// <summary>
    /// Re-adopts the cards of this definition that Windows already pinned.
    /// </summary>
    public void Recover()
    {
        try
        {
            // A null list from Windows is treated as no pinned cards.
            foreach (var info in WidgetManager.GetDefault().GetWidgetInfos() ?? [])
            {
                var context = info.WidgetContext;
                if (context.DefinitionId != DefinitionId) continue;
                // A card recovered this way keeps whatever active state Windows reports, so an
                // inactive one stays inactive.
                _board.Pin(context.Id, Size(context.Size), context.IsActive);
            }
        }
        catch (Exception e) when (e is System.Runtime.InteropServices.COMException
            or ArgumentException or InvalidOperationException or UnauthorizedAccessException)
        {
            _log.Write($"couldn't list the pinned cards ({e.GetType().Name}, 0x{e.HResult:X8})");
        }
    }

    public void CreateWidget(WidgetContext widgetContext)
    {
        ArgumentNullException.ThrowIfNull(widgetContext);
        _log.Write($"pinned, {widgetContext.Size}");
        // Pin is given the size and active state at once, so a new card can be drawn at its first
        // size.
        _board.Pin(widgetContext.Id, Size(widgetContext.Size), widgetContext.IsActive);
    }

    public void DeleteWidget(string widgetId, string customState)
    {
        _log.Write("unpinned");
        // The custom state is never read; the board is told only the id.
        _board.Unpin(widgetId);
    }

    public void OnActionInvoked(WidgetActionInvokedArgs actionInvokedArgs)
    {
        ArgumentNullException.ThrowIfNull(actionInvokedArgs);
        _board.Invoke(actionInvokedArgs.Verb);
    }

    public void OnWidgetContextChanged(WidgetContextChangedArgs contextChangedArgs)
    {
        ArgumentNullException.ThrowIfNull(contextChangedArgs);
        var context = contextChangedArgs.WidgetContext;
        // Only the size is passed on; any other change in the context is ignored here.
        _board.Resize(context.Id, Size(context.Size));
    }

    public void Activate(WidgetContext widgetContext)
    {
        ArgumentNullException.ThrowIfNull(widgetContext);
        _board.Activate(widgetContext.Id, Size(widgetContext.Size));
    }

    public void Deactivate(string widgetId)
    {
        _board.Deactivate(widgetId);
    }

    /// <summary>
    /// Any size not named maps to Medium, so an unknown size still gets a card.
    /// </summary>
    private static CardSize Size(WidgetSize size) => size switch
    {
        WidgetSize.Small => CardSize.Small,
        WidgetSize.Large => CardSize.Large,
        _ => CardSize.Medium,
    };

    /// <summary>
    /// The COM class id under which Windows activates this provider; changing it breaks the
    /// registration.
    /// </summary>
    public static readonly Guid ClassId = new("2c6eec01-e463-47b0-ba4b-4a9f63e78ab7");
}
