/*
 * Draws a rounded card as a Grid holding two stacked borders: a full one-pixel ring with the
 * surface fill, and a top-only bevel line drawn above it. Apply resets geometry and palette
 * brushes on both borders. It runs at construction, on load, after Inner or Radius changes, and on
 * each Appearance.Changed while the card is loaded.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Dalraro.Design;

/// <summary>
/// The lit-edge row: the edge is a real border in the system palette, so it follows light, dark and contrast.
/// </summary>
public sealed class LitCard : Grid
{
    private readonly Border _surface = new() { BorderThickness = new Thickness(1) };
    private readonly Border _top = new() { BorderThickness = new Thickness(0, 1, 0, 0), IsHitTestVisible = false };
    private Thickness _inner = new(20, 16, 20, 16);
    private double _radius = 24;

    public LitCard()
    {
        // The bevel is added second so it draws over the surface's top edge. It ignores hit
        // testing, so input still reaches the content.
        Children.Add(_surface);
        Children.Add(_top);
        Apply();
        Loaded += (_, _) =>
        {
            Appearance.Changed += OnAppearance;
            // The card is unsubscribed while unloaded, so Apply runs again on load to pick up any
            // change missed in that time.
            Apply();
        };
        // Unsubscribing stops the static event from holding a reference to a card that is off
        // screen.
        Unloaded += (_, _) => Appearance.Changed -= OnAppearance;
    }

    public UIElement? Child
    {
        get => _surface.Child;
        set => _surface.Child = value;
    }

    public Thickness Inner
    {
        get => _inner;
        set
        {
            _inner = value;
            Apply();
        }
    }

    public double Radius
    {
        get => _radius;
        set
        {
            _radius = value;
            Apply();
        }
    }

    public string Label
    {
        set => AutomationProperties.SetName(this, value);
    }

    /// <summary>
    /// Changed can arrive off the UI thread, so Apply is queued on the card's own dispatcher.
    /// </summary>
    private void OnAppearance(object? sender, EventArgs e) =>
        DispatcherQueue.TryEnqueue(Apply);

    private void Apply()
    {
        _surface.CornerRadius = new CornerRadius(_radius);
        // The one-pixel border is subtracted so content sits at Inner from the outer edge. The
        // default of 20,16 becomes padding 19,15, and sides below 1 clamp to 0.
        _surface.Padding = new Thickness(
            Math.Max(0, _inner.Left - 1), Math.Max(0, _inner.Top - 1),
            Math.Max(0, _inner.Right - 1), Math.Max(0, _inner.Bottom - 1));
        _surface.Background = Palette.Brush("DalraroSurface1Brush");
        _surface.BorderBrush = Palette.Brush("DalraroLitEdgeRingBrush");
        _top.CornerRadius = new CornerRadius(_radius);
        _top.BorderBrush = Palette.Brush("DalraroLitEdgeTopBrush");
        // The bevel is decorative; in contrast it stays out so the edge ring remains the outline.
        _top.Visibility = Appearance.IsContrast ? Visibility.Collapsed : Visibility.Visible;
    }
}
