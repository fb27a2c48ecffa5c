namespace Dalraro.App.Tray;

using Dalraro.Design;
using Windows.Win32;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.UI.WindowsAndMessaging;
using System;
using System.Runtime.InteropServices;

/// <summary>What the taskbar corner is doing, in a few readable shapes (Brand \u00A76.2):
/// a small dot on the quiet ring when Dalraro has nothing running; a solid cutout
/// that breathes while a block or a break is running; a solid centre with an arc
/// of what is left on the ring when Focus is on; and a small badge in the corner
/// when something needs fixing.</summary>
/// <remarks>For <see cref="OrbIconKind.Unlock"/> the shape is the Unlock gauge
/// (Brand \u00A74.12, \u00A76.2): a faint disc, filled solid clockwise from twelve o'clock
/// by what is left of the window.</remarks>
internal static class OrbIconRenderer
{
    // Eight subsamples per pixel in each direction: the antialiasing a vector
    // renderer gives and a raster one has to be made to.
    private const int Samples = 8;

    /// <summary>
    /// The centre of the 16-unit design canvas; every radius below is measured in those units,
    /// whatever the output size.
    /// </summary>
    private const double Centre = 8;

    public static uint Ink(TaskbarTone tone) => tone switch
    {
        TaskbarTone.Light => 0x1B1B1B,
        TaskbarTone.Contrast => ContrastText(),
        _ => 0xFFFFFF,
    };

    /// <summary>How firm the quiet ring is on each ground. On the one-colour
    /// contrast grounds the ring is the full outline (\u00A76.2); elsewhere it is
    /// lighter under the focus mark than under the other shapes.</summary>
    public static double RingOpacity(OrbIconKind kind, TaskbarTone tone)
        => tone == TaskbarTone.Contrast ? 1.0
            : kind == OrbIconKind.Focus ? 0.35
            : 0.6;

    public static uint[] Render(
        OrbIconState state, int size, TaskbarTone tone, uint? inkOverride = null)
    {
        // The caller's ink, or the taskbar's default ink.
        var shapeInk = inkOverride ?? Ink(tone);
        // Computed once per render, not once per sample, because it depends only on the kind and
        // the ground.
        var ringOpacity = RingOpacity(state.Kind, tone);
        // State.Left is clamped to [0,1] here because the sweep and arc treat it as a fraction of
        // a full turn.
        var left = Math.Clamp(state.Left, 0, 1);
        (var breathScale, var breathOpacity) = state.Breath ?? (1, 1);
        // Sample against the geometry as designed on its 16px canvas, at any size.
        var designPx = size / 16.0;
        var pixels = new uint[size * size];
        for (var py = 0; py < size; py++)
        {
            for (var px = 0; px < size; px++)
            {
                double coverage = 0;
                for (var sy = 0; sy < Samples; sy++)
                {
                    for (var sx = 0; sx < Samples; sx++)
                    {
                        // Each pixel is split into an 8×8 grid sampled at cell centres, then
                        // divided by designPx to land on the 16-unit design canvas. At size 32,
                        // designPx is 2, so pixel 3, subsample 0 maps to (3 + 0.0625) / 2 ≈ 1.53.
                        var x = (px + (sx + 0.5) / Samples) / designPx;
                        var y = (py + (sy + 0.5) / Samples) / designPx;
                        coverage += Paint(state.Kind, state.Fix, left,
                            ringOpacity, breathScale, breathOpacity, x, y);
                    }
                }

                // The mean of the 64 samples becomes an alpha byte. For example, 32 fully covered
                // samples give 0.5, which rounds to 128.
                var alpha = (uint)Math.Round(Math.Clamp(
                    coverage / (Samples * Samples), 0, 1) * 255);
                // BGRA with the coverage in the alpha byte and the ink in the rest.
                pixels[py * size + px] = alpha == 0
                    ? 0
                    : alpha << 24 | shapeInk;
            }
        }

        return pixels;
    }

    /// <summary>The shape at one point of the design canvas, as alpha in [0,1].
    /// Coverage is accumulated and painted on top in order, so a later layer can
    /// clear the earlier ones beneath it (the fix badge) and a firmer one shows
    /// through a lighter one drawn after it.</summary>
    private static double Paint(
        OrbIconKind kind, bool fix, double left, double ringOpacity,
        double breathScale, double breathOpacity, double x, double y)
    {
        var dx = x - Centre;
        var dy = y - Centre;
        var r = Math.Sqrt(dx * dx + dy * dy);
        double coverage = 0;

        // The quiet ring, at the ground's opacity, under every state.
        if (Math.Abs(r - 6.3) <= 0.7)
        {
            coverage = Over(coverage, ringOpacity);
        }

        switch (kind)
        {
            case OrbIconKind.None:
                // A small centred dot.
                if (r <= 2)
                {
                    coverage = Over(coverage, 0.75);
                }

                break;
            case OrbIconKind.Running:
                // A block or a break: the full cutout, its size and opacity moving
                // with the breath.
                if (r <= 3.6 * breathScale)
                {
                    coverage = Over(coverage, breathOpacity);
                }

                break;
            case OrbIconKind.Focus:
                // A solid centre and, once anything is left, an arc on the ring
                // from twelve o'clock covering what is left.
                if (r <= 2.9)
                {
                    coverage = Over(coverage, 1);
                }

                if (OnArc(dx, dy, r, 6.3, 1.1, left))
                {
                    coverage = Over(coverage, 1);
                }

                break;
            case OrbIconKind.Unlock:
                // The gauge: a faint disc, and what is left of the window filled
                // solid, clockwise from twelve o'clock.
                if (r <= 4.4)
                {
                    coverage = Over(coverage, 0.22);
                    if (InSweep(dx, dy, left))
                    {
                        coverage = Over(coverage, 1);
                    }
                }

                break;
        }

        // The fix badge in the top-right corner, on every shape: a clear outline
        // cut through whatever is beneath it, then a solid dot (Brand \u00A76.2, \u00A78).
        if (fix)
        {
            var fdx = x - 13.1;
            var fdy = y - 2.9;
            var fr = Math.Sqrt(fdx * fdx + fdy * fdy);
            if (fr <= 3.1)
            {
                // The badge's outer disc resets coverage to zero instead of compositing, which
                // leaves a transparent gap between the badge and the shape beneath it.
                coverage = 0;
            }

            if (fr <= 2.1)
            {
                coverage = Over(coverage, 1);
            }
        }

        return coverage;
    }

