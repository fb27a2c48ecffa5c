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
