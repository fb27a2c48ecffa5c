using System;
using Dalraro.Shared;
using BrilaTec.Platform;

namespace BrilaTec;

/// <summary>
/// The deadman's switch. It does nothing until the owner has asked Dalraro to keep running,
/// and only then settles in to watch: it waits for the tray app to go away and, if that
/// happens while the commitment still holds, starts it again. When the commitment ends the
/// watcher stands down and exits, as it does the moment there is nothing for it to do.
///
/// It never restarts a Dalraro that is running — <see cref="WatcherLoop"/> waits for the
/// process to EXIT first.
/// </summary>
internal static class Program
{
    /// <summary>Tail the watcher log while developing — <c>type %LOCALAPPDATA%\Dalraro-Debug\Logs\watcher.log</c>.</summary>
    private const bool Debug = false;

    [STAThread]
    private static int Main()
    {
        // The one thing this program must never do is pop up a window, so every exit path
        // is silent and reported only in the log.
        var log = new WatcherLog(Debug);
        try
        {
            var reader = new SharedKeepAliveReader(Debug);

            // Nothing committed → nothing to do. This is the everyday case.
            var state = reader.Read();
            // This first check reads the clocks directly rather than through WatcherClock.
            // WatcherLoop reads the commitment again on its own first pass.
            if (state is null || !state.ShouldRelaunch(DateTimeOffset.Now, BootClock.Read()))
            {
                log.Write("nothing to keep running; standing down");
                return 0;
            }

            // Created only AFTER the no-op check, so the everyday case never sets up any
            // process watching.
            using var processes = new ProcessWatch();
            var startTask = new StartTask(log);

            // Run returns both when the commitment ends and when the session ends, so both exit
            // with 0. Only an exception gives 1.
            new WatcherLoop(reader, processes, startTask, new WatcherClock(), log).Run();
            return 0;
        }
        catch (Exception ex)
        {
            // The log swallows its own IO and access errors, so this path still returns 1 even
            // when the line cannot be written.
            log.Write($"watcher stopped on an error: {ex.GetType().Name}: {ex.Message}");
            return 1;
        }
    }
}
