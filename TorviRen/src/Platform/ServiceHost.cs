/*
 * Hosts the Guard as a Windows service, with static state shared by the control handler, the timer
 * callback and the pipe handler. Control turns a stop, preshutdown or shutdown request into a
 * stop-pending report and sets s_stop. Tick and Handle both take s_lock, so only one thread drives
 * the engine at a time. Shutdown disposes the timer, terminates the engine under the lock, then
 * cancels the pipe server and waits briefly for it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Dalraro.Shared;
using Windows.Win32;
using Windows.Win32.System.Power;
using Windows.Win32.System.Services;

namespace TorviRen.Platform;

internal static partial class ServiceHost
{
    /// <summary>
    /// The constants below are the Win32 SERVICE_CONTROL_* and SERVICE_ACCEPT_* values.
    /// </summary>
    private const uint ServiceControlStop = 0x01;

    private const uint ServiceControlInterrogate = 0x04;

    private const uint ServiceControlShutdown = 0x05;

    private const uint ServiceControlPreshutdown = 0x0F;

    private const uint ServiceAcceptStop = 0x01;

    private const uint ServiceAcceptShutdown = 0x04;

    private const uint ServiceAcceptPreshutdown = 0x00000100;
    private static bool s_debug;
    private static SERVICE_STATUS_HANDLE s_statusHandle;
    /// <summary>
    /// The last reported status; Report sends a copy of it.
    /// </summary>
    private static SERVICE_STATUS s_status;

    private static GuardEngine? s_engine;
    private static GuardLog? s_log;
    private static readonly Lock s_lock = new();
    /// <summary>
    /// Set once a stop, preshutdown or shutdown control arrives.
    /// </summary>
    private static readonly ManualResetEventSlim s_stop = new(initialState: false);
    private static Timer? s_timer;
    private static CancellationTokenSource? s_pipeCancel;
    private static Task? s_pipe;

    /// <summary>
    /// The service control manager calls this directly as a native HandlerEx callback, so it uses
    /// stdcall and returns 0 (NO_ERROR).
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    private static unsafe uint Control(uint control, uint eventType, void* eventData, void* context)
    {
        switch (control)
        {
            case ServiceControlStop:
            case ServiceControlPreshutdown:
            case ServiceControlShutdown:
                s_status.dwCurrentState = SERVICE_STATUS_CURRENT_STATE.SERVICE_STOP_PENDING;
                // No further controls are accepted while stopping, and the manager is told to
                // expect the next update within 5,000 ms.
                s_status.dwControlsAccepted = 0;
                s_status.dwWaitHint = 5_000;
                Report();
                s_stop.Set();
                return 0;

            case ServiceControlInterrogate:
                // Interrogate just re-sends the current status unchanged.
                Report();
                return 0;
        }

        return 0;
    }

    private static void Tick()
    {
        using (s_lock.EnterScope())
        {
            try
            {
                // Does nothing until an engine exists; IO, access and invalid-operation failures
                // are logged, and any other exception propagates.
                s_engine?.Tick();
            }
            catch (Exception failure) when (failure is IOException or UnauthorizedAccessException or InvalidOperationException)
            {
                s_log?.Write($"a tick failed ({failure.Message})");
            }
        }
    }

    /// <summary>
    /// The whole story, for one request. The lock keeps a tick from writing the commitment file
    /// at the same moment.
    /// </summary>
    private static GuardResponse Handle(GuardRequest request, GuardPeer peer)
    {
        using (s_lock.EnterScope())
        {
            GuardEngine? engine = s_engine;
            // A request that arrives before the engine exists gets NotHolding.
            if (engine is null)
                return GuardResponse.NotHolding;

            // Every command answers with whether there is a session now, and when it ends.
            bool holding = request.Command switch
            {
                GuardCommand.Begin when request is { AppPath: { } path, Until: { } until, Started: { } started }
                    => engine.Begin(path, until, started, peer),

                GuardCommand.Heartbeat => engine.Heartbeat(sessionEnding: false),
                GuardCommand.SessionEnding => engine.Heartbeat(sessionEnding: true),
                GuardCommand.End => engine.End(),

                _ => false,
            };

            // Until is read after the command has run, so the reply reflects a Begin or End just
            // handled; a Begin missing its path, until or start time falls to false.
            return new GuardResponse { Holding = holding, Until = engine.Status().Until };
        }
    }

    private static void Shutdown()
    {
        // The timer goes first so no further ticks are scheduled; a tick already running holds
        // s_lock, so Terminate waits for it.
        s_timer?.Dispose();
        s_timer = null;

        using (s_lock.EnterScope())
            s_engine?.Terminate();

        s_pipeCancel?.Cancel();
        try
        {
            // Waits at most two seconds; a pipe task still running after that is left behind.
            s_pipe?.Wait(TimeSpan.FromSeconds(2));
        }
        catch (AggregateException)
        {
            // Whatever was mid-request is discarded with the process.
        }
        s_pipeCancel?.Dispose();
        s_pipeCancel = null;
    }

    private static unsafe void Report()
    {
        // A local copy gives SetServiceStatus an address it can take.
        SERVICE_STATUS status = s_status;
        PInvoke.SetServiceStatus(s_statusHandle, &status);
    }
}
