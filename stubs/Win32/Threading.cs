// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.System.Threading).
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Threading;

[Flags]
internal enum PROCESS_ACCESS_RIGHTS : uint
{
    PROCESS_SYNCHRONIZE = 0x00100000,
    PROCESS_QUERY_LIMITED_INFORMATION = 0x00001000,
}

internal enum PROCESS_NAME_FORMAT : uint
{
    PROCESS_NAME_WIN32 = 0,
}

[Flags]
internal enum PROCESS_CREATION_FLAGS : uint
{
    NORMAL_PRIORITY_CLASS = 0x00000020,
    CREATE_UNICODE_ENVIRONMENT = 0x00000400,
}

internal struct STARTUPINFOW
{
    internal uint cb;
    internal PWSTR lpReserved;
    internal PWSTR lpDesktop;
    internal PWSTR lpTitle;
    internal uint dwX;
    internal uint dwY;
    internal uint dwXSize;
    internal uint dwYSize;
    internal uint dwXCountChars;
    internal uint dwYCountChars;
    internal uint dwFillAttribute;
    internal uint dwFlags;
    internal ushort wShowWindow;
    internal ushort cbReserved2;
    internal unsafe byte* lpReserved2;
    internal HANDLE hStdInput;
    internal HANDLE hStdOutput;
    internal HANDLE hStdError;
}

internal struct PROCESS_INFORMATION
{
    internal HANDLE hProcess;
    internal HANDLE hThread;
    internal uint dwProcessId;
    internal uint dwThreadId;
}
