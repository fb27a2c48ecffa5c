using Dalraro.AppCore;
using Microsoft.Win32;

namespace Dalraro.Live.Platform;

/// <summary>
/// Whether the tray icon is shown in the taskbar or tucked away in the overflow, as Windows records
/// it for each app under the user's NotifyIconSettings key.
/// </summary>
internal static class NotifyIconRecords
{
    public static OrbVisibility Read(string key, string appPath, Guid? orbGuid)
    {
        using var records = Registry.CurrentUser.OpenSubKey(key);
        if (records is null) return OrbVisibility.Unknown;
        foreach (var id in records.GetSubKeyNames())
        {
            using var record = records.OpenSubKey(id);
            if (record is null) continue;
            var ours = string.Equals(record.GetValue("ExecutablePath") as string, appPath, StringComparison.OrdinalIgnoreCase)
                || (orbGuid is { } guid && record.GetValue("IconGuid") is string recorded
                    && Guid.TryParse(recorded, out var icon) && icon == guid);
            if (!ours) continue;
            return record.GetValue("IsPromoted") is int promoted && promoted != 0 ? OrbVisibility.Shown : OrbVisibility.Hidden;
        }
        return OrbVisibility.Unknown;
    }
}
