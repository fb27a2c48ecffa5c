using Microsoft.Win32;
using System.Globalization;
using Windows.Globalization;
using Windows.System.UserProfile;
using Windows.Win32;

namespace Dalraro.App.Settings;

/// <summary>
/// The one preference the app stores itself, deliberately narrow and
/// deliberately here rather than in the settings document.
///
/// A language must be in effect before the first window is built, while the
/// settings document is something the app has usually read already and will
/// rewrite wholesale. Keeping the value in a registry name it alone owns
/// means the document stays entirely the core's.
/// </summary>
internal static class Language
{
    /// <summary>
    /// Per-user key; the Language value under it is owned only by this class.
    /// </summary>
    private const string Key = @"Software\Dalraro";
    private const string Value = "Language";

    public static string? Read()
    {
        using var key = Registry.CurrentUser.OpenSubKey(Key);
        // Null when the key or value is absent, or when the value is not a string.
        return key?.GetValue(Value) as string;
    }

    public static void Write(string value)
    {
        // CreateSubKey opens the key if it already exists, so writing twice just overwrites the
        // value.
        using var key = Registry.CurrentUser.CreateSubKey(Key);
        key.SetValue(Value, value);
    }

    /// <summary>
    /// What Windows asks strings for, highest preference first; falls back to
    /// the current UI culture when Windows reports none.
    /// </summary>
    public static IReadOnlyList<string> WindowsLanguages()
    {
        var languages = GlobalizationPreferences.Languages.ToList();
        if (languages.Count == 0)
        {
            // Guarantees callers always get at least one entry.
            languages.Add(CultureInfo.CurrentUICulture.Name);
        }

        return languages;
    }

    /// <summary>Apply a language to this process's Win32 resource lookups.</summary>
    public static void SetProcessLanguage(string language)
    {
        // SetProcessPreferredUILanguages takes a NUL-separated list of
        // language names that ends with an extra NUL.
        var resource = language switch
        {
            "es" => "es-ES",
            "de" => "de-DE",
            "ja" => "ja-JP",
            "qps-ploc" => "qps-ploc",
            "qps-plocm" => "qps-plocm",
            _ => "en-US",
        };

        unsafe
        {
            // Unknown language names map to en-US above, so the list is never empty; the extra NUL
            // terminates it.
            fixed (char* tongues = resource + "\0\0")
            {
                uint many;
                // The result of this call and the count written to many are not read here.
                PInvoke.SetProcessPreferredUILanguages(8, tongues, &many);
            }
        }
    }
}
