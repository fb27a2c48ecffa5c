namespace Dalraro.App.Tray;

internal interface ITrayCommands
{
    void BreatheNow();
    void FocusNow();
    void EndFocusEarly();
    void OpenDalraro();
    void OpenSettings();
    void OpenDalraroForPhone();
    void Quit();
    void Fix();
}

/// <summary>
/// None means the orb shows no status icon.
/// </summary>
internal enum OrbIconKind
{
    None,
    Running,
    Unlock,
    Focus,
}

internal enum TaskbarEdge
{
    Left,
    Top,
    Right,
    Bottom,
}

internal enum TaskbarTone
{
    Dark,
    Light,
    Contrast,
}

/// <summary>
/// One member per ITrayCommands method, apart from names: Settings maps to OpenSettings and
/// DalraroForPhone to OpenDalraroForPhone.
/// </summary>
internal enum TrayCommand
{
    BreatheNow,
    FocusNow,
    EndFocusEarly,
    OpenDalraro,
    Settings,
    DalraroForPhone,
    Quit,
    Fix,
}

/// <summary>
/// Kinds of user input on the tray icon.
/// </summary>
internal enum TrayGesture
{
    Select,
    Open,
    Menu,
}

/// <summary>
/// Same members as PauseMode.
/// </summary>
internal enum TrayMode
{
    Gentle,
    Firm,
    UltraHard,
}

internal enum TrayProblem
{
    Startup,
    SwitchedOff,
}
