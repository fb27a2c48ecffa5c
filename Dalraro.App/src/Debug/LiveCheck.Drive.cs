using System;
using System.Linq;
using System.Threading;
using Dalraro.Blocking;
using Microsoft.UI.Xaml;

namespace Dalraro.App.Debug;

internal sealed partial class LiveCheck
{
    /// <summary>How long the driver waits for the test target to be reached.</summary>
    private static readonly TimeSpan ReachWait = TimeSpan.FromMinutes(2);

    /// <summary>
    /// The run itself, off the UI thread: waits for the test target to be brought forward and
    /// veiled, opens it for a minute as a breath would, then stays off it once more is reached,
    /// logs the veil times and ends the app.
    /// </summary>
    private void Drive()
    {
        Log("waiting for lentutesttarget.exe to come forward");
        if (WaitForReach() is not { } first)
        {
            Log("no reach: the test target was not brought forward");
            End();
            return;
        }
        // Opened as a finished breath would open it; the policy then lets it through.
        OnUi(() =>
        {
            _unlocked = true;
            _service.Finish(first, new PauseOutcome.Open(DateTimeOffset.Now.AddMinutes(1)));
        });
        Log("opened for a minute");
        Thread.Sleep(TimeSpan.FromSeconds(5));
        OnUi(() =>
        {
            _unlocked = false;
            _reach = null;
            _service.Refresh();
        });
        if (WaitForReach() is { } second)
        {
            OnUi(() => _service.Finish(second, new PauseOutcome.StayOff()));
            Log("stayed off");
        }
        End();
    }

    private Reach? WaitForReach()
    {
        var until = DateTime.UtcNow + ReachWait;
        while (_reach is null && DateTime.UtcNow < until) Thread.Sleep(100);
        return _reach;
    }

    private void End()
    {
        Log(_shown.Count == 0
            ? "veil shown: never"
            : $"veil shown {_shown.Count} times: fastest {_shown.Min():F1} ms, slowest {_shown.Max():F1} ms, mean {_shown.Average():F1} ms");
        OnUi(() =>
        {
            Dispose();
            Application.Current.Exit();
        });
    }
}
