using System;
using System.Globalization;
using System.Linq;
using System.Net;

namespace Dalraro.Blocking.Browsers;

/// The host a browser is showing, from the text its address box holds.
/// Never throws: anything unintelligible is simply not a site.
public static class BrowserAddress
{
    /// Schemes with nothing after the colon in a host's sense.
    static readonly string[] OpaqueSchemes =
        ["about:", "data:", "javascript:", "view-source:", "blob:", "mailto:", "tel:", "file:"];

    /// Shared because constructing one is not free. Strict, so that anything it
    /// cannot map is not a site.
    static readonly IdnMapping Idn = new() { AllowUnassigned = false, UseStd3AsciiRules = true };

    public static string? Host(string? address)
    {
        if (string.IsNullOrWhiteSpace(address)) return null;
        var text = address.Trim();
        // The browser never puts a space in its address.
        if (text.Any(char.IsWhiteSpace)) return null;

        var scheme = text.IndexOf("://", StringComparison.Ordinal);
        // A separator found only after the path, query or fragment began is not this address's scheme.
        var pathStart = text.IndexOfAny(['/', '?', '#', '\\']);
        if (pathStart >= 0 && pathStart < scheme) scheme = -1;
        if (scheme >= 0)
        {
            if (!text[..scheme].Equals("http", StringComparison.OrdinalIgnoreCase)
                && !text[..scheme].Equals("https", StringComparison.OrdinalIgnoreCase))
                // Only web addresses have a host that is a site.
                return null;
            // Skips the three characters of "://"; text without a scheme is taken as starting at
            // the host.
            text = text[(scheme + 3)..];
        }
        // `about:blank` has no `//`, and would otherwise parse as a host.
        else if (OpaqueSchemes.Any(opaque => text.StartsWith(opaque, StringComparison.OrdinalIgnoreCase)))
            return null;

        // What follows the host belongs to no host's rule. Backslashes end the
        // host too.
        var cut = text.IndexOfAny(['/', '?', '#', '\\']);
        var authority = cut < 0 ? text : text[..cut];

        // The last `@` delimits userinfo (https://a:b@host/); actual username
        // and passwords can contain `@`.
        var at = authority.LastIndexOf('@');
        if (at >= 0) authority = authority[(at + 1)..];

        // A literal IPv6 address is not a site.
        if (authority.StartsWith('['))
            return null;
        var colon = authority.IndexOf(':', StringComparison.Ordinal);
        if (colon >= 0)
        {
            var port = authority[(colon + 1)..];
            // An invalid port makes the address unparseable; it is not a site.
            if (port.Length > 0 && !port.All(char.IsAsciiDigit)) return null;
            authority = authority[..colon];
        }

        // A trailing dot makes it absolute.
        authority = authority.TrimEnd('.');

        // IP addresses are not sites.
        if (authority.Length == 0 || IPAddress.TryParse(authority, out _))
            return null;

        // Unicode labels go through UTS #46; anything it rejects is not a site here.
        string host;
        try { host = Idn.GetAscii(authority).ToLowerInvariant(); }
        catch (ArgumentException) { return null; }

        if (host.StartsWith("www.", StringComparison.Ordinal)) host = host[4..];

        return IsDomain(host) ? host : null;
    }

    /// Conservative shape after UTS #46: `foo`, `10.0.0.1`, and the
    /// like are not sites.
    static bool IsDomain(string host)
    {
        var labels = host.Split('.');
        // 253 is the longest a domain name may be; single labels such as "localhost" are not
        // sites.
        if (labels.Length < 2 || host.Length > 253) return false;
        foreach (var label in labels)
            if (label.Length is 0 or > 63 || label[0] == '-' || label[^1] == '-'
                || !label.All(c => char.IsAsciiLetterLower(c) || char.IsAsciiDigit(c) || c == '-'))
                return false;
        // The top-level label is punycode or at least two letters.
        var tld = labels[^1];
        // Numeric TLDs fail here, which keeps dotted numbers that IPAddress missed from counting
        // as domains.
        return tld.StartsWith("xn--", StringComparison.Ordinal)
               || tld.Length >= 2 && tld.All(char.IsAsciiLetterLower);
    }
}
