// Stand-in for the friendly overload of CreateProcessAsUser that the CsWin32 source generator would
// emit beside the raw one in TorviRen's checked-in NativeMethods.g.cs: SafeHandle, strings and spans in,
// pinned and handed on to the raw call.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Security;
using Windows.Win32.System.Threading;

namespace Windows.Win32;

internal static partial class PInvoke
{
    internal static unsafe BOOL CreateProcessAsUser(SafeHandle hToken, string? lpApplicationName,
        ref Span<char> lpCommandLine, SECURITY_ATTRIBUTES* lpProcessAttributes, SECURITY_ATTRIBUTES* lpThreadAttributes,
        BOOL bInheritHandles, PROCESS_CREATION_FLAGS dwCreationFlags, void* lpEnvironment, string? lpCurrentDirectory,
        in STARTUPINFOW lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation)
    {
        bool added = false;
        try
        {
            hToken.DangerousAddRef(ref added);
            fixed (char* application = lpApplicationName)
            fixed (char* commandLine = lpCommandLine)
            fixed (char* directory = lpCurrentDirectory)
            fixed (STARTUPINFOW* startup = &lpStartupInfo)
            fixed (PROCESS_INFORMATION* information = &lpProcessInformation)
            {
                return CreateProcessAsUser((HANDLE)hToken.DangerousGetHandle(), application, (PWSTR)commandLine,
                    lpProcessAttributes, lpThreadAttributes, bInheritHandles, dwCreationFlags, lpEnvironment,
                    directory, startup, information);
            }
        }
        finally
        {
            if (added) hToken.DangerousRelease();
        }
    }
}
