using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Dalraro.Live.Platform;

internal static partial class AppSources
{
    /// <summary>
    /// Compared as a path prefix through IsUnder; when the folder cannot be resolved it is empty
    /// and IsUnder then matches nothing.
    /// </summary>
    private static readonly string WindowsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Windows);

    private static readonly HashSet<string> Launchers = new(StringComparer.OrdinalIgnoreCase)
    {
        "chrome_proxy.exe", "msedge_proxy.exe", "brave_proxy.exe", "vivaldi_proxy.exe"
    };

    /// <summary>
    /// The executable a launch record names, the way the user meant it, or <c>null</c>
    /// when it names nothing the user would have started. A Squirrel <c>Update.exe</c>
    /// launch names the program it starts; browser proxies, uninstallers, the installer
    /// cache and anything under \Windows started with arguments are skipped.
    /// </summary>
    public static string? Executable(string target, string arguments)
    {
        if (string.IsNullOrWhiteSpace(target) || !target.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            return null;

        string name = Path.GetFileName(target);

        // A Squirrel stub is resolved before the skip rules, so the program it starts is returned
        // even when the stub itself would be skipped.
        if (name.Equals("update.exe", StringComparison.OrdinalIgnoreCase))
        {
            string? launched = ProcessStart(arguments);
            // Without a --processStart argument the stub falls through and is judged as an
            // ordinary executable.
            if (launched != null)
                return Squirrel(Path.GetDirectoryName(target) ?? "", launched);
        }

        if (Launchers.Contains(name) || IsUninstaller(name) || IsInstallerCache(target))
            return null;
        // System programs launched bare are kept; with arguments they are taken as plumbing rather
        // than something the user picked.
        if (!string.IsNullOrWhiteSpace(arguments) && IsUnder(target, WindowsFolder))
            return null;
        // Checked last, so a record that names a missing file yields null rather than a path that
        // cannot be blocked.
        if (!File.Exists(target))
            return null;
        return target;
    }

    /// <summary>
    /// Matches on the file name only, so "unins000.exe" and "MyUninstaller.exe" are both skipped.
    /// </summary>
    public static bool IsUninstaller(string name) =>
        name.StartsWith("unins", StringComparison.OrdinalIgnoreCase) ||
        name.Contains("uninst", StringComparison.OrdinalIgnoreCase);

    /// <summary>Every executable a Windows program entry for a game points at.</summary>
    public static HashSet<string> GamePaths(string key)
    {
        var paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        using RegistryKey? games = Registry.CurrentUser.OpenSubKey(key);
        // A missing key gives an empty set rather than an error.
        foreach (string name in games?.GetSubKeyNames() ?? [])
        {
            using RegistryKey? entry = games!.OpenSubKey(name);
            // Entries whose Type is 2 are not taken as pointing at a game executable.
            if (entry is null || entry.GetValue("Type") is 2)
                continue;
            if (entry.GetValue("MatchedExeFullPath") is string path && path.Length > 0 && File.Exists(path))
                paths.Add(path);
        }
        return paths;
    }

    /// <summary>File Explorer's name for the program, or the executable's own name when it has none.</summary>
    public static string DisplayName(string path)
    {
        try
        {
            var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            // FileDescription wins; ProductName is the fallback, and blank values count as absent.
            string? described = !string.IsNullOrWhiteSpace(info.FileDescription) ? info.FileDescription : info.ProductName;
            if (!string.IsNullOrWhiteSpace(described))
                return described.Trim();
        }
        catch (FileNotFoundException) { }
        return Path.GetFileNameWithoutExtension(path);
    }

    /// <summary>
    /// The appended backslash stops "C:\Windows" from matching "C:\WindowsApps\x.exe"; a trailing
    /// one on the folder is trimmed first so it is not doubled.
    /// </summary>
    public static bool IsUnder(string path, string folder) =>
        folder.Length > 0 && path.StartsWith(folder.TrimEnd('\\') + '\\', StringComparison.OrdinalIgnoreCase);

    /// <summary>The executable a Squirrel helper was asked to start.</summary>
    /// <remarks>Quoted, and sometimes not.</remarks>
    internal static string? ProcessStart(string arguments)
    {
        // A null argument string is matched as empty, so it yields null rather than throwing.
        var match = ProcessStartPattern().Match(arguments ?? "");
        return match.Success ? match.Groups["exe"].Value : null;
    }

    /// <summary>Where Squirrel keeps a named executable: beside its stub, or in the newest app-&lt;version&gt; folder.</summary>
    private static string? Squirrel(string root, string executable)
    {
        // Only a bare file name is accepted, so a name such as "..\x.exe" cannot reach outside the
        // Squirrel root.
        if (Path.GetFileName(executable) != executable || !executable.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            return null;
        string beside = Path.Combine(root, executable);
        if (File.Exists(beside))
            return beside;
        if (!Directory.Exists(root))
            return null;
        // "app-1.10.0" outranks "app-1.9.0" because versions compare numerically; a suffix that
        // does not parse sorts as 0.0, below every real version.
        return Directory.EnumerateDirectories(root, "app-*")
                 .Select(folder => (Folder: folder,
                     Version: System.Version.TryParse(Path.GetFileName(folder)[4..], out var version) ? version : new(0, 0)))
                 .OrderByDescending(found => found.Version)
                 .Select(found => Path.Combine(found.Folder, executable))
                 .FirstOrDefault(File.Exists);
    }

    private static bool IsInstallerCache(string target) =>
        IsUnder(target, Path.Combine(WindowsFolder, "Installer"));

    /// <summary>
    /// Either a quoted name, which may contain spaces, or the first run of non-blank characters;
    /// both fill the same "exe" group.
    /// </summary>
    [GeneratedRegex("--processStart(?:AndWait)?\\s+(?:\"(?<exe>[^\"]+)\"|(?<exe>\\S+))",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant)]
    private static partial Regex ProcessStartPattern();
}
