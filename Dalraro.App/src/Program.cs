/*
 * Sets up COM wrappers and crash logging, answers version and uninstall queries without any UI,
 * applies the UI language, then either hands the arguments over and exits or starts the WinUI
 * application.
 */
using Dalraro.App.Debug;
using Dalraro.App.Settings;
using Dalraro.App.Tray;
using Dalraro.Design;
using Dalraro.Live;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using WinRT;

namespace Dalraro.App;

public static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        ComWrappersSupport.InitializeComWrappers();

        AppDomain.CurrentDomain.UnhandledException += (_, e) =>
            CrashLog.Write(e.ExceptionObject as Exception);
        TaskScheduler.UnobservedTaskException += (_, e) => CrashLog.Write(e.Exception);

        var options = LaunchOptions.Parse(args);

        if (options.PrintVersion) return Release.PrintVersion();
        if (options.CanUninstall) return Release.CanUninstall();

        // "--lang", then Dalraro's own switch, then Windows.
        var language = Strings.Resolve(
            options.Language ?? Dalraro.App.Settings.Language.Read(),
            Dalraro.App.Settings.Language.WindowsLanguages());
        Strings.Use(language);
        Dalraro.App.Settings.Language.SetProcessLanguage(language);

        Mutex? single = null;
        if (options.IsTestRun)
        {
            // Only a theme other than dusk or contrast gives light, e.g. "dawn"; text scale
            // defaults to 1.
            var dark = options.Theme is null or ("dusk" or "contrast");
            Appearance.Pin(new Appearance.Pinned(
                dark, options.Theme == "contrast", options.ReduceMotion,
                options.ReduceTransparency, options.TextScale ?? 1));
            Appearance.TextZoom = options.Zoom;
        }
        if (!options.IsTestRun) AppUserModel.SetForProcess(AppUserModel.Id(false));

        if (!options.IsTestRun && !options.Raw.Contains("--live-check"))
        {
            // The out flag is true only for the process that created the session-local mutex.
            single = new Mutex(true, @"Local\Dalraro", out var first);
            if (!first)
            {
                // A second instance tries NotifyIcon.HandOver up to 50 times at 100 ms intervals,
                // about five seconds, and exits with 0 either way.
                for (var attempt = 0; attempt < 50; attempt++)
                {
                    if (NotifyIcon.HandOver(args)) break;
                    Thread.Sleep(100);
                }
                return 0;
            }
        }

        Application.Start(initialize =>
        {
            SynchronizationContext.SetSynchronizationContext(
                new DispatcherQueueSynchronizationContext(DispatcherQueue.GetForCurrentThread()));
            new App(options);
        });
        // Keeps the mutex reachable until Application.Start returns, so collection cannot release
        // the name while the app runs.
        GC.KeepAlive(single);
        return 0;
    }
}
