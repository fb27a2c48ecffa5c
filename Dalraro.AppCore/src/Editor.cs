using Dalraro.Domain;

namespace Dalraro.AppCore;

/// <summary>
/// Which editor for a block or a list to open.
/// </summary>
public abstract record Editor
{
    /// <summary>
    /// A private constructor means the nested records here are the only kinds of Editor, so a
    /// switch over them can cover every case.
    /// </summary>
    private Editor() { }

    /// <summary>
    /// An editor for making a block, from scratch by default and from <see cref="Template"/> when
    /// there is one.
    /// </summary>
    /// <param name="Template">Whatever's being started from, if anything.</param>
    public sealed record NewBlock(BlockTemplate? Template = null) : Editor;

    /// <summary>An editor for the block of the given id.</summary>
    /// <param name="BlockId">Which one.</param>
    public sealed record EditBlock(System.Guid BlockId) : Editor;

    /// <summary>
    /// An editor for making a list, for <see cref="ForBlock"/> if there is one and otherwise for a
    /// list all its own.
    /// </summary>
    /// <param name="ForBlock">The block it's made for, if any.</param>
    public sealed record NewList(System.Guid? ForBlock = null) : Editor;

    /// <summary>An editor for the list of the given id.</summary>
    /// <param name="ListId">Which one.</param>
    public sealed record EditList(System.Guid ListId) : Editor;
}
