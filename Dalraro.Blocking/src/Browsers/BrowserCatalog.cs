/*
 * Maps the recognized browsers to and from their executable file names, their engine's tab window
 * class and their default coverage, and finds which of them are installed. Installed reads the
 * Start-menu internet handlers from three registry locations and pulls each handler's executable
 * out of its command line with ExecutableIn. It keeps a handler only when that file exists and its
 * bare file name maps back through FromExecutable. It then checks browsers not yet found against
 * the fixed candidate paths of KnownPaths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using static Dalraro.Blocking.KnownBrowser;

namespace Dalraro.Blocking.Browsers;

/// OS facts about the recognized browsers, and which of them are installed.
public static class BrowserCatalog
{
    /// <summary>
    /// The name is lowercased first, so matching ignores case. Only a bare file name matches: a
    /// full path such as `C:\x\chrome.exe`, an unknown name or null all give null.
    /// </summary>
    public static KnownBrowser? FromExecutable(string? executable) =>
        executable?.ToLowerInvariant() switch
        {
            "msedge.exe" => Edge,
            "chrome.exe" => Chrome,
            "brave.exe" => Brave,
            "opera.exe" => Opera,
            "vivaldi.exe" => Vivaldi,
            "firefox.exe" => Firefox,
            _ => null
        };

    /// <summary>
    /// Any value outside the five named cases, Firefox included, falls through to firefox.exe.
    /// </summary>
    public static string Executable(KnownBrowser browser) =>
        browser switch
        {
            Edge => "msedge.exe",
            Chrome => "chrome.exe",
            Brave => "brave.exe",
            Opera => "opera.exe",
            Vivaldi => "vivaldi.exe",
            _ => "firefox.exe"
        };

    /// Tab windows have one class per engine: Firefox's, and Chromium's for
    /// every other browser.
    public static bool IsTabWindowClass(KnownBrowser browser, string windowClass) =>
        browser == Firefox
            ? windowClass == "MozillaWindowClass"
            : windowClass == "Chrome_WidgetWin_1";

    /// Opera is covered only through window rests, Vivaldi not yet, every other browser fully.
    public static CoverageState DefaultCoverage(KnownBrowser browser) => browser switch
    {
        Opera => CoverageState.WindowRests,
        Vivaldi => CoverageState.NotCoveredYet,
        _ => CoverageState.Covered
    };

    /// Whether a miss can teach anything about the browser.
    public static bool LearnsFromMiss(KnownBrowser browser) => browser is Opera or Vivaldi or Firefox;

    /// Which installed browsers the app can find: the registry's Start-menu internet
    /// handlers first, then known install paths for the ones not registered there.
    public static IReadOnlySet<KnownBrowser> Installed()
    {
        var found = new HashSet<KnownBrowser>();
        // Per-user, machine-wide and 32-bit registry views; a browser registered in several of
        // them is counted once because found is a set.
        foreach (var (hive, subKey) in new[]
        {
            (Registry.CurrentUser, @"SOFTWARE\Clients\StartMenuInternet"),
            (Registry.LocalMachine, @"SOFTWARE\Clients\StartMenuInternet"),
            (Registry.LocalMachine, @"SOFTWARE\WOW6432Node\Clients\StartMenuInternet")
        })
        {
            using var clients = hive.OpenSubKey(subKey);
            if (clients is null) continue;
            foreach (var name in clients.GetSubKeyNames())
            {
                // The default value of this key is the command line that launches the handler.
                using var command = clients.OpenSubKey(name + @"\shell\open\command");
                if (command?.GetValue(null) is not string line) continue;
                // A registration whose executable is gone from disk is skipped.
                if (ExecutableIn(line) is not { } path || !File.Exists(path)) continue;
                // Only recognized browsers count.
                if (FromExecutable(Path.GetFileName(path)) is { } browser) found.Add(browser);
            }
        }
        // Path probing runs only for browsers the registry did not already yield.
        foreach (var browser in Enum.GetValues<KnownBrowser>())
            if (!found.Contains(browser) && KnownPaths(browser).Any(File.Exists)) found.Add(browser);
        return found;
    }

    /// The executable of a handler's command line: quoted when spaced, bare up
    /// to `.exe` otherwise.
    internal static string? ExecutableIn(string commandLine)
    {
        var command = commandLine.Trim();
        // Quoted form returns the text between the first two quotes, so `"C:\Program
        // Files\Brave\brave.exe" --x` gives `C:\Program Files\Brave\brave.exe`; close <= 1 (no
        // closing quote, or `""`) gives null.
        if (command.StartsWith('"'))
        {
            var close = command.IndexOf('"', 1);
            return close <= 1 ? null : command[1..close];
        }
        // Unquoted form cuts just after the first `.exe`, so `C:\x\opera.exe --y` gives
        // `C:\x\opera.exe`; exe <= 0 means no `.exe` or nothing before it, giving null.
        var exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
        return exe <= 0 ? null : command[..(exe + 4)];
    }

    /// <summary>
    /// Candidate install locations under Program Files, Program Files (x86) or per-user local app
    /// data; Installed keeps a browser if any one of them exists.
    /// </summary>
    static IEnumerable<string> KnownPaths(KnownBrowser browser)
    {
        var x86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
        var x64 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        return browser switch
        {
            Edge =>
            [
                Path.Combine(x86, @"Microsoft\Edge\Application\msedge.exe"),
                Path.Combine(x64, @"Microsoft\Edge\Application\msedge.exe"),
            ],
            Chrome =>
            [
                Path.Combine(x64, @"Google\Chrome\Application\chrome.exe"),
                Path.Combine(local, @"Google\Chrome\Application\chrome.exe"),
            ],
            Brave =>
            [
                Path.Combine(x64, @"BraveSoftware\Brave-Browser\Application\brave.exe"),
                Path.Combine(local, @"BraveSoftware\Brave-Browser\Application\brave.exe"),
            ],
            Opera =>
            [
                Path.Combine(local, @"Programs\Opera\opera.exe"),
                Path.Combine(x64, @"Opera\opera.exe"),
            ],
            Vivaldi =>
            [
                Path.Combine(local, @"Vivaldi\Application\vivaldi.exe"),
                Path.Combine(x64, @"Vivaldi\Application\vivaldi.exe"),
            ],
            _ =>
            [
                Path.Combine(x64, @"Mozilla Firefox\firefox.exe"),
                Path.Combine(local, @"Mozilla Firefox\firefox.exe"),
            ]
        };
    }
}
