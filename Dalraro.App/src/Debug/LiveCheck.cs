/*
 * Runs the blocking service against one real test target and logs timings to a file in the temp
 * folder. Run clears the log, installs a policy that blocks only that target, starts the service,
 * and then runs Drive on a thread-pool thread. Two service events feed the check. Each veil-shown
 * event appends its delay to _shown and to the log. A close request on the veil ends the pause by
 * closing the blocked app. OnUi lets background code run work on the UI thread and wait for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Dalraro.Blocking;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.UI;

namespace Dalraro.App.Debug;

/// <summary>
/// A live check of the blocking service against a real target app. It logs to
/// a temp file, among other things how long after the foreground event the
/// veil was shown.
/// </summary>
internal sealed partial class LiveCheck : IDisposable
{
    private readonly DispatcherQueue _ui;
    private readonly LiveBlockingService _service;
    private readonly string _log;
    /// <summary>
    /// Veil delays in milliseconds, in the order the service reports them.
    /// </summary>
    private readonly List<double> _shown;
    /// <summary>
    /// The last reach the policy saw; _unlocked, once set, stops the target from being blocked.
    /// </summary>
    private Reach? _reach;
    private bool _unlocked;

    public LiveCheck(DispatcherQueue ui)
    {
        _ui = ui;
        _service = new LiveBlockingService(ui);
        _log = Path.Combine(Path.GetTempPath(), "dalraro-live-check.log");
        _shown = [];
    }

    public void Dispose() => _service.Dispose();

    private void Log(string line) => File.AppendAllText(_log, $"{DateTime.Now:HH:mm:ss.fff} {line}{Environment.NewLine}");

    public void Run()
    {
        // Log only appends, so the file is emptied here to start each run clean.
        File.WriteAllText(_log, "");
        _service.Policy = new Policy(this);
        _service.VeilShown += (_, ms) =>
        {
            _shown.Add(ms);
            Log($"veil shown {ms:F1} ms after the foreground event");
        };
        _service.CloseRequested += (_, reach) =>
        {
            // Alt+F4 on the veil closes the blocked app.
            Log("Alt+F4 on the veil");
            _service.Finish(reach, new PauseOutcome.CloseApp());
        };
        _service.Start();
        // Drive runs off the UI thread, so any UI work it does must go through OnUi.
        Task.Run(Drive);
    }

    /// <summary>
    /// Runs an action on the UI thread and waits up to 5 s for it; a throw is
    /// logged.
    /// </summary>
    private void OnUi(Action action)
    {
        using (var done = new ManualResetEventSlim())
        {
            _ui.TryEnqueue(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Log(e.ToString());
                }
                finally
                {
                    done.Set();
                }
            });
            // The wait ends after 5000 ms even if the action has not run, and it does not throw,
            // so the caller just carries on.
            done.Wait(5000);
        }
    }

    private sealed class Policy(LiveCheck check) : IBlockingPolicy
    {
        /// <summary>
        /// A null decision means no block. Only the target id gets a decision, and only until
        /// _unlocked is true.
        /// </summary>
        public BlockDecision? Decision(AppIdentity app) =>
            app.Id != "lentutesttarget.exe" || check._unlocked
                ? null
                : new BlockDecision("DalraroTestTarget is resting until 12:00.");

        public BlockDecision? DecisionForWebsite(string host, KnownBrowser browser) => null;
        public bool BlocksWebsites => false;

        public void DidReach(Reach reach)
        {
            check._reach = reach;
            check.Log($"reach {reach.Presentation} {reach.RoomReason}");
        }

        /// <summary>
        /// The veil is filled at alpha 230 and the resting panel at 200, so the veil is the more
        /// opaque of the two.
        /// </summary>
        public UIElement VeilContent(Reach reach) => Panel("Breathe first", Color.FromArgb(230, 23, 21, 42));

        public UIElement RestingContent(AppIdentity app, BlockDecision decision, BlockDecision.Resting situation) =>
            Panel(decision.Line(situation), Color.FromArgb(200, 23, 21, 42));

        private static Grid Panel(string text, Color fill) => new()
        {
            Background = new SolidColorBrush(fill),
            Children =
            {
                new TextBlock
                {
                    Text = text,
                    Foreground = new SolidColorBrush(Microsoft.UI.Colors.White),
                    FontSize = 24,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                },
            },
        };
    }
}
