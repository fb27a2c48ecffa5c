namespace Dalraro.Design;

/// <summary>A breathing-orb pose: blends scale, glow brightness and the scale and opacity of the
/// pool beneath the orb. <see cref="Low"/>, <see cref="High"/> and <see cref="Rest"/> are the presets.</summary>
public readonly record struct OrbPose(double Scale, double Brightness, double PoolScale = 1, double PoolOpacity = 1)
{
    /// <summary>
    /// Low shrinks the orb and dims glow and pool together for the exhale end; High slightly
    /// overshoots scale and brightness.
    /// </summary>
    public static OrbPose Low { get; } = new(0.94, 0.82, 0.80, 0.55);
    public static OrbPose High { get; } = new(1.04, 1.08, 1.10, 1.0);
    /// <summary>
    /// Pool values take their defaults of 1, making this the neutral pose.
    /// </summary>
    public static OrbPose Rest { get; } = new(1, 1);
}
