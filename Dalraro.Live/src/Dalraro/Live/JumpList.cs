using System.Runtime.InteropServices;
using Dalraro.Shared;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using shell = Dalraro.Localization.Copy.Shell;

namespace Dalraro.Live;

/// One item of the jump list: what to show, where the click goes, and the
/// tooltip Windows attaches to it.
public sealed record JumpTask(string Title, string Link, string Description);

/// The jump list — right-click the taskbar button and these are the things a
/// human opened the app for: breathing now, drawing a focus card now, and
/// opening the app at all.
public static partial class JumpList
{
  /// The items Lénto offers, worded and pointed as the rest of the app words
  /// and points them.
  public static IReadOnlyList<JumpTask> Tasks(string scheme) =>
  [
    new(shell.JumpBreatheNow, new DalraroLink.Breathe().ToUri(scheme).OriginalString, shell.JumpBreatheNowTip),
    new(shell.JumpFocusNow, new DalraroLink.Focus().ToUri(scheme).OriginalString, shell.JumpFocusNowTip),
    new(shell.JumpOpenDalraro, new DalraroLink.Today().ToUri(scheme).OriginalString, shell.JumpOpenDalraroTip),
  ];

  /// Writes <paramref name="tasks"/> as the jump list of <paramref name="appId"/>
  /// (`true`) — or returns `false` and says why (via <paramref name="log"/>)
  /// when Windows refuses.
  public static bool Commit(string appId, string exePath, IReadOnlyList<JumpTask> tasks,
    Action<string>? log = null)
  {
    // Bad arguments throw to the caller and are never turned into a `false` result.
    ArgumentException.ThrowIfNullOrEmpty(appId);
    ArgumentException.ThrowIfNullOrEmpty(exePath);
    ArgumentNullException.ThrowIfNull(tasks);

    // Only the listed exception types turn into `false`; any other exception still reaches the
    // caller.
    try
    {
      Write(appId, exePath, tasks);
      return true;
    }
    catch (Exception e) when (e is COMException or UnauthorizedAccessException or ArgumentException
      or InvalidCastException)
    {
      // The HRESULT is printed as eight hex digits, so a refusal of -2147024891 logs as
      // 0x80070005.
      log?.Invoke($"Jump list: Windows refused it (0x{e.HResult:X8}).");
      return false;
    }
  }

  /// Removes the jump list of <paramref name="appId"/> entirely, if it has one.
  /// `false` when Windows refused.
  public static unsafe bool Delete(string appId)
  {
    ArgumentException.ThrowIfNullOrEmpty(appId);

    // When the list object cannot be created nothing has been acquired, so there is nothing to
    // release.
    if (DestinationList.CreateInstance<ICustomDestinationList>(out var destinationList).Failed) return false;

    try
    {
      // The string is pinned only for the duration of the call, so the pointer must not be kept
      // past it.
      fixed (char* id = appId)
        destinationList->DeleteList((PCWSTR)id);
      return true;
    }
    catch (COMException)
    {
      return false;
    }
    finally
    {
      // Release runs on both the success path and the COMException path, so the reference is
      // dropped exactly once.
      destinationList->Release();
    }
  }
}
