/*
 * Draws a decorative line glyph. A Path holds geometry parsed from a string in the static Paths
 * table and sits in a fixed 16 × 16 Grid, which a uniform Viewbox scales to whatever size the
 * control is given. Build parses the path data again and reapplies the stroke thickness. The
 * constructor calls Build once, and the Symbol and StrokeWidth change callbacks call it again,
 * while a Foreground change goes straight to the path's Stroke without a rebuild. Because the
 * Viewbox scales everything, StrokeWidth is in grid units and grows or shrinks with the rendered
 * size.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

namespace Dalraro.Design;

/// <summary>
/// A stroked line glyph drawn on a 16-px grid from a named path (<see cref="Paths"/>) and scaled
/// uniformly to the size it is given. Unknown keys fall back to the "book" glyph.
/// Decorative: AccessibilityView Raw and not hit-testable.
/// </summary>
public sealed class IdentityIcon : Grid
{
    private readonly Path _path;
    private readonly Viewbox _box;

    public IdentityIcon()
    {
        // Stretch None keeps the geometry in its own 16-unit coordinates, so the Viewbox is the
        // only thing that scales it.
        _path = new Path
        {
            StrokeLineJoin = PenLineJoin.Round,
            StrokeStartLineCap = PenLineCap.Round,
            StrokeEndLineCap = PenLineCap.Round,
            Stretch = Stretch.None,
            Width = 16,
            Height = 16,
        };
        // Uniform keeps the aspect ratio. At 24 × 24 the scale is 24 / 16 = 1.5, so the default
        // 1.3 stroke draws about 1.95 px wide. In a 32 × 16 area the scale is min(2, 1) = 1 and
        // the glyph stays 16 px.
        _box = new Viewbox { Stretch = Stretch.Uniform };
        // The Viewbox measures and scales this fixed grid, so every glyph keeps its position on
        // the shared 16 × 16 grid.
        var canvas = new Grid { Width = 16, Height = 16 };
        canvas.Children.Add(_path);
        _box.Child = canvas;
        Children.Add(_box);
        IsHitTestVisible = false;
        AutomationProperties.SetAccessibilityView(this, AccessibilityView.Raw);
        // Default property values do not fire change callbacks, so without this call a fresh icon
        // would show no geometry and no stroke thickness until a property changed.
        Build();
    }

    /// <summary>The glyph key, one of the keys of <see cref="Paths"/>.</summary>
    public string Symbol { get => (string)GetValue(SymbolProperty); set => SetValue(SymbolProperty, value); }

    /// <summary>The stroke brush of the glyph.</summary>
    public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }

    /// <summary>The stroke thickness, in 16-px grid units.</summary>
    public double StrokeWidth { get => (double)GetValue(StrokeWidthProperty); set => SetValue(StrokeWidthProperty, value); }

    private void Build()
    {
        // A null Symbol becomes "" because Dictionary lookups throw on a null key. Missing keys
        // fall back to "book". The lookup is ordinal, so "Sun" also gives the book glyph.
        var data = Paths.TryGetValue(Symbol ?? "", out var found) ? found : Paths["book"];
        // Turns the path mini-language string into a Geometry the same way XAML markup would.
        _path.Data = (Geometry)XamlBindingHelper.ConvertValue(typeof(Geometry), data);
        // This thickness is in grid units and is scaled by the Viewbox together with the geometry.
        _path.StrokeThickness = StrokeWidth;
    }

    /// <summary>Path data for each glyph, on a 16 × 16 grid.</summary>
    public static IReadOnlyDictionary<string, string> Paths { get; } = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["sun"] = "M8 5a3 3 0 1 0 0.01 0Z M8 1.8v1.4 M8 12.8v1.4 M1.8 8h1.4 M12.8 8h1.4 M3.6 3.6l1 1 M11.4 11.4l1 1 M3.6 12.4l1-1 M11.4 4.6l1-1",
        ["sunrise"] = "M2 11.5h12 M4.6 11.5a3.4 3.4 0 0 1 6.8 0 M8 3v1.6 M3.4 5.6l1.1 1.1 M12.6 5.6l-1.1 1.1 M5.2 14h5.6",
        ["moon"] = "M12.9 9.9A5.3 5.3 0 0 1 6.1 3.1a5.3 5.3 0 1 0 6.8 6.8Z",
        ["moonStars"] = "M11.4 10.6A4.5 4.5 0 0 1 5.4 4.6a4.5 4.5 0 1 0 6 6Z M11.6 2.2v2.2 M10.5 3.3h2.2 M13.6 6.4v1.6 M12.8 7.2h1.6",
        ["book"] = "M8 4.2C6.6 3.2 4.6 2.9 2.5 3.2v9.1c2.1-.3 4.1 0 5.5 1 1.4-1 3.4-1.3 5.5-1V3.2c-2.1-.3-4.1 0-5.5 1Zm0 0v9.1",
        ["leaf"] = "M3 13c0-6 3.5-9.6 10-10 .4 6.6-3 10-9 10Z M3 13l5-5",
        ["cup"] = "M3 6.2h7.8v3.3a3.5 3.5 0 0 1-3.5 3.5H6.5A3.5 3.5 0 0 1 3 9.5Z M10.8 7.2h1a1.8 1.8 0 0 1 0 3.6h-1.3 M5.4 2.4v1.8 M8.2 2.4v1.8",
        ["walk"] = "M8.6 1.6a1.2 1.2 0 1 0 0.01 0Z M8.1 5.2 6.9 9.4l2.4 1.6.7 3.4 M6.9 9.4l-1.3 4.6 M7.9 5.6l2.4 1.9 1.8-.4 M7.9 5.6 5.6 6.8l-.8 2",
        ["house"] = "M2.4 7.6 8 3l5.6 4.6 M4 6.4V13h8V6.4 M6.6 13V9.6h2.8V13",
        ["briefcase"] = "M2.5 5.5h11v7.2h-11Z M5.8 5.5V4.1c0-.6.4-1 1-1h2.4c.6 0 1 .4 1 1v1.4 M2.5 8.6h11",
        ["bed"] = "M2 3.8v9.4 M2 10.2h12v3 M14 10.2V8.6c0-.9-.7-1.6-1.6-1.6H7.2v3.2 M4.7 7.6a1.2 1.2 0 1 0 0.01 0Z",
        ["heart"] = "M8 13.2S2.5 10 2.5 6.2A2.8 2.8 0 0 1 8 5a2.8 2.8 0 0 1 5.5 1.2C13.5 10 8 13.2 8 13.2Z",
        ["social"] = "M3 3.8h10v6.8H7.2l-3 2.6v-2.6H3Z",
        ["chat"] = "M2.4 3.2h7.6v5H5.6l-3.2 2.2Z M12.2 6.2h1.4v5h-1.1v2l-2.6-2H7v-1.6",
        ["video"] = "M2.5 4h11v8h-11Z M7 6.3v3.4L9.8 8Z",
        ["news"] = "M3 3.4h8.4v9.1H4.1c-.6 0-1.1-.5-1.1-1.1Z M11.4 6H13v5.4c0 .6-.4 1.1-1 1.1s-.6-.5-.6-1.1 M5 5.9h4.4 M5 8.1h4.4 M5 10.3h2.8",
        ["games"] = "M5 5h6a3 3 0 0 1 3 3v.4a2.6 2.6 0 0 1-4.7 1.5L9 9.5H7l-.3.4A2.6 2.6 0 0 1 2 8.4V8a3 3 0 0 1 3-3Z M5.2 6.6v2.2 M4.1 7.7h2.2 M10.5 7.1h.01 M11.6 8.3h.01",
        ["shopping"] = "M3.5 5.6h9l-.7 7.4H4.2Z M5.8 5.6v-.8a2.2 2.2 0 0 1 4.4 0v.8",
        ["mail"] = "M2.5 4h11v8h-11Z M2.5 4.4 8 8.8l5.5-4.4",
        ["focus"] = "M8 2a6 6 0 1 0 0.01 0Z M8 5.4a2.6 2.6 0 1 0 0.01 0Z",
        ["nav.today"] = "M2 11.5h12 M4.5 11.5a3.5 3.5 0 0 1 7 0 M8 3v1.6 M3.2 5.2l1.1 1.1 M12.8 5.2l-1.1 1.1",
        ["nav.blocks"] = "M8 1.8 13 3.6v4.1c0 3.1-2.2 5.4-5 6.5-2.8-1.1-5-3.4-5-6.5V3.6Z",
        ["nav.lists"] = "M5.5 4h8 M5.5 8h8 M5.5 12h8 M2.6 3.4a.6.6 0 1 0 .01 0Z M2.6 7.4a.6.6 0 1 0 .01 0Z M2.6 11.4a.6.6 0 1 0 .01 0Z",
        ["nav.breathe"] = "M8 2a6 6 0 1 0 .01 0Z M8 5.2a2.8 2.8 0 1 0 .01 0Z",
        ["nav.insights"] = "M3 13V8.5 M8 13V3.5 M13 13V6.5",
        ["nav.help"] = "M8 1.8a6.2 6.2 0 1 0 .01 0Z M6.3 6.3a1.8 1.8 0 1 1 2.5 1.6c-.5.3-.8.7-.8 1.3v.3 M8 11.1a.3.3 0 1 0 .01 0Z",
        ["nav.settings"] = "M8 5.8a2.2 2.2 0 1 0 .01 0Z M8 1.6v2 M8 12.4v2 M1.6 8h2 M12.4 8h2 M3.5 3.5l1.4 1.4 M11.1 11.1l1.4 1.4 M3.5 12.5l1.4-1.4 M11.1 4.9l1.4-1.4",
        ["nav.phone"] = "M5.6 1.6h4.8a1.4 1.4 0 0 1 1.4 1.4v10a1.4 1.4 0 0 1-1.4 1.4H5.6A1.4 1.4 0 0 1 4.2 13V3a1.4 1.4 0 0 1 1.4-1.4Z M7 12.2h2",
        ["menu"] = "M2.5 4h11 M2.5 8h11 M2.5 12h11",
        ["external"] = "M6.7 3.3H3.3v9.4h9.4V9.3 M9.3 3.3h3.4v3.4 M12.7 3.3 7.3 8.7",
        ["info"] = "M8 1.8a6.2 6.2 0 1 0 .01 0Z M8 7.2v4 M8 4.6a.3.3 0 1 0 .01 0Z",
    };

    /// <summary>
    /// The default "book" matches the fallback glyph that Build uses for unknown keys.
    /// </summary>
    public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register(
        nameof(Symbol), typeof(string), typeof(IdentityIcon),
        new PropertyMetadata("book", (d, _) => ((IdentityIcon)d).Build()));

    /// <summary>
    /// The default is null, and the Path has no fill, so the glyph draws nothing until a brush is
    /// set.
    /// </summary>
    public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
        nameof(Foreground), typeof(Brush), typeof(IdentityIcon),
        new PropertyMetadata(null, (d, e) => ((IdentityIcon)d)._path.Stroke = (Brush)e.NewValue));

    /// <summary>
    /// The default is 1.3 grid units. A change rebuilds the whole glyph, so the geometry is parsed
    /// again along with the new thickness.
    /// </summary>
    public static readonly DependencyProperty StrokeWidthProperty = DependencyProperty.Register(
        nameof(StrokeWidth), typeof(double), typeof(IdentityIcon),
        new PropertyMetadata(1.3, (d, _) => ((IdentityIcon)d).Build()));
}
