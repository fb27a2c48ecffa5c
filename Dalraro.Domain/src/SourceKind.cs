/*
 * Tags an active source as a block, a focus or the id-less focus filter. The private constructor
 * leaves the two factories and FocusFilter to build instances, and BlockId or FocusId yield the id
 * only for their own type.
 */
namespace Dalraro.Domain;

public readonly record struct SourceKind
{
    private readonly SourceType type;
    private readonly Guid? id;

    private SourceKind(SourceType type, Guid? id)
    {
        this.type = type;
        this.id = id;
    }

    public static SourceKind OfBlock(Guid blockId)
        => new(SourceType.Block, blockId);

    public static SourceKind OfFocus(Guid focusId)
        => new(SourceType.Focus, focusId);

    public static SourceKind FocusFilter { get; } = new(SourceType.FocusFilter, null);

    public SourceType Type => type;

    public Guid? Id => id;

    public Guid? BlockId => Type == SourceType.Block ? Id : null;

    public Guid? FocusId => Type == SourceType.Focus ? Id : null;
}
