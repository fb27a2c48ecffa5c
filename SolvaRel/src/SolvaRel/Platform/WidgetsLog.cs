using System;
using System.IO;

namespace SolvaRel.Platform;

/// <summary>
/// Dalraro's local logs folder from here — this process's own packaging means
/// the assembly's own name isn't its package identity (<c>DalraroPlatform.LocalFolder</c>),
/// so the path has to be spelled out.
/// </summary>
internal sealed class WidgetsLog
{
    private readonly string _path;
    private readonly System.Threading.Lock _gate = new();

    public WidgetsLog(bool debug)
    {
        // Debug builds write to a separate folder, so their logs never mix with the release logs.
        _path = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            debug ? "Dalraro-Debug" : "Dalraro", "Logs", "widgets.log");
    }

    public void Write(string line)
    {
        // The lock keeps lines from concurrent callers from interleaving or racing the size check.
        lock (_gate)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
                // Past 256 KiB (262,144 bytes) the whole file is dropped and starts again, so the
                // log stays small at the cost of older lines.
                if (File.Exists(_path) && new FileInfo(_path).Length > 256 * 1024) File.Delete(_path);
                File.AppendAllText(_path,
                    $"{DateTimeOffset.Now:O} {line}{Environment.NewLine}");
            }
            catch (Exception e) when (e is IOException or UnauthorizedAccessException)
            {
                // a log that can't be written to isn't worth losing a card over
            }
        }
    }
}
