/*
 * Draws a round glowing disc, with an optional soft pool of light behind it and a flat two-ring
 * replacement in high contrast, all as composition visuals under one root hosted in this Grid.
 * Layout sizes and centres the layers whenever size, theme, appearance settings or the pool and
 * dim properties change, then reapplies the current pose or restarts breathing. Static state goes
 * through SetPose, while AnimateTo, SetAmbient and Bloom start composition animations on the disc
 * scale, the pool scale and opacity, and each gradient stop colour. _pose holds the latest
 * requested pose, and BaseColors with Bright turn a brightness factor into the six stop colours.
 */
using System;
using System.Numerics;
using Microsoft.UI;
using Microsoft.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media;
using Windows.UI;
using Dalraro.Design;

namespace Dalraro.Design;

/// <summary>
/// The app's single, fixed object.
///
/// Layers, back to front, share one transform so they can never drift apart:
/// <list type="bullet">
/// <item><description>the pool — a soft light spreading behind the disc;</description></item>
/// <item><description>the disc — a radial gradient clipped to a circle;</description></item>
/// <item><description>the contrast sheet — when high contrast is on, this is drawn instead.</description></item>
/// </list>
///
/// Never hit-tested. Never a command itself — the element wrapping it is, and it brings the label.
/// </summary>
public sealed class Orb : Grid
{
    readonly Compositor _compositor;
    readonly ContainerVisual _root;
    readonly SpriteVisual _pool;
    readonly SpriteVisual _disc;
    readonly CompositionRadialGradientBrush _discBrush;
    readonly CompositionRadialGradientBrush _poolBrush;
    readonly ShapeVisual _contrast;
    /// <summary>
    /// Mirrors the Ambient property; it is stored even before the element loads so the Loaded
    /// handler can start breathing then.
    /// </summary>
    bool _ambient;

    /// <summary>
    /// Gradient positions for the six disc stops; the constructor creates one stop per entry and
    /// ApplyStops and AnimateBrightness address stops by the same index.
    /// </summary>
    static readonly double[] Offsets = [0, .26, .47, .60, .67, .72];
    /// <summary>
    /// BaseColors reads entries 3 and 4 for the fifth and sixth offsets' neighbours, fading the rim
    /// colour to 0.62 and then 0.18 alpha.
    /// </summary>
    static readonly double[] RimAlpha = [1, 1, 1, .62, .18, 0];

    public static readonly DependencyProperty ShowsPoolProperty =
        DependencyProperty.Register(nameof(ShowsPool), typeof(bool), typeof(Orb),
            new PropertyMetadata(false, (d, _) => ((Orb)d).Layout()));

    public static readonly DependencyProperty AmbientProperty =
        DependencyProperty.Register(nameof(Ambient), typeof(bool), typeof(Orb),
            new PropertyMetadata(false,
                (d, e) => ((Orb)d).SetAmbient((bool)e.NewValue)));

    public static readonly DependencyProperty DimmedProperty =
        DependencyProperty.Register(nameof(Dimmed), typeof(double), typeof(Orb),
            new PropertyMetadata(1.0, (d, _) => ((Orb)d).Layout()));

    public bool ShowsPool
    {
        get => (bool)GetValue(ShowsPoolProperty);
        set => SetValue(ShowsPoolProperty, value);
    }

    /// <summary>
    /// A plain property with no change callback, so a new value shows only at the next Layout,
    /// where it picks the high-contrast fill.
    /// </summary>
    public bool OnAccent { get; set; }

    public bool Ambient
    {
        get => (bool)GetValue(AmbientProperty);
        set => SetValue(AmbientProperty, value);
    }

    public double Dimmed
    {
        get => (double)GetValue(DimmedProperty);
        set => SetValue(DimmedProperty, value);
    }

    /// <summary>
    /// During AnimateTo this already reports the target, not the on-screen value.
    /// </summary>
    public OrbPose Pose => _pose;

