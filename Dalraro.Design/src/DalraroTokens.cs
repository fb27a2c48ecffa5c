/*
 * Defines the app's design tokens as static data grouped in nested static classes: paired theme
 * colors, a map from color names to system colors for high contrast, opaque and stronger color
 * variants, animation durations and curves, text roles, and size, radius, spacing and opacity
 * numbers. Nothing here computes anything; callers read a field and take the value they need, and
 * for a ThemeColor that means one of its two Rgba halves. Each nested class runs its own static
 * initialization the first time it is touched, so reading a Sizes or Radius constant never builds
 * the color objects. ContrastRoles refers to Colors only through nameof, which yields compile-time
 * strings, so the compiler keeps the two in step rather than any shared state.
 */
using System;
using System.Collections.Generic;

namespace Dalraro.Design;

/// <summary>
/// The theme colors for both appearances and the Windows system color each one
/// maps to under high contrast, plus durations, easing, type roles and sizes.
/// </summary>
public static class DalraroTokens
{
    /// <summary>
    /// Every entry is a ThemeColor built from two Rgba values. Each Rgba has three channels from 0
    /// to 255 and a fourth value from 0 to 1, which the translucent entries lower (0.10 for Line,
    /// for example). The first Rgba carries the darker surfaces (Bg 23, 21, 42) and the second the
    /// lighter ones (Bg 244, 238, 228). All values are literal numbers, so an entry that matches
    /// another, such as FocusRing and AccentText, does not follow it when the other changes. Each
    /// field name here also has a key in ContrastRoles.ByName, and a new field needs one added
    /// there.
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// Bg is where both surface ladders start. On the first side 23 rises to 34 in Surface1 and
        /// 44 in Surface2; on the second side 244 rises to 251 and 255. Surfaces therefore step
        /// lighter in both appearances.
        /// </summary>
        public static readonly ThemeColor Bg = new ThemeColor(new Rgba(23, 21, 42, 1.0), new Rgba(244, 238, 228, 1.0));
        /// <summary>
        /// Every channel sits below Bg on both sides (19, 17, 36 against 23, 21, 42, and 236, 228,
        /// 215 against 244, 238, 228), which keeps a sunken area darker than Bg in either
        /// appearance.
        /// </summary>
        public static readonly ThemeColor BgSunken = new ThemeColor(new Rgba(19, 17, 36, 1.0), new Rgba(236, 228, 215, 1.0));
        public static readonly ThemeColor Surface1 = new ThemeColor(new Rgba(34, 31, 55, 1.0), new Rgba(251, 248, 242, 1.0));
        /// <summary>
        /// 255, 255, 255 is the top of the channel range, so on the second side no surface can step
        /// above Surface2.
        /// </summary>
        public static readonly ThemeColor Surface2 = new ThemeColor(new Rgba(44, 40, 67, 1.0), new Rgba(255, 255, 255, 1.0));
        /// <summary>
        /// The first side's 58, 44, 71 recurs in VeilCenter at 0.82 and in BreatheFullLight at 0.9;
        /// those are separate literals, not references to this field.
        /// </summary>
        public static readonly ThemeColor SurfacePlum = new ThemeColor(new Rgba(58, 44, 71, 1.0), new Rgba(237, 227, 236, 1.0));
        public static readonly ThemeColor Line = new ThemeColor(new Rgba(244, 236, 223, 0.10), new Rgba(38, 34, 54, 0.10));
        /// <summary>
        /// Most translucent entries below reuse the triples 244, 236, 223 and 38, 34, 54 at low
        /// alpha, for example HoverFill at 0.06 and 0.05.
        /// </summary>
        public static readonly ThemeColor TextPrimary = new ThemeColor(new Rgba(244, 236, 223, 1.0), new Rgba(38, 34, 54, 1.0));
        /// <summary>
        /// ContrastLift.TextSecondary moves both halves of this entry toward TextPrimary: 169
        /// becomes 220 on the first side and 92 becomes 62 on the second.
        /// </summary>
        public static readonly ThemeColor TextSecondary = new ThemeColor(new Rgba(169, 162, 184, 1.0), new Rgba(92, 85, 109, 1.0));
        /// <summary>
        /// ContrastRoles maps AccentFill to Highlight and AccentOn to HighlightText, so under high
        /// contrast the fill and the color drawn on it stay a matched system pair.
        /// </summary>
        public static readonly ThemeColor AccentFill = new ThemeColor(new Rgba(243, 222, 192, 1.0), new Rgba(42, 36, 56, 1.0));
        public static readonly ThemeColor AccentOn = new ThemeColor(new Rgba(31, 27, 48, 1.0), new Rgba(251, 248, 242, 1.0));
        /// <summary>
        /// The triples 248, 201, 149 and 143, 78, 28 also appear in RingProgress and FocusRing at
        /// full opacity, and at lower alpha in SelectionFill (0.12), BlocksDayOn and AccentTextLine
        /// (0.40). InsightsDot keeps the first triple but uses 199, 122, 62 on the second side.
        /// </summary>
        public static readonly ThemeColor AccentText = new ThemeColor(new Rgba(248, 201, 149, 1.0), new Rgba(143, 78, 28, 1.0));
        /// <summary>
        /// Track and progress are built from different bases. The track is TextPrimary's RGB at
        /// 0.12, while RingProgress is AccentText at full opacity, so progress is drawn in the
        /// accent over a faint text tint.
        /// </summary>
        public static readonly ThemeColor RingTrack = new ThemeColor(new Rgba(244, 236, 223, 0.12), new Rgba(38, 34, 54, 0.12));
        public static readonly ThemeColor RingProgress = new ThemeColor(new Rgba(248, 201, 149, 1.0), new Rgba(143, 78, 28, 1.0));
        /// <summary>
        /// ToggleOn's triples appear nowhere else in Colors; under high contrast it maps to
        /// Highlight, like AccentFill.
        /// </summary>
        public static readonly ThemeColor ToggleOn = new ThemeColor(new Rgba(233, 164, 108, 1.0), new Rgba(181, 103, 45, 1.0));
        /// <summary>
        /// Fill, line, text and icon form one group. In ContrastRoles the fill maps to Window and
        /// the other three map to WindowText.
        /// </summary>
        public static readonly ThemeColor NoticeFill = new ThemeColor(new Rgba(41, 38, 74, 1.0), new Rgba(231, 227, 248, 1.0));
        public static readonly ThemeColor NoticeLine = new ThemeColor(new Rgba(63, 58, 112, 1.0), new Rgba(206, 198, 240, 1.0));
        public static readonly ThemeColor NoticeText = new ThemeColor(new Rgba(211, 204, 247, 1.0), new Rgba(59, 52, 116, 1.0));
        public static readonly ThemeColor NoticeIcon = new ThemeColor(new Rgba(179, 168, 240, 1.0), new Rgba(90, 79, 176, 1.0));
        /// <summary>
        /// Unlike the surface colors, all five Orb entries are light on both sides (OrbCore is 255,
        /// 247, 234 and 255, 243, 224), so the orb does not invert between appearances. The four
        /// solid entries map to Highlight, while the translucent OrbPool (0.20 and 0.22) maps to
        /// Window.
        /// </summary>
        public static readonly ThemeColor OrbCore = new ThemeColor(new Rgba(255, 247, 234, 1.0), new Rgba(255, 243, 224, 1.0));
        public static readonly ThemeColor OrbBody = new ThemeColor(new Rgba(254, 228, 191, 1.0), new Rgba(249, 207, 155, 1.0));
        public static readonly ThemeColor OrbGlow = new ThemeColor(new Rgba(248, 201, 149, 1.0), new Rgba(240, 174, 114, 1.0));
        public static readonly ThemeColor OrbRim = new ThemeColor(new Rgba(242, 176, 122, 1.0), new Rgba(232, 154, 94, 1.0));
        public static readonly ThemeColor OrbPool = new ThemeColor(new Rgba(250, 198, 140, 0.20), new Rgba(240, 174, 114, 0.22));
        /// <summary>
        /// In all eight Block colors the first triple is higher than the second on every channel,
        /// for example BlockLavender 184, 170, 230 against 110, 95, 176. ContrastRoles maps all
        /// eight to WindowText, so under high contrast the blocks no longer differ by color.
        /// </summary>
        public static readonly ThemeColor BlockLavender = new ThemeColor(new Rgba(184, 170, 230, 1.0), new Rgba(110, 95, 176, 1.0));
        public static readonly ThemeColor BlockPeriwinkle = new ThemeColor(new Rgba(159, 178, 240, 1.0), new Rgba(78, 102, 184, 1.0));
        public static readonly ThemeColor BlockSky = new ThemeColor(new Rgba(140, 197, 230, 1.0), new Rgba(47, 123, 166, 1.0));
        public static readonly ThemeColor BlockTeal = new ThemeColor(new Rgba(134, 203, 194, 1.0), new Rgba(46, 127, 119, 1.0));
        public static readonly ThemeColor BlockSage = new ThemeColor(new Rgba(169, 205, 163, 1.0), new Rgba(76, 123, 71, 1.0));
        public static readonly ThemeColor BlockSand = new ThemeColor(new Rgba(227, 207, 160, 1.0), new Rgba(134, 103, 42, 1.0));
        public static readonly ThemeColor BlockRose = new ThemeColor(new Rgba(232, 177, 200, 1.0), new Rgba(164, 78, 120, 1.0));
        public static readonly ThemeColor BlockMauve = new ThemeColor(new Rgba(205, 167, 218, 1.0), new Rgba(135, 83, 157, 1.0));
        /// <summary>
        /// Hover and pressed use the same triple, with pressed stronger: 0.06 rises to 0.10 on the
        /// first side and 0.05 to 0.09 on the second. NavSelected sits just above hover at 0.07 and
        /// 0.06.
        /// </summary>
        public static readonly ThemeColor HoverFill = new ThemeColor(new Rgba(244, 236, 223, 0.06), new Rgba(38, 34, 54, 0.05));
        public static readonly ThemeColor PressedFill = new ThemeColor(new Rgba(244, 236, 223, 0.10), new Rgba(38, 34, 54, 0.09));
        public static readonly ThemeColor SelectionFill = new ThemeColor(new Rgba(248, 201, 149, 0.12), new Rgba(143, 78, 28, 0.12));
        public static readonly ThemeColor FocusRing = new ThemeColor(new Rgba(248, 201, 149, 1.0), new Rgba(143, 78, 28, 1.0));
        /// <summary>
        /// Veil is Bg's RGB at 0.88 and 0.92; Solid.Veil holds the same RGB at 1.0.
        /// </summary>
        public static readonly ThemeColor Veil = new ThemeColor(new Rgba(23, 21, 42, 0.88), new Rgba(244, 238, 228, 0.92));
        public static readonly ThemeColor PopoverFill = new ThemeColor(new Rgba(30, 27, 50, 0.90), new Rgba(251, 248, 242, 0.88));
        /// <summary>
        /// Mica's triples (29, 27, 47 and 236, 230, 220) differ from Solid.Mica, which reuses Bg's
        /// 23, 21, 42 and 244, 238, 228 instead.
        /// </summary>
        public static readonly ThemeColor Mica = new ThemeColor(new Rgba(29, 27, 47, 1.0), new Rgba(236, 230, 220, 1.0));
        /// <summary>
        /// Foot's second side equals BgSunken's (236, 228, 215), while its first side, 27, 25, 48,
        /// differs from BgSunken's 19, 17, 36.
        /// </summary>
        public static readonly ThemeColor Foot = new ThemeColor(new Rgba(27, 25, 48, 1.0), new Rgba(236, 228, 215, 1.0));
        /// <summary>
        /// Smoke is black on both sides and differs only by opacity, 0.40 against 0.30.
        /// </summary>
        public static readonly ThemeColor Smoke = new ThemeColor(new Rgba(0, 0, 0, 0.40), new Rgba(0, 0, 0, 0.30));
        public static readonly ThemeColor VeilCenter = new ThemeColor(new Rgba(58, 44, 71, 0.82), new Rgba(251, 248, 242, 0.90));
        /// <summary>
        /// VeilEdge and RoomScrim reuse Bg's RGB at rising opacity: 0.90 then 0.96 on the first
        /// side, and 0.94 then 0.96 on the second.
        /// </summary>
        public static readonly ThemeColor VeilEdge = new ThemeColor(new Rgba(23, 21, 42, 0.90), new Rgba(244, 238, 228, 0.94));
        public static readonly ThemeColor RoomScrim = new ThemeColor(new Rgba(23, 21, 42, 0.96), new Rgba(244, 238, 228, 0.96));
        /// <summary>
        /// Here the first triple is white and the second near black, the reverse of Bg's order;
        /// this matches the first side pairing with dark surfaces. MenuText repeats these exact
        /// values.
        /// </summary>
        public static readonly ThemeColor TrayGlyph = new ThemeColor(new Rgba(255, 255, 255, 1.0), new Rgba(27, 27, 27, 1.0));
        public static readonly ThemeColor LineStrong = new ThemeColor(new Rgba(244, 236, 223, 0.18), new Rgba(38, 34, 54, 0.18));
        public static readonly ThemeColor KeycapEdge = new ThemeColor(new Rgba(244, 236, 223, 0.22), new Rgba(38, 34, 54, 0.22));
        /// <summary>
        /// AccentTextLine is AccentText at 0.40 on both sides. AccentOnLine, on the next line, is
        /// AccentOn at 0.40 and 0.50 and maps to HighlightText, like AccentOn.
        /// </summary>
        public static readonly ThemeColor AccentTextLine = new ThemeColor(new Rgba(248, 201, 149, 0.40), new Rgba(143, 78, 28, 0.40));
        public static readonly ThemeColor AccentOnLine = new ThemeColor(new Rgba(31, 27, 48, 0.40), new Rgba(251, 248, 242, 0.50));
        /// <summary>
        /// The first side uses AccentText's triple at 0.30, and the second uses OrbRim's 232, 154,
        /// 94 at 0.35. LitActiveRing repeats that second value exactly.
        /// </summary>
        public static readonly ThemeColor TileEdgeSelected = new ThemeColor(new Rgba(248, 201, 149, 0.30), new Rgba(232, 154, 94, 0.35));
        /// <summary>
        /// The Menu, Taskbar and Toast entries use neutral grays, or pure black and white at low
        /// alpha, rather than the warm triples shared by most of Colors.
        /// </summary>
        public static readonly ThemeColor MenuFill = new ThemeColor(new Rgba(44, 44, 46, 0.94), new Rgba(249, 249, 249, 0.94));
        public static readonly ThemeColor MenuEdge = new ThemeColor(new Rgba(255, 255, 255, 0.08), new Rgba(0, 0, 0, 0.08));
        public static readonly ThemeColor MenuText = new ThemeColor(new Rgba(255, 255, 255, 1.0), new Rgba(27, 27, 27, 1.0));
        public static readonly ThemeColor MenuTextSecondary = new ThemeColor(new Rgba(197, 197, 197, 1.0), new Rgba(93, 93, 93, 1.0));
        /// <summary>
        /// MenuTextOff is the only Menu entry mapped to GrayText. FirstRunDotOff, InsightsBar and
        /// InsightsTrack are the other three GrayText entries.
        /// </summary>
        public static readonly ThemeColor MenuTextOff = new ThemeColor(new Rgba(255, 255, 255, 0.40), new Rgba(0, 0, 0, 0.36));
        public static readonly ThemeColor MenuHover = new ThemeColor(new Rgba(255, 255, 255, 0.06), new Rgba(0, 0, 0, 0.05));
        /// <summary>
        /// LitEdgeTop is the accent triple at 0.22 on the first side but white at 0.90 on the
        /// second, so this edge changes hue, not only strength, between appearances.
        /// </summary>
        public static readonly ThemeColor LitEdgeTop = new ThemeColor(new Rgba(248, 201, 149, 0.22), new Rgba(255, 255, 255, 0.90));
        public static readonly ThemeColor LitEdgeRing = new ThemeColor(new Rgba(255, 255, 255, 0.05), new Rgba(38, 34, 54, 0.06));
        /// <summary>
        /// On the second side WinButtonFill is white at 0.70 and NoticeButtonFill is white at 0.55,
        /// while on the first side both use TextPrimary's triple at 0.06.
        /// </summary>
        public static readonly ThemeColor WinButtonFill = new ThemeColor(new Rgba(244, 236, 223, 0.06), new Rgba(255, 255, 255, 0.70));
        public static readonly ThemeColor WinButtonLine = new ThemeColor(new Rgba(244, 236, 223, 0.14), new Rgba(38, 34, 54, 0.14));
        public static readonly ThemeColor NoticeButtonFill = new ThemeColor(new Rgba(244, 236, 223, 0.06), new Rgba(255, 255, 255, 0.55));
        public static readonly ThemeColor NavSelected = new ThemeColor(new Rgba(244, 236, 223, 0.07), new Rgba(38, 34, 54, 0.06));
        public static readonly ThemeColor LayerLine = new ThemeColor(new Rgba(244, 236, 223, 0.08), new Rgba(38, 34, 54, 0.08));
        public static readonly ThemeColor LitActiveRing = new ThemeColor(new Rgba(248, 201, 149, 0.18), new Rgba(232, 154, 94, 0.35));
        public static readonly ThemeColor TileTopSelected = new ThemeColor(new Rgba(248, 201, 149, 0.45), new Rgba(255, 255, 255, 1.0));
        /// <summary>
        /// VeilGlow, Bloom, OrbPool and FirstRunPool share the triples 250, 198, 140 and 240, 174,
        /// 114 and differ only in alpha: 0.16, 0.30, 0.20 and 0.13 on the first side.
        /// </summary>
        public static readonly ThemeColor VeilGlow = new ThemeColor(new Rgba(250, 198, 140, 0.16), new Rgba(240, 174, 114, 0.22));
        public static readonly ThemeColor Bloom = new ThemeColor(new Rgba(250, 198, 140, 0.30), new Rgba(240, 174, 114, 0.34));
        public static readonly ThemeColor VeilWindowEdge = new ThemeColor(new Rgba(244, 236, 223, 0.10), new Rgba(38, 34, 54, 0.10));
        public static readonly ThemeColor BlocksChipFill = new ThemeColor(new Rgba(244, 236, 223, 0.08), new Rgba(38, 34, 54, 0.06));
        public static readonly ThemeColor BlocksDayOn = new ThemeColor(new Rgba(248, 201, 149, 0.14), new Rgba(143, 78, 28, 0.12));
        public static readonly ThemeColor BlocksListChipLine = new ThemeColor(new Rgba(244, 236, 223, 0.12), new Rgba(38, 34, 54, 0.12));
        public static readonly ThemeColor BlocksCheckRow = new ThemeColor(new Rgba(244, 236, 223, 0.05), new Rgba(38, 34, 54, 0.04));
        /// <summary>
        /// The second triple equals Surface1's 251, 248, 242, so on that side this is Surface1 at
        /// 0.9 opacity.
        /// </summary>
        public static readonly ThemeColor BreatheFullLight = new ThemeColor(new Rgba(58, 44, 71, 0.9), new Rgba(251, 248, 242, 0.9));
        public static readonly ThemeColor FirstRunPool = new ThemeColor(new Rgba(250, 198, 140, 0.13), new Rgba(240, 174, 114, 0.18));
        public static readonly ThemeColor FirstRunWell = new ThemeColor(new Rgba(244, 236, 223, 0.08), new Rgba(38, 34, 54, 0.06));
        public static readonly ThemeColor FirstRunDotOff = new ThemeColor(new Rgba(244, 236, 223, 0.22), new Rgba(38, 34, 54, 0.18));
        /// <summary>
        /// ToastFill, two lines down, has the same triples as MenuFill but a higher opacity, 0.96
        /// against 0.94, which is also TaskbarFill's opacity.
        /// </summary>
        public static readonly ThemeColor TaskbarFill = new ThemeColor(new Rgba(28, 28, 30, 0.96), new Rgba(238, 238, 240, 0.96));
        public static readonly ThemeColor TaskbarHover = new ThemeColor(new Rgba(255, 255, 255, 0.08), new Rgba(0, 0, 0, 0.06));
        public static readonly ThemeColor ToastFill = new ThemeColor(new Rgba(44, 44, 46, 0.96), new Rgba(249, 249, 249, 0.96));
        public static readonly ThemeColor ToastTextSecondary = new ThemeColor(new Rgba(208, 208, 208, 1.0), new Rgba(79, 79, 79, 1.0));
        /// <summary>
        /// InsightsBarToday doubles InsightsBar's first-side alpha (0.22 to 0.44) and raises the
        /// second from 0.18 to 0.38. In ContrastRoles it moves from GrayText to Highlight, so the
        /// current bar stands apart in both modes.
        /// </summary>
        public static readonly ThemeColor InsightsBar = new ThemeColor(new Rgba(244, 236, 223, 0.22), new Rgba(38, 34, 54, 0.18));
        public static readonly ThemeColor InsightsBarToday = new ThemeColor(new Rgba(244, 236, 223, 0.44), new Rgba(38, 34, 54, 0.38));
        public static readonly ThemeColor InsightsDot = new ThemeColor(new Rgba(248, 201, 149, 1.0), new Rgba(199, 122, 62, 1.0));
        public static readonly ThemeColor InsightsTrack = new ThemeColor(new Rgba(244, 236, 223, 0.10), new Rgba(38, 34, 54, 0.10));
        public static readonly ThemeColor InsightsOutline = new ThemeColor(new Rgba(244, 236, 223, 0.16), new Rgba(38, 34, 54, 0.16));
        /// <summary>
        /// At 0.24 on both sides, ListsDropZoneLine is the strongest of the TextPrimary-tinted
        /// lines, above KeycapEdge's 0.22.
        /// </summary>
        public static readonly ThemeColor ListsDropZoneLine = new ThemeColor(new Rgba(244, 236, 223, 0.24), new Rgba(38, 34, 54, 0.24));
        public static readonly ThemeColor ListsAppPlaceholder = new ThemeColor(new Rgba(244, 236, 223, 0.12), new Rgba(38, 34, 54, 0.10));
        public static readonly ThemeColor SettingsCardLine = new ThemeColor(new Rgba(244, 236, 223, 0.06), new Rgba(38, 34, 54, 0.08));
        public static readonly ThemeColor SettingsChipFill = new ThemeColor(new Rgba(244, 236, 223, 0.06), new Rgba(38, 34, 54, 0.05));
        public static readonly ThemeColor SettingsChipLine = new ThemeColor(new Rgba(244, 236, 223, 0.16), new Rgba(38, 34, 54, 0.14));
        /// <summary>
        /// SettingsToggleKnobOn repeats AccentOn's first triple, 31, 27, 48, but is pure white on
        /// the second side; it maps to HighlightText, like AccentOn.
        /// </summary>
        public static readonly ThemeColor SettingsToggleKnobOn = new ThemeColor(new Rgba(31, 27, 48, 1.0), new Rgba(255, 255, 255, 1.0));
        public static readonly ThemeColor TodayChipLine = new ThemeColor(new Rgba(244, 236, 223, 0.12), new Rgba(38, 34, 54, 0.12));
        public static readonly ThemeColor TodaySegmentedFill = new ThemeColor(new Rgba(244, 236, 223, 0.06), new Rgba(38, 34, 54, 0.06));
    }

    /// <summary>
    /// ByName holds one entry for each of the 92 Colors fields. Its keys come from nameof, so each
    /// key is the bare field name (such as "Bg"), the compiler checks it, and renaming a field
    /// renames its key. Lookups are ordinal, so "bg" does not match. The indexer initializer
    /// assigns rather than adds, so a repeated key would keep its last value instead of throwing.
    /// The values are plain strings drawn from six names: Window, WindowText, Highlight,
    /// HighlightText, Hotlight and GrayText, so a misspelled value still compiles.
    /// </summary>
    public static class ContrastRoles
    {
        /// <summary>Each theme color keyed by its field name, mapped to the Windows system color it takes under high contrast.</summary>
        public static readonly IReadOnlyDictionary<string, string> ByName = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            [nameof(Colors.Bg)] = "Window",
            [nameof(Colors.BgSunken)] = "Window",
            [nameof(Colors.Surface1)] = "Window",
            [nameof(Colors.Surface2)] = "Window",
            [nameof(Colors.SurfacePlum)] = "Window",
            [nameof(Colors.Line)] = "WindowText",
            [nameof(Colors.TextPrimary)] = "WindowText",
            [nameof(Colors.TextSecondary)] = "WindowText",
            [nameof(Colors.AccentFill)] = "Highlight",
            [nameof(Colors.AccentOn)] = "HighlightText",
            [nameof(Colors.AccentText)] = "Hotlight",
            [nameof(Colors.RingTrack)] = "WindowText",
            [nameof(Colors.RingProgress)] = "Highlight",
            [nameof(Colors.ToggleOn)] = "Highlight",
            [nameof(Colors.NoticeFill)] = "Window",
            [nameof(Colors.NoticeLine)] = "WindowText",
            [nameof(Colors.NoticeText)] = "WindowText",
            [nameof(Colors.NoticeIcon)] = "WindowText",
            [nameof(Colors.OrbCore)] = "Highlight",
            [nameof(Colors.OrbBody)] = "Highlight",
            [nameof(Colors.OrbGlow)] = "Highlight",
            [nameof(Colors.OrbRim)] = "Highlight",
            [nameof(Colors.OrbPool)] = "Window",
            [nameof(Colors.BlockLavender)] = "WindowText",
            [nameof(Colors.BlockPeriwinkle)] = "WindowText",
            [nameof(Colors.BlockSky)] = "WindowText",
            [nameof(Colors.BlockTeal)] = "WindowText",
            [nameof(Colors.BlockSage)] = "WindowText",
            [nameof(Colors.BlockSand)] = "WindowText",
            [nameof(Colors.BlockRose)] = "WindowText",
            [nameof(Colors.BlockMauve)] = "WindowText",
            [nameof(Colors.HoverFill)] = "Window",
            [nameof(Colors.PressedFill)] = "Window",
            [nameof(Colors.SelectionFill)] = "Window",
            [nameof(Colors.FocusRing)] = "WindowText",
            [nameof(Colors.Veil)] = "Window",
            [nameof(Colors.PopoverFill)] = "Window",
            [nameof(Colors.Mica)] = "Window",
            [nameof(Colors.Foot)] = "Window",
            [nameof(Colors.Smoke)] = "Window",
            [nameof(Colors.VeilCenter)] = "Window",
            [nameof(Colors.VeilEdge)] = "Window",
            [nameof(Colors.RoomScrim)] = "Window",
            [nameof(Colors.TrayGlyph)] = "WindowText",
            [nameof(Colors.LineStrong)] = "WindowText",
            [nameof(Colors.KeycapEdge)] = "WindowText",
            [nameof(Colors.AccentTextLine)] = "Hotlight",
            [nameof(Colors.AccentOnLine)] = "HighlightText",
            [nameof(Colors.TileEdgeSelected)] = "Highlight",
            [nameof(Colors.MenuFill)] = "Window",
            [nameof(Colors.MenuEdge)] = "WindowText",
            [nameof(Colors.MenuText)] = "WindowText",
            [nameof(Colors.MenuTextSecondary)] = "WindowText",
            [nameof(Colors.MenuTextOff)] = "GrayText",
            [nameof(Colors.MenuHover)] = "Window",
            [nameof(Colors.LitEdgeTop)] = "Window",
            [nameof(Colors.LitEdgeRing)] = "WindowText",
            [nameof(Colors.WinButtonFill)] = "Window",
            [nameof(Colors.WinButtonLine)] = "WindowText",
            [nameof(Colors.NoticeButtonFill)] = "Window",
            [nameof(Colors.NavSelected)] = "Window",
            [nameof(Colors.LayerLine)] = "WindowText",
            [nameof(Colors.LitActiveRing)] = "Highlight",
            [nameof(Colors.TileTopSelected)] = "Highlight",
            [nameof(Colors.VeilGlow)] = "Window",
            [nameof(Colors.Bloom)] = "Window",
            [nameof(Colors.VeilWindowEdge)] = "WindowText",
            [nameof(Colors.BlocksChipFill)] = "Window",
            [nameof(Colors.BlocksDayOn)] = "Highlight",
            [nameof(Colors.BlocksListChipLine)] = "WindowText",
            [nameof(Colors.BlocksCheckRow)] = "Window",
            [nameof(Colors.BreatheFullLight)] = "Window",
            [nameof(Colors.FirstRunPool)] = "Window",
            [nameof(Colors.FirstRunWell)] = "Window",
            [nameof(Colors.FirstRunDotOff)] = "GrayText",
            [nameof(Colors.TaskbarFill)] = "Window",
            [nameof(Colors.TaskbarHover)] = "Window",
            [nameof(Colors.ToastFill)] = "Window",
            [nameof(Colors.ToastTextSecondary)] = "WindowText",
            [nameof(Colors.InsightsBar)] = "GrayText",
            [nameof(Colors.InsightsBarToday)] = "Highlight",
            [nameof(Colors.InsightsDot)] = "Highlight",
            [nameof(Colors.InsightsTrack)] = "GrayText",
            [nameof(Colors.InsightsOutline)] = "WindowText",
            [nameof(Colors.ListsDropZoneLine)] = "WindowText",
            [nameof(Colors.ListsAppPlaceholder)] = "Window",
            [nameof(Colors.SettingsCardLine)] = "WindowText",
            [nameof(Colors.SettingsChipFill)] = "Window",
            [nameof(Colors.SettingsChipLine)] = "WindowText",
            [nameof(Colors.SettingsToggleKnobOn)] = "HighlightText",
            [nameof(Colors.TodayChipLine)] = "WindowText",
            [nameof(Colors.TodaySegmentedFill)] = "Window",
        };
    }

    /// <summary>
    /// Solid holds fully opaque versions of three translucent Colors entries. Veil and PopoverFill
    /// keep their Colors RGB with opacity raised to 1.0, while Mica takes Bg's RGB rather than
    /// Colors.Mica's. These fields have no keys of their own in ContrastRoles: nameof(Solid.Veil)
    /// is just "Veil", so a lookup finds the Colors.Veil entry.
    /// </summary>
    public static class Solid
    {
        public static readonly ThemeColor Veil = new ThemeColor(new Rgba(23, 21, 42, 1.0), new Rgba(244, 238, 228, 1.0));
        public static readonly ThemeColor PopoverFill = new ThemeColor(new Rgba(30, 27, 50, 1.0), new Rgba(251, 248, 242, 1.0));
        public static readonly ThemeColor Mica = new ThemeColor(new Rgba(23, 21, 42, 1.0), new Rgba(244, 238, 228, 1.0));
    }

    /// <summary>
    /// ContrastLift holds stronger versions of two Colors entries. TextSecondary moves toward the
    /// text color on both sides (169, 162, 184 becomes 220, 213, 226, and 92, 85, 109 becomes 62,
    /// 56, 80). Line keeps the same RGB and doubles its opacity from 0.10 to 0.20.
    /// </summary>
    public static class ContrastLift
    {
        public static readonly ThemeColor TextSecondary = new ThemeColor(new Rgba(220, 213, 226, 1.0), new Rgba(62, 56, 80, 1.0));
        public static readonly ThemeColor Line = new ThemeColor(new Rgba(244, 236, 223, 0.20), new Rgba(38, 34, 54, 0.20));
    }

    /// <summary>
    /// Every value is a TimeSpan built with TimeSpan.FromMilliseconds from a whole number. Several
    /// Mac and Win fields repeat the same number rather than referring to one another: the VeilIn,
    /// VeilLift, VeilReturn, HoverIn and CueFade pairs all match, so changing one side leaves the
    /// other unchanged.
    /// </summary>
    public static class Durations
    {
        /// <summary>
        /// Calm in and out are equal at 5500 ms each and together make 11000 ms, the same length as
        /// MacOrbBreathe and WinTrayOrbBreath.
        /// </summary>
        public static readonly TimeSpan BreathCalmIn = TimeSpan.FromMilliseconds(5500);
        public static readonly TimeSpan BreathCalmOut = TimeSpan.FromMilliseconds(5500);
        /// <summary>
        /// The three Reset parts sum to 10000 ms (2500 in, 1000 top-up, 6500 out), with the out
        /// part more than twice the in part.
        /// </summary>
        public static readonly TimeSpan BreathResetIn = TimeSpan.FromMilliseconds(2500);
        public static readonly TimeSpan BreathResetTopup = TimeSpan.FromMilliseconds(1000);
        public static readonly TimeSpan BreathResetOut = TimeSpan.FromMilliseconds(6500);
        /// <summary>
        /// A single 4000 ms length, unlike Calm and Reset, which name each of their parts
        /// separately.
        /// </summary>
        public static readonly TimeSpan BreathGroundPhase = TimeSpan.FromMilliseconds(4000);
        /// <summary>
        /// Fade-out is 100 ms shorter than fade-in (400 against 500); run one after the other, they
        /// take 900 ms.
        /// </summary>
        public static readonly TimeSpan CueFadeOut = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan CueFadeIn = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// PauseCrossfade matches WinVeilStepCrossfade at 600 ms, OrbHandoff matches
        /// WinVeilOrbTravel at 1200 ms, and Bloom matches WinStayOffBloom at 1600 ms.
        /// </summary>
        public static readonly TimeSpan PauseCrossfade = TimeSpan.FromMilliseconds(600);
        public static readonly TimeSpan OrbHandoff = TimeSpan.FromMilliseconds(1200);
        public static readonly TimeSpan ControlsFade = TimeSpan.FromMilliseconds(300);
        public static readonly TimeSpan Bloom = TimeSpan.FromMilliseconds(1600);
        /// <summary>
        /// RmCrossfade and WinReducedMotionCrossfade both hold 400 ms, as separate values.
        /// </summary>
        public static readonly TimeSpan RmCrossfade = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan MacHoverIn = TimeSpan.FromMilliseconds(120);
        public static readonly TimeSpan MacVeilIn = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan MacVeilLift = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan MacVeilReturn = TimeSpan.FromMilliseconds(600);
        public static readonly TimeSpan MacOrbBreathe = TimeSpan.FromMilliseconds(11000);
        public static readonly TimeSpan WinVeilIn = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan WinVeilStepCrossfade = TimeSpan.FromMilliseconds(600);
        public static readonly TimeSpan WinVeilOrbTravel = TimeSpan.FromMilliseconds(1200);
        public static readonly TimeSpan WinStayOffBloom = TimeSpan.FromMilliseconds(1600);
        public static readonly TimeSpan WinVeilLift = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan WinVeilReturn = TimeSpan.FromMilliseconds(600);
        public static readonly TimeSpan WinTrayOrbBreath = TimeSpan.FromMilliseconds(11000);
        /// <summary>
        /// 30000 ms is 30 seconds, by far the longest duration here and nearly three times a full
        /// 11000 ms Calm breath.
        /// </summary>
        public static readonly TimeSpan WinUnlockDrainStep = TimeSpan.FromMilliseconds(30000);
        public static readonly TimeSpan WinCueFadeOut = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan WinCueFadeIn = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Win hover enters in 120 ms and leaves in 200 ms, so hover-out is the slower of the two.
        /// </summary>
        public static readonly TimeSpan WinHoverIn = TimeSpan.FromMilliseconds(120);
        public static readonly TimeSpan WinHoverOut = TimeSpan.FromMilliseconds(200);
        public static readonly TimeSpan WinBreatheToFloating = TimeSpan.FromMilliseconds(400);
        public static readonly TimeSpan WinReducedMotionCrossfade = TimeSpan.FromMilliseconds(400);
        /// <summary>
        /// At 150 ms, WinVeilBudget is shorter than every other duration here except the two 120 ms
        /// hover-in values.
        /// </summary>
        public static readonly TimeSpan WinVeilBudget = TimeSpan.FromMilliseconds(150);
        public static readonly TimeSpan WinBreatheRestBeforeAfter = TimeSpan.FromMilliseconds(600);
        public static readonly TimeSpan WinBreatheFloatingFadeIn = TimeSpan.FromMilliseconds(200);
    }

    /// <summary>
    /// Each curve is a CubicBezier whose four arguments read as x1, y1, x2, y2, the common order
    /// for such easing curves, running from 0,0 to 1,1.
    /// </summary>
    public static class Easing
    {
        /// <summary>
        /// The points satisfy x1 + x2 = 1 with y values 0 and 1, so the curve is symmetric. At
        /// curve parameter 0.5, time is 3·0.25·0.5·0.37 + 3·0.5·0.25·0.63 + 0.125 = 0.5 and
        /// progress is also 0.5, so each breath eases in and out equally.
        /// </summary>
        public static readonly CubicBezier EaseBreath = new CubicBezier(0.37, 0.0, 0.63, 1.0);
        /// <summary>
        /// EaseHold reuses CubicBezier.Linear instead of building its own curve.
        /// </summary>
        public static readonly CubicBezier EaseHold = CubicBezier.Linear;
        /// <summary>
        /// This curve is not symmetric. At curve parameter 0.5, time is 0.15 + 0.075 + 0.125 = 0.35
        /// while progress is already 0.5, so half the change happens in the first 35% of the fade
        /// and the rest slows toward the end.
        /// </summary>
        public static readonly CubicBezier EaseFade = new CubicBezier(0.4, 0, 0.2, 1);
    }

    /// <summary>
    /// Inside DalraroTokens this class's name hides System.Type, so code in this file that needs
    /// the reflection type must write System.Type. Each TypeRole takes a hyphenated lower-case id
    /// that mirrors the field name (Title2 is "title-2"), a FontRole, two sizes with the second
    /// larger in every role, a fifth number of 300, 400, 600 or 700, a flag and a final number. The
    /// flag is true only for the five serif caption roles and InsightsNote.
    /// </summary>
    public static class Type
    {
        /// <summary>
        /// Cue and VeilCue share 44 and 52, and RoomCue and BreatheFullCue share 56 and 64. These
        /// are separate literals, so they drift apart if only one is edited.
        /// </summary>
        public static readonly TypeRole Cue = new TypeRole("cue", FontRole.Serif, 44, 52, 400, false, 0);
        public static readonly TypeRole Hero = new TypeRole("hero", FontRole.Serif, 34, 41, 400, false, 0);
        public static readonly TypeRole TitleSerif = new TypeRole("title-serif", FontRole.Serif, 28, 34, 400, false, 0);
        public static readonly TypeRole CaptionSerif = new TypeRole("caption-serif", FontRole.Serif, 20, 26, 400, true, 0);
        public static readonly TypeRole Numeral = new TypeRole("numeral", FontRole.Rounded, 34, 41, 300, false, 0);
        public static readonly TypeRole Title2 = new TypeRole("title-2", FontRole.Rounded, 22, 28, 600, false, 0);
        public static readonly TypeRole Title3 = new TypeRole("title-3", FontRole.Rounded, 20, 25, 600, false, 0);
        public static readonly TypeRole Headline = new TypeRole("headline", FontRole.Rounded, 17, 22, 600, false, 0);
        public static readonly TypeRole Body = new TypeRole("body", FontRole.Rounded, 17, 22, 400, false, 0);
        public static readonly TypeRole Callout = new TypeRole("callout", FontRole.Rounded, 16, 21, 400, false, 0);
        public static readonly TypeRole Subheadline = new TypeRole("subheadline", FontRole.Rounded, 15, 20, 400, false, 0);
        public static readonly TypeRole Footnote = new TypeRole("footnote", FontRole.Rounded, 13, 18, 400, false, 0);
        /// <summary>
        /// LabelCaps is the only role with a non-zero last argument, 0.2; every other role passes
        /// 0.
        /// </summary>
        public static readonly TypeRole LabelCaps = new TypeRole("label-caps", FontRole.Rounded, 12, 16, 600, false, 0.2);
        /// <summary>
        /// The Mac roles run smaller than their unprefixed counterparts: Cue's 44 becomes 40,
        /// Hero's 34 becomes 28 and Numeral's 34 becomes 26.
        /// </summary>
        public static readonly TypeRole MacCue = new TypeRole("mac-cue", FontRole.Serif, 40, 48, 400, false, 0);
        public static readonly TypeRole MacHero = new TypeRole("mac-hero", FontRole.Serif, 28, 34, 400, false, 0);
        public static readonly TypeRole MacTitleSerif = new TypeRole("mac-title-serif", FontRole.Serif, 22, 28, 400, false, 0);
        public static readonly TypeRole MacCaptionSerif = new TypeRole("mac-caption-serif", FontRole.Serif, 16, 22, 400, true, 0);
        public static readonly TypeRole MacNumeral = new TypeRole("mac-numeral", FontRole.Rounded, 26, 32, 300, false, 0);
        public static readonly TypeRole MacTitle1 = new TypeRole("mac-title-1", FontRole.Rounded, 22, 28, 600, false, 0);
        public static readonly TypeRole MacTitle2 = new TypeRole("mac-title-2", FontRole.Rounded, 17, 22, 600, false, 0);
        public static readonly TypeRole MacTitle3 = new TypeRole("mac-title-3", FontRole.Rounded, 15, 20, 600, false, 0);
        public static readonly TypeRole MacHeadline = new TypeRole("mac-headline", FontRole.Rounded, 13, 16, 600, false, 0);
        public static readonly TypeRole MacBody = new TypeRole("mac-body", FontRole.Rounded, 13, 18, 400, false, 0);
        public static readonly TypeRole MacCallout = new TypeRole("mac-callout", FontRole.Rounded, 12, 16, 400, false, 0);
        public static readonly TypeRole MacSubheadline = new TypeRole("mac-subheadline", FontRole.Rounded, 11, 14, 400, false, 0);
        /// <summary>
        /// WinBody and WinBodyStrong differ only in the fifth argument, 400 against 600; MenuItem
        /// and MenuItemStrong follow the same pattern.
        /// </summary>
        public static readonly TypeRole WinBody = new TypeRole("win-body", FontRole.Rounded, 14, 20, 400, false, 0);
        public static readonly TypeRole WinBodyStrong = new TypeRole("win-body-strong", FontRole.Rounded, 14, 20, 600, false, 0);
        public static readonly TypeRole WinCaption = new TypeRole("win-caption", FontRole.Rounded, 12, 16, 400, false, 0);
        public static readonly TypeRole WinSubtitle = new TypeRole("win-subtitle", FontRole.Rounded, 20, 28, 600, false, 0);
        public static readonly TypeRole WinTitle = new TypeRole("win-title", FontRole.Rounded, 28, 36, 700, false, 0);
        public static readonly TypeRole WinTitleSerif = new TypeRole("win-title-serif", FontRole.Serif, 28, 36, 400, false, 0);
        public static readonly TypeRole WinNumeral = new TypeRole("win-numeral", FontRole.Rounded, 28, 36, 300, false, 0);
        public static readonly TypeRole WinKeycap = new TypeRole("win-keycap", FontRole.Rounded, 11, 14, 600, false, 0);
        public static readonly TypeRole WinDialogTitle = new TypeRole("win-dialog-title", FontRole.Serif, 22, 28, 400, false, 0);
        public static readonly TypeRole FlyoutName = new TypeRole("flyout-name", FontRole.Rounded, 15, 20, 700, false, 0);
        public static readonly TypeRole FlyoutNumeral = new TypeRole("flyout-numeral", FontRole.Rounded, 22, 26, 300, false, 0);
        public static readonly TypeRole FlyoutCountdown = new TypeRole("flyout-countdown", FontRole.Rounded, 20, 24, 300, false, 0);
        public static readonly TypeRole WinCardTitle = new TypeRole("win-card-title", FontRole.Rounded, 15, 20, 700, false, 0);
        public static readonly TypeRole WinNowName = new TypeRole("win-now-name", FontRole.Rounded, 17, 22, 700, false, 0);
        public static readonly TypeRole FlyoutChip = new TypeRole("flyout-chip", FontRole.Rounded, 12, 16, 600, false, 0);
        public static readonly TypeRole FlyoutUnlock = new TypeRole("flyout-unlock", FontRole.Rounded, 13, 18, 600, false, 0);
        public static readonly TypeRole FlyoutAction = new TypeRole("flyout-action", FontRole.Rounded, 14, 18, 700, false, 0);
        public static readonly TypeRole FlyoutShortcut = new TypeRole("flyout-shortcut", FontRole.Rounded, 11, 14, 400, false, 0);
        /// <summary>
        /// MenuItem, MenuItemStrong, MenuDetail, FirstRunKeycap and SettingsKeys are the only roles
        /// using FontRole.System; every other role uses Serif or Rounded.
        /// </summary>
        public static readonly TypeRole MenuItem = new TypeRole("menu-item", FontRole.System, 14, 20, 400, false, 0);
        public static readonly TypeRole MenuItemStrong = new TypeRole("menu-item-strong", FontRole.System, 14, 20, 600, false, 0);
        public static readonly TypeRole MenuDetail = new TypeRole("menu-detail", FontRole.System, 12, 16, 400, false, 0);
        public static readonly TypeRole VeilTitle = new TypeRole("veil-title", FontRole.Serif, 30, 36, 400, false, 0);
        public static readonly TypeRole VeilContext = new TypeRole("veil-context", FontRole.Rounded, 15, 20, 400, false, 0);
        public static readonly TypeRole VeilButton = new TypeRole("veil-button", FontRole.Rounded, 15, 20, 700, false, 0);
        public static readonly TypeRole VeilCue = new TypeRole("veil-cue", FontRole.Serif, 44, 52, 400, false, 0);
        public static readonly TypeRole VeilCaption = new TypeRole("veil-caption", FontRole.Serif, 18, 24, 400, true, 0);
        public static readonly TypeRole RoomTitle = new TypeRole("room-title", FontRole.Serif, 40, 48, 400, false, 0);
        public static readonly TypeRole RoomContext = new TypeRole("room-context", FontRole.Rounded, 16, 22, 400, false, 0);
        public static readonly TypeRole RoomCue = new TypeRole("room-cue", FontRole.Serif, 56, 64, 400, false, 0);
        public static readonly TypeRole RoomCaption = new TypeRole("room-caption", FontRole.Serif, 20, 27, 400, true, 0);
        public static readonly TypeRole BreatheCue = new TypeRole("breathe-cue", FontRole.Serif, 40, 48, 400, false, 0);
        public static readonly TypeRole BreatheCaption = new TypeRole("breathe-caption", FontRole.Serif, 18, 24, 400, true, 0);
        public static readonly TypeRole BreatheFullCue = new TypeRole("breathe-full-cue", FontRole.Serif, 56, 64, 400, false, 0);
        public static readonly TypeRole VeilTile = new TypeRole("veil-tile", FontRole.Rounded, 17, 22, 700, false, 0);
        public static readonly TypeRole RoomTile = new TypeRole("room-tile", FontRole.Rounded, 18, 24, 700, false, 0);
        public static readonly TypeRole RoomButton = new TypeRole("room-button", FontRole.Rounded, 16, 22, 700, false, 0);
        public static readonly TypeRole VeilChip = new TypeRole("veil-chip", FontRole.Rounded, 13, 18, 400, false, 0);
        public static readonly TypeRole VeilChipStrong = new TypeRole("veil-chip-strong", FontRole.Rounded, 13, 18, 700, false, 0);
        public static readonly TypeRole VeilResting = new TypeRole("veil-resting", FontRole.Serif, 22, 28, 400, false, 0);
        public static readonly TypeRole Keycap = new TypeRole("keycap", FontRole.Rounded, 11, 16, 600, false, 0);
        public static readonly TypeRole BlocksRowName = new TypeRole("blocks-row-name", FontRole.Rounded, 16, 22, 700, false, 0);
        public static readonly TypeRole BlocksRowDetail = new TypeRole("blocks-row-detail", FontRole.Rounded, 13, 18, 400, false, 0);
        public static readonly TypeRole BlocksDetailStrong = new TypeRole("blocks-detail-strong", FontRole.Rounded, 13, 18, 700, false, 0);
        /// <summary>
        /// BlocksCrumb has the widest gap between its two sizes, 18 and 36, while ListsCrumb, with
        /// the same first size, uses 24.
        /// </summary>
        public static readonly TypeRole BlocksCrumb = new TypeRole("blocks-crumb", FontRole.Rounded, 18, 36, 400, false, 0);
        public static readonly TypeRole BreatheQuestion = new TypeRole("breathe-question", FontRole.Rounded, 14, 20, 700, false, 0);
        public static readonly TypeRole FirstRunTitle = new TypeRole("first-run-title", FontRole.Serif, 32, 40, 400, false, 0);
        public static readonly TypeRole FirstRunDoneTitle = new TypeRole("first-run-done-title", FontRole.Serif, 30, 36, 400, false, 0);
        public static readonly TypeRole FirstRunKeycap = new TypeRole("first-run-keycap", FontRole.System, 13, 18, 600, false, 0);
        public static readonly TypeRole InsightsHeading = new TypeRole("insights-heading", FontRole.Rounded, 14, 20, 700, false, 0);
        public static readonly TypeRole InsightsAxisToday = new TypeRole("insights-axis-today", FontRole.Rounded, 12, 16, 700, false, 0);
        public static readonly TypeRole InsightsFigure = new TypeRole("insights-figure", FontRole.Serif, 22, 28, 400, false, 0);
        public static readonly TypeRole InsightsNote = new TypeRole("insights-note", FontRole.Serif, 16, 22, 400, true, 0);
        public static readonly TypeRole BreathePageHeading = new TypeRole("breathe-page-heading", FontRole.Rounded, 14, 20, 700, false, 0);
        public static readonly TypeRole BreathePageTile = new TypeRole("breathe-page-tile", FontRole.Rounded, 16, 22, 700, false, 0);
        public static readonly TypeRole ListsTitle = new TypeRole("lists-title", FontRole.Rounded, 28, 36, 700, false, 0);
        public static readonly TypeRole ListsCrumb = new TypeRole("lists-crumb", FontRole.Rounded, 18, 24, 400, false, 0);
        public static readonly TypeRole ListsDetailTitle = new TypeRole("lists-detail-title", FontRole.Serif, 24, 30, 400, false, 0);
        public static readonly TypeRole ListsStrong = new TypeRole("lists-strong", FontRole.Rounded, 14, 20, 700, false, 0);
        public static readonly TypeRole ListsLabel = new TypeRole("lists-label", FontRole.Rounded, 12, 16, 700, false, 0);
        public static readonly TypeRole SettingsTitle = new TypeRole("settings-title", FontRole.Rounded, 28, 36, 700, false, 0);
        public static readonly TypeRole SettingsStrong = new TypeRole("settings-strong", FontRole.Rounded, 14, 20, 700, false, 0);
        public static readonly TypeRole SettingsKeys = new TypeRole("settings-keys", FontRole.System, 12, 16, 600, false, 0);
        public static readonly TypeRole WinCaptionStrong = new TypeRole("win-caption-strong", FontRole.Rounded, 12, 16, 700, false, 0);
        public static readonly TypeRole WinLabel = new TypeRole("win-label", FontRole.Rounded, 14, 20, 700, false, 0);
        public static readonly TypeRole WinConfirmTitle = new TypeRole("win-confirm-title", FontRole.Rounded, 20, 28, 700, false, 0);
        public static readonly TypeRole WinTile = new TypeRole("win-tile", FontRole.Rounded, 16, 22, 700, false, 0);
        /// <summary>
        /// With a first size of 36, EndingCue falls between Hero at 34 and Cue at 44.
        /// </summary>
        public static readonly TypeRole EndingCue = new TypeRole("ending-cue", FontRole.Serif, 36, 44, 400, false, 0);
    }

    /// <summary>
    /// These are const doubles, so their values are copied into each calling assembly when it
    /// compiles; after changing one, rebuild every project that reads it. The array fields at the
    /// end are static readonly instead, which fixes only the array reference: an element written by
    /// any caller changes what every later reader sees.
    /// </summary>
    public static class Sizes
    {
        /// <summary>
        /// At the 16 size, the ring radius plus half its stroke, 6.3 + 0.7, comes to 7.0, one unit
        /// inside the 8.0 half-width of a 16-wide glyph, if the stroke is centered on the radius.
        /// </summary>
        public const double TrayRingRadius16 = 6.3;
        public const double TrayRingStroke16 = 1.4;
        /// <summary>
        /// Taking the stroke as centered, the disc radius of 3.6 leaves a gap of 6.3 − 0.7 − 3.6 =
        /// 2.0 to the inner edge of the ring.
        /// </summary>
        public const double TrayDiscRadius16 = 3.6;
        public const double TrayDot16 = 4.0;
        /// <summary>
        /// TitleBar, Button and HitMin are all 32, while CaptionButtonWidth is 46, so a caption
        /// button is wider than the bar is tall.
        /// </summary>
        public const double TitleBar = 32.0;
        public const double CaptionButtonWidth = 46.0;
        public const double NavPane = 240.0;
        public const double NavRail = 48.0;
        public const double NavItem = 36.0;
        /// <summary>
        /// The three width breakpoints rise in order: NavRailFrom 640, NavPaneFrom 1008 and
        /// TwoColumnsFrom 1280. The default width of 1100 therefore falls past NavPaneFrom but
        /// short of TwoColumnsFrom.
        /// </summary>
        public const double NavPaneFrom = 1008.0;
        public const double NavRailFrom = 640.0;
        public const double TwoColumnsFrom = 1280.0;
        public const double ReadingWidth = 1040.0;
        /// <summary>
        /// WindowMinWidth, at 500, lies below NavRailFrom's 640, which equals WindowDesignWidth, so
        /// the narrowest windows fall under every breakpoint above.
        /// </summary>
        public const double WindowMinWidth = 500.0;
        public const double WindowDesignWidth = 640.0;
        public const double WindowDefaultWidth = 1100.0;
        public const double WindowDefaultHeight = 740.0;
        public const double PageColumn = 560.0;
        public const double PageBottomBar = 64.0;
        /// <summary>
        /// DialogWidth of 540 lies midway between DialogWidthMin (520) and DialogWidthMax (560);
        /// ConfirmWidth, at 440, sits below that whole range.
        /// </summary>
        public const double DialogWidth = 540.0;
        public const double DialogWidthMin = 520.0;
        public const double DialogWidthMax = 560.0;
        public const double ConfirmWidth = 440.0;
        public const double DialogPadding = 24.0;
        public const double SettingsCardMin = 48.0;
        public const double SettingsCardWithDescription = 64.0;
        /// <summary>
        /// The breathe window's default of 520 by 560 sits above its minimum of 360 by 400 and
        /// below the full-screen thresholds of 960 by 720.
        /// </summary>
        public const double BreatheWindowWidth = 520.0;
        public const double BreatheWindowHeight = 560.0;
        public const double BreatheWindowMinWidth = 360.0;
        public const double BreatheWindowMinHeight = 400.0;
        public const double BreatheFullScreenFromWidth = 960.0;
        public const double BreatheFullScreenFromHeight = 720.0;
        /// <summary>
        /// Beside this 160 value, FloatingRing is 112 and FloatingOrbInner is 92; they differ by
        /// 20, which is 10 on each side if centered.
        /// </summary>
        public const double FloatingOrb = 160.0;
        public const double FirstRunWidth = 720.0;
        public const double FirstRunHeight = 560.0;
        public const double FirstRunFooter = 72.0;
        public const double FlyoutWidth = 320.0;
        public const double FlyoutMaxHeight = 480.0;
        public const double FlyoutGap = 12.0;
        public const double FlyoutPadding = 16.0;
        public const double FlyoutRow = 36.0;
        public const double MenuWidth = 300.0;
        public const double MenuRow = 36.0;
        /// <summary>
        /// At 560 by 420, these equal Spacing.MacVeilMinWidth and MacVeilMinHeight, but as separate
        /// constants.
        /// </summary>
        public const double VeilMinWidth = 560.0;
        public const double VeilMinHeight = 420.0;
        public const double VeilColumn = 520.0;
        /// <summary>
        /// VeilColumnLargeText widens VeilColumn from 520 to 600, the same as RoomColumn.
        /// </summary>
        public const double VeilColumnLargeText = 600.0;
        public const double RoomColumn = 600.0;
        public const double CapsuleWindow = 40.0;
        public const double CapsuleVeil = 44.0;
        public const double CapsuleDialog = 32.0;
        public const double Button = 32.0;
        /// <summary>
        /// HitMin matches Button at 32, which is 12 below Spacing.TouchMin's 44; RowMin and RowMax
        /// bound rows between 36 and 40.
        /// </summary>
        public const double HitMin = 32.0;
        public const double RowMin = 36.0;
        public const double RowMax = 40.0;
        public const double VeilOrbPicker = 112.0;
        public const double VeilOrbPlayer = 196.0;
        public const double VeilRing = 232.0;
        public const double VeilOrbCheckin = 84.0;
        public const double VeilTileWidth = 128.0;
        public const double VeilTileHeight = 92.0;
        public const double VeilBeginWidth = 260.0;
        public const double RoomOrbPicker = 168.0;
        public const double RoomOrbPlayer = 280.0;
        public const double TabOrbPicker = 100.0;
        public const double TabOrbPlayer = 180.0;
        public const double BreatheOrbPicker = 120.0;
        public const double BreatheOrbPlayer = 200.0;
        public const double BreatheRing = 236.0;
        public const double BreatheTileWidth = 132.0;
        public const double BreatheTileHeight = 84.0;
        public const double BreatheFullOrb = 280.0;
        public const double BreatheFullRing = 330.0;
        public const double FloatingRing = 112.0;
        public const double FloatingOrbInner = 92.0;
        public const double FloatingButton = 28.0;
        public const double BreathePageOrb = 160.0;
        public const double BreathePageTileWidth = 108.0;
        public const double BreathePageTileHeight = 72.0;
        public const double FlyoutChip = 30.0;
        public const double FlyoutOrb = 26.0;
        public const double BlockChip = 36.0;
        public const double ProgressLine = 3.0;
        public const double InsightsBarMax = 32.0;
        public const double InsightsDot = 7.0;
        public const double FirstRunDot = 6.0;
        public const double FirstRunDotCurrent = 18.0;
        /// <summary>
        /// Steps of 2 up to a maximum of 8 give four steps before the limit.
        /// </summary>
        public const double TextZoomStep = 2.0;
        public const double TextZoomMax = 8.0;
        public const double BlocksTemplateHeight = 52.0;
        public const double BlocksTemplateChip = 28.0;
        public const double BlocksEmptyOrb = 96.0;
        public const double BlocksEmptyColumn = 520.0;
        public const double BlocksModeChipHeight = 22.0;
        public const double BlocksDayWidth = 34.0;
        public const double BlocksLookChip = 20.0;
        public const double BlocksLookWidth = 200.0;
        public const double BlocksListChipHeight = 28.0;
        public const double BlocksCancelWidth = 120.0;
        public const double BlocksSaveWidth = 140.0;
        public const double BlocksSafetyGlyph = 22.0;
        public const double BlocksMenuWidth = 280.0;
        public const double BlocksPickerCell = 36.0;
        public const double BlocksRowStackBelow = 440.0;
        public const double BreatheAfterOrb = 96.0;
        public const double BreatheBeginWidth = 260.0;
        public const double BreatheDoneWidth = 220.0;
        public const double BreatheAnotherWidth = 160.0;
        public const double BreatheChip = 32.0;
        public const double BreatheCaptionWidth = 400.0;
        public const double BreatheFullCaptionWidth = 560.0;
        public const double BreatheFullLightWidth = 900.0;
        public const double BreatheFullLightHeight = 700.0;
        public const double FloatingRingStroke = 2.0;
        public const double FloatingOrbInset = 12.0;
        public const double FloatingOrbFromRight = 48.0;
        public const double FloatingOrbFromTop = 120.0;
        public const double FirstRunOrb = 168.0;
        public const double FirstRunDetailWidth = 440.0;
        public const double FirstRunPool = 760.0;
        public const double FirstRunPoolAbove = 340.0;
        public const double FirstRunLabelColumn = 96.0;
        public const double FirstRunPictureWidth = 250.0;
        public const double FirstRunPictureHeight = 300.0;
        public const double FirstRunNeedIcon = 32.0;
        public const double FirstRunNeedRow = 52.0;
        public const double FirstRunKeycap = 32.0;
        public const double FirstRunTaskbarWidth = 420.0;
        public const double FirstRunTaskbarHeight = 40.0;
        public const double FirstRunToastWidth = 364.0;
        /// <summary>
        /// Applying the 0.66 scale to FirstRunToastWidth's 364 gives 240.24.
        /// </summary>
        public const double FirstRunToastScale = 0.66;
        public const double InsightsChartHeight = 132.0;
        public const double InsightsBarGapWeek = 22.0;
        public const double InsightsBarGapMonth = 4.0;
        public const double InsightsBarRadiusWeek = 4.0;
        public const double InsightsBarRadiusMonth = 3.0;
        public const double InsightsDotMonth = 5.0;
        public const double InsightsDotGap = 3.0;
        public const double InsightsLegendDot = 8.0;
        public const double InsightsSkeletonRadius = 8.0;
        public const double InsightsDayOrbWeek = 28.0;
        public const double InsightsDayOrbMonth = 16.0;
        public const double InsightsDayGapWeek = 10.0;
        public const double InsightsDayGapMonth = 6.0;
        public const double InsightsIcon = 22.0;
        public const double InsightsIconRadius = 6.0;
        public const double InsightsRow = 38.0;
        public const double InsightsMoodLabel = 70.0;
        public const double InsightsMoodBar = 6.0;
        public const double InsightsTwoColumnsFrom = 600.0;
        public const double BreathePageSide = 340.0;
        public const double BreathePageSideFrom = 704.0;
        public const double BreathePageCardRadius = 16.0;
        public const double BreathePageDescription = 360.0;
        public const double BreathePageOptionRow = 44.0;
        public const double BreathePageRecentRow = 36.0;
        public const double BreathePageRecentWhen = 66.0;
        public const double BreathePageCombo = 120.0;
        public const double ListsColumn = 330.0;
        public const double ListsDetailFrom = 760.0;
        public const double ListsSearch = 220.0;
        public const double ListsRow = 48.0;
        public const double ListsRowIcon = 20.0;
        public const double ListsRowIconOverlap = 4.0;
        public const double ListsRowIconRing = 1.5;
        public const double ListsAppIcon = 24.0;
        public const double ListsDropZone = 44.0;
        public const double ListsBarButton = 120.0;
        public const double ListsRemove = 28.0;
        public const double ListsNoMatch = 440.0;
        public const double ListsPickerWidth = 300.0;
        public const double ListsPickerHeight = 360.0;
        public const double ListsLookField = 200.0;
        public const double ListsSwatch = 24.0;
        public const double ListsSymbolButton = 32.0;
        public const double SettingsPaddingX = 28.0;
        public const double SettingsPaddingY = 24.0;
        public const double SettingsGap = 14.0;
        public const double SettingsTabHeight = 40.0;
        public const double SettingsTabPadding = 12.0;
        public const double SettingsTabBar = 3.0;
        public const double SettingsCardPaddingX = 16.0;
        public const double SettingsCardPaddingY = 10.0;
        public const double SettingsCardGap = 4.0;
        public const double SettingsControlGap = 16.0;
        public const double SettingsChipHeight = 22.0;
        public const double SettingsComboMinWidth = 120.0;
        public const double SettingsToggleWidth = 40.0;
        public const double SettingsToggleHeight = 20.0;
        public const double SettingsKeysPadding = 10.0;
        public const double SettingsControlMinText = 200.0;
        public const double SettingsIntroMax = 760.0;
        public const double HelpKeycap = 20.0;
        public const double HelpKeycapsMax = 220.0;
        public const double HelpKeyColumnMin = 340.0;
        public const double TodayPadding = 24.0;
        public const double TodayPaddingTwoColumns = 32.0;
        public const double TodayPaddingNarrow = 20.0;
        public const double TodaySectionGap = 20.0;
        public const double TodayCardGap = 14.0;
        public const double TodayNumbersGap = 12.0;
        public const double TodayNumberRadius = 18.0;
        public const double TodayNoticeRadius = 12.0;
        public const double TodayBlockRow = 30.0;
        public const double TodayBlockDot = 8.0;
        public const double TodayBlockTag = 96.0;
        public const double TodayAppIcon = 18.0;
        public const double TodayAppName = 110.0;
        public const double TodayAppTime = 44.0;
        public const double TodayAppBar = 4.0;
        public const double EndingOrb = 136.0;
        public const double EndingRing = 168.0;
        public const double EndingOrbQuestion = 64.0;
        public const double FocusTileHeight = 52.0;
        public const double FocusChipHeight = 28.0;
        public const double FocusSegmentHeight = 28.0;
        public const double FocusCheckbox = 18.0;
        public const double FocusOuter = 2.0;
        public const double FocusInner = 1.0;
        /// <summary>
        /// Six sizes in ascending order; the first, 16.0, matches the 16 in the Tray constant names
        /// above.
        /// </summary>
        public static readonly double[] TrayGlyph = new[] { 16.0, 20.0, 24.0, 32.0, 40.0, 48.0 };
        /// <summary>
        /// Each Widget array holds two numbers: Small is 180 and 180, Medium raises the first to
        /// 372 (2 × 180 + 12), and Large uses 372 for both.
        /// </summary>
        public static readonly double[] WidgetSmall = new[] { 180.0, 180.0 };
        public static readonly double[] WidgetMedium = new[] { 372.0, 180.0 };
        public static readonly double[] WidgetLarge = new[] { 372.0, 372.0 };
    }

    /// <summary>
    /// All three values lie between 0 and 1; GrainDusk at 0.3 is almost twice GrainDawn at 0.16.
    /// </summary>
    public static class Opacity
    {
        public const double GrainDusk = 0.3;
        public const double GrainDawn = 0.16;
        public const double Disabled = 0.5;
    }

    /// <summary>
    /// The general scale climbs 8, 12, 18, 24, 32. RadiusFull's 999 is more than half of any size
    /// or spacing in this file, the largest of which is TwoColumnsFrom at 1280.
    /// </summary>
    public static class Radius
    {
        public const double RadiusXs = 8.0;
        public const double RadiusSm = 12.0;
        public const double RadiusMd = 18.0;
        public const double RadiusLg = 24.0;
        public const double RadiusXl = 32.0;
        public const double RadiusFull = 999.0;
        public const double MacRadiusField = 8.0;
        public const double MacRadiusWindow = 16.0;
        public const double MacRadiusPopover = 20.0;
        /// <summary>
        /// Most Win radii are 8, matching RadiusXs. Card-like entries use 12, 16 or 24, and only
        /// WinControl, WinListsAppIcon and WinListsRowIcon go lower, at 4, 6 and 5.
        /// </summary>
        public const double WinWindow = 8.0;
        public const double WinFlyout = 8.0;
        public const double WinMenu = 8.0;
        public const double WinDialog = 8.0;
        public const double WinControl = 4.0;
        public const double WinSettingsCard = 8.0;
        public const double WinContentLayer = 8.0;
        public const double WinFloatingOrb = 20.0;
        public const double WinVeilTile = 16.0;
        public const double WinCard = 24.0;
        public const double WinBlocksRow = 16.0;
        public const double WinBlocksTemplate = 16.0;
        public const double WinBlocksListChip = 14.0;
        public const double WinBlocksGuardCard = 12.0;
        public const double WinFirstRunCard = 16.0;
        public const double WinBreatheChip = 16.0;
        public const double WinListsGroup = 16.0;
        public const double WinListsRow = 8.0;
        public const double WinListsEditorCard = 12.0;
        public const double WinListsAppIcon = 6.0;
        public const double WinListsRowIcon = 5.0;
    }

    /// <summary>
    /// In Space1 to Space16 the suffix times 4 gives the value: Space1 is 4, Space6 is 24 and
    /// Space16 is 64. The scale skips 7, 9, 11 and 13 to 15, so there is no 28 or 36 step.
    /// </summary>
    public static class Spacing
    {
        public const double Space1 = 4.0;
        public const double Space2 = 8.0;
        public const double Space3 = 12.0;
        public const double Space4 = 16.0;
        public const double Space5 = 20.0;
        public const double Space6 = 24.0;
        public const double Space8 = 32.0;
        public const double Space10 = 40.0;
        public const double Space12 = 48.0;
        public const double Space16 = 64.0;
        /// <summary>
        /// TouchMin's 44 matches MacPauseButton and Sizes.CapsuleVeil, as separate literals.
        /// </summary>
        public const double TouchMin = 44.0;
        public const double ButtonHeight = 52.0;
        /// <summary>
        /// The Mac control sizes run 16, 20, 24, 32 and 40, matching Space4, Space5, Space6, Space8
        /// and Space10 but not referring to them.
        /// </summary>
        public const double MacControlMini = 16.0;
        public const double MacControlSmall = 20.0;
        public const double MacControlRegular = 24.0;
        public const double MacControlLarge = 32.0;
        public const double MacControlXl = 40.0;
        public const double MacPauseButton = 44.0;
        public const double MacRow = 32.0;
        public const double MacRowIcon = 40.0;
        public const double MacSidebarRow = 28.0;
        public const double MacSidebarWidth = 220.0;
        public const double MacPopoverWidth = 320.0;
        public const double MacContentMargin = 24.0;
        /// <summary>
        /// The Mac window minimum of 820 by 560 exceeds both the Mac veil minimum of 560 by 420 and
        /// Sizes.WindowMinWidth of 500.
        /// </summary>
        public const double MacWindowMinWidth = 820.0;
        public const double MacWindowMinHeight = 560.0;
        public const double MacVeilMinWidth = 560.0;
        public const double MacVeilMinHeight = 420.0;
        public const double MacMenubarGlyph = 16.0;
    }
}
