using Microsoft.Win32;

namespace Dalraro.App.Shell;

/// <summary>
/// Registers the link scheme for the current user: it points at the running executable with the
/// link as its argument. HKCU only; written on start and corrected when it drifts (a moved install).
/// </summary>
internal static class Protocol
{
    /// <param name="scheme">The link scheme, case as written. Windows compares scheme names without case.</param>
    public static void Ensure(string scheme, string exePath)
    {
        if (exePath.Length == 0)
        {
            return;
        }
        // The path is quoted so spaces in an install folder survive, and %1 is quoted so the whole
        // link arrives as one argument.
        string command = "\"" + exePath + "\" \"%1\"";
        using var key = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + scheme);
        using var open = key.CreateSubKey("shell\\open\\command");
        // When the stored command already matches, nothing is written, so starts that change
        // nothing leave the registry untouched.
        if (open.GetValue(null) as string == command)
        {
            return;
        }
        key.SetValue(null, "URL:Dalraro");
        key.SetValue("URL Protocol", "");
        open.SetValue(null, command);
    }
}
