using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Threading;
using Windows.Win32.UI.WindowsAndMessaging;

namespace BrilaTec.Platform;

/// <summary>
/// Watches the application's process.
///
/// A wait ends in one of two ways. The process handle becomes signaled when the process
/// exits. A hidden window in this process also receives WM_QUERYENDSESSION and
/// WM_ENDSESSION; either one marks the session as ending, and the wait then returns
/// <see cref="WaitResult.SessionEnding"/>.
/// </summary>
internal sealed partial class ProcessWatch : IProcessWatch, IDisposable
{
    // Window proc callbacks come back without instance state, so the live watch is shared.
    private static ProcessWatch? s_current;

    private const string ClassName = "BrilaTec.Session";

    /// <summary>
    /// MsgWaitForMultipleObjectsEx returns WAIT_OBJECT_0 plus the handle count when input is
    /// queued, so with one handle the signaled result is index 0.
    /// </summary>
    private const uint HandleSignaled = (uint)WAIT_EVENT.WAIT_OBJECT_0;

    /// <summary>
    /// With one handle, WAIT_OBJECT_0 + 1 means a message arrived rather than the process exiting.
    /// </summary>
    private const uint MessageWaiting = (uint)WAIT_EVENT.WAIT_OBJECT_0 + 1;

    private readonly HWND _window;
    private bool _sessionEnding;

    public ProcessWatch()
    {
        // Set before the window exists, because creating the window can already dispatch messages
        // to the procedure that reads s_current.
        s_current = this;
        _window = CreateWindow();
    }

    /// <summary>
    /// Finds the application's process: first by the given id, then among the processes
    /// with the application's name. A process only counts if its full image path is the
    /// application's path.
    /// </summary>
    public ProcessRef? Find(int processId, string appPath)
    {
        // The known id is tried first; a reused id is rejected by the image path check, and the
        // search then falls back to the name.
        if (processId > 0 && Matches(processId, appPath))
        {
            return Open(processId);
        }

        foreach (Process candidate in ProcessesNamed(appPath))
        {
            // Only the id is kept and the Process is disposed at once; the later open and path
            // check work from the id alone.
            int id = candidate.Id;
            candidate.Dispose();

            if (Matches(id, appPath))
            {
                return Open(id);
            }
        }

        return null;
    }

