using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Dalraro.Design;

/// <summary>
/// The context-colour identity device: a tinted disc behind an <see cref="IdentityIcon"/>. The disc
/// is filled with <see cref="Colour"/> at 18 % opacity and the icon is stroked in it at full strength.
/// In high contrast the disc becomes a 1-px outline and the icon takes the window-text colour.
/// Decorative: AccessibilityView Raw and not hit-testable.
/// </summary>
public sealed class IdentityChip : Grid
{
    public double Size { get; set; } = 30;
    public ThemeColor Colour { get; set; } = DalraroTokens.Colors.BlockLavender;

    /// <summary>
    /// The disc is the chip's only child and holds the icon; corner radius of half the size turns
    /// it into a circle.
    /// </summary>
    private readonly Border _disc = new();
    private readonly IdentityIcon _icon = new();

    public IdentityChip()
    {
        _disc.Child = _icon;
        Children.Add(_disc);
        IsHitTestVisible = false;
        AutomationProperties.SetAccessibilityView(this, AccessibilityView.Raw);
        // Subscribes to the static Appearance.Changed only while loaded, so an unloaded chip is
        // not kept alive by the event; Apply runs here so Size and Colour set before load take
        // effect.
        Loaded += (_, _) => { Appearance.Changed += OnAppearance; Apply(); };
        Unloaded += (_, _) => Appearance.Changed -= OnAppearance;
    }

    /// <summary>The glyph key — see <see cref="IdentityIcon.Symbol"/>.</summary>
    public string Symbol { get => _icon.Symbol; set => _icon.Symbol = value; }

    /// <summary>
    /// The event may arrive off the UI thread, so Apply is marshalled onto this element's
    /// dispatcher.
    /// </summary>
    private void OnAppearance(object? sender, EventArgs e) { var self = this; DispatcherQueue.TryEnqueue(() => self.Apply()); }

    /// <summary>
    /// Size and Colour are plain properties; changing them after load needs a manual call to Apply.
    /// </summary>
    public void Apply()
    {
        Width = Height = Size;
        _disc.CornerRadius = new CornerRadius(Size / 2);
        // the icon is 16 px at the default 30-px chip; scale it with the chip
        var iconPx = Math.Round(Size * 16.0 / 30.0);
        _icon.Width = _icon.Height = iconPx;
        if (Appearance.IsContrast)
        {
            var ink = new SolidColorBrush(Appearance.Contrast.WindowText);
            // The fill is dropped and an outline used so the chip stays visible against system
            // contrast colours.
            _disc.Background = null; _disc.BorderBrush = ink; _disc.BorderThickness = new Thickness(1);
            _icon.Foreground = ink;
            return;
        }
        var c = Colour.For(Appearance.IsDark);
        // The contrast branch sets a 1-px border; clearing it here matters when the mode switches
        // back.
        _disc.BorderThickness = new Thickness(0);
        _disc.Background = new SolidColorBrush(c.WithAlpha(0.18).ToColor());
        _icon.Foreground = new SolidColorBrush(c.ToColor());
    }
}
