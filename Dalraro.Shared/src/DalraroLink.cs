using System.Globalization;

namespace Dalraro.Shared;

/// <summary>
/// A place in Dalraro that another program opens, as <c>dalraro://today</c>,
/// <c>dalraro://breathe?style=calm&amp;minutes=3</c> or <c>dalraro://settings/browsers</c>.
/// </summary>
public abstract record DalraroLink
{
    /// <summary>
    /// The private protected constructor lets only types in this assembly derive, so the six
    /// records below are the whole set of links.
    /// </summary>
    private protected DalraroLink()
    {
    }

    public sealed record Today : DalraroLink;

    public sealed record Main : DalraroLink;

    public sealed record Focus : DalraroLink;

    public sealed record Insights : DalraroLink;

    public sealed record Breathe(string? Style = null, int? Minutes = null) : DalraroLink;

    public sealed record Settings(string Pane) : DalraroLink;

    public Uri ToUri(string scheme) => new(this switch
    {
        Breathe breathe => $"{scheme}://breathe{Query(breathe)}",
        Settings settings => $"{scheme}://settings/{Uri.EscapeDataString(settings.Pane)}",
        _ => $"{scheme}://{GetType().Name.ToLowerInvariant()}",
    });

    private static string Query(Breathe breathe)
    {
        var parts = new List<string>();
        if (breathe.Style is { } style) parts.Add("style=" + Uri.EscapeDataString(style));
        if (breathe.Minutes is { } minutes) parts.Add("minutes=" + minutes.ToString(CultureInfo.InvariantCulture));
        // For example, Breathe("calm", 3) gives "?style=calm&minutes=3", and Breathe() gives no
        // query.
        return parts.Count == 0 ? "" : "?" + string.Join('&', parts);
    }

    /// <summary>The link a <c>dalraro:</c> (or <c>dalraro-debug:</c>) address names, else null.</summary>
    public static DalraroLink? TryParse(string text)
    {
        // Any scheme that begins with "dalraro" is accepted, so "dalraro-debug:" parses the same
        // way.
        if (!Uri.TryCreate(text, UriKind.Absolute, out var uri)
            || !uri.Scheme.StartsWith("dalraro", StringComparison.OrdinalIgnoreCase))
            return null;
        var path = uri.AbsolutePath.Trim('/');
        return uri.Host.ToLowerInvariant() switch
        {
            "today" => new Today(),
            "main" => new Main(),
            "focus" => new Focus(),
            "insights" => new Insights(),
            "breathe" => new Breathe(Value(uri, "style"),
                int.TryParse(Value(uri, "minutes"), NumberStyles.None, CultureInfo.InvariantCulture, out var minutes) ? minutes : null),
            "settings" when path.Length > 0 => new Settings(Uri.UnescapeDataString(path)),
            _ => null,
        };
    }

    /// <summary>
    /// The first pair with this exact, case-sensitive name wins; a pair without "=" is skipped.
    /// </summary>
    private static string? Value(Uri uri, string name) =>
        uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(pair => pair.Split('=', 2))
            .Where(pair => pair.Length == 2 && pair[0] == name)
            .Select(pair => Uri.UnescapeDataString(pair[1]))
            .FirstOrDefault();
}
