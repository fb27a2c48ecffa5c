using System;

namespace Dalraro.Design;

/// <summary>A cubic-bezier timing function — exactly the CSS easing, solved per t.</summary>
public readonly record struct CubicBezier(double X1, double Y1, double X2, double Y2)
{
    /// <summary>CSS <c>linear</c>.</summary>
    public static CubicBezier Linear { get; } = new(0, 0, 1, 1);

    /// <summary>The progress at time <paramref name="t"/>: solve <c>Bx(u) = t</c> for u, then read By(u).</summary>
    public double Ease(double t)
    {
        t = Math.Clamp(t, 0, 1);
        // Linear skips the solve, since its x and y curves coincide.
        if (this == Linear) return t;

        // Newton from the identity curve: a few iterations settle it.
        var u = t;
        for (var i = 0; i < 8; i++)
        {
            var d = Bezier(u, X1, X2) - t;
            var slope = Derivative(u, X1, X2);
            // A flat slope stops the iteration rather than dividing by near zero; u is clamped so
            // a step never leaves the curve.
            if (Math.Abs(d) < 1e-6 || Math.Abs(slope) < 1e-6) break;
            u = Math.Clamp(u - d / slope, 0, 1);
        }
        return Bezier(u, Y1, Y2);
    }

    // The Bernstein form with P0 = 0 and P3 = 1 — the only shapes a timing function takes.
    private static double Bezier(double u, double p1, double p2)
        => 3 * (1 - u) * (1 - u) * u * p1 + 3 * (1 - u) * u * u * p2 + u * u * u;

    private static double Derivative(double u, double p1, double p2)
        => 3 * (1 - u) * (1 - u) * p1 + 6 * (1 - u) * u * (p2 - p1) + 3 * u * u * (1 - p2);
}
