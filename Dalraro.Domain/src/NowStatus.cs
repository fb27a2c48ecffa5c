namespace Dalraro.Domain;

/// <summary>
/// What's happening right now.
/// </summary>
public abstract record NowStatus
{
    /// <summary>
    /// The private constructor means only the nested records can derive from NowStatus, so a switch
    /// over these cases covers every possible status.
    /// </summary>
    private NowStatus() { }

    /// <summary>
    /// Nothing scheduled or active.
    /// </summary>
    public sealed record NothingToday : NowStatus;

    /// <summary>
    /// A focus session is active.
    /// </summary>
    public sealed record Focus(FocusSession Session) : NowStatus;

    /// <summary>
    /// One or more blocks are active.
    /// </summary>
    public sealed record Blocks(
        System.Collections.Immutable.ImmutableArray<string> Names,
        System.Guid PrimaryBlockId,
        Strictness Strictness,
        System.DateTimeOffset Until) : NowStatus
    {
        /// <summary>
        /// ImmutableArray compares by reference, so the generated record equality would treat two
        /// equal name lists as different; Equality.Same compares the contents instead.
        /// </summary>
        public bool Equals(Blocks? other) =>
            other is not null
            && Equality.Same(Names, other.Names)
            && PrimaryBlockId == other.PrimaryBlockId
            && Strictness == other.Strictness
            && Until == other.Until;

        /// <summary>
        /// Must hash the contents of Names through Equality.Hash, to agree with Equals.
        /// </summary>
        public override int GetHashCode() =>
            System.HashCode.Combine(Equality.Hash(Names), PrimaryBlockId, Strictness, Until);
    }

    /// <summary>
    /// A focus filter applies, covering the given lists.
    /// </summary>
    public sealed record FocusFilter(
        string Name,
        System.Collections.Immutable.ImmutableArray<System.Guid> ListIds,
        Strictness Strictness,
        System.DateTimeOffset Since) : NowStatus
    {
        /// <summary>
        /// As in Blocks, ListIds is compared by contents rather than by array reference.
        /// </summary>
        public bool Equals(FocusFilter? other) =>
            other is not null
            && Name == other.Name
            && Equality.Same(ListIds, other.ListIds)
            && Strictness == other.Strictness
            && Since == other.Since;

        /// <summary>
        /// ListIds is hashed by contents to match Equals.
        /// </summary>
        public override int GetHashCode() =>
            System.HashCode.Combine(Name, Equality.Hash(ListIds), Strictness, Since);
    }

    /// <summary>
    /// The next block that will fire.
    /// </summary>
    public sealed record NextBlock(
        System.Guid BlockId,
        string Name,
        Look Look,
        System.DateTimeOffset StartsAt,
        Strictness Strictness) : NowStatus;
}
