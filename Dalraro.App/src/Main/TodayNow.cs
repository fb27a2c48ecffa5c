/*
 * Carries what the page shows for the block in progress, with a book symbol and the lavender block
 * colour as defaults when none is set.
 */
using System;
using Dalraro.AppCore;
using Dalraro.Design;

namespace Dalraro.App.Main;

// One block ongoing right now.
internal sealed record TodayNow
{
    /// <summary>
    /// Name, Line and Sentence are required members, so any initializer that leaves one of them out
    /// will not compile.
    /// </summary>
    public required string Name { get; init; }
    public required string Line { get; init; }
    public string Mode { get; init; }
    public required string Sentence { get; init; }
    public string Symbol { get; init; } = "book";
    public ThemeColor Colour { get; init; } = DalraroTokens.Colors.BlockLavender;
    public double? Left { get; init; }
    public TodayAction? Action { get; init; }
    public string ActionLabel { get; init; }
    public string Note { get; init; }
    public TodayUnlock Unlock { get; init; }
    public Guid? BlockId { get; init; }
    public Guid? FocusId { get; init; }
}
