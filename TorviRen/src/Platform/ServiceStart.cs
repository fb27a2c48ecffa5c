using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Dalraro.Shared;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Security;
using Windows.Win32.System.Services;

namespace TorviRen.Platform;

internal static partial class ServiceHost
{
    /// <summary>
    /// The service's start: hands this thread to the service control manager, which calls
    /// <see cref="ServiceMain"/> on another and returns here once the service has stopped.
    /// </summary>
    public static unsafe void Run(bool debug)
    {
        // ServiceMain runs on a thread the service control manager starts, and it gets no flag, so
        // the choice is stored here before dispatching.
        s_debug = debug;
        // The name stays pinned for the whole dispatcher call, which returns only after the
        // service has stopped.
        fixed (char* name = GuardProtocol.ServiceName(debug))
        {
            SERVICE_TABLE_ENTRYW[] table =
            [
                new() { lpServiceName = (PWSTR)name, lpServiceProc = &ServiceMain },
                default,
            ];
            if (!PInvoke.StartServiceCtrlDispatcher(table))
                Console.Error.WriteLine($"TorviRen runs as a service; install it with --install (0x{Marshal.GetLastWin32Error():X8}).");
        }
    }

    /// <summary>
    /// Its address goes into the table as a native stdcall pointer, and an exception that escapes
    /// it ends the process.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    private static unsafe void ServiceMain(uint argc, PWSTR* argv)
    {
        s_statusHandle = PInvoke.RegisterServiceCtrlHandlerEx(GuardProtocol.ServiceName(s_debug), &Control, null);
        s_status = new SERVICE_STATUS
        {
            dwServiceType = ENUM_SERVICE_TYPE.SERVICE_WIN32_OWN_PROCESS,
            dwCurrentState = SERVICE_STATUS_CURRENT_STATE.SERVICE_START_PENDING,
            dwWaitHint = 5_000,
        };
        Report();

        s_log = new GuardLog(s_debug);
        var engine = new GuardEngine(new GuardClock(), new GuardStore(s_debug), new GuardSession(), new GuardOpener(s_log), s_log);
        // s_engine is set only after Startup returns, under s_lock, so code holding the lock sees
        // either null or a started engine.
        using (s_lock.EnterScope())
        {
            engine.Startup();
            s_engine = engine;
        }

        s_pipeCancel = new CancellationTokenSource();
        s_pipe = new GuardPipeServer(GuardProtocol.PipeName(s_debug), Handle, s_log).ServeAsync(s_pipeCancel.Token);
        s_timer = new Timer(_ => Tick(), null, GuardEngine.TickInterval, GuardEngine.TickInterval);

        s_status.dwCurrentState = SERVICE_STATUS_CURRENT_STATE.SERVICE_RUNNING;
        s_status.dwControlsAccepted = ServiceAcceptStop | ServiceAcceptShutdown | ServiceAcceptPreshutdown;
        s_status.dwWaitHint = 0;
        Report();

        // Stopped is reported only after Shutdown, because the manager may end the process once it
        // sees that state.
        s_stop.Wait();
        Shutdown();
        s_status.dwCurrentState = SERVICE_STATUS_CURRENT_STATE.SERVICE_STOPPED;
        Report();
    }
}

/// <summary>Creates, updates, starts, stops and deletes the Guard service for this executable.</summary>
internal static class ServiceInstaller
{
    private const uint ManagerAllAccess = 0xF003F;
    private const uint ServiceAllAccess = 0xF01FF;
    private const uint ServiceControlStop = 0x01;
    private const int ErrorServiceDoesNotExist = 1060;
    private const int ErrorServiceAlreadyRunning = 1056;
    private const int ErrorServiceNotActive = 1062;

    /// <summary>SYSTEM and administrators control the service; a logged-on person may only look at it.</summary>
    private const string Access = "D:(A;;CCLCSWRPWPDTLOCRRC;;;SY)(A;;CCDCLCSWRPWPDTLOCRSDRCWDWO;;;BA)(A;;CCLCSWLOCRRC;;;IU)";

