namespace Dalraro.App.Main;

/// <summary>
/// Actions offered on a block; None means no command.
/// </summary>
internal enum BlockCommand
{
    None,
    StartAsFocus,
    Edit,
    Duplicate,
    /// <summary>
    /// TurnOffAsk is kept apart from TurnOff so that turning off can first ask the user.
    /// </summary>
    TurnOffAsk,
    TurnOff,
    TurnOn,
    EndEarly,
    EmergencyExit,
    Delete,
}

internal enum ChipTone
{
    Fine,
    Notice,
    Plain,
}

internal interface IMainPage
{
    Microsoft.UI.Xaml.FrameworkElement View { get; }
    void Render();
}

/// <summary>
/// Cancelled is the first member, so a default value means the user made no choice.
/// </summary>
internal enum SafetyAnswer
{
    Cancelled,
    TurnOn,
    SetUpGuard,
}

internal enum TodayAction
{
    TurnOff,
    EndEarly,
    Emergency,
    EndFocus,
    NewBlock,
    FocusNow,
}

/// <summary>
/// The symbols each editor offers: the twelve of the day for a block, the kinds of app for a list.
/// </summary>
internal static class IdentitySymbols
{
    public static Dalraro.Domain.IdentitySymbol[] BlockSymbols { get; } =
        [.. System.Enum.GetValues<Dalraro.Domain.IdentitySymbol>().Take(12)];

    public static Dalraro.Domain.IdentitySymbol[] ListSymbols { get; } =
        [.. System.Enum.GetValues<Dalraro.Domain.IdentitySymbol>().Skip(12)];
}

/// <summary>A list its readers cannot add to or take from.</summary>
internal sealed class Immutable<T>(IList<T> items) : System.Collections.ObjectModel.ReadOnlyCollection<T>(items);