    /// <summary>
    /// Porter–Duff "over" on alpha alone. For example, a 0.6 ring under a 0.75 dot gives 0.75 + 0.6
    /// × 0.25 = 0.9.
    /// </summary>
    private static double Over(double below, double alpha) =>
        alpha + below * (1 - alpha);

    /// <summary>Degrees of arc measured clockwise from twelve o'clock — the hand of
    /// the gauge and the edge of a wedge both go this way (\u00A74.12).</summary>
    private static double Angle(double dx, double dy)
    {
        // Atan2(dx, -dy) puts zero at twelve o'clock and increases clockwise, because y grows
        // downward. A point straight to the right gives π/2.
        var a = Math.Atan2(dx, -dy);
        return a < 0 ? a + 2 * Math.PI : a;
    }

    private static bool InSweep(double dx, double dy, double fraction)
    {
        // Fractions within 0.001 of full or empty short-circuit, so rounding at the seam at twelve
        // o'clock cannot leave a sliver or a stray wedge.
        if (fraction >= 0.999)
        {
            return true;
        }

        if (fraction <= 0.001)
        {
            return false;
        }

        return Angle(dx, dy) <= fraction * 2 * Math.PI;
    }

    /// <summary>The arc drawn on the ring: its stroke from twelve o'clock to the
    /// hand, with rounded end caps at both. Before anything has risen there is no
    /// hand (\u00A77.2).</summary>
    private static bool OnArc(
        double dx, double dy, double r, double radius, double half, double fraction)
    {
        if (fraction <= 0.001)
        {
            return false;
        }

        // Inside the sweep, only the stroke band counts. Outside it, only the two round caps can
        // add coverage.
        if (InSweep(dx, dy, fraction))
        {
            return Math.Abs(r - radius) <= half;
        }

        var angle = fraction * 2 * Math.PI;
        var end = (radius * Math.Sin(angle), -radius * Math.Cos(angle));
        // The start cap is centred at (0, -radius), the top of the ring. The end cap sits where
        // the hand points, so at fraction 0.25 it is at (radius, 0).
        var atStart = dx * dx + (dy - -radius) * (dy - -radius) <= half * half;
        var atEnd = (dx - end.Item1) * (dx - end.Item1) + (dy - end.Item2) * (dy - end.Item2) <= half * half;
        return atStart || atEnd;
    }

    /// <summary>The breath the orb makes while a block or a break is running
    /// (Brand \u00A74.6, \u00A76.2): one eased breath in and out over eleven seconds, the
    /// shape growing from 0.8 of its size and from 0.62 of its opacity at the
    /// low point to full at the peak.</summary>
    public static (double Scale, double Opacity) BreathAt(TimeSpan elapsed)
    {
        var t = Math.Clamp(elapsed.TotalSeconds / 11, 0, 1);
        // A triangle wave over one cycle: 0 at both ends, 1 at the midpoint. A time of 2.75s gives
        // t 0.25, so rise is 0.5.
        var rise = t < 0.5 ? t * 2 : (1 - t) * 2;
        var eased = DalraroTokens.Easing.EaseBreath.Ease(rise);
        // At the low point the result is (0.8, 0.62); at the peak it is (1, 1).
        return (0.8 + 0.2 * eased, 0.62 + 0.38 * eased);
    }

    /// <summary>The taskbar's own text colour, and nothing else, on a one-colour
    /// contrast ground (Brand \u00A76.2). Standard colours expect COLORREF byte order.</summary>
    private static unsafe uint ContrastText()
    {
        uint abgr = PInvoke.GetSysColor(SYS_COLOR_INDEX.COLOR_WINDOWTEXT);
        // COLORREF stores red in the low byte. Swapping the first and third bytes gives the
        // 0xRRGGBB order that the ink is combined with in BGRA pixels.
        return (abgr & 0xFF) << 16 | abgr & 0xFF00 | abgr >> 16 & 0xFF;
    }

    public static unsafe HICON ToIcon(uint[] pixels, int size)
    {
        fixed (uint* bits = pixels)
        {
            // The color bitmap carries the shape in its alpha. The mask's zero
            // bits mark the square as icon; they are never read for 32bpp.
            var color = PInvoke.CreateBitmap(size, size, 1, 32, bits);
            var mask = PInvoke.CreateBitmap(size, size, 1, 1, null);
            try
            {
                var info = new ICONINFO
                {
                    fIcon = true,
                    hbmColor = color,
                    hbmMask = mask,
                };
                return PInvoke.CreateIconIndirect(&info);
            }
            finally
            {
                // CreateIconIndirect copies both bitmaps; our handles are spent
                // either way.
                PInvoke.DeleteObject(new HGDIOBJ(color.Value));
                // Both handles are deleted even if CreateIconIndirect fails, so each call leaves
                // no GDI bitmap behind.
                PInvoke.DeleteObject(new HGDIOBJ(mask.Value));
            }
        }
    }
}
