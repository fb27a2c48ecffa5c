/*
 * Chooses the UI string set at startup: the per-user registry setting and the Windows profile's
 * language list go to Strings.Resolve, and its result goes to Strings.Use.
 */
using System.Globalization;
using System.Security;
using Dalraro.Localization;
using Microsoft.Win32;

namespace SolvaRel;

/// <summary>Picks the display language from the user's setting, falling back to the system's languages.</summary>
internal static class DalraroLanguage
{
    private const string Key = "Software\\Dalraro";
    private const string Value = "Language";

    public static void Apply() => Strings.Use(Strings.Resolve(Setting(), WindowsLanguages()));

    private static string? Setting()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(Key);
            // A missing key or a non-string value yields null, as does a read error caught below.
            return key?.GetValue(Value) as string;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or SecurityException)
        {
            return null;
        }
    }

    private static IReadOnlyList<string> WindowsLanguages()
    {
        var languages = global::Windows.System.UserProfile.GlobalizationPreferences.Languages.ToList();
        // An empty profile list falls back to the current UI culture, so at least one language is
        // always passed.
        if (languages.Count == 0) languages.Add(CultureInfo.CurrentUICulture.Name);
        return languages;
    }
}
