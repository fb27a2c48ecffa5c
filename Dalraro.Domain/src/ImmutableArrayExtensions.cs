using System.Collections.Immutable;

namespace Dalraro.Domain;

/// <summary>
/// Small helpers for default or empty immutable arrays, which a record may hold before normalization
/// replaces them.
/// </summary>
public static class ImmutableArrayExtensions
{
    /// <summary>The array itself, or an empty array when it is the default.</summary>
    public static ImmutableArray<T> OrEmpty<T>(this ImmutableArray<T> items) =>
        items.IsDefault ? ImmutableArray<T>.Empty : items;
}
