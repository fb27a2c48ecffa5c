namespace Dalraro.Domain;

/// <summary>Instants that stand for a window with no begin or no end.</summary>
public static class Instants
{
    /// <summary>
    /// A date far enough out that a highlight "forever" never reaches it.
    /// </summary>
    /// <remarks>
    /// It is not <see cref="DateTimeOffset.MaxValue"/>, so conversions near it do not overflow.
    /// </remarks>
    public static readonly DateTimeOffset DistantFuture =
        new(4001, 1, 1, 0, 0, 0, TimeSpan.Zero);

    /// <summary>
    /// The earliest instant, for a window that has no begin.
    /// </summary>
    public static readonly DateTimeOffset DistantPast = DateTimeOffset.MinValue;
}
