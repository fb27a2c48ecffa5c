using System;
using System.ComponentModel;
using System.Diagnostics;

namespace BrilaTec.Platform;

/// <summary>
/// Runs the Start task through schtasks.
/// </summary>
internal sealed class StartTask : IStartTask
{
    /// <summary>
    /// Used only to report failures to start schtasks; a nonzero exit code is not logged.
    /// </summary>
    private IWatcherLog _log;

    /// <summary>
    /// The task's path as schtasks names it.
    /// </summary>
    internal const string TaskPath = @"\Dalraro\Start";

    public StartTask(IWatcherLog log)
    {
        _log = log;
    }

    /// <summary>
    /// Returns whether schtasks finished within ten seconds with exit code zero.
    /// </summary>
    public bool RunStart()
    {
        try
        {
            using Process? process = Process.Start(new ProcessStartInfo("schtasks.exe")
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                ArgumentList = { "/Run", "/TN", TaskPath },
            });

            if (process is null)
            {
                return false;
            }

            // After a timeout HasExited stays false and this returns false, but schtasks is left
            // running.
            process.WaitForExit(10_000);
            // ExitCode is only read once HasExited is true, because reading it earlier throws.
            return process.HasExited && process.ExitCode == 0;
        }
        catch (Win32Exception ex)
        {
            _log.Write($"the Start task couldn't be run (0x{ex.HResult:X8})");
            return false;
        }
        catch (InvalidOperationException ex)
        {
            _log.Write($"the Start task couldn't be run ({ex.Message})");
            return false;
        }
    }
}