    public unsafe WaitResult WaitFor(ProcessRef process)
    {
        ArgumentNullException.ThrowIfNull(process);

        if (process.Handle is not LiveHandle handle)
        {
            return WaitResult.ProcessExited;
        }

        bool pinned = false;

        try
        {
            // Holds a reference on the safe handle so a concurrent dispose cannot close the raw
            // handle while the native wait is using it.
            handle.Safe.DangerousAddRef(ref pinned);
            HANDLE waitHandle = new((nint)handle.Safe.DangerousGetHandle());

            // Each pumped message loops back to the flag check, so a session end noticed during
            // Pump ends the wait before waiting again.
            while (true)
            {
                if (_sessionEnding)
                {
                    return WaitResult.SessionEnding;
                }

                // The handle and the message queue both have to be watched; waiting on the
                // handle alone would never see the session ending.
                uint signaled = (uint)PInvoke.MsgWaitForMultipleObjectsEx(
                    1,
                    &waitHandle,
                    uint.MaxValue,
                    QUEUE_STATUS_FLAGS.QS_ALLINPUT,
                    MSG_WAIT_FOR_MULTIPLE_OBJECTS_EX_FLAGS.MWMO_INPUTAVAILABLE);

                if (signaled == HandleSignaled)
                {
                    return WaitResult.ProcessExited;
                }

                if (signaled == MessageWaiting)
                {
                    Pump();
                }

                // Any other result, such as a failed wait, is treated as the process having ended.
                if (signaled != MessageWaiting)
                {
                    return WaitResult.ProcessExited;
                }
            }
        }
        finally
        {
            if (pinned)
            {
                // Released only when the add-ref succeeded, keeping the count balanced.
                handle.Safe.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Polls for a process of the application other than the previous one, until the timeout
    /// passes or the session is ending.
    /// </summary>
    public ProcessRef? WaitForNew(string appPath, int previousProcessId, System.TimeSpan timeout)
    {
        // Monotonic tick count, so clock changes do not move the deadline; for example a 30 s
        // timeout allows about 300 rounds at 100 ms.
        long deadline = Environment.TickCount64 + (long)timeout.TotalMilliseconds;

        while (Environment.TickCount64 < deadline)
        {
            foreach (Process candidate in ProcessesNamed(appPath))
            {
                int id = candidate.Id;
                candidate.Dispose();

                // Skips the previous id so the instance that just exited is not found again while
                // it is still listed.
                if (id != previousProcessId && Matches(id, appPath))
                {
                    return Open(id);
                }
            }

            Pump();

            // Checked after a full scan, so a matching new process found in the same round still
            // wins over a session end.
            if (_sessionEnding)
            {
                // No point waiting for the application while the session is ending.
                return null;
            }

            Thread.Sleep(100);
        }

        return null;
    }

    public void Dispose()
    {
        if (!_window.IsNull)
        {
            PInvoke.DestroyWindow(_window);
        }

        s_current = null;
    }

    private static IEnumerable<Process> ProcessesNamed(string appPath)
    {
        // Process names have no extension, so an app at C:\x\app.exe is looked up as "app".
        string name = Path.GetFileNameWithoutExtension(appPath);

        if (string.IsNullOrEmpty(name))
        {
            return [];
        }

        try
        {
            return Process.GetProcessesByName(name);
        }
        catch (System.InvalidOperationException)
        {
            // An enumeration failure is treated as no candidates, which the callers see as not
            // found.
            return [];
        }
    }

    private static bool Matches(int processId, string appPath)
    {
        string? image = ImagePath(processId);
        // The path comparison ignores case, because Windows paths are case-insensitive.
        return image is not null && string.Equals(image, appPath, System.StringComparison.OrdinalIgnoreCase);
    }

    private static string? ImagePath(int processId)
    {
        using SafeFileHandle handle = PInvoke.OpenProcess_SafeHandle(
            PROCESS_ACCESS_RIGHTS.PROCESS_QUERY_LIMITED_INFORMATION, false, (uint)processId);

        if (handle.IsInvalid)
        {
            return null;
        }

        // Paths longer than 1024 characters make the query fail, and the process then does not
        // match.
        Span<char> buffer = stackalloc char[1024];
        uint size = (uint)buffer.Length;

        // On success, size is reset to the number of characters written, not counting the
        // terminator.
        return PInvoke.QueryFullProcessImageName(
            handle, PROCESS_NAME_FORMAT.PROCESS_NAME_WIN32, buffer, ref size)
            ? new string(buffer[..(int)size])
            : null;
    }

    /// <summary>
    /// Opens the process with SYNCHRONIZE access, which is what the wait needs.
    /// </summary>
    private static ProcessRef? Open(int processId)
    {
        SafeFileHandle handle = PInvoke.OpenProcess_SafeHandle(
            PROCESS_ACCESS_RIGHTS.PROCESS_SYNCHRONIZE, false, (uint)processId);

        if (handle.IsInvalid)
        {
            // The process can exit between the enumeration and this open.
            handle.Dispose();
            return null;
        }

        return new ProcessRef(processId, new LiveHandle(handle));
    }

    private static unsafe void Pump()
    {
        // Messages are read for the whole thread, not just the hidden window, so the queue is
        // emptied before the next wait.
        while (PInvoke.PeekMessage(out MSG message, HWND.Null, 0, 0, PEEK_MESSAGE_REMOVE_TYPE.PM_REMOVE))
        {
            PInvoke.TranslateMessage(message);
            PInvoke.DispatchMessage(message);
        }
    }

    /// <summary>
    /// Window procedure of the hidden window. WM_QUERYENDSESSION and WM_ENDSESSION mark the
    /// session as ending; everything else goes to the default procedure.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
    private static LRESULT WindowProcedure(HWND hwnd, uint message, WPARAM wParam, LPARAM lParam)
    {
        switch (message)
        {
            case PInvoke.WM_QUERYENDSESSION:
            {
                ProcessWatch? watch = s_current;
                if (watch is not null)
                {
                    // Only a flag is set here; WaitFor and WaitForNew notice it on their next
                    // check.
                    watch._sessionEnding = true;
                }

                // TRUE: the session may end.
                return (LRESULT)1;
            }
            case PInvoke.WM_ENDSESSION:
            {
                ProcessWatch? watch = s_current;
                if (watch is not null)
                {
                    watch._sessionEnding = true;
                }

                // WM_ENDSESSION is answered with zero.
                return (LRESULT)0;
            }
            default:
                return PInvoke.DefWindowProc(hwnd, message, wParam, lParam);
        }
    }

    private sealed class LiveHandle(SafeHandle safe) : IDisposable
    {
        /// <summary>
        /// Wraps the SafeHandle so ProcessRef only sees an owner to dispose; WaitFor reaches the
        /// raw handle through Safe.
        /// </summary>
        public SafeHandle Safe { get; } = safe;

        public void Dispose() => Safe.Dispose();
    }
}
