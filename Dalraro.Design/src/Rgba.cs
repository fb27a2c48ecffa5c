/*
 * Holds a color token as exact RGB bytes plus fractional alpha, flattens translucent values onto
 * an opaque ground, and measures WCAG contrast. Luminance ignores alpha, so a translucent value
 * counts as opaque unless flattened with Over first.
 */
using System;
using System.Globalization;
using Windows.UI;

namespace Dalraro.Design;

/// <summary>A color token value — exact bytes plus alpha.</summary>
public readonly record struct Rgba(byte R, byte G, byte B, double A)
{
    public Color ToColor() => Color.FromArgb((byte)Math.Round(A * 255), R, G, B);
    public Rgba WithAlpha(double alpha) => this with { A = alpha };

    /// <summary>WCAG relative luminance.</summary>
    public double Luminance
    {
        get
        {
            static double Channel(byte c)
            {
                var v = c / 255.0;
                // Linearizes an sRGB channel; for example 128 gives v ≈ 0.502, which takes the
                // power branch and yields about 0.216.
                return v <= 0.03928 ? v / 12.92 : Math.Pow((v + 0.055) / 1.055, 2.4);
            }
            return 0.2126 * Channel(R) + 0.7152 * Channel(G) + 0.0722 * Channel(B);
        }
    }

    /// <summary>The opaque fill this value renders to over <paramref name="ground"/>.</summary>
    public Rgba Over(Rgba ground) => new(
        (byte)Math.Round(R * A + ground.R * (1 - A)),
        (byte)Math.Round(G * A + ground.G * (1 - A)),
        (byte)Math.Round(B * A + ground.B * (1 - A)), 1);

    public static double Contrast(Rgba a, Rgba b)
    {
        var hi = Math.Max(a.Luminance, b.Luminance) + 0.05;
        var lo = Math.Min(a.Luminance, b.Luminance) + 0.05;
        // Ranges from 1 for equal luminances up to 21 for black on white, (1 + 0.05) / (0 + 0.05).
        return hi / lo;
    }

    public override string ToString() => string.Create(CultureInfo.InvariantCulture,
        $"#{R:X2}{G:X2}{B:X2}{(A < 1 ? " @" + A.ToString("0.##", CultureInfo.InvariantCulture) : "")}");
}
