using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using Microsoft.Win32;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Registry;

namespace Dalraro.Live.Platform;

/// <summary>
/// Calls back when any of the watched registry keys changes, or is created or deleted, for
/// as long as it lives.
/// </summary>
internal sealed class RegistryWatcher : IDisposable
{
    private readonly string[] _paths;
    private readonly Action _changed;
    private readonly Action<string> _log;
    // Not a thread-pool thread: it blocks for as long as the watcher lives.
    private readonly Thread _thread;
    /// <summary>
    /// Slot 0 of the wait list, so stopping wins when it is set at the same time as a change.
    /// </summary>
    private readonly ManualResetEvent _stop = new(false);

    public RegistryWatcher(IEnumerable<string> paths, Action changed, Action<string> log)
    {
        _paths = paths.ToArray();
        _changed = changed;
        _log = log;
        _thread = new Thread(Run) { IsBackground = true, Name = "Dalraro registry watcher" };
        _thread.Start();
    }

    public void Dispose()
    {
        _stop.Set();
        // Joining from the watcher's own thread, such as from a callback, would deadlock.
        // The watcher's own thread leaves the event to Run, which disposes it on its way out.
        if (Thread.CurrentThread == _thread) return;
        _thread.Join(TimeSpan.FromSeconds(5));
        // The event may be disposed while a thread that did not stop within five seconds still
        // waits on it.
        _stop.Dispose();
    }

    private void Run()
    {
        var keys = new RegistryKey?[_paths.Length];
        var changes = _paths.Select(_ => new AutoResetEvent(false)).ToArray();
        var signalled = new WaitHandle[] { _stop }.Concat(changes).ToArray();
        try
        {
            while (true)
            {
                bool changed = false;
                for (int i = 0; i < keys.Length; i++)
                {
                    // Keys that already exist stay open and armed; only missing ones are opened
                    // again.
                    if (keys[i] is not null) continue;
                    var key = Registry.CurrentUser.OpenSubKey(_paths[i]);
                    if (key is null) continue;
                    keys[i] = Arm(key, changes[i]) ? key : Close(key);
                    changed |= keys[i] is not null;
                }
                // A key that appears counts as a change, so its first contents are reported.
                if (changed) Notify();

                // The wait polls only while some key is still missing; once all exist it waits
                // only for events.
                int which = WaitHandle.WaitAny(signalled, keys.Any(key => key is null) ? Retry : Timeout.InfiniteTimeSpan);
                if (which == 0) break; // stopping
                if (which == WaitHandle.WaitTimeout) continue;

                int index = which - 1;
                // Notifications fire once per arming, so each wake re-arms; a key that cannot be
                // re-armed, for example one deleted, is closed and looked for again.
                if (keys[index] is not null && !Arm(keys[index]!, changes[index])) keys[index] = Close(keys[index]!);
                Notify();
            }
        }
        finally
        {
            foreach (var key in keys) key?.Dispose();
            foreach (var change in changes) change.Dispose();
            _stop.Dispose();
        }
    }

    private void Notify()
    {
        // A key can vanish between the change and the read it provokes, and Registry's own
        // failures are not what the watcher is for. The next change reads again.
        try { _changed(); }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or SecurityException)
        {
            _log($"Registry watcher: reading after a change failed ({ex.GetType().Name}, 0x{ex.HResult:X8}).");
        }
    }

    /// <summary>
    /// Asynchronous, non-recursive: the event fires on the next name or value change of this key
    /// only, not of its subkeys.
    /// </summary>
    private static bool Arm(RegistryKey key, AutoResetEvent changed) =>
        PInvoke.RegNotifyChangeKeyValue(
            key.Handle, false,
            REG_NOTIFY_FILTER.REG_NOTIFY_CHANGE_NAME | REG_NOTIFY_FILTER.REG_NOTIFY_CHANGE_LAST_SET,
            changed.SafeWaitHandle, true) == WIN32_ERROR.NO_ERROR;

    private static RegistryKey? Close(RegistryKey key) { key.Dispose(); return null; }

    // How often a key that does not exist yet is looked for again.
    private static readonly TimeSpan Retry = TimeSpan.FromSeconds(2);
}
