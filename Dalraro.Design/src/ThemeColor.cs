namespace Dalraro.Design;

/// <summary>A color token's pair of values, one per theme: Dusk for dark, Dawn for light.</summary>
public readonly record struct ThemeColor(Rgba Dusk, Rgba Dawn)
{
    /// <summary>The value for the active theme; dark selects the first of the pair.</summary>
    public Rgba For(bool dark) => dark ? Dusk : Dawn;
}
