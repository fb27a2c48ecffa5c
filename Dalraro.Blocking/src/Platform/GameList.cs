using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Dalraro.Blocking.Platform;

/// The games Windows knows about: of the apps in its game config store, the
/// ones that matched a real executable.
public static class GameList
{
    static HashSet<string>? _paths;
    static DateTime _read;

    /// Whether the executable is a game Windows is tracking. The list changes only
    /// when a game is added or removed, so it is re-read every few minutes
    /// rather than on every lookup, and goes stale by at most that much.
    public static bool IsGame(string? executablePath)
    {
        if (executablePath is null) return false;
        // Re-read when never read or older than five minutes; both fields are set together so a
        // failed read leaves the next call to retry.
        if (_paths is null || DateTime.UtcNow - _read > TimeSpan.FromMinutes(5))
        {
            _paths = Read();
            _read = DateTime.UtcNow;
        }
        return _paths.Contains(executablePath);
    }

    static HashSet<string> Read()
    {
        // Case-insensitive because Windows paths compare that way and callers may pass differently
        // cased paths.
        var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        using var children = Registry.CurrentUser.OpenSubKey(@"System\GameConfigStore\Children");
        // No game config store means no known games, not an error.
        if (children is null) return result;
        foreach (var id in children.GetSubKeyNames())
        {
            using var child = children.OpenSubKey(id);
            if (child?.GetValue("MatchedExeFullPath") is string path) result.Add(path);
        }
        return result;
    }
}
