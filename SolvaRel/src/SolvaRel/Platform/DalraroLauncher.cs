using System;
using System.Diagnostics;
using System.IO;
using Dalraro.Shared;
using SolvaRel.Board;
using Windows.Win32;

namespace SolvaRel.Platform;

/// <summary>
/// How a card's button gets Dalraro.
/// </summary>
/// <remarks>
/// The path to Dalraro is next to this assembly, not from the registry.
///
/// <para>
/// First asks Windows to open the URL. Starting Dalraro directly is the fallback when Windows
/// doesn't.
/// </para>
/// </remarks>
internal sealed class DalraroLauncher : ILinkOpener
{
    private readonly bool _debug;
    private readonly WidgetsLog _log;

    public DalraroLauncher(bool debug, WidgetsLog log)
    {
        _debug = debug;
        _log = log;
    }

    public void Open(DalraroLink link)
    {
        ArgumentNullException.ThrowIfNull(link);

        // Debug builds use their own URL scheme so a link never reaches the other build.
        var uri = link.ToUri(_debug ? "dalraro-debug" : "dalraro");

        // lets the launched process take the foreground
        PInvoke.AllowSetForegroundWindow(PInvoke.ASFW_ANY);

        // fire-and-forget: a widget page has no one to await it
        _ = OpenAsync(uri);
    }

    private async System.Threading.Tasks.Task OpenAsync(Uri uri)
    {
        try
        {
            // A false result is treated like an exception: both fall through to starting Dalraro
            // directly.
            if (await Windows.System.Launcher.LaunchUriAsync(uri).AsTask().ConfigureAwait(false))
            {
                return;
            }
        }
        catch (Exception e) when (e is System.Runtime.InteropServices.COMException
            or ArgumentException or InvalidOperationException or UnauthorizedAccessException)
        {
            _log.Write($"Windows' launcher refused a link (0x{e.HResult:X8})");
        }

        // The path comes from this assembly's folder, so the fallback works only when Dalraro.exe
        // ships beside it.
        var exe = Path.Combine(AppContext.BaseDirectory, "Dalraro.exe");
        if (!File.Exists(exe))
        {
            _log.Write("Dalraro.exe isn't beside the provider");
            return;
        }

        try
        {
            // Passed as an argument, not as part of a formatted string: a quote in the path
            // would otherwise split or corrupt it.
            using var process = Process.Start(new ProcessStartInfo(exe)
            {
                ArgumentList = { uri.OriginalString },
                UseShellExecute = false,
            });
        }
        catch (Exception e) when (e is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
            _log.Write($"couldn't start Dalraro ({e.GetType().Name})");
        }
    }
}