    public Orb()
    {
        // Raw view keeps the orb out of the control and content views of UI Automation.
        IsHitTestVisible = false;
        AutomationProperties.SetAccessibilityView(this, AccessibilityView.Raw);

        _compositor = ElementCompositionPreview.GetElementVisual(this).Compositor;
        _root = _compositor.CreateContainerVisual();
        _poolBrush = _compositor.CreateRadialGradientBrush();
        _pool = _compositor.CreateSpriteVisual();
        _pool.Brush = _poolBrush;

        _discBrush = _compositor.CreateRadialGradientBrush();
        _discBrush.EllipseCenter = new Vector2(0.5f, 0.48f);
        // The radius is the distance from the centre (0.5, 0.48) to the farthest corner (1, 1):
        // 0.5² + 0.52² = 0.5204, so the last stop lands on the corners.
        _discBrush.EllipseRadius = new Vector2((float)Math.Sqrt(0.5204));
        foreach (var _ in Offsets) _discBrush.ColorStops.Add(_compositor.CreateColorGradientStop());
        _disc = _compositor.CreateSpriteVisual();
        _disc.Brush = _discBrush;

        _contrast = _compositor.CreateShapeVisual();

        // InsertAtTop puts each later visual in front, giving pool, then disc, then contrast sheet
        // from back to front.
        _root.Children.InsertAtTop(_pool);
        _root.Children.InsertAtTop(_disc);
        _root.Children.InsertAtTop(_contrast);
        ElementCompositionPreview.SetElementChildVisual(this, _root);

        SizeChanged += (_, _) => Layout();
        ActualThemeChanged += (_, _) => Layout();
        Loaded += (_, _) =>
        {
            // The appearance handler is attached only while loaded and removed on Unloaded, so an
            // unloaded orb is not laid out.
            Appearance.Changed += OnAppearance;
            Layout();
            if (_ambient) SetAmbient(true);
        };
        Unloaded += (_, _) => Appearance.Changed -= OnAppearance;
    }

    /// <summary>
    /// Layout is queued on the element's dispatcher rather than run inside the Changed call.
    /// </summary>
    void OnAppearance(object? sender, EventArgs e) => DispatcherQueue.TryEnqueue(Layout);

    static bool Dark => Appearance.IsDark;

    void Layout()
    {
        // The layers are square: a 300×200 element gives size 200 and a root offset of (50, 0),
        // centring the square.
        var size = (float)Math.Min(ActualWidth, ActualHeight);
        // Before the first measure, or when collapsed, there is nothing to draw and no layer is
        // touched.
        if (size <= 0) return;
        var center = new Vector3(size / 2, size / 2, 0);
        var offset = new Vector3((float)(ActualWidth - size) / 2, (float)(ActualHeight - size) / 2, 0);

        _root.Offset = offset;

        _disc.Size = new Vector2(size);
        _disc.CenterPoint = center;
        // A new circular clip is built on each call because its radius follows the current size.
        var clip = _compositor.CreateEllipseGeometry();
        clip.Center = new Vector2(size / 2);
        clip.Radius = new Vector2(size / 2);
        _disc.Clip = _compositor.CreateGeometricClip(clip);
        _disc.Opacity = (float)Dimmed;

        // The pool is centred on the disc by a negative offset: size 100 gives a 233 square at
        // (-66.5, -66.5).
        var pool = size * 2.33f;
        _pool.Size = new Vector2(pool);
        _pool.Offset = new Vector3((size - pool) / 2, (size - pool) / 2, 0);
        _pool.CenterPoint = new Vector3(pool / 2, pool / 2, 0);

        var contrast = Appearance.IsContrast;
        _disc.IsVisible = !contrast;
        _pool.IsVisible = !contrast && ShowsPool && !Appearance.ReduceTransparency;
        _contrast.IsVisible = contrast;

        // In high contrast the gradients, pose and breathing are skipped entirely; only the flat
        // sheet is redrawn.
        if (contrast)
        {
            DrawContrast(size);
            return;
        }

        ApplyStops(_pose.Brightness);

        var poolBase = (Dark ? DalraroTokens.Colors.OrbPool.Dusk : DalraroTokens.Colors.OrbPool.Dawn).ToColor();
        // √0.5 ≈ 0.707 is the distance from the middle of a unit square to a corner.
        _poolBrush.EllipseRadius = new Vector2((float)Math.Sqrt(0.5));
        // Stops are rebuilt each time so the pool follows the dawn or dusk colour; its alpha drops
        // to 40% at 0.34 and to zero at 0.62.
        _poolBrush.ColorStops.Clear();
        _poolBrush.ColorStops.Add(_compositor.CreateColorGradientStop(0, poolBase));
        _poolBrush.ColorStops.Add(_compositor.CreateColorGradientStop(0.34f,
            Color.FromArgb((byte)(poolBase.A * 0.4), poolBase.R, poolBase.G, poolBase.B)));
        _poolBrush.ColorStops.Add(_compositor.CreateColorGradientStop(0.62f,
            Color.FromArgb(0, poolBase.R, poolBase.G, poolBase.B)));

        // While breathing, the animations own scale and colour, so they are started again with the
        // current colours; SetPose would stop them.
        if (_ambient) SetAmbient(true);
        else SetPose(_pose);
    }

