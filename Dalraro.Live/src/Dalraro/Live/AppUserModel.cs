using System.Runtime.InteropServices;
using Windows.Win32;

namespace Dalraro.Live;

/// The process's AppUserModelID — the identity Windows remembers a process by.
///
/// Windows matches a toast and a jump list to the program through this
/// string, so a process that was never told what it is would get neither its
/// name nor its icon shown.
///
/// Debug builds are attributed to `Dalraro.Debug`, a separate identity from the
/// released `Dalraro`.
public static class AppUserModel
{
  /// The identity a process of this binary steps into.
  public static string Id(bool debug) => debug ? "Dalraro.Debug" : "Dalraro";

  /// Attributes this process to <paramref name="id"/>, so that the toasts,
  /// the taskbar button, and the shortcuts it creates are all *its own*.
  ///
  /// `false` when Windows refused. Left unattributed the process still runs,
  /// so treat a `false` as "notifications and jump lists may misattribute",
  /// not as an error.
  public static bool SetForProcess(string id)
  {
    // An empty or null id is rejected here, before Windows is asked to store it, so a bad argument
    // throws instead of reading as a refused call.
    ArgumentException.ThrowIfNullOrEmpty(id);

    return PInvoke.SetCurrentProcessExplicitAppUserModelID(id).Succeeded;
  }

  /// The identity this process has actually been given (`null` if it has
  /// none).
  public static unsafe string? ForProcess()
  {
    // A call that reports success can still hand back no string, so a null pointer counts as
    // having no identity too.
    if (PInvoke.GetCurrentProcessExplicitAppUserModelID(out var value).Failed
      || value.Value == (char*)0)
      return null;

    // The copy into a managed string comes first; the free in the finally block runs whether or
    // not that copy succeeds.
    try
    {
      return value.ToString();
    }
    finally
    {
      // The value is allocated by Windows and the caller owns it.
      Marshal.FreeCoTaskMem((nint)value.Value);
    }
  }
}
