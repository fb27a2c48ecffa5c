/*
 * Hosts the WinUI application: the constructor turns the parsed launch options into a requested
 * theme, and OnLaunched then starts the gallery host, the live check or the app shell, in that
 * order of precedence.
 */
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using System;
using System.Linq;

namespace Dalraro.App;

public partial class App : Application
{
    private readonly LaunchOptions _options;

    public App(LaunchOptions options)
    {
        _options = options;

        // Any other theme on a normal run keeps the system theme; only a test run with no theme is
        // forced dark.
        if (options.Theme == "dawn") RequestedTheme = ApplicationTheme.Light;
        else if (options.Theme is "dusk" or "contrast") RequestedTheme = ApplicationTheme.Dark;
        else if (options.IsTestRun && options.Theme is null) RequestedTheme = ApplicationTheme.Dark;

        InitializeComponent();
        // Closing windows does not stop the dispatcher; shutdown has to be requested explicitly.
        DispatcherShutdownMode = DispatcherShutdownMode.OnExplicitShutdown;
        UnhandledException += (_, e) => CrashLog.Write(e.Exception);
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        if (_options.Gallery is not null
            || _options.GalleryBatch is not null
            || _options.ListGallery)
        {
            Gallery.GalleryHost.RunAsync(_options);
            return;
        }

        if (_options.Raw.Contains("--live-check"))
        {
            new Debug.LiveCheck(DispatcherQueue.GetForCurrentThread()).Run();
            return;
        }

        var shell = new Shell.AppShell(_options, DispatcherQueue.GetForCurrentThread());
        Shell = shell;
        shell.Start();
    }

    internal Shell.AppShell? Shell { get; private set; }
}
