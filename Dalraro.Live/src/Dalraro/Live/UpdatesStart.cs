using Dalraro.Live.Platform;

namespace Dalraro.Live;

public sealed partial class Updates
{
    /// <summary>
    /// Starts the updater: its feed, key and details, its callbacks, its own timeline of checks; and
    /// offers an installer already kept from before. Without a key to check downloads against, or
    /// without WinSparkle, updates stay off.
    /// </summary>
    public unsafe void Start()
    {
        if (_started) return;
        if (_options.PublicKey is not { } key)
        {
            _options.Log("Updates: there is no key to check downloads against; updates are off.");
            return;
        }
        try
        {
            s_current = this;
            if (!WinSparkle.Configure(_options.UpdaterLanguage, _options.FeedUrl, key, _options.RegistryPath))
            {
                _options.Log("Updates: the updater refused the key; updates are off.");
                s_current = null;
                return;
            }
            WinSparkle.SetAppDetails("Dalraro", "Dalraro", _options.Version);
            WinSparkle.SetAppBuildVersion(_options.Build);
            WinSparkle.SetUpdateCheckInterval((int)_options.Interval.TotalSeconds);
            WinSparkle.SetAutomaticCheckForUpdates(_automatic ? 1 : 0);
            WinSparkle.SetErrorCallback(&OnError);
            WinSparkle.SetDidFindUpdateCallback(&OnFound);
            WinSparkle.SetDidNotFindUpdateCallback(&OnNotFound);
            WinSparkle.SetUpdateCancelledCallback(&OnEnded);
            WinSparkle.SetUpdateSkippedCallback(&OnEnded);
            WinSparkle.SetUpdatePostponedCallback(&OnEnded);
            WinSparkle.SetUpdateDismissedCallback(&OnEnded);
            WinSparkle.SetCanShutdownCallback(&OnCanShutdown);
            WinSparkle.SetShutdownRequestCallback(&OnShutdownRequest);
            WinSparkle.SetUserRunInstallerCallback(&OnRunInstaller);
            WinSparkle.Init();
        }
        catch (DllNotFoundException)
        {
            _options.Log("Updates: WinSparkle isn't beside the app; updates are off.");
            s_current = null;
            return;
        }
        _started = true;
        _pending = PendingInstaller.Find(_options.PendingFolder, _options.Build, _options.Publisher, _options.Log);
        if (_pending is not null) AnnounceKept();
    }
}
