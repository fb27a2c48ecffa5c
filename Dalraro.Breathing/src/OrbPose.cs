namespace Dalraro.Breathing;

/// The orb's animation state at a moment. Scale and brightness are the orb at rest baseline
/// = 1 and 1, so a caller applies its own sizes to the scale.
public readonly record struct OrbPose(
    double Scale,
    double Brightness,
    double PoolScale,
    double PoolOpacity)
{
    public static readonly OrbPose Low = new(0.94, 0.82, 0.8, 0.55);
    public static readonly OrbPose High = new(1.04, 1.08, 1.1, 1);
    public static readonly OrbPose ResetFirst = new(1.01, 1.02, 1, 0.85);
    public static readonly OrbPose Rest = new(1, 1, 1, 1);
    public static readonly OrbPose Paused = new(1, 0.6, 1, 0.5);

    /// <summary>
    /// t is not clamped; values outside 0...1 extrapolate past either pose.
    /// </summary>
    public OrbPose Interpolated(OrbPose other, double t) => new(
        Scale + (other.Scale - Scale) * t,
        Brightness + (other.Brightness - Brightness) * t,
        PoolScale + (other.PoolScale - PoolScale) * t,
        PoolOpacity + (other.PoolOpacity - PoolOpacity) * t);

    /// <summary>
    /// Keeps brightness and pool opacity but pins both scales to 1, so nothing grows or shrinks.
    /// </summary>
    public OrbPose ReducedMotion => new(1, Brightness, 1, PoolOpacity);

    /// <summary>
    /// Replaces the record's generated member printing with a fixed field order.
    /// </summary>
    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append($"Scale = {Scale}, Brightness = {Brightness}, PoolScale = {PoolScale}, PoolOpacity = {PoolOpacity}");
        return true;
    }
}
