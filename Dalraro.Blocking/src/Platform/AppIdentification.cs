using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Dalraro.Blocking.Platform;

/// Who a window belongs to: package when there is one, the executable
/// otherwise, and pid:N for the processes that have neither.
public static class AppIdentification
{
    /// Identities by process id, reused for as long as the process runs.
    static readonly Dictionary<int, AppIdentity> Cache = new();

    /// The owner of a window, worked out at most once per process for as long as it runs.
    public static AppIdentity Identify(nint hwnd)
    {
        var pid = Windows.ContentProcessId(hwnd);
        // A pid is reused by Windows after its process exits, so a cached entry counts only while
        // the process is still alive.
        lock (Cache) if (Cache.TryGetValue(pid, out var cached) && cached is not null && IsAlive(pid))
                return cached;
        var identity = Identify(pid);
        lock (Cache) Cache[pid] = identity;
        return identity;
    }

    static bool IsAlive(int pid)
    {
        try { using var p = Process.GetProcessById(pid); return !p.HasExited; }
        catch (ArgumentException) { return false; }
    }

    public static AppIdentity? Identify(int pid)
    {
        // Windows owned by this app itself, and pid 0, are never identified; the caller gets null.
        if (pid == Environment.ProcessId || pid == 0) return null;
        var path = Windows.ExecutablePath(pid);
        var package = Windows.PackageFullName(pid);
        if (package is not null)
        {
            // The package name is the part before the first underscore.
            var name = package.Split('_')[0];
            // Name_Version_Architecture_ResourceId_PublisherId: the first and last part make the family name.
            var candidate = package.Split('_') is { Length: >= 5 } p ? $"{p[0]}_{p[^1]}" : null;
            return new(name, DisplayName(path, name), pid, GameList.IsGame(path) ? "games" : null, path, candidate);
        }
        if (path is null)
        {
            // With neither package nor path, the pid is the only identity and changes with every
            // launch.
            return new($"pid:{pid}", $"pid {pid}", pid, null, null, null);
        }
        // Lowercased so that the same executable gives one identity however its path is cased.
        var file = Path.GetFileName(path).ToLowerInvariant();
        return new(file, DisplayName(path, file), pid, GameList.IsGame(path) ? "games" : null, path, null);
    }

    /// Best first: what the binary says it is, then the filename, then the fallback.
    static string DisplayName(string? path, string fallback)
    {
        if (path is not null) try
        {
            var info = FileVersionInfo.GetVersionInfo(path);
            var name = string.IsNullOrWhiteSpace(info.FileDescription) ? info.ProductName : info.FileDescription;
            if (!string.IsNullOrWhiteSpace(name)) return name.Trim();
        }
        catch (FileNotFoundException) { }
        return path is null ? fallback : Path.GetFileNameWithoutExtension(path);
    }

    /// Every top-level app window the app's process owns.
    public static List<nint> WindowsOf(AppIdentity app) => [.. Windows.TopLevel().Where(h => Windows.IsAppWindow(h) && Windows.ContentProcessId(h) == app.ProcessId)];
}
