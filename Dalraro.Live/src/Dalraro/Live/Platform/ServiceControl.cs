using System.Runtime.InteropServices;
using Dalraro.AppCore;
using Windows.Win32;
using Windows.Win32.System.Services;

namespace Dalraro.Live.Platform;

/// <summary>The Guard service's state, as the service control manager reports it.</summary>
internal static class ServiceControl
{
    private const uint ManagerConnect = 0x0001;
    private const uint QueryStatus = 0x0004;
    private const int ServiceDoesNotExist = 1060;

    /// <summary>Not installed, running, stopped, or on its way between the two.</summary>
    public static GuardState Read(string serviceName)
    {
        using var manager = PInvoke.OpenSCManager(null, null, ManagerConnect);
        if (manager.IsInvalid) throw new ExternalException("The service control manager can't be reached.", Marshal.GetLastWin32Error());
        using var service = PInvoke.OpenService(manager, serviceName, QueryStatus);
        if (service.IsInvalid)
        {
            var error = Marshal.GetLastWin32Error();
            return error == ServiceDoesNotExist ? GuardState.NotInstalled : throw new ExternalException("The Guard can't be read.", error);
        }
        if (!PInvoke.QueryServiceStatus(service, out var status)) throw new ExternalException("The Guard's state can't be read.", Marshal.GetLastWin32Error());
        return status.dwCurrentState switch
        {
            SERVICE_STATUS_CURRENT_STATE.SERVICE_RUNNING => GuardState.Running,
            SERVICE_STATUS_CURRENT_STATE.SERVICE_STOPPED => GuardState.StoppedByAdministrator,
            _ => GuardState.WaitingForAdministrator,
        };
    }
}
