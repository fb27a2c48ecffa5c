using System.Diagnostics.CodeAnalysis;
using Dalraro.Design;
using static Dalraro.Design.DalraroTokens;
using Dalraro.Domain;

namespace Dalraro.App.Tray;

/// <summary>What the Flyout reads this tick.</summary>
internal sealed record FlyoutState
{
    /// <summary>The group name.</summary>
    public string Group { get; init; } = "Dalraro";

    /// <summary>▸ Now.</summary>
    public FlyoutNow Now { get; init; }

    /// <summary>▸ Unlock.</summary>
    public FlyoutUnlock Unlock { get; init; }

    /// <summary>▸ Next.</summary>
    public string Next { get; init; }

    /// <summary>No-Block-Now message title.</summary>
    public string NoneTitle { get; init; }

    /// <summary>No-Block-Now message detail.</summary>
    public string NoneDetail { get; init; }

    /// <summary>The three numbers, in order.</summary>
    public IReadOnlyList<string> Numbers { get; init; } = new string[3];

    /// <summary>The three numbers as the reader hears them (accessibility).</summary>
    public IReadOnlyList<string> NumberLabels { get; init; } = ["", "", ""];

    /// <summary>All three numbers, read as one sentence.</summary>
    public string NumbersSentence { get; init; } = "";

    /// <summary>The Breathe line: what is needed now, or "clear".</summary>
    public string BreatheNow { get; init; } = "";

    /// <summary>The Breathe line's detail.</summary>
    public string BreatheDetail { get; init; } = "";

    /// <summary>The key that needs attention, for the glyph; <c>null</c> when clear.</summary>
    public string? BreatheKey { get; init; }

    /// <summary>▸ Jump to — the day's list; empty by default.</summary>
    public IReadOnlyList<FlyoutRow> Rows { get; init; } = [];

    /// <summary>The ultra note shown on a row.</summary>
    public string UltraNote { get; init; }

    /// <summary>▸ Fix — empty and hidden when there is nothing the person can do.</summary>
    public string FixLine { get; init; }

    /// <summary>The affordance's words — "Fix" / "Try again" / "Finish".</summary>
    public string FixAction { get; init; }
}

/// <summary>▸ Now — what the receiver is doing, in one person-meaning voice.</summary>
internal sealed record FlyoutNow
{
    /// <summary>The mode's stable name.</summary>
    public required string Name { get; init; }

    /// <summary>"In a Block — 18:48 to go", or "No Block now".</summary>
    public required string Line { get; init; }

    /// <summary>"In a Block", or "No Block". The glyph beside it says the colour a second way.</summary>
    public required string Mode { get; init; }

    /// <summary>The same state as one spoken sentence — what the reader meets after ▸ Now.</summary>
    public required string Sentence { get; init; }

    /// <summary>The symbol key — <c>book</c>, <c>moon</c>, <c>sunrise</c>.</summary>
    public string Symbol { get; init; } = "book";

    /// <summary>The state's own one colour.</summary>
    public ThemeColor Colour { get; init; } = Colors.BlockLavender;

    /// <summary>Only in a Focus Block.</summary>
    public bool IsFocus { get; init; }

    /// <summary>The block's X; <c>null</c> outside it.</summary>
    public double? Left { get; init; }
}

/// <summary>▸ Unlock — the countdown on its own line.</summary>
internal sealed record FlyoutUnlock(string Line, string Countdown, string CountdownLeft, double Left);

/// <summary>▸ Jump to row — a label, the key it jumps to, and its command.</summary>
internal sealed record FlyoutRow(string Label, string Key, TrayCommand Command, string? OpensBrowser = null);
