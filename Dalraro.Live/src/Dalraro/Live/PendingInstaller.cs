using System.Diagnostics;
using System.Globalization;
using Dalraro.Live.Platform;

namespace Dalraro.Live;

/// <summary>
/// A downloaded installer, kept ready; or a kept one, found again at startup.
/// </summary>
/// <remarks>
/// Only the build decides which installer is newer.
/// </remarks>
internal sealed record PendingInstaller(string Path, string Version, string Build)
{
    /// <summary>
    /// Kept files are named with this prefix and the build, as Dalraro-Setup-90.exe, so Find can
    /// match them by pattern.
    /// </summary>
    private const string Prefix = "Dalraro-Setup-";

    /// <summary>"2.2.0.9 (90)" is version and build; anything else is not one of ours.</summary>
    internal static (string Version, string Build)? ParseVersion(string? text)
    {
        if (string.IsNullOrWhiteSpace(text)) return null;

        var open = text.IndexOf('(', StringComparison.Ordinal);
        var close = text.IndexOf(')', StringComparison.Ordinal);
        if (open <= 0 || close <= open + 1) return null;

        var version = text[..open].Trim();
        var build = text[(open + 1)..close].Trim();

        // Only the first '(' and first ')' count, so trailing text after ')' is ignored.
        return version.Length > 0 && IsBuild(build) ? (version, build) : null;
    }

    /// <summary>A build is digits, by dots; nothing else.</summary>
    internal static bool IsBuild(string build) =>
        build.Length > 0 && build.Split('.').All(part => part.Length > 0 && part.All(char.IsAsciiDigit));

    /// <summary>
    /// Whether one build is later than another, by its dot-separated parts as numbers.
    /// </summary>
    internal static bool IsNewer(string build, string than)
    {
        // Anything not a build is never newer, and neither is a build compared with a non-build.
        if (!IsBuild(build) || !IsBuild(than)) return false;

        var parts = build.Split('.');
        var existing = than.Split('.');

        // Missing parts count as zero, so "90" and "90.0" are equal, and "90.1" is newer than
        // "90".
        for (var i = 0; i < Math.Max(parts.Length, existing.Length); i++)
        {
            // A part too long for a long throws OverflowException here.
            var a = i < parts.Length ? long.Parse(parts[i], CultureInfo.InvariantCulture) : 0;
            var b = i < existing.Length ? long.Parse(existing[i], CultureInfo.InvariantCulture) : 0;
            if (a != b) return a > b;
        }

        return false;
    }

    internal static PendingInstaller? Read(string path, string currentBuild,
        string? publisher, Action<string> log)
    {
        if (ParseVersion(FileVersionInfo.GetVersionInfo(path).FileVersion) is not var (version, build))
        {
            log($"Updates: {System.IO.Path.GetFileName(path)} isn't a Dalraro installer.");
            return null;
        }

        // An installer that is not newer than the installed build is dropped without a log line.
        if (!IsNewer(build, currentBuild)) return null;

        // With no publisher set, the signature is not checked.
        if (publisher is not null && !Authenticode.IsSignedBy(path, publisher))
        {
            log($"Updates: {System.IO.Path.GetFileName(path)} isn't signed by Dalraro's publisher.");
            return null;
        }

        return new PendingInstaller(path, version, build);
    }

    /// <summary>
    /// Copies a downloaded installer into the folder under its build and deletes the older
    /// ones; <c>null</c> where it isn't a newer installer of ours.
    /// </summary>
    internal static PendingInstaller? Keep(string downloaded, string folder, string currentBuild,
        string? publisher, Action<string> log)
    {
        if (Read(downloaded, currentBuild, publisher, log) is not { } pending) return null;

        // The name says which build.
        Directory.CreateDirectory(folder);
        // The build is digits and dots only, so the file name cannot escape the folder.
        var kept = System.IO.Path.Combine(folder, Prefix + pending.Build + ".exe");

        // Overwrite covers a second download of the same build.
        File.Copy(downloaded, kept, overwrite: true);
        // The names are compared ignoring case, as Windows paths are.
        foreach (var old in Directory.EnumerateFiles(folder, $"{Prefix}*.exe"))
            if (!string.Equals(old, kept, StringComparison.OrdinalIgnoreCase)) TryDelete(old);

        // The pending record points at the copy, not the download, which WinSparkle may remove.
        return pending with { Path = kept };
    }

    /// <summary>The newest build of the ones saved here; the others that don't qualify are deleted.</summary>
    internal static PendingInstaller? Find(string folder, string currentBuild,
        string? publisher, Action<string> log)
    {
        if (!Directory.Exists(folder)) return null;

        PendingInstaller? newest = null;
        // Files that no longer qualify, including ones older than or equal to the installed build
        // after an update, are cleared here.
        foreach (var file in Directory.EnumerateFiles(folder, $"{Prefix}*.exe"))
        {
            // One that is not a newer installer of ours is deleted.
            if (Read(file, currentBuild, publisher, log) is not { } pending) { TryDelete(file); continue; }

            // Only strictly newer replaces, so among equal builds the first one enumerated wins.
            if (newest is null || IsNewer(pending.Build, newest.Build)) newest = pending;
        }

        return newest;
    }

    private static void TryDelete(string file)
    {
        // A file that is locked or protected is left for a later pass.
        try { File.Delete(file); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
