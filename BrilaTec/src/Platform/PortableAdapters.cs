using System;
using System.IO;
using Dalraro.Shared;

namespace BrilaTec.Platform;

/// <summary>The watcher's clock, on the box: wall-clock time and this boot's uptime.</summary>
internal sealed class WatcherClock : IWatcherClock
{
    /// <summary>
    /// Local wall-clock time, for the commitment check in WatcherLoop.
    /// </summary>
    public DateTimeOffset Now() => DateTimeOffset.Now;

    public BootReading Boot() => BootClock.Read();
}

/// <summary>Reads the commitment file through the shared contract.</summary>
internal sealed class SharedKeepAliveReader : IKeepAliveReader
{
    private readonly SharedFile<KeepAliveState> _file;

    public SharedKeepAliveReader(bool debug)
    {
        _file = SharedFolder.KeepAlive(SharedFolder.Default(debug));
    }

    /// <summary>
    /// A null result means there is no commitment, and every caller stands down on it.
    /// </summary>
    public KeepAliveState? Read() => _file.Read();
}

/// <summary>
/// Appends watcher.log under the per-user Dalraro folder, bounded in size so it cannot grow
/// without limit. A watcher that cannot write its log still runs: the log says what
/// happened, the watcher makes the thing happen.
/// </summary>
internal sealed class WatcherLog : IWatcherLog
{
    /// <summary>
    /// 128 KiB is 131072 bytes. Past that the whole file is deleted and started afresh, so it can
    /// exceed the limit by at most the one line written then.
    /// </summary>
    private const long MaxBytes = 128L * 1024;

    private readonly string _path;

    public WatcherLog(bool debug)
    {
        string root = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            debug ? "Dalraro-Debug" : "Dalraro",
            "Logs");
        _path = Path.Combine(root, "watcher.log");
    }

    public void Write(string line)
    {
        try
        {
            // Created on every write, so a Logs folder removed while the watcher runs comes back.
            Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
            if (File.Exists(_path) && new FileInfo(_path).Length > MaxBytes) File.Delete(_path);
            File.AppendAllText(_path, $"{DateTimeOffset.Now:O} {line}{Environment.NewLine}");
        }
        catch (IOException) { /* the box's problem to report, not the watcher's */ }
        catch (UnauthorizedAccessException) { }
    }
}
