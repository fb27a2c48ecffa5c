using System;
using SolvaRel.Board;
using Microsoft.Windows.Widgets;
using Microsoft.Windows.Widgets.Providers;

namespace SolvaRel.Platform;

/// <summary>
/// The board's sink, and Windows' end of the card surface: it hands a card to the shell.
/// </summary>
internal sealed class WidgetManagerSink : ICardSink
{
    private readonly WidgetsLog _log;

    public WidgetManagerSink(WidgetsLog log)
    {
        _log = log;
    }

    public void Update(string widgetId, string template, string data)
    {
        try
        {
            // A failure here is logged and dropped, so the board never hears that a card was
            // refused.
            WidgetManager.GetDefault().UpdateWidget(new WidgetUpdateRequestOptions(widgetId)
            {
                Template = template,
                Data = data,
            });
        }
        catch (Exception e) when (e is System.Runtime.InteropServices.COMException
            or ArgumentException or InvalidOperationException)
        {
            _log.Write($"Windows refused a card (0x{e.HResult:X8})");
        }
    }
}
