using System.Collections.Frozen;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Dalraro.Localization;

/// <summary>
/// The application's own strings in the user's language.
/// <para>
/// Each language is one frozen dictionary, loaded from the embedded
/// <c>.resw</c> files and swapped whole under <see cref="Gate"/>. Missing keys
/// fall back to English and then to the key itself.
/// </para>
/// </summary>
public static class Strings
{
    /// <summary>Guards the switch between languages.</summary>
    static readonly Lock Gate = new();

    /// <summary>The English catalog, loaded once.</summary>
    private static readonly FrozenDictionary<string, string> s_english = Load("en");

    /// <summary>The catalog of the current language.</summary>
    private static FrozenDictionary<string, string> s_current = s_english;

    /// <summary>Fired after a <em>change</em> of language, never when it was already that one.</summary>
    public static event EventHandler? LanguageChanged;

    /// <summary>
    /// Whether the current language is the mirrored pseudo-locale
    /// <c>qps-plocm</c>.
    /// </summary>
    public static bool IsRightToLeft => Language == Pseudo[1];

    /// <summary>
    /// The language the catalog currently serves, <c>"en"</c> by default.
    /// </summary>
    public static string Language { get; private set; } = "en";

    /// <summary>
    /// The regional culture of the current language.
    /// </summary>
    public static CultureInfo Culture { get; private set; } = CultureInfo.GetCultureInfo("en-GB");

    /// <summary>
    /// Every shipped language, the English source included, with its name.
    /// </summary>
    public static IReadOnlyList<(string Code, string Name)> Shipped { get; } =
    [
        ("en", "English"),
        ("es", "Español"),
        ("de", "Deutsch"),
        ("ja", "日本語"),
    ];

    /// <summary>
    /// The pseudo-locales: <c>qps-ploc</c> and its mirrored variant
    /// <c>qps-plocm</c>.
    /// </summary>
    public static IReadOnlyList<string> Pseudo { get; } = ["qps-ploc", "qps-plocm"];

    /// <summary>
    /// The language to use for <paramref name="setting"/>.
    /// <para>
    /// An explicit setting is used when known, otherwise English. With no
    /// setting, or <c>"system"</c>, the Windows languages are tried in order:
    /// a pseudo-locale is taken as is, any other tag by its primary subtag when
    /// that language ships. English when nothing matches.
    /// </para>
    /// </summary>
    public static string Resolve(string? setting, IEnumerable<string> windowsLanguages)
    {
        // Any explicit value other than "system" bypasses the Windows languages entirely, even
        // when unknown.
        if (setting is not null && setting != "system")
        {
            return IsKnown(setting) ? setting : "en";
        }

        foreach (var bcp47 in windowsLanguages)
        {
            // Pseudo-locales are matched whole and case-insensitively, since their primary subtag
            // "qps" alone would never ship.
            if (Pseudo.Contains(bcp47, StringComparer.OrdinalIgnoreCase))
            {
                return bcp47.ToLowerInvariant();
            }

            // Only the primary subtag counts, so "de-AT" and "de-CH" both pick "de".
            var primary = bcp47.Split('-')[0].ToLowerInvariant();
            if (Shipped.Any(s => s.Code == primary))
            {
                return primary;
            }
        }
        return "en";
    }

    public static bool IsKnown(string code) =>
        Shipped.Any(s => s.Code == code) || Pseudo.Contains(code);

    /// <summary>
    /// Selects a language and, when that is a change, loads its catalog and
    /// raises <see cref="LanguageChanged"/>. Unknown languages become English.
    /// </summary>
    public static void Use(string language)
    {
        if (!IsKnown(language))
        {
            language = "en";
        }

        // The check and all three assignments happen under the lock so readers of Language,
        // Culture and the catalog never see a half-switched state from two concurrent callers.
        using (Gate.EnterScope())
        {
            if (language == Language)
            {
                return;
            }

            // English reuses the catalog loaded at start; every other switch reloads from the
            // resources.
            s_current = language == "en" ? s_english : Load(language);
            Language = language;
            Culture = CultureFor(language);
        }

        // Raised outside the lock so handlers that call back into this class cannot deadlock on
        // the gate.
        LanguageChanged?.Invoke(null, EventArgs.Empty);
    }

    /// <summary>
    /// A <b>regional</b> culture for the language, and never a neutral one;
    /// <c>en-GB</c> for anything not listed.
    /// </summary>
    public static CultureInfo CultureFor(string language) => language switch
    {
        "es" => CultureInfo.GetCultureInfo("es-ES"),
        "de" => CultureInfo.GetCultureInfo("de-DE"),
        "ja" => CultureInfo.GetCultureInfo("ja-JP"),
        _ => CultureInfo.GetCultureInfo("en-GB"),
    };

