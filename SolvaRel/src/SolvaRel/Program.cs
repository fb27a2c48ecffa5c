/*
 * Runs only when launched as a COM server: builds the widget board, publishes its provider,
 * reloads the board whenever the reload handle is signalled, and blocks until the board is empty.
 */
using Dalraro.Shared;
using SolvaRel.Board;
using SolvaRel.Platform;

namespace SolvaRel;

internal static class Program
{
    private const bool Debug = false;

    [MTAThread]
    private static int Main(string[] args)
    {
        if (!args.Contains("-RegisterProcessAsComServer", StringComparer.OrdinalIgnoreCase)
            && !args.Contains("-Embedding", StringComparer.OrdinalIgnoreCase))
        {
            return 0;
        }

        var log = new WidgetsLog(Debug);
        try
        {
            WinRT.ComWrappersSupport.InitializeComWrappers(null);
            DalraroLanguage.Apply();
            using var board = new WidgetBoard(new WidgetManagerSink(log), new SharedSnapshot(Debug),
                new DalraroLauncher(Debug, log), null, DalraroLanguage.Apply);
            var provider = new DalraroWidgetProvider(board, log);
            using var reload = WidgetReload.Open(Debug);
            // A timeout of -1 with executeOnlyOnce false runs the callback on a thread-pool thread
            // each time the handle is signalled, not just once.
            var wait = ThreadPool.RegisterWaitForSingleObject(reload, (_, _) =>
            {
                // Cached time-zone data is cleared first, so the reloaded board reflects any
                // time-zone change.
                TimeZoneInfo.ClearCachedData();
                board.Reload();
            }, null, -1, false);
            try
            {
                using (new ComServer(DalraroWidgetProvider.ClassId, provider))
                {
                    log.Write("serving the Widgets board");
                    provider.Recover();
                    board.Empty.WaitOne();
                    log.Write("the last card was unpinned; stopping");
                }
            }
            finally
            {
                // Stops further callbacks before the reload handle and the board are disposed as
                // their using scopes end.
                wait.Unregister(null);
            }
            return 0;
        }
        catch (Exception ex)
        {
            log.Write($"stopped on an error: {ex.GetType().Name} (0x{ex.HResult:X8})");
            return 1;
        }
    }
}
