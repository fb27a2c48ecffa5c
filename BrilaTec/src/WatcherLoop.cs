using System;
using Dalraro.Shared;

namespace BrilaTec;

/// <summary>
/// The watcher's decision loop — where a Dalraro that closes while it should keep running
/// becomes a Dalraro that comes back.
///
/// Each pass reads the commitment. If there is nothing to keep running, it stands down.
/// If there is, it looks for Dalraro:
/// <list type="bullet">
/// <item>Dalraro is already running → wait for it to EXIT. If the session is ending, stand
/// down; otherwise go around again.</item>
/// <item>it is not running → read the commitment again (the owner may have ended it
/// meanwhile). If there is still one, start Dalraro through the Start task.</item>
/// </list>
/// After a relaunch it waits up to <see cref="RelaunchTimeout"/> for a new Dalraro to appear,
/// then goes around again.
/// </summary>
internal sealed class WatcherLoop
{
    internal static readonly TimeSpan RelaunchTimeout = TimeSpan.FromSeconds(15);

    private readonly IKeepAliveReader _reader;
    private readonly IProcessWatch _processes;
    private readonly IStartTask _startTask;
    private readonly IWatcherClock _clock;
    private readonly IWatcherLog _log;

    public WatcherLoop(
        IKeepAliveReader reader, IProcessWatch processes, IStartTask startTask, IWatcherClock clock, IWatcherLog log)
    {
        _reader = reader;
        _processes = processes;
        _startTask = startTask;
        _clock = clock;
        _log = log;
    }

    public void Run()
    {
        _log.Write("watcher started");

        while (true)
        {
            // Nothing committed (or the commitment has run out) → nothing left to do.
            if (ReadCommitment() is not { } first) return;

            // Declared inside the loop, so the found process is disposed at the end of every pass,
            // including on the break below.
            using var dalraro = _processes.Find(first.ProcessId, first.AppPath);
            if (dalraro is null)
            {
                // There is one, committed, and not running. Bring it back.
                var stillCommitted = ReadCommitment();
                if (stillCommitted is null) return;

                _log.Write("Dalraro ended without quitting cleanly; starting it again through the Start task");
                // A failed start still goes on to the wait below rather than trying again straight
                // away.
                if (!_startTask.RunStart()) _log.Write("the Start task couldn't be run");
                // The new process is disposed at once. The next pass finds it again through Find.
                using (var relaunched = _processes.WaitForNew(stillCommitted.AppPath, stillCommitted.ProcessId, RelaunchTimeout))
                    _log.Write(relaunched is null
                        ? "Dalraro didn't come back in time; will look again"
                        : "Dalraro is running again");
            }
            else
            {
                // Any result other than SessionEnding goes around again, and there the commitment
                // is read before anything else.
                if (_processes.WaitFor(dalraro) == WaitResult.SessionEnding)
                {
                    _log.Write("the session is ending; standing down");
                    break;
                }
                _log.Write("Dalraro ended");
            }
            // Around again. If there is nothing to keep running the next pass stands down,
            // so this can only loop while there is a commitment behind it.
        }
    }

    /// <summary>The live commitment, or null after logging why there isn't one.</summary>
    private KeepAliveState? ReadCommitment()
    {
        var state = _reader.Read();
        if (state is null)
        {
            _log.Write("no commitment; standing down");
            return null;
        }

        if (!state.ShouldRelaunch(_clock.Now(), _clock.Boot()))
        {
            _log.Write("nothing to keep running (quit cleanly, or the commitment ended); standing down");
            return null;
        }
        return state;
    }
}
