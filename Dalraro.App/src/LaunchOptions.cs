/*
 * Parses the command line into an immutable options record in one left-to-right pass, copying the
 * record at each recognised switch, so a repeated switch keeps its last value. The full argument
 * list stays in Raw, which callers search for switches Parse does not map.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Dalraro.App;

public sealed record LaunchOptions
{
    public string? Gallery { get; init; }
    public string? GalleryBatch { get; init; }
    public bool ListGallery { get; init; }
    public string? Out { get; init; }
    public string? Theme { get; init; }
    public string? Language { get; init; }
    public double? TextScale { get; init; }
    /// <summary>
    /// Zoom defaults to 1 when --zoom is absent; TextScale stays null, and Program then uses 1.
    /// </summary>
    public double Zoom { get; init; } = 1;
    public bool ReduceMotion { get; init; }
    public bool ReduceTransparency { get; init; }
    public bool Native { get; init; }
    public string? Seed { get; init; }
    public bool Background { get; init; }
    public string? Link { get; init; }
    public bool PrintVersion { get; init; }
    public bool CanUninstall { get; init; }
    public IReadOnlyList<string> Raw { get; init; } = System.Array.Empty<string>();

    /// <summary>
    /// Any gallery option or a seed makes a test run, which pins the appearance and skips
    /// single-instance handling in Program.
    /// </summary>
    public bool IsTestRun => Gallery is not null || GalleryBatch is not null || ListGallery
        || Seed is not null;

    public static LaunchOptions Parse(IReadOnlyList<string> args)
    {
        var options = new LaunchOptions { Raw = args };
        for (var i = 0; i < args.Count; i++)
        {
            switch (args[i])
            {
                case "--gallery": options = options with { Gallery = Next() }; break;
                case "--gallery-batch": options = options with { GalleryBatch = Next() }; break;
                case "--list": options = options with { ListGallery = true }; break;
                case "--out": options = options with { Out = Next() }; break;
                case "--theme": options = options with { Theme = Next() }; break;
                case "--lang": options = options with { Language = Next() }; break;
                // The invariant culture makes "--text 1.25" mean 1.25 under any Windows locale; a
                // missing or malformed value makes double.Parse throw.
                case "--text": options = options with { TextScale = double.Parse(Next(), CultureInfo.InvariantCulture) }; break;
                case "--zoom": options = options with { Zoom = double.Parse(Next(), CultureInfo.InvariantCulture) }; break;
                case "--reduce-motion": options = options with { ReduceMotion = true }; break;
                case "--reduce-transparency": options = options with { ReduceTransparency = true }; break;
                case "--native": options = options with { Native = true }; break;
                case "--seed": options = options with { Seed = Next() }; break;
                // --startup falls through, so both switches set Background.
                case "--startup":
                case "--background": options = options with { Background = true }; break;
                case "--version": options = options with { PrintVersion = true }; break;
                case "--can-uninstall": options = options with { CanUninstall = true }; break;
                default:
                    // Any unrecognised argument starting with "dalraro:" in any case becomes the
                    // link; a later one replaces an earlier one.
                    if (args[i].StartsWith("dalraro:", System.StringComparison.OrdinalIgnoreCase))
                    {
                        options = options with { Link = args[i] };
                    }
                    break;
            }

            // Next moves the shared loop index past the value so it is not read again as a switch;
            // "--theme" as the last argument sets Theme to "".
            string Next() => ++i < args.Count ? args[i] : "";
        }
        return options;
    }
}