    /// <summary>The string for <paramref name="key"/>.</summary>
    /// <remarks>
    /// Falls back to English, then to the <b>key itself</b>, so a missing
    /// string is never an empty label.
    /// </remarks>
    public static string Get(string key) =>
        s_current.TryGetValue(key, out var text) ? text : s_english.TryGetValue(key, out var en) ? en : key;

    /// <summary>The string for <paramref name="key"/> with its <c>{name}</c> placeholders filled.</summary>
    public static string Format(string key, params (string Name, string Value)[] args) =>
        Fill(Get(key), args);

    /// <summary>
    /// The counted choice, with <paramref name="count"/> substituted as
    /// <c>{count}</c>. Which form to read is <see cref="PluralForm"/>'s
    /// decision.
    /// </summary>
    public static string Plural(string key, int count, params (string Name, string Value)[] args)
    {
        var form = PluralForm(Language, count);
        // Lookup order: the exact form in the current language, its "other" form, then English's
        // form for the count, then the key.
        if (!s_current.TryGetValue(key + "#" + form, out var pattern) &&
            !s_current.TryGetValue(key + "#other", out pattern))
        {
            pattern = s_english.TryGetValue(key + "#" + PluralForm("en", count), out var en) ? en : key;
        }

        // The count is added first, so a caller-supplied "count" argument never replaces it.
        return Fill(pattern, [("count", count.ToString("N0", Formats.Numbers)), .. args]);
    }

    public static string PluralForm(string language, int count) =>
        // Japanese has a single form for every amount.
        language == "ja" ? "other"
        : count == 1 ? "one" : "other";

    private static string Fill(string text, (string Name, string Value)[] args)
    {
        foreach (var (name, value) in args)
        {
            // Arguments are applied in order, so a value containing a later placeholder gets
            // filled in too.
            text = text.Replace("{" + name + "}", value, StringComparison.Ordinal);
        }

        return text;
    }

    /// <summary>
    /// Reads every embedded <c>.resw</c> file of <paramref name="language"/>,
    /// in ordinal order of resource name; the first value for a key wins.
    /// </summary>
    private static FrozenDictionary<string, string> Load(string language)
    {
        var assembly = typeof(Strings).Assembly;
        var entries = new Dictionary<string, string>(StringComparer.Ordinal);
        // Sorting by name makes the winner of duplicate keys independent of the order the assembly
        // lists resources in.
        foreach (var resource in assembly.GetManifestResourceNames()
                     .Where(n => BelongsTo(n, language))
                     .Order(StringComparer.Ordinal))
        {
            using var stream = assembly.GetManifestResourceStream(resource);
            foreach (var data in XDocument.Load(stream!).Root!.Elements("data"))
            {
                // A data element with no value element becomes an empty string rather than being
                // skipped; duplicates keep the first.
                entries.TryAdd(data.Attribute("name")!.Value, data.Element("value")?.Value ?? "");
            }
        }

        return entries.ToFrozenDictionary(StringComparer.Ordinal);
    }

    /// <summary>
    /// Whether <paramref name="resource"/> is a <c>Strings/&lt;language&gt;/*.resw</c> file.
    /// </summary>
    private static bool BelongsTo(string resource, string language)
    {
        if (!resource.StartsWith("Strings/", StringComparison.Ordinal))
        {
            return false;
        }

        // Both separators are accepted because embedded resource names may use either; exactly two
        // parts rule out nested folders.
        var parts = resource["Strings/".Length..].Split('\\', '/');
        return parts.Length == 2 && parts[0] == language && parts[1].EndsWith(".resw", StringComparison.Ordinal);
    }

    /// <summary>
    /// Every key and string of one language, read from the embedded
    /// <c>.resw</c> files.
    /// </summary>
    public static IReadOnlyDictionary<string, string> Catalog(string language) =>
        language == "en" ? s_english : Load(language);

    /// <summary>
    /// Every language with embedded string resources, English included.
    /// </summary>
    public static IEnumerable<string> CompiledLanguages() =>
        typeof(Strings).Assembly.GetManifestResourceNames()
            .Where(n => n.StartsWith("Strings/", StringComparison.Ordinal))
            .Select(n => n["Strings/".Length..].Split('\\', '/')[0])
            .Distinct();

    internal static Assembly Assembly => typeof(Strings).Assembly;
}