    public static bool Install(bool debug)
    {
        string name = GuardProtocol.ServiceName(debug);
        // The path is quoted so that a path with spaces is not split at the first space.
        string binary = $"\"{Environment.ProcessPath}\"";
        using var manager = PInvoke.OpenSCManager(null!, null!, ManagerAllAccess);
        if (manager.IsInvalid) return Failed("couldn't open the service control manager");

        // An existing service is updated rather than recreated, so running install again points it
        // at this executable.
        var service = PInvoke.OpenService(manager, name, ServiceAllAccess);
        try
        {
            if (service.IsInvalid)
            {
                service.Dispose();
                service = PInvoke.CreateService(manager, name, "Dalraro Guard", ServiceAllAccess,
                    ENUM_SERVICE_TYPE.SERVICE_WIN32_OWN_PROCESS, SERVICE_START_TYPE.SERVICE_AUTO_START,
                    SERVICE_ERROR.SERVICE_ERROR_NORMAL, binary, null!, null!, null!, null!);
                if (service.IsInvalid) return Failed("couldn't create the service");
            }
            else if (!PInvoke.ChangeServiceConfig(service, ENUM_SERVICE_TYPE.SERVICE_WIN32_OWN_PROCESS,
                         SERVICE_START_TYPE.SERVICE_AUTO_START, SERVICE_ERROR.SERVICE_ERROR_NORMAL, binary,
                         null!, null!, null!, null!, "Dalraro Guard"))
            {
                return Failed("couldn't update the service");
            }

            // A descriptor that can't be built or set leaves the service with its default access,
            // and Install goes on.
            if (PInvoke.ConvertStringSecurityDescriptorToSecurityDescriptor(Access, 1, out PSECURITY_DESCRIPTOR descriptor))
            {
                unsafe
                {
                    PInvoke.SetServiceObjectSecurity(service, OBJECT_SECURITY_INFORMATION.DACL_SECURITY_INFORMATION, descriptor);
                    PInvoke.LocalFree(new HLOCAL(descriptor.Value));
                }
            }

            // An already running service counts as success, and it keeps running the binary it
            // started with.
            if (!PInvoke.StartService(service, []) && Marshal.GetLastWin32Error() != ErrorServiceAlreadyRunning)
                return Failed("couldn't start the service");
            return true;
        }
        finally
        {
            service.Dispose();
        }
    }

    public static bool Uninstall(bool debug)
    {
        using var manager = PInvoke.OpenSCManager(null!, null!, ManagerAllAccess);
        if (manager.IsInvalid) return Failed("couldn't open the service control manager");

        using var service = PInvoke.OpenService(manager, GuardProtocol.ServiceName(debug), ServiceAllAccess);
        if (service.IsInvalid)
            return Marshal.GetLastWin32Error() == ErrorServiceDoesNotExist || Failed("couldn't open the service");

        if (!PInvoke.ControlService(service, ServiceControlStop, out SERVICE_STATUS status)
            && Marshal.GetLastWin32Error() != ErrorServiceNotActive)
            return Failed("couldn't stop the service");
        // Waits up to ten seconds for the stop, so the executable is free when this returns.
        for (var i = 0; i < 40 && PInvoke.QueryServiceStatus(service, out status)
                        && status.dwCurrentState != SERVICE_STATUS_CURRENT_STATE.SERVICE_STOPPED; i++)
            Thread.Sleep(250);

        // The deletion takes effect only after every open handle to the service, including this
        // one, is closed.
        return PInvoke.DeleteService(service) || Failed("couldn't delete the service");
    }

    private static bool Failed(string what)
    {
        // This must run straight after the failing call, before another call can overwrite the
        // last error.
        Console.Error.WriteLine($"{what} (0x{Marshal.GetLastWin32Error():X8})");
        return false;
    }
}
