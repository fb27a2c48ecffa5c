/*
 * Declares operations on a browser window's tab, keyed by window handle; reading and navigating
 * report through callbacks rather than return values.
 */
namespace Dalraro.Blocking.Browsers;

/// <summary>Reading and driving a browser window's tab.</summary>
public interface IBrowserTabs : IDisposable
{
    void Read(nint window, KnownBrowser browser, Action<TabReading> done);

    void Navigate(nint window, KnownBrowser browser, string address, Action<NavigateResult, double> done);

    bool Bring(nint window);

    bool Back(nint window, int steps);

    bool CloseTab(nint window);

    void Forget(nint window);
}
