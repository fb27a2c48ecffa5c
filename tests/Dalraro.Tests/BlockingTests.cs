using System.Net.Http;
using Dalraro.Blocking;
using Dalraro.Blocking.Browsers;
using Dalraro.Domain;
using Microsoft.UI.Xaml;

namespace Dalraro.Tests;

/// <summary>A policy that blocks the websites it is given, and draws nothing.</summary>
internal sealed class SitesPolicy(params string[] sites) : IBlockingPolicy
{
    public List<Reach> Reached { get; } = [];
    /// <summary>
    /// App decisions are always null, so only websites are blocked.
    /// </summary>
    public BlockDecision? Decision(AppIdentity app) => null;
    public BlockDecision? DecisionForWebsite(string host, KnownBrowser browser) =>
        sites.Any(site => Websites.Covers(site, host)) ? new BlockDecision(host) : null;
    public bool BlocksWebsites => true;
    public void DidReach(Reach reach) => Reached.Add(reach);
    /// <summary>
    /// The views are null, since these tests draw nothing.
    /// </summary>
    public UIElement VeilContent(Reach reach) => null!;
    public UIElement RestingContent(AppIdentity app, BlockDecision decision, BlockDecision.Resting situation) => null!;
}

/// <summary>
/// Records what was navigated or presented. Read never calls back, so readings come only through
/// Observe.
/// </summary>
internal sealed class SentTabs : IBrowserTabs, IWebsiteCovers
{
    public List<string> Navigated { get; } = [];
    public List<WebsiteVisit> Presented { get; } = [];
    /// <summary>
    /// Done is never called here.
    /// </summary>
    public void Read(nint window, KnownBrowser browser, Action<TabReading> done) { }
    public void Navigate(nint window, KnownBrowser browser, string address, Action<NavigateResult, double> done) => Navigated.Add(address);
    public bool Bring(nint window) => true;
    public bool Back(nint window, int steps) => true;
    public bool CloseTab(nint window) => true;
    public void Forget(nint window) { }
    public void Dispose() { }
    public void Present(WebsiteVisit visit, bool keyboard) => Presented.Add(visit);
    public void Show(WebsiteVisit visit, bool keyboard) { }
    public void Hide(WebsiteVisit visit) { }
    public void Lift(WebsiteVisit visit) { }
    public void Minimize(nint window) { }
}

public class BlockingTests
{
    /// <summary>
    /// A scheme is optional. www, user info, port, path and query are dropped and the host
    /// lowercased. Localhost, plain words, about: and ftp give null.
    /// </summary>
    [Theory]
    [InlineData("https://www.youtube.com/watch?v=1", "youtube.com")]
    [InlineData("youtube.com/feed", "youtube.com")]
    [InlineData("youtube.com/redirect?q=https://x.com", "youtube.com")]
    [InlineData("http://user:pw@Example.COM:8080/a", "example.com")]
    [InlineData("localhost:3000", null)]
    [InlineData("how to breathe", null)]
    [InlineData("about:blank", null)]
    [InlineData("ftp://files.example.com", null)]
    public void BrowserAddressFindsTheHostBrowsersShow(string address, string? host) =>
        Assert.Equal(host, BrowserAddress.Host(address));

    [Fact]
    public void TheWatcherBeginsAVisitOnlyForABlockedSite()
    {
        using var pages = new TabPageServer();
        pages.Start();
        var tabs = new SentTabs();
        var policy = new SitesPolicy("youtube.com");
        var watcher = new WebsiteWatcher(tabs, tabs, pages, () => policy, () => null, () => 0);
        watcher.Start();

        watcher.Observe(new TabReading(1, KnownBrowser.Chrome, true, "https://en.wikipedia.org/wiki/Breath"));
        Assert.Empty(watcher.Visits);

        // youtube.com covers m.youtube.com. The visit keeps the host as read.
        watcher.Observe(new TabReading(1, KnownBrowser.Chrome, true, "https://m.youtube.com/watch?v=1"));
        var visit = Assert.Single(watcher.Visits);
        Assert.Equal("m.youtube.com", visit.Host);
        Assert.Equal(Presentation.TabPage, visit.Reach.Presentation);
        // The Chrome tab is sent to the page server's address, and that address reads back to the
        // visit's reach.
        Assert.True(pages.TryReadPage(Assert.Single(tabs.Navigated), out var reach));
        Assert.Equal(visit.Reach.Id, reach);
        Assert.Single(policy.Reached);

        // Opera can only be covered window by window.
        watcher.Observe(new TabReading(2, KnownBrowser.Opera, true, "youtube.com"));
        Assert.Equal(Presentation.BrowserWindow, Assert.Single(tabs.Presented).Reach.Presentation);
        // A visit already on its way for the site begins no second one.
        watcher.Observe(new TabReading(1, KnownBrowser.Chrome, true, "https://m.youtube.com/watch?v=2"));
        // Two visits: the Chrome one and the Opera one. The second Chrome reading sends no new
        // navigation.
        Assert.Equal(2, watcher.Visits.Count);
        Assert.Single(tabs.Navigated);
    }

    [Fact]
    public async Task TheTabPageIsServedOnLoopbackAndItsBeaconRecorded()
    {
        using var pages = new TabPageServer();
        pages.Start();
        var reach = Guid.NewGuid();
        var served = new TaskCompletionSource<Guid>();
        var seen = new TaskCompletionSource<(Guid, int)>();
        pages.Served += id => served.TrySetResult(id);
        pages.Seen += (id, depth) => seen.TrySetResult((id, depth));

        using var http = new HttpClient();
        var page = await http.GetAsync(pages.PageFor(reach));
        Assert.Equal(200, (int)page.StatusCode);
        Assert.Contains("<html", await page.Content.ReadAsStringAsync(), StringComparison.OrdinalIgnoreCase);
        // Served fires with the reach id once the page is fetched.
        Assert.Equal(reach, await served.Task);

        // The beacon carries the token, the reach in N format and h=3. It answers 204 and reports
        // depth 3.
        var beacon = await http.GetAsync($"http://127.0.0.1:{pages.Port}/seen?t={pages.Token}&r={reach:N}&h=3");
        Assert.Equal(204, (int)beacon.StatusCode);
        Assert.Equal((reach, 3), await seen.Task);

        // The wrong token gets 404, so the page is not given out without it.
        var wrongToken = await http.GetAsync($"http://127.0.0.1:{pages.Port}{TabPageServer.PagePath}?t=nope&r={reach:N}");
        Assert.Equal(404, (int)wrongToken.StatusCode);
    }

    [Fact]
    public void TheCatalogKnowsBrowsersByExecutableAndWindowClass()
    {
        // The executable match ignores case.
        Assert.Equal(KnownBrowser.Edge, BrowserCatalog.FromExecutable("MSEdge.exe"));
        Assert.Null(BrowserCatalog.FromExecutable("notepad.exe"));
        Assert.Null(BrowserCatalog.FromExecutable(null));
        Assert.Equal("firefox.exe", BrowserCatalog.Executable(KnownBrowser.Firefox));
        Assert.True(BrowserCatalog.IsTabWindowClass(KnownBrowser.Firefox, "MozillaWindowClass"));
        Assert.False(BrowserCatalog.IsTabWindowClass(KnownBrowser.Chrome, "MozillaWindowClass"));
        // Vivaldi starts out not covered.
        Assert.Equal(CoverageState.NotCoveredYet, BrowserCatalog.DefaultCoverage(KnownBrowser.Vivaldi));
    }
}
