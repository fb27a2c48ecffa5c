using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Dalraro.Localization;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.UI.Text;

namespace Dalraro.Design;

/// <summary>The text faces: Rounded Mplus 1c and Nunito, bundled as packaged fonts and named by family,
/// plus Newsreader for serif roles and the installed Segoe UI Variable for system roles.</summary>
public static class Text
{
    public static readonly DependencyProperty RoleProperty = DependencyProperty.RegisterAttached(
        "Role", typeof(string), typeof(Text), new PropertyMetadata(null, OnRoleChanged));

    public static string GetRole(DependencyObject o) => (string)o.GetValue(RoleProperty);
    public static void SetRole(DependencyObject o, string value) => o.SetValue(RoleProperty, value);

    // Live role blocks, weakly held, so an appearance or language switch re-applies sizes in place.
    private static readonly List<WeakReference<TextBlock>> Live = new();

    public const string FontRoot = "ms-appx:///Dalraro.Design/Fonts/";
    private static readonly Dictionary<string, FontFamily> Families = new();

    private const string JapaneseSerif = "Yu Mincho, Yu Gothic UI";

    // First name is the real family the .ttf carries (family name, not file name);
    // the fallbacks catch a first one missing.
    private static readonly FontFamily NewsreaderFirst = new(
        $"{FontRoot}Newsreader.ttf#Newsreader, {JapaneseSerif}");
    private static readonly FontFamily NewsreaderItalic = new(
        $"{FontRoot}Newsreader-Italic.ttf#Newsreader, {JapaneseSerif}");
    private static readonly FontFamily YuMincho = new(JapaneseSerif);
    private static readonly FontFamily SystemUi = new("Segoe UI Variable Text, Segoe UI, Yu Gothic UI");

    static Text()
    {
        // Appearance changes (theme, scale) re-apply the live roles.
        Appearance.Changed += (_, _) => Refresh();

        // A language switch changes the active family per role, which moves line boxes.
        Strings.LanguageChanged += (_, _) => Refresh();
    }

    /// <summary>
    /// Weights map to the nearest bundled file: 300 gives Light, 400 Regular, 500 Medium, and
    /// anything above 550 Bold.
    /// </summary>
    static string MplusFile(int weight) => weight switch
    {
        <= 350 => "Light",
        <= 450 => "Regular",
        <= 550 => "Medium",
        _ => "Bold",
    };

    static FontFamily Family(string spec)
    {
        // Families are cached by spec string, so equal specs share one FontFamily; the lock guards
        // the dictionary against concurrent callers.
        lock (Families)
            return Families.TryGetValue(spec, out var f) ? f : Families[spec] = new FontFamily(spec);
    }

    static FontFamily Rounded(int weight, bool japaneseFirst)
    {
        var jp = $"{FontRoot}MPLUSRounded1c-{MplusFile(weight)}.ttf#Rounded Mplus 1c";
        var latin = $"{FontRoot}Nunito.ttf#Nunito";
        // Whichever face comes first wins for glyphs both carry; Japanese puts the Mplus face
        // ahead of Nunito.
        return Family(japaneseFirst ? $"{jp}, {latin}" : $"{latin}, {jp}");
    }

    /// <summary>
    /// Roles are read by reflection from the TypeRole fields of DalraroTokens.Type, keyed by field
    /// name, case-sensitive.
    /// </summary>
    private static readonly Dictionary<string, TypeRole> Roles = typeof(DalraroTokens.Type).GetFields()
        .Where(f => f.FieldType == typeof(TypeRole))
        .ToDictionary(f => f.Name, f => (TypeRole)f.GetValue(null)!, StringComparer.Ordinal);

    /// <summary>
    /// An unknown name throws, including from a Role attribute set in markup.
    /// </summary>
    public static TypeRole Find(string name) =>
        Roles.TryGetValue(name, out var r) ? r : throw new ArgumentException($"No type role {name} in the tokens.", nameof(name));

    static bool IsJapanese => Strings.Language == "ja";

    public static FontFamily FamilyFor(TypeRole role) => role.Family switch
    {
        // The serif has no CJK glyphs, so Japanese gets the system serif instead.
        FontRole.Serif => IsJapanese ? YuMincho : role.Italic ? NewsreaderItalic : NewsreaderFirst,
        FontRole.System => SystemUi,
        _ => Rounded(role.Weight, Strings.Language == "ja"),
    };

    /// <summary>Applies a role to a TextBlock: scaled size, line box, weight, italic, tracking, wrap.</summary>
    public static void Apply(TextBlock block, TypeRole role)
    {
        // The role sets the size itself from Appearance.Scaled, so system text scaling is turned
        // off to avoid scaling twice.
        block.IsTextScaleFactorEnabled = false;

        var size = Appearance.Scaled(role.Size);
        // The line box scales with the glyph size.
        var lineHeight = role.LineHeight * size / role.Size;

        if (IsJapanese)
        {
            // Kanji and kana need more leading than latin text: add 0.15 em to the line box.
            lineHeight += 0.15 * size;
        }

        block.FontFamily = FamilyFor(role);
        block.FontSize = size;
        // Pixel-snap the line box so the baseline lands on whole pixels.
        block.LineHeight = Math.Round(lineHeight);
        block.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
        block.FontWeight = new FontWeight((ushort)role.Weight);
        // Japanese faces have no italic, so Japanese text stays upright.
        block.FontStyle = role.Italic && !IsJapanese ? Windows.UI.Text.FontStyle.Italic : Windows.UI.Text.FontStyle.Normal;
        // CharacterSpacing is in thousandths of an em: 0.02 em becomes 20.
        block.CharacterSpacing = IsJapanese ? 0 : (int)Math.Round(role.TrackingEm * 1000);
        block.TextWrapping = TextWrapping.Wrap;
        block.TextTrimming = TextTrimming.None;
        block.OpticalMarginAlignment = OpticalMarginAlignment.TrimSideBearings;

        // Japanese text keeps the full line bounds.
        if (IsJapanese)
            block.TextLineBounds = TextLineBounds.Full;
    }

    static void OnRoleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only TextBlocks are styled; clearing the role leaves the last applied values in place.
        if (d is not TextBlock block || e.NewValue is not string name) return;
        Apply(block, Find(name));
        lock (Live)
        {
            // Dead references are pruned on each add, so the list grows only with live blocks.
            Live.RemoveAll(w => !w.TryGetTarget(out _));
            Live.Add(new WeakReference<TextBlock>(block));
        }
    }

    // Both events can fire off the UI thread, and re-applying a role writes font properties —
    // which throw COMException off-thread. Marshal to each block's own dispatcher,
    // and treat a throw as the block being dead.
    public static void Refresh()
    {
        List<TextBlock> blocks;
        lock (Live)
            blocks = Live.Select(w => w.TryGetTarget(out var b) ? b : null).OfType<TextBlock>().ToList();
        foreach (var block in blocks)
        {
            var queue = block.DispatcherQueue;
            // A block with no dispatcher queue is applied on the calling thread.
            if (queue is not null && !queue.HasThreadAccess)
                queue.TryEnqueue(() => Reapply(block));
            else
                Reapply(block);
        }
    }

    private static void Reapply(TextBlock block)
    {
        try
        {
            // A block whose role was cleared since registration is skipped.
            if (GetRole(block) is { } name)
                Apply(block, Find(name));
        }
        catch (Exception ex) when (ex is NullReferenceException
                                      or COMException
                                      or ObjectDisposedException)
        {
            // The failing block and any collected references are dropped together.
            lock (Live)
                Live.RemoveAll(w => !w.TryGetTarget(out var live) || live == block);
        }
    }
}
