/*
 * Reports the app's appearance (dark, high contrast, reduced motion, reduced transparency, text
 * scale), reading each value live from the system settings unless a Pinned record overrides it.
 * System setting events, Pin and TextZoom changes all go through Raise into the single Changed
 * event, which carries a null sender. Changed fires on whatever thread raised the system event or
 * called the setter.
 */
using Microsoft.UI.Xaml;
using Windows.UI;
using Windows.UI.ViewManagement;
using WinColor = Windows.UI.Color;

namespace Dalraro.Design;

public static class Appearance
{
    private static readonly UISettings Settings = new UISettings();
    private static readonly AccessibilitySettings Accessibility = new AccessibilitySettings();
    private static Pinned? s_pinned;
    private static double s_zoom;

    static Appearance()
    {
        Settings.TextScaleFactorChanged += (_, _) => Raise();
        Settings.AnimationsEnabledChanged += (_, _) => Raise();
        Settings.AdvancedEffectsEnabledChanged += (_, _) => Raise();
        Settings.ColorValuesChanged += (_, _) => Raise();
    }

    public static event EventHandler? Changed;

    /// <summary>
    /// Only a pin with Contrast true selects the fixed Aquatic palette. Otherwise, whether unpinned
    /// or pinned with Contrast false, the system element colors are read, even when high contrast
    /// is off.
    /// </summary>
    public static ContrastColors Contrast => s_pinned?.Contrast != true
        ? new(
            Settings.UIElementColor(UIElementType.Window),
            Settings.UIElementColor(UIElementType.WindowText),
            Settings.UIElementColor(UIElementType.Highlight),
            Settings.UIElementColor(UIElementType.HighlightText),
            Settings.UIElementColor(UIElementType.Hotlight),
            Settings.UIElementColor(UIElementType.GrayText))
        : ContrastColors.Aquatic;

    /// <summary>
    /// Pin(null) returns every property to its live system value. Changed is raised even when the
    /// same record is pinned again.
    /// </summary>
    public static void Pin(Pinned? pinned)
    {
        s_pinned = pinned;
        Raise();
    }

    public static bool IsDark => s_pinned?.Dark ?? IsSystemDark();

    public static bool IsContrast => s_pinned?.Contrast ?? ReadContrast();

    /// <summary>
    /// If reading HighContrast throws a COMException, contrast is treated as off and no error is
    /// raised.
    /// </summary>
    private static bool ReadContrast()
    {
        try
        {
            return Accessibility.HighContrast;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            return false;
        }
    }

    public static bool ReduceMotion => s_pinned?.ReduceMotion ?? !Settings.AnimationsEnabled;

    public static bool ReduceTransparency => s_pinned?.ReduceTransparency ?? !Settings.AdvancedEffectsEnabled;

    public static double TextScale => s_pinned?.TextScale ?? Settings.TextScaleFactor;

    public static double TextZoom
    {
        get => s_zoom;
        set
        {
            // Rounds to the nearest even step and clamps to 0 through 8. Math.Round uses banker's
            // rounding, so 5 gives 2.5, then 2, then 4, and 1 gives 0. A value that rounds to the
            // current zoom is dropped without raising Changed.
            double stepped = Math.Clamp(Math.Round(value / 2.0) * 2.0, 0, 8);
            if (stepped == s_zoom)
            {
                return;
            }

            s_zoom = stepped;
            Raise();
        }
    }

    /// <summary>
    /// Scale multiplies and zoom adds whole pixels. For example, 14 px at scale 1.25 with zoom 4
    /// gives 21.5.
    /// </summary>
    public static double Scaled(double px) => px * TextScale + TextZoom;

    public static bool IsLargeText => TextScale >= 1.5 || TextZoom >= 6;

    public sealed record Pinned(bool Dark, bool Contrast, bool ReduceMotion, bool ReduceTransparency, double TextScale);

    public sealed record ContrastColors(
        WinColor Window, WinColor WindowText, WinColor Highlight, WinColor HighlightText, WinColor Hotlight, WinColor GrayText)
    {
        public static ContrastColors Aquatic { get; } = new(
            WinColor.FromArgb(255, 32, 32, 32), WinColor.FromArgb(255, 255, 255, 255),
            WinColor.FromArgb(255, 142, 227, 240), WinColor.FromArgb(255, 38, 59, 80),
            WinColor.FromArgb(255, 117, 233, 252), WinColor.FromArgb(255, 166, 166, 166));
    }

    /// <summary>
    /// Dark is judged from the red channel of the system background alone. Black (0) counts as dark
    /// and white (255) as light.
    /// </summary>
    private static bool IsSystemDark()
    {
        WinColor background = Settings.GetColorValue(UIColorType.Background);
        return background.R < 128;
    }

    private static void Raise() => Changed?.Invoke(null, EventArgs.Empty);
}