    /// <summary>
    /// Returns six colours in Offsets order: core, body, glow, then the rim colour at decreasing
    /// alpha down to fully transparent.
    /// </summary>
    static Color[] BaseColors()
    {
        var core = DalraroTokens.Colors.OrbCore.For(Dark);
        var body = DalraroTokens.Colors.OrbBody.For(Dark);
        var glow = DalraroTokens.Colors.OrbGlow.For(Dark);
        var rim = DalraroTokens.Colors.OrbRim.For(Dark);
        return
        [
            core.ToColor(),
            body.ToColor(),
            glow.ToColor(),
            rim.WithAlpha(RimAlpha[3]).ToColor(),
            rim.WithAlpha(RimAlpha[4]).ToColor(),
            rim.WithAlpha(0).ToColor(),
        ];
    }

    /// <summary>
    /// Scales red, green and blue by b while keeping alpha, clamping at 255: (200, 100, 50) at 1.2
    /// gives (240, 120, 60), while R 220 at 1.2 would clamp from 264 to 255.
    /// </summary>
    static Color Bright(Color c, double b) => Color.FromArgb(c.A,
        (byte)Math.Min(255, Math.Round(c.R * b)),
        (byte)Math.Min(255, Math.Round(c.G * b)),
        (byte)Math.Min(255, Math.Round(c.B * b)));

    void ApplyStops(double brightness)
    {
        var colors = BaseColors();
        for (var i = 0; i < Offsets.Length; i++)
        {
            var stop = _discBrush.ColorStops[i];
            stop.Offset = (float)Offsets[i];
            stop.Color = Bright(colors[i], brightness);
        }
    }

    /// <summary>
    /// Shapes are cleared first, so repeated layouts do not stack circles; size 200 gives a filled
    /// circle of radius 60 and a ring of radius 71 with a 2.5 stroke, never thinner than 1.5.
    /// </summary>
    void DrawContrast(float size)
    {
        _contrast.Size = new Vector2(size);
        _contrast.Shapes.Clear();
        var fill = OnAccent ? Appearance.Contrast.HighlightText : Appearance.Contrast.Highlight;

        var full = _compositor.CreateEllipseGeometry();
        full.Center = new Vector2(size / 2);
        full.Radius = new Vector2(size * 0.30f);
        var body = _compositor.CreateSpriteShape(full);
        body.FillBrush = _compositor.CreateColorBrush(fill);
        _contrast.Shapes.Add(body);

        var frame = _compositor.CreateEllipseGeometry();
        frame.Center = new Vector2(size / 2);
        frame.Radius = new Vector2(size * 0.36f - 1f);
        var outline = _compositor.CreateSpriteShape(frame);
        outline.StrokeBrush = _compositor.CreateColorBrush(fill);
        outline.StrokeThickness = Math.Max(1.5f, size / 80);
        _contrast.Shapes.Add(outline);
    }

