using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Threading;

namespace TorviRen.Platform;

/// <summary>
/// Starts <c>Dalraro.exe</c> in the person's own session with their own user token, so whatever it
/// opens is theirs.
/// </summary>
internal sealed class GuardOpener : IGuardOpener
{
    /// <summary>
    /// Only writes to the log; GuardOpener never reads from it or changes it.
    /// </summary>
    private readonly IGuardLog _log;

    public GuardOpener(IGuardLog log)
    {
        _log = log;
    }

    /// <summary>
    /// Never throws for a failed token or a failed start. It logs the Win32 error and returns, so
    /// the caller can't tell whether Dalraro started.
    /// </summary>
    public unsafe void Open(string appPath, uint session, bool afterQuit)
    {
        // The token is the one thing that makes what starts here the person's rather than the
        // service's own.
        HANDLE token = default;
        if (!PInvoke.WTSQueryUserToken(session, ref token))
        {
            _log.Write($"couldn't get the session's user token (0x{Marshal.GetLastWin32Error():X8})");
            return;
        }

        // Owns the token handle, so it is closed on every path out, including the early return
        // after a failed start.
        using var userToken = new SafeFileHandle(token, ownsHandle: true);

        void* environment = null;
        try
        {
            // Failure is survivable — Dalraro starts in the service's environment instead, which is
            // slightly wrong but not broken.
            PInvoke.CreateEnvironmentBlock(out environment, userToken, false);

            // The reason must survive the relaunch, so it arrives as a command-line argument.
            string reason = afterQuit ? "--relaunched" : "--startup";
            // CreateProcessAsUser may write into the command-line buffer, so it gets a mutable
            // array with its own terminator. The quotes keep a path with spaces as one argument.
            char[] line = $"\"{appPath}\" {reason}\0".ToCharArray();
            // A bare root path has no directory, and then the empty string stands in for it.
            string? folder = Path.GetDirectoryName(appPath) ?? "";

            // winsta0\default, the session's own window station and desktop.
            PROCESS_CREATION_FLAGS flags = PROCESS_CREATION_FLAGS.NORMAL_PRIORITY_CLASS | PROCESS_CREATION_FLAGS.CREATE_UNICODE_ENVIRONMENT;
            fixed (char* desktop = "winsta0\\default")
            {
                var startup = new STARTUPINFOW
                {
                    cb = (uint)sizeof(STARTUPINFOW),
                    lpDesktop = new PWSTR(desktop),
                };

                Span<char> commandLine = line;
                if (!PInvoke.CreateProcessAsUser(
                    userToken,
                    null!,
                    ref commandLine,
                    null,
                    null,
                    false,
                    flags,
                    environment,
                    folder,
                    in startup,
                    out PROCESS_INFORMATION info))
                {
                    _log.Write($"couldn't start Dalraro in the person's session (0x{Marshal.GetLastWin32Error():X8})");
                    return;
                }

                // Dalraro keeps running on its own. Only the service's handles to it are closed
                // here, so they don't leak once per launch.
                PInvoke.CloseHandle(info.hProcess);
                PInvoke.CloseHandle(info.hThread);
            }
        }
        finally
        {
            // Stays null if CreateEnvironmentBlock failed, and then there is nothing to free.
            if (environment != null)
                PInvoke.DestroyEnvironmentBlock(environment);
        }
    }
}
