using System.Collections.Immutable;

namespace Dalraro.Domain;

/// <summary>Order-insensitive equality for the core's immutable collections.</summary>
/// <remarks>
/// <c>ImmutableHashSet</c> and the like keep an unspecified internal order, and C# records compare
/// collections through <c>EqualityComparer&lt;T&gt;.Default.Equals</c>, which compares them by reference.
/// Every record in the core carrying a collection, a dictionary, or an immutable array compares with
/// these helpers instead.
///
/// Two empties are one value regardless of backing: a default immutable array equals an empty one, and a
/// missing hash set equals an empty one.
/// </remarks>
internal static class Equality
{
    /// <summary>
    /// Whether two immutable arrays are the same element sequence in the same order.
    /// </summary>
    public static bool Same<T>(ImmutableArray<T> left, ImmutableArray<T> right)
    {
        // A default array and an empty array count as the same value, matching Hash, which skips a
        // default array.
        if (left.IsDefaultOrEmpty || right.IsDefaultOrEmpty)
        {
            return left.IsDefaultOrEmpty && right.IsDefaultOrEmpty;
        }

        return left.SequenceEqual(right);
    }

    /// <summary>Whether two immutable hash sets contain the same elements, in any order.</summary>
    public static bool Same<T>(ImmutableHashSet<T>? left, ImmutableHashSet<T>? right)
        => left is null || right is null
            ? (left?.Count ?? 0) == 0 && (right?.Count ?? 0) == 0
            : left.SetEquals(right);

    /// <summary>Whether two immutable dictionaries map the same keys to equal values.</summary>
    public static bool Same<TKey, TValue>(ImmutableDictionary<TKey, TValue> left, ImmutableDictionary<TKey, TValue> right)
    {
        // Counts are compared first, so checking every key of left against right is enough to
        // prove equality.
        if (left.Count != right.Count)
        {
            return false;
        }

        EqualityComparer<TValue> comparer = EqualityComparer<TValue>.Default;
        foreach (KeyValuePair<TKey, TValue> pair in left)
        {
            TKey key;
            TValue value;
            (key, value) = pair;
            if (!right.TryGetValue(key, out var other) || !comparer.Equals(value, other))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>A hash of an immutable array's elements, in order.</summary>
    public static int Hash<T>(ImmutableArray<T> items)
    {
        HashCode hash = default;
        if (!items.IsDefault)
        {
            foreach (T item in items)
            {
                hash.Add(item);
            }
        }

        return hash.ToHashCode();
    }

    /// <summary>A hash of an immutable hash set's elements, independent of order.</summary>
    public static int Hash<T>(ImmutableHashSet<T>? items)
    {
        // A null set hashes the same as an empty set, HashCode.Combine(0, 0).
        if (items is null)
        {
            return HashCode.Combine(0, 0);
        }

        var combined = 0;
        foreach (T item in items)
        {
            // XOR does not depend on order, so two equal sets with different internal orders hash
            // the same.
            combined ^= items.KeyComparer.GetHashCode(item);
        }

        return HashCode.Combine(items.Count, combined);
    }

    /// <summary>A hash of an immutable dictionary's pairs, independent of order.</summary>
    public static int Hash<TKey, TValue>(ImmutableDictionary<TKey, TValue> items)
    {
        var combined = 0;
        foreach (KeyValuePair<TKey, TValue> pair in items)
        {
            TKey key;
            TValue value;
            (key, value) = pair;
            // Each pair is hashed together before the XOR, so swapping values between keys changes
            // the hash.
            combined ^= HashCode.Combine(items.KeyComparer.GetHashCode(key), value);
        }

        return HashCode.Combine(items.Count, combined);
    }
}
