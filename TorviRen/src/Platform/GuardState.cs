using System.Text.Json;
using Dalraro.Shared;

namespace TorviRen.Platform;

/// <summary>Where the service keeps its state. Shared, not SYSTEM's.</summary>
internal static class GuardFolders
{
    /// <summary>
    /// Creates the folder on every call, so callers can use the path at once; with debug false it
    /// is &lt;CommonApplicationData&gt;\Dalraro\Guard.
    /// </summary>
    public static string State(bool debug)
    {
        string root = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            debug ? "Dalraro-Debug" : "Dalraro", "Guard");
        Directory.CreateDirectory(root);
        return root;
    }

    /// <summary>
    /// Does not create the Logs subfolder itself; GuardLog.Write creates it before each append.
    /// </summary>
    public static string Logs(bool debug) => Path.Combine(State(debug), "Logs");
}

internal sealed class GuardClock : IGuardClock
{
    public GuardReading Read()
    {
        BootReading boot = BootClock.Read();
        // Pairs the boot identity and the time since boot with the local wall-clock time in one
        // reading.
        return new GuardReading(boot.BootId, boot.SinceBoot, DateTimeOffset.Now);
    }
}

internal sealed class GuardStore : IGuardStore
{
    private readonly string _path;

    public GuardStore(bool debug)
    {
        _path = Path.Combine(GuardFolders.State(debug), "commitment.json");
    }

    public (StoredKind, GuardCommitment?) Load()
    {
        try
        {
            if (!File.Exists(_path))
                return (StoredKind.None, null);

            GuardCommitment? commitment = JsonSerializer.Deserialize(File.ReadAllBytes(_path), GuardJsonContext.Default.GuardCommitment);
            // A missing file is None, while JSON that parses to null or fails to read or parse is
            // Unreadable, so callers can tell nothing saved from something saved but lost.
            return commitment is null ? (StoredKind.Unreadable, null) : (StoredKind.Commitment, commitment);
        }
        catch (JsonException)
        {
            return (StoredKind.Unreadable, null);
        }
        catch (IOException)
        {
            return (StoredKind.Unreadable, null);
        }
        catch (UnauthorizedAccessException)
        {
            return (StoredKind.Unreadable, null);
        }
    }

    public void Save(GuardCommitment commitment)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(_path)!);

        // Written, flushed to disc, then swapped in whole — so a service shutting down underneath
        // this never leaves a half-written file.
        string scratch = $"{_path}.{Environment.ProcessId}.tmp";
        // The process id in the scratch name keeps two processes from writing the same scratch
        // file; no exception is caught here, so failures reach the caller.
        using (var stream = new FileStream(scratch, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            JsonSerializer.Serialize(stream, commitment, GuardJsonContext.Default.GuardCommitment);
            stream.Flush(flushToDisk: true);
        }

        File.Move(scratch, _path, overwrite: true);
    }

    public void Remove()
    {
        try
        {
            // Deleting a file that doesn't exist is not an error, so Remove is harmless when
            // nothing is stored.
            File.Delete(_path);
        }
        catch (IOException)
        {
            // Can't remove it.
        }
        catch (UnauthorizedAccessException)
        {
        }
    }
}

/// <summary>
/// Only the guard's own lifecycle goes in this log.
/// </summary>
internal sealed class GuardLog : IGuardLog
{
    /// <summary>
    /// 128 KiB, that is 131,072 bytes.
    /// </summary>
    private const long MaxBytes = 128 * 1024;

    private readonly string _path;
    private readonly Lock _gate = new();

    public GuardLog(bool debug)
    {
        string folder = GuardFolders.Logs(debug);
        _path = Path.Combine(folder, "guard.log");
    }

    public void Write(string line)
    {
        using (_gate.EnterScope())
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path)!);

                // The size is checked before appending, so the file can pass the limit by one line
                // before it is cleared.
                if (File.Exists(_path) && new FileInfo(_path).Length > MaxBytes)
                    File.Delete(_path); // No rotation; an oversized log starts over.

                // The O format gives a round-trip timestamp with its UTC offset; any IO or access
                // failure is swallowed, so logging never throws to its callers.
                File.AppendAllText(_path, string.Create(System.Globalization.CultureInfo.InvariantCulture, $"{DateTimeOffset.Now:O} {line}{Environment.NewLine}"));
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