    /// <summary>
    /// Starts at rest, so Layout has a pose to apply before any caller sets one.
    /// </summary>
    OrbPose _pose = OrbPose.Rest;

    // Every static value, and the end of every animation, goes through here, stopping any
    // running animation first so the model and the screen cannot disagree.

    /// <summary>The resting pose. Also the final state of every transition that plays.</summary>
    public void SetPose(OrbPose pose)
    {
        _pose = pose;
        _disc.StopAnimation("Scale");
        // With reduced motion both layers stay at scale 1 while pool opacity and brightness still
        // follow the pose.
        var scale = Appearance.ReduceMotion ? 1f : (float)pose.Scale;
        _disc.Scale = new Vector3(scale, scale, 1);
        _pool.Scale = new Vector3(Appearance.ReduceMotion ? 1f : (float)pose.PoolScale,
            Appearance.ReduceMotion ? 1f : (float)pose.PoolScale, 1);
        _pool.Opacity = (float)pose.PoolOpacity;
        foreach (var stop in _discBrush.ColorStops) stop.StopAnimation("Color");
        // While the disc is hidden for high contrast its stop colours are left as they are; Layout
        // reapplies them when contrast ends.
        if (_disc.IsVisible) ApplyStops(pose.Brightness);
    }

    /// <summary>A transition to <paramref name="target"/> — eased in and out, or linear when
    /// <paramref name="linear"/> is set.</summary>
    public void AnimateTo(OrbPose target, TimeSpan duration, bool linear = false)
    {
        // A zero or negative duration, or high contrast, jumps straight to the target instead of
        // animating.
        if (duration <= TimeSpan.Zero || Appearance.IsContrast)
        {
            SetPose(target);
            return;
        }
        var from = _pose;
        // _pose is set to the target at once, so a Layout during the transition calls SetPose and
        // snaps to the end state.
        _pose = target;

        var easing = linear
            ? _compositor.CreateLinearEasingFunction()
            : (CompositionEasingFunction)_compositor.CreateCubicBezierEasingFunction(
                new Vector2(0.37f, 0f), new Vector2(0.63f, 1f));

        // Reduced motion skips both scale animations, but pool opacity and brightness still
        // animate.
        if (!Appearance.ReduceMotion)
        {
            var scale = _compositor.CreateVector3KeyFrameAnimation();
            scale.InsertKeyFrame(0, new Vector3((float)from.Scale, (float)from.Scale, 1));
            scale.InsertKeyFrame(1, new Vector3((float)target.Scale, (float)target.Scale, 1), easing);
            scale.Duration = duration;
            _disc.StartAnimation("Scale", scale);

            var pool = _compositor.CreateVector3KeyFrameAnimation();
            pool.InsertKeyFrame(0, new Vector3((float)from.PoolScale, (float)from.PoolScale, 1));
            pool.InsertKeyFrame(1, new Vector3((float)target.PoolScale, (float)target.PoolScale, 1), easing);
            pool.Duration = duration;
            _pool.StartAnimation("Scale", pool);
        }

        var opacity = _compositor.CreateScalarKeyFrameAnimation();
        opacity.InsertKeyFrame(0, (float)from.PoolOpacity);
        opacity.InsertKeyFrame(1, (float)target.PoolOpacity, easing);
        opacity.Duration = duration;
        _pool.StartAnimation("Opacity", opacity);

        AnimateBrightness(from.Brightness, target.Brightness, duration, easing, 1, null, null);
    }

