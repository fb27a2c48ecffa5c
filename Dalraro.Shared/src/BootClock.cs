using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
namespace Dalraro.Shared;
/// <summary>
/// One point in boot time: which boot this is, and how long the machine had been
/// running when the reading was taken.
/// </summary>
/// <remarks>
/// <para>
/// The two halves matter together. <see cref="SinceBoot"/> by itself cannot tell
/// one boot from the next. Only the <see cref="BootId"/> tells a caller that a
/// reading it holds no longer belongs to this boot.
/// </para>
/// <para>
/// The id is derived, so nothing has to write it. It comes from a number Windows
/// keeps in the registry and changes at every boot. Should that value be absent or
/// unreadable, the id falls back to one derived from the wall clock.
/// </para>
/// </remarks>
public readonly record struct BootReading(string BootId, TimeSpan SinceBoot);
/// <summary>
/// Reads how long the machine has been running and which boot it is in.
/// </summary>
[SupportedOSPlatform("windows")]
public static partial class BootClock
{
    private const string BootIdKey = @"SYSTEM\CurrentControlSet\Control\Session Manager\Memory Management\PrefetchParameters";
    /// <summary>
    /// Evaluated once per process, so every reading in one process shares the same id, even when it
    /// came from the wall-clock fallback.
    /// </summary>
    private static readonly Lazy<string> s_bootId = new(ReadBootId);
    /// <summary>
    /// Reads the interrupt-time counter, in 100-nanosecond units since boot.
    /// </summary>
    [LibraryImport("api-ms-win-core-realtime-l1-1-1.dll")]
    private static partial void QueryInterruptTime(out ulong interruptTime);
    /// <summary>Reads which boot this is and how long it had been running, together.</summary>
    public static BootReading Read() => new(BootId, SinceBoot);
    /// <summary>How long this boot has been running, as the interrupt-time counter reports it.</summary>
    public static TimeSpan SinceBoot
    {
        get
        {
            QueryInterruptTime(out ulong interruptTime);
            // Interrupt time counts 100-nanosecond units, the same size as a TimeSpan tick, so no
            // scaling is needed.
            return TimeSpan.FromTicks((long)interruptTime);
        }
    }
    /// <summary>
    /// A value that is equal for every reading taken within one boot and different
    /// for any other.
    /// </summary>
    public static string BootId => s_bootId.Value;
    private static string ReadBootId()
    {
        try
        {
            using RegistryKey? key = Registry.LocalMachine.OpenSubKey(BootIdKey);
            // A DWORD value comes back as int; the uint cast keeps ids with the top bit set
            // positive, so -1 becomes boot-4294967295.
            if (key?.GetValue("BootId") is int value)
                return string.Create(
                    System.Globalization.CultureInfo.InvariantCulture, $"boot-{(uint)value}");
        }
        catch (Exception ex) when (ex is System.Security.SecurityException or UnauthorizedAccessException or IOException)
        {
            // Fall through: the id still has to distinguish boots for callers
            // that read it, just not from the kernel's own number.
        }
        // Reached when the key or value is absent, the value is not a DWORD, or reading it threw
        // one of the caught exceptions.
        DateTimeOffset bootedAt = DateTimeOffset.UtcNow - SinceBoot;
        // Rounded to the minute so a second reading on the same boot produces the
        // same id despite the jitter in the wall clock, rather than a new one each time.
        DateTimeOffset rounded = new(
            bootedAt.Year, bootedAt.Month, bootedAt.Day, bootedAt.Hour, bootedAt.Minute, 0, TimeSpan.Zero);
        // Rounds half up on the seconds: a boot estimated at 10:04:30 gives an id ending 1005, and
        // one at 10:04:29 gives 1004.
        if (bootedAt.Second >= 30)
            rounded = rounded.AddMinutes(1);
        return string.Create(System.Globalization.CultureInfo.InvariantCulture, $"booted-{rounded:yyyyMMddHHmm}");
    }
}
