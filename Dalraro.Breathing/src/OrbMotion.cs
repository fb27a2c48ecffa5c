/*
 * Evaluates a CSS-style cubic Bézier easing curve by solving for the curve parameter whose x
 * matches the input, then returning the curve's y there. EaseBreath fixes the control points used
 * for the orb's breathing.
 */
namespace Dalraro.Breathing;

/// The orb's breath easing function.
public static class EaseBreath
{
    /// Equivalent to `cubic-bezier(0.37, 0, 0.63, 1)`.
    public static double Value(double x) => CubicBezier.Ease(x, (0.37, 0), (0.63, 1));
}

/// CSS `cubic-bezier` evaluation.
public static class CubicBezier
{
    /// For `p1=(x1,y1), p2=(x2,y2)`, with x in 0...1. Out-of-range input is clamped.
    public static double Ease(double x, (double X, double Y) p1, (double X, double Y) p2)
    {
        x = Math.Min(Math.Max(x, 0), 1);
        // After clamping, both endpoints return unchanged because the curve passes through (0,0)
        // and (1,1).
        if (x == 0 || x == 1) return x;

        // Coefficients give x(u) = ((ax·u + bx)·u + cx)·u, which is 0 at u=0 and 1 at u=1; y uses
        // the same form.
        double cx = 3 * p1.X;
        var bx = 3 * (p2.X - p1.X) - cx;
        var ax = 1 - cx - bx;
        var cy = 3 * p1.Y;
        var by = 3 * (p2.Y - p1.Y) - cy;
        var ay = 1 - cy - by;

        double SampleX(double u) => ((ax * u + bx) * u + cx) * u;
        double SampleY(double u) => ((ay * u + by) * u + cy) * u;
        double SlopeX(double u) => (3 * ax * u + 2 * bx) * u + cx;

        // Newton-Raphson, then bisection if it does not converge.
        double t = x;
        for (var i = 0; i < 8; i++)
        {
            var err = SampleX(t) - x;
            if (Math.Abs(err) < 1e-6) return SampleY(t);
            var slope = SlopeX(t);
            // A near-flat slope ends Newton early, since dividing by it would throw t far off.
            if (Math.Abs(slope) < 1e-6) break;
            t -= err / slope;
        }

        // Bisection restarts from t = x and, after 40 halvings, returns y at the last t even
        // without reaching 1e-7.
        double lo = 0, hi = 1;
        t = x;
        for (var i = 0; i < 40; i++)
        {
            var sampled = SampleX(t);
            if (Math.Abs(sampled - x) < 1e-7) break;
            if (sampled < x) lo = t; else hi = t;
            t = (lo + hi) / 2;
        }
        return SampleY(t);
    }
}
