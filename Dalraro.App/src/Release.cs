using System;
using System.Globalization;
using Dalraro.App.Main;
using Dalraro.Live;
using Dalraro.Shared;

namespace Dalraro.App;

/// <summary>
/// What this build is: its version and build number (from the assembly, as About shows them), and
/// what its updates are checked against. A build signed for release sets the key and publisher;
/// without them updates stay off.
/// </summary>
internal static class Release
{
    public static string Version => AboutFacts.Current.Version;
    public static string Build => AboutFacts.Current.Build;
    public static string? UpdatePublicKey => null;
    public static string? Publisher => null;
    public const string FeedBase = "https://dalraro.example/windows";

    /// <summary><c>--version</c>: prints "version (build)".</summary>
    public static int PrintVersion()
    {
        Console.WriteLine($"{Version} ({Build})");
        return 0;
    }

    /// <summary><c>--can-uninstall</c>: 0 when nothing holds Dalraro; otherwise 1, with the time
    /// the Ultra-Hard commitment runs until printed for the installer.</summary>
    public static int CanUninstall()
    {
        var until = UninstallCheck.WaitsUntil(UninstallCheck.ReadKeepAlive(), DateTimeOffset.Now, BootClock.Read());
        if (until is not { } end) return 0;
        Console.WriteLine(end.ToString("o", CultureInfo.InvariantCulture));
        return 1;
    }
}
