namespace Dalraro.Blocking;

/// <summary>How a reach is shown.</summary>
public enum Presentation
{
    Veil = 0,
    Room = 1,
    TabPage = 2,
    /// <summary>
    /// BrowserWindow covers the whole browser window rather than one tab.
    /// </summary>
    BrowserWindow = 3,
}
