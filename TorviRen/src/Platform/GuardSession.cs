using System.Diagnostics;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Threading;

namespace TorviRen.Platform;

/// <summary>
/// The console session Dalraro starts in, and whether Dalraro already runs there.
/// </summary>
internal sealed class GuardSession : IGuardSession
{
    /// <summary>What the console reports when no session is attached to it.</summary>
    private const uint NoSession = uint.MaxValue;

    /// <summary>
    /// Null when no console session exists, when the session is 0 (the services' session, never a
    /// person's), or when nobody is logged on in it.
    /// </summary>
    public uint? ActiveConsoleSession
    {
        get
        {
            uint session = PInvoke.WTSGetActiveConsoleSessionId();
            if (session == 0 || session == NoSession)
                return null;

            // There's a console session; it only counts if a person is logged on in it.
            HANDLE token = default;
            if (!PInvoke.WTSQueryUserToken(session, ref token))
                return null;

            // Only the token's existence matters here, so it is closed at once.
            PInvoke.CloseHandle(token);
            return session;
        }
    }

    public bool IsRunning(string appPath, uint session)
    {
        // Process names drop the extension, so "C:\x\Dalraro.exe" is looked up as "Dalraro".
        string name = Path.GetFileNameWithoutExtension(appPath);
        if (string.IsNullOrEmpty(name))
            return false;

        Process[] running;
        try
        {
            // By name across every session; the session and the image path then settle it.
            running = Process.GetProcessesByName(name);
        }
        catch (InvalidOperationException)
        {
            return false;
        }

        try
        {
            foreach (Process process in running)
            {
                // A process that has exited since the listing gives a null session. That never
                // equals a real session, so it is skipped.
                uint? processSession = SessionOf((uint)process.Id);
                if (processSession == session && Matches((uint)process.Id, appPath))
                    return true;
            }

            return false;
        }
        finally
        {
            // Every Process found holds a handle, including the ones that didn't match, so all of
            // them are released.
            foreach (Process process in running)
                process.Dispose();
        }
    }

    private static uint? SessionOf(uint processId)
    {
        return PInvoke.ProcessIdToSessionId(processId, out uint session) ? session : null;
    }

    private static bool Matches(uint processId, string appPath)
    {
        string? running = ImagePath(processId);
        // A same-named program at another path doesn't count, so it can't keep Dalraro from being
        // started.
        return running != null && string.Equals(running, appPath, StringComparison.OrdinalIgnoreCase);
    }

    private static string? ImagePath(uint processId)
    {
        using var handle = PInvoke.OpenProcess_SafeHandle(PROCESS_ACCESS_RIGHTS.PROCESS_QUERY_LIMITED_INFORMATION, bInheritHandle: false, processId);
        if (handle.IsInvalid)
            return null;

        Span<char> buffer = stackalloc char[1024];
        uint length = (uint)buffer.Length;
        if (!PInvoke.QueryFullProcessImageName(handle, PROCESS_NAME_FORMAT.PROCESS_NAME_WIN32, buffer, ref length))
            return null;

        return new string(buffer[..(int)length]);
    }
}