    /// <param name="pathKeys">Keyframe offsets, ending at 1.</param>
    void AnimateBrightness(double from, double to, TimeSpan duration, CompositionEasingFunction easing,
        int iterations, double[]? pathKeys = null, double[]? pathValues = null)
    {
        // Each of the six stops gets its own colour animation, matched to ColorStops by index.
        var colors = BaseColors();
        for (var i = 0; i < colors.Length; i++)
        {
            var anim = _compositor.CreateColorKeyFrameAnimation();
            anim.InterpolationColorSpace = CompositionColorSpace.Rgb;
            if (pathKeys == null)
            {
                // Without a path, five evenly spaced frames follow Bright between the two ends,
                // clamp included; from 1 to 1.2 they hold 1, 1.05, 1.1, 1.15 and 1.2.
                for (var k = 0; k <= 4; k++) anim.InsertKeyFrame((float)(k / 4.0), Bright(colors[i], from + (to - from) * k / 4.0), easing);
            }
            else
            {
                // pathValues must be given with pathKeys and be at least as long, since it is
                // indexed by the same k.
                for (var k = 0; k < pathKeys.Length; k++) anim.InsertKeyFrame((float)pathKeys[k], Bright(colors[i], pathValues![k]), easing);
            }
            anim.Duration = duration;
            // Zero or less loops forever; any positive count leaves the animation's default
            // iteration behaviour.
            if (iterations <= 0) anim.IterationBehavior = AnimationIterationBehavior.Forever;
            _discBrush.ColorStops[i].StartAnimation("Color", anim);
        }
    }

    void SetAmbient(bool on)
    {
        _ambient = on;
        // Before loading only the flag is kept; the Loaded handler calls back here.
        if (!IsLoaded) return;
        // Turning ambient off, or being in high contrast, settles on the rest pose, which also
        // stops the looping animations.
        if (!on || Appearance.IsContrast)
        {
            SetPose(OrbPose.Rest);
            return;
        }

        var period = DalraroTokens.Durations.WinTrayOrbBreath;
        var ease = _compositor.CreateCubicBezierEasingFunction(new Vector2(0.37f, 0f), new Vector2(0.63f, 1f));

        if (!Appearance.ReduceMotion)
        {
            // One period breathes the scale from 0.94 up to 1.04 at the midpoint and back, so the
            // loop joins without a jump.
            var scale = _compositor.CreateVector3KeyFrameAnimation();
            scale.InsertKeyFrame(0, new Vector3(0.94f, 0.94f, 1));
            scale.InsertKeyFrame(.5f, new Vector3(1.04f, 1.04f, 1), ease);
            scale.InsertKeyFrame(1, new Vector3(0.94f, 0.94f, 1), ease);
            scale.Duration = period;
            scale.IterationBehavior = AnimationIterationBehavior.Forever;
            _disc.StartAnimation("Scale", scale);
        }

        // Brightness breathes 0.82, 0.95, 1.08, 0.95, 0.82 over the same period, looping forever;
        // _pose is left unchanged.
        AnimateBrightness(0.82, 1.08, period, ease, 0, [0d, .25, .5, .75, 1], [0.82, 0.95, 1.08, 0.95, 0.82]);
    }

    /// <summary>A brief flash of the disc up to 1.2 brightness and back, with the pool
    /// spreading out and fading when it is shown.</summary>
    public void Bloom()
    {
        var d = DalraroTokens.Durations.Bloom;
        var out_ = _compositor.CreateCubicBezierEasingFunction(new Vector2(0.37f, 0f), new Vector2(0.63f, 1f));
        // Starting colour animations on the stops replaces any running breathing or transition
        // animations on them.
        AnimateBrightness(1, 1.2, d, out_, 1, [0d, .5, 1], [1, 1.2, 1]);
        // The pool grows to 1.6 times its size while fading from full opacity to none, and only
        // when it is shown and motion is allowed.
        if (!Appearance.ReduceMotion && ShowsPool)
        {
            var p = _compositor.CreateVector3KeyFrameAnimation();
            p.InsertKeyFrame(0, Vector3.One);
            p.InsertKeyFrame(1, new Vector3(1.6f, 1.6f, 1), out_);
            p.Duration = d;
            _pool.StartAnimation("Scale", p);

            var op = _compositor.CreateScalarKeyFrameAnimation();
            op.InsertKeyFrame(0, 1);
            op.InsertKeyFrame(1, 0, out_);
            op.Duration = d;
            _pool.StartAnimation("Opacity", op);
        }
    }
}
