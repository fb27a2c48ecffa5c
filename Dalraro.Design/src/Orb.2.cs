using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.Foundation;
using Windows.UI;

namespace Dalraro.Design;

/// <summary>
/// A 26 px closed circle: the shared button primitive, plus the assistance orb
/// on CapsuleButton. The motif breath is not authored here: it is driven every
/// frame by <see cref="CompositionTarget"/> while the orb is loaded. The source
/// rides the theme: on button foregrounds OnAccent selects PoolOnAccentMedium
/// and PoolOnAccentHighMotif, otherwise PoolAccentMedium and PoolAccentHighMotif.
/// </summary>
public partial class Orb : Grid
{
    readonly EventHandler<object> _frameHandler;

    bool _onAccent;

    /// <summary>
    /// Remote until Pose is set, matching the glyphs loaded on first display.
    /// </summary>
    OrbPose _pose = OrbPose.Remote;

    public Orb()
    {
        InitializeComponent();
        // Kept in a field so OnUnloaded removes the same delegate instance. A new lambda would
        // never unsubscribe and would keep the orb redrawing.
        _frameHandler = (_, _) => Display.Invalidate();
    }

    public static readonly DependencyProperty ShowsPoolProperty = DependencyProperty.Register(
        nameof(ShowsPool),
        typeof(bool),
        typeof(Orb),
        new PropertyMetadata(false));

    public static readonly DependencyProperty AmbientProperty = DependencyProperty.Register(
        nameof(Ambient),
        typeof(bool),
        typeof(Orb),
        // Visibility, not IsHitTestVisible: while hidden it drops from layout and
        // from hit testing.
        new PropertyMetadata(true, OnAmbientPropertyChanged));

    public static readonly DependencyProperty DimmedProperty = DependencyProperty.Register(
        nameof(Dimmed),
        typeof(double),
        typeof(Orb),
        new PropertyMetadata(1.0, OnDimmedPropertyChanged));

    /// <summary>
    /// Which arrow glyph the orb shows: Remote is the default, and Reveal swaps
    /// the entering glyphs for their reveal twins.
    /// </summary>
    public OrbPose Pose
    {
        get => _pose;
        internal set
        {
            _pose = value;
            ApplyPose();
        }
    }

    /// <summary>
    /// True on button surfaces, where the Orb rides inside a capsule or header
    /// back button and draws in the on-accent pool colors.
    /// </summary>
    public bool OnAccent
    {
        get => _onAccent;
        set
        {
            _onAccent = value;
            ApplyPoolColors();
        }
    }

    public bool ShowsPool
    {
        get => (bool)GetValue(ShowsPoolProperty);
        set => SetValue(ShowsPoolProperty, value);
    }

    /// <summary>
    /// Whether the resting orb is shown; it collapses while false.
    /// </summary>
    public bool Ambient
    {
        get => (bool)GetValue(AmbientProperty);
        set => SetValue(AmbientProperty, value);
    }

    /// <summary>
    /// The opacity of the orb's scene, for the owning client screen to drive.
    /// </summary>
    public double Dimmed
    {
        get => (double)GetValue(DimmedProperty);
        set => SetValue(DimmedProperty, value);
    }

    static void OnAmbientPropertyChanged(
        DependencyObject sender,
        DependencyPropertyChangedEventArgs args)
    {
        ((Orb)sender).ApplyAmbient();
    }

    static void OnDimmedPropertyChanged(
        DependencyObject sender,
        DependencyPropertyChangedEventArgs args)
    {
        ((Orb)sender).ApplyDimmed();
    }

    /// <summary>
    /// Swaps each arrow glyph between its entering and its reveal resource. Does
    /// nothing while getArrowLoadedWire.Directions is not yet known.
    /// </summary>
    void ApplyPose()
    {
        const string mapPrefix = "PathIcon_Map_";
        // Braille glyphs have no reveal twin and never enter the swap below.
        const string skipPrefix = "PathIcon_Braille_";

        // NaN means the arrow directions are not measured yet. OnLoaded calls ApplyPose again, so
        // a pose set early still takes effect.
        if (double.IsNaN(getArrowLoadedWire.Directions))
        {
            return;
        }

        bool reveal = Pose == OrbPose.Reveal;
        const string entering = "_Entering";
        const string revealMid = "_Reveal";

        foreach (DependencyObject child in GetDescendants(ArrowLayer))
        {
            if (child is not PathIcon icon)
            {
                continue;
            }

            // Assumes every PathIcon in ArrowLayer is named with the map prefix. A shorter name
            // makes this slice throw.
            string resourceKey = icon.Name[mapPrefix.Length..];
            if (resourceKey.StartsWith(skipPrefix))
            {
                continue;
            }

            const string revealInfix = "_To_";
            int revealAt = resourceKey.IndexOf(revealInfix);
            // Glyphs whose key already holds the reveal infix are only rewritten when leaving
            // Reveal, back to their From form.
            if (revealAt >= 0)
            {
                if (!reveal)
                {
                    resourceKey = resourceKey[..(revealAt + 1)] + "From" + resourceKey[(revealAt + 3 + revealMid.Length)..];
                    icon.SetValue(PathIcon.DataProperty, Application.Current.Resources[mapPrefix + resourceKey]);
                }

                continue;
            }

            // Entering glyphs change only on entering Reveal. Remote leaves them as they are, so a
            // glyph first written this way is restored by the branch above.
            if (reveal)
            {
                int enteringAt = resourceKey.IndexOf(entering);
                if (enteringAt >= 0)
                {
                    resourceKey = resourceKey[..(enteringAt + 1)] + "To" + revealMid + resourceKey[(enteringAt + entering.Length)..];
                    icon.SetValue(PathIcon.DataProperty, Application.Current.Resources[mapPrefix + resourceKey]);
                }
            }
        }
    }

    void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Subscribing on Loaded and unsubscribing on Unloaded keeps the per-frame redraw tied to
        // the orb being in the tree.
        CompositionTarget.Rendering += _frameHandler;
        // Properties may have changed before load, so every visual state is reapplied here.
        ApplyAmbient();
        ApplyPoolColors();
        ApplyDimmed();
        ApplyPose();
    }

    void OnUnloaded(object sender, RoutedEventArgs e)
    {
        CompositionTarget.Rendering -= _frameHandler;
    }

    void ApplyAmbient()
    {
        Visibility = Ambient ? Visibility.Visible : Visibility.Collapsed;
    }

    void ApplyPoolColors()
    {
        ResourceDictionary resources = Resources;
        // Looks up this Grid's own Resources. A missing key or a non-Color value throws on the
        // cast.
        InRepresentation.Color = (Color)resources[OnAccent ? "PoolOnAccentMedium" : "PoolAccentMedium"];
        OutRepresentation.Color = (Color)resources[OnAccent ? "PoolOnAccentHighMotif" : "PoolAccentHighMotif"];
    }

    void ApplyDimmed()
    {
        // No clamping is done; XAML opacity treats values outside 0 to 1 as the nearest bound.
        Scene.Opacity = Dimmed;
    }
}
