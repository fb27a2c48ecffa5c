using System.Collections.Immutable;
using Dalraro.Blocking;
using Dalraro.Domain;

namespace Dalraro.AppCore;

/// <summary>
/// The browsers Dalraro knows by name — the ones its vocabulary can say, so a programmed block
/// (plan F) can target them: <c>block edge until 16:00</c>, not just <c>until close</c>. The
/// map and its inverse live together because they're one fact about who a browser is.
/// </summary>
public static class Browsers
{
  /// <summary>
  /// Built from the enum at type load, so every KnownBrowser value is listed, in declaration order,
  /// and Named searches exactly this set.
  /// </summary>
  public static ImmutableArray<KnownBrowser> All { get; } = [.. Enum.GetValues<KnownBrowser>()];

  /// <summary>
  /// DisplayName and AppId must have an arm for each browser; any value without one falls through
  /// to Firefox.
  /// </summary>
  extension(KnownBrowser browser)
  {
    /// <summary>The name used in replies — "Edge", not "msedge".</summary>
    public string DisplayName => browser switch
    {
      KnownBrowser.Edge => "Edge",
      KnownBrowser.Chrome => "Chrome",
      KnownBrowser.Brave => "Brave",
      KnownBrowser.Opera => "Opera",
      KnownBrowser.Vivaldi => "Vivaldi",
      _ => "Firefox"
    };

    /// <summary>Its executable file name.</summary>
    public AppId AppId => new(browser switch
    {
      KnownBrowser.Edge => "msedge.exe",
      KnownBrowser.Chrome => "chrome.exe",
      KnownBrowser.Brave => "brave.exe",
      KnownBrowser.Opera => "opera.exe",
      KnownBrowser.Vivaldi => "vivaldi.exe",
      _ => "firefox.exe"
    });
  }

  /// <summary>The vocabulary's name for <paramref name="app"/>, or <c>null</c>.</summary>
  public static KnownBrowser? Named(AppId app) =>
    All.Cast<KnownBrowser?>().FirstOrDefault(browser => browser!.Value.AppId == app);
}
