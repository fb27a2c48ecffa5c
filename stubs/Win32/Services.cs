// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.System.Services and
// Windows.Win32.Security): the service-control and security types the Guard's declarations use.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Services
{
    internal readonly struct SERVICE_STATUS_HANDLE
    {
        internal readonly nint Value;
    }

    [Flags]
    internal enum ENUM_SERVICE_TYPE : uint
    {
        SERVICE_WIN32_OWN_PROCESS = 0x00000010,
    }

    internal enum SERVICE_START_TYPE : uint
    {
        SERVICE_AUTO_START = 2,
    }

    internal enum SERVICE_ERROR : uint
    {
        SERVICE_ERROR_NORMAL = 1,
    }

    internal enum SERVICE_STATUS_CURRENT_STATE : uint
    {
        SERVICE_STOPPED = 1,
        SERVICE_START_PENDING = 2,
        SERVICE_STOP_PENDING = 3,
        SERVICE_RUNNING = 4,
    }

    internal struct SERVICE_STATUS
    {
        internal ENUM_SERVICE_TYPE dwServiceType;
        internal SERVICE_STATUS_CURRENT_STATE dwCurrentState;
        internal uint dwControlsAccepted;
        internal uint dwWin32ExitCode;
        internal uint dwServiceSpecificExitCode;
        internal uint dwCheckPoint;
        internal uint dwWaitHint;
    }

    internal unsafe struct SERVICE_TABLE_ENTRYW
    {
        internal PWSTR lpServiceName;
        internal delegate* unmanaged[Stdcall]<uint, PWSTR*, void> lpServiceProc;
    }
}

namespace Windows.Win32.Security
{
    internal struct SECURITY_ATTRIBUTES
    {
        internal uint nLength;
        internal unsafe void* lpSecurityDescriptor;
        internal BOOL bInheritHandle;
    }

    internal readonly unsafe struct PSECURITY_DESCRIPTOR
    {
        internal readonly void* Value;
    }

    [Flags]
    internal enum OBJECT_SECURITY_INFORMATION : uint
    {
        DACL_SECURITY_INFORMATION = 0x00000004,
    }
}

namespace Windows.Win32.Storage.FileSystem
{
    /// <summary>
    /// This stub names no flags, unlike the generated enum (MOVEFILE_REPLACE_EXISTING and others),
    /// so callers can only pass cast numbers.
    /// </summary>
    [Flags]
    internal enum MOVE_FILE_FLAGS : uint
    {
    }
}

namespace Windows.Win32
{
    /// <summary>A service-control-manager handle, closed with CloseServiceHandle.</summary>
    internal sealed class CloseServiceHandleSafeHandle : SafeHandle
    {
        internal CloseServiceHandleSafeHandle() : base(0, true) { }
        internal CloseServiceHandleSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
        public override bool IsInvalid => handle == 0;
        protected override bool ReleaseHandle() => PInvoke.CloseServiceHandle((System.Services.SC_HANDLE)handle);
    }

}
