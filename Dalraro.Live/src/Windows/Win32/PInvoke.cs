using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Win32.SafeHandles;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.Security;
using Windows.Win32.System.Com;
using Windows.Win32.System.Com.StructuredStorage;
using Windows.Win32.System.Power;
using Windows.Win32.System.Registry;
using Windows.Win32.System.Services;
using Windows.Win32.UI.Accessibility;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal static partial class PInvoke
{
    internal const uint WM_TIMER = 275; // 0x0113
    internal const uint EVENT_SYSTEM_FOREGROUND = 3; // 0x0003
    internal const uint WINEVENT_OUTOFCONTEXT = 0; // 0x0000
    internal const uint WM_POWERBROADCAST = 536; // 0x0218
    internal const uint WM_WTSSESSION_CHANGE = 689; // 0x02B1
    internal const uint PBT_APMSUSPEND = 4; // 0x0004
    internal const uint PBT_APMRESUMEAUTOMATIC = 18; // 0x0012
    internal const uint PBT_APMRESUMESUSPEND = 7; // 0x0007
    internal const uint PBT_POWERSETTINGCHANGE = 32787; // 0x8013
    internal const uint WTS_SESSION_LOCK = 7; // 0x7
    internal const uint WTS_SESSION_UNLOCK = 8; // 0x8
    internal const uint NOTIFY_FOR_THIS_SESSION = 0; // 0x00000000
    internal static readonly Guid GUID_CONSOLE_DISPLAY_STATE = new Guid(0x6FE69556, 0x704A, 0x47A0, 0x8F, 0x24, 0xC2, 0x8D, 0x93, 0x6F, 0xDA, 0x47);
    internal static readonly PROPERTYKEY PKEY_Title = new PROPERTYKEY { fmtid = new Guid(0xF29F85E0, 0x4FF9, 0x1068, 0xAB, 0x91, 0x08, 0x00, 0x2B, 0x27, 0xB3, 0xD9), pid = 2 };

    [DllImport("ADVAPI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern WIN32_ERROR RegCloseKey(HKEY hKey);

    [DllImport("ADVAPI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern WIN32_ERROR RegNotifyChangeKeyValue(HKEY hKey, BOOL bWatchSubtree, REG_NOTIFY_FILTER dwNotifyFilter, [Optional] HANDLE hEvent, BOOL fAsynchronous);

    [DllImport("GDI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern BOOL DeleteObject(HGDIOBJ ho);

    [DllImport("GDI32.dll", ExactSpelling = true, EntryPoint = "GetObjectW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe int GetObject(HGDIOBJ h, int c, [Optional] void* pv);

    [DllImport("GDI32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe int GetDIBits(HDC hdc, HBITMAP hbm, uint start, uint cLines, [Optional] void* lpvBits, BITMAPINFO* lpbmi, DIB_USAGE usage);

    [DllImport("KERNEL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    internal static extern HANDLE GetCurrentProcess();

    [DllImport("OLE32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe HRESULT CoCreateInstance(Guid* rclsid, [Optional] IUnknown* pUnkOuter, CLSCTX dwClsContext, Guid* riid, void** ppv);

    [DllImport("OLE32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe void CoTaskMemFree([Optional] void* pv);

    [DllImport("OLE32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe HRESULT PropVariantClear(PROPVARIANT* pvar);

    [DllImport("OLEAUT32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern void SysFreeString([Optional] BSTR bstrString);

    [DllImport("OLEAUT32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BSTR SysAllocString([Optional] PCWSTR psz);

    [DllImport("SHELL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal static extern unsafe HRESULT SHCreateItemFromParsingName(PCWSTR pszPath, [Optional] IBindCtx* pbc, Guid* riid, void** ppv);

    [DllImport("SHELL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.1")]
    internal static extern HRESULT SetCurrentProcessExplicitAppUserModelID(PCWSTR AppID);

    [DllImport("SHELL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.1")]
    internal static extern unsafe HRESULT GetCurrentProcessExplicitAppUserModelID(PWSTR* AppID);

    [DllImport("SHELL32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal static extern unsafe HRESULT SHQueryUserNotificationState(QUERY_USER_NOTIFICATION_STATE* pquns);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern HDC GetDC([Optional] HWND hWnd);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern int ReleaseDC([Optional] HWND hWnd, HDC hDC);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DefWindowProcW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern LRESULT DefWindowProc(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe BOOL GetLastInputInfo(LASTINPUTINFO* plii);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern BOOL UnhookWinEvent(HWINEVENTHOOK hWinEventHook);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe HWINEVENTHOOK SetWinEventHook(uint eventMin, uint eventMax, [Optional] HMODULE hmodWinEventProc, delegate* unmanaged[Stdcall]<HWINEVENTHOOK, uint, HWND, int, int, uint, uint, void> pfnWinEventProc, uint idProcess, uint idThread, uint dwFlags);

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern HWND GetForegroundWindow();

    [DllImport("USER32.dll", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe uint GetWindowThreadProcessId(HWND hWnd, [Optional] uint* lpdwProcessId);

    [DllImport("ADVAPI32.dll", ExactSpelling = true, EntryPoint = "OpenProcessToken")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe BOOL OpenProcessTokenImport(HANDLE ProcessHandle, TOKEN_ACCESS_MASK DesiredAccess, HANDLE* TokenHandle);

    [DllImport("ADVAPI32.dll", ExactSpelling = true, EntryPoint = "GetTokenInformation")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe BOOL GetTokenInformationImport(HANDLE TokenHandle, TOKEN_INFORMATION_CLASS TokenInformationClass, [Optional] void* TokenInformation, uint TokenInformationLength, uint* ReturnLength);

    [DllImport("ADVAPI32.dll", ExactSpelling = true, EntryPoint = "CloseServiceHandle")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL CloseServiceHandleImport(SC_HANDLE hSCObject);

    [DllImport("ADVAPI32.dll", ExactSpelling = true, EntryPoint = "OpenSCManagerW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern SC_HANDLE OpenSCManagerImport([Optional] PCWSTR lpMachineName, [Optional] PCWSTR lpDatabaseName, uint dwDesiredAccess);

    [DllImport("ADVAPI32.dll", ExactSpelling = true, EntryPoint = "OpenServiceW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern SC_HANDLE OpenServiceImport(SC_HANDLE hSCManager, PCWSTR lpServiceName, uint dwDesiredAccess);

    [DllImport("ADVAPI32.dll", ExactSpelling = true, EntryPoint = "QueryServiceStatus")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe BOOL QueryServiceStatusImport(SC_HANDLE hService, SERVICE_STATUS* lpServiceStatus);

    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "CloseHandle")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL CloseHandleImport(HANDLE hObject);

    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "FreeLibrary")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL FreeLibraryImport(HMODULE hLibModule);

    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetModuleHandleW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern HMODULE GetModuleHandleImport([Optional] PCWSTR lpModuleName);

    [DllImport("SHELL32.dll", ExactSpelling = true, EntryPoint = "SHGetKnownFolderPath")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe HRESULT SHGetKnownFolderPathImport(Guid* rfid, uint dwFlags, [Optional] HANDLE hToken, PWSTR* ppszPath);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DestroyIcon")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL DestroyIconImport(HICON hIcon);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DestroyCursor")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL DestroyCursorImport(HCURSOR hCursor);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterClassExW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe ushort RegisterClassExImport(WNDCLASSEXW* param0);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "UnregisterClassW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL UnregisterClassImport(PCWSTR lpClassName, [Optional] HINSTANCE hInstance);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DestroyMenu")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL DestroyMenuImport(HMENU hMenu);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "CreateWindowExW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe HWND CreateWindowExImport(WINDOW_EX_STYLE dwExStyle, [Optional] PCWSTR lpClassName, [Optional] PCWSTR lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, [Optional] HWND hWndParent, [Optional] HMENU hMenu, [Optional] HINSTANCE hInstance, [Optional] void* lpParam);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DestroyWindow")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL DestroyWindowImport(HWND hWnd);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "SetTimer")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe nuint SetTimerImport([Optional] HWND hWnd, nuint nIDEvent, uint uElapse, [Optional] delegate* unmanaged[Stdcall]<HWND, uint, nuint, uint, void> lpTimerFunc);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "KillTimer")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL KillTimerImport([Optional] HWND hWnd, nuint uIDEvent);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "UnregisterPowerSettingNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL UnregisterPowerSettingNotificationImport(HPOWERNOTIFY Handle);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterPowerSettingNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe HPOWERNOTIFY RegisterPowerSettingNotificationImport(HANDLE hRecipient, Guid* PowerSettingGuid, REGISTER_NOTIFICATION_FLAGS Flags);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterSuspendResumeNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern HPOWERNOTIFY RegisterSuspendResumeNotificationImport(HANDLE hRecipient, REGISTER_NOTIFICATION_FLAGS Flags);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "UnregisterSuspendResumeNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL UnregisterSuspendResumeNotificationImport(HPOWERNOTIFY Handle);

    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetClassNameW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern unsafe int GetClassNameImport(HWND hWnd, PWSTR lpClassName, int nMaxCount);

    [DllImport("WTSAPI32.dll", ExactSpelling = true, EntryPoint = "WTSRegisterSessionNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL WTSRegisterSessionNotificationImport(HWND hWnd, uint dwFlags);

    [DllImport("WTSAPI32.dll", ExactSpelling = true, EntryPoint = "WTSUnRegisterSessionNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    private static extern BOOL WTSUnRegisterSessionNotificationImport(HWND hWnd);

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static WIN32_ERROR RegNotifyChangeKeyValue(SafeHandle hKey, BOOL bWatchSubtree, REG_NOTIFY_FILTER dwNotifyFilter, [Optional] SafeHandle hEvent, BOOL fAsynchronous)
    {
        bool hKeyRefAdded = false;
        bool hEventRefAdded = false;
        try
        {
            HKEY hKeyLocal;
            if (hKey is not null)
                hKey.DangerousAddRef(ref hKeyRefAdded);
            else
                { throw new ArgumentNullException(nameof(hKey)); }
            hKeyLocal = (HKEY)hKey.DangerousGetHandle();
            HANDLE hEventLocal;
            if (hEvent is not null)
                hEvent.DangerousAddRef(ref hEventRefAdded);
            hEventLocal = new HANDLE(hEvent is null ? new(0) : hEvent.DangerousGetHandle());
            return RegNotifyChangeKeyValue(hKeyLocal, bWatchSubtree, dwNotifyFilter, hEventLocal, fAsynchronous);
        }
        finally
        {
            if (hKeyRefAdded)
                hKey.DangerousRelease();
            if (hEventRefAdded)
                hEvent.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL OpenProcessToken(SafeHandle ProcessHandle, TOKEN_ACCESS_MASK DesiredAccess, out SafeFileHandle TokenHandle)
    {
        bool ProcessHandleRefAdded = false;
        try
        {
            HANDLE ProcessHandleLocal;
            if (ProcessHandle is not null)
                ProcessHandle.DangerousAddRef(ref ProcessHandleRefAdded);
            else
                { throw new ArgumentNullException(nameof(ProcessHandle)); }
            ProcessHandleLocal = (HANDLE)ProcessHandle.DangerousGetHandle();
            TokenHandle = new SafeFileHandle((nint)0, true);
            HANDLE TokenHandleLocal;
            var __result = OpenProcessToken(ProcessHandleLocal, DesiredAccess, &TokenHandleLocal);
            Marshal.InitHandle(TokenHandle, (nint)TokenHandleLocal.Value);
            return __result;
        }
        finally
        {
            if (ProcessHandleRefAdded)
                ProcessHandle.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL OpenProcessToken(HANDLE ProcessHandle, TOKEN_ACCESS_MASK DesiredAccess, HANDLE* TokenHandle)
    {
        Marshal.SetLastSystemError(0);
        var __result = OpenProcessTokenImport(ProcessHandle, DesiredAccess, TokenHandle);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetTokenInformation(SafeHandle TokenHandle, TOKEN_INFORMATION_CLASS TokenInformationClass, [Optional] void* TokenInformation, uint TokenInformationLength, out uint ReturnLength)
    {
        bool TokenHandleRefAdded = false;
        try
        {
            fixed (uint* pReturnLength = &ReturnLength)
            {
                HANDLE TokenHandleLocal;
                if (TokenHandle is not null)
                    TokenHandle.DangerousAddRef(ref TokenHandleRefAdded);
                else
                    { throw new ArgumentNullException(nameof(TokenHandle)); }
                TokenHandleLocal = (HANDLE)TokenHandle.DangerousGetHandle();
                return GetTokenInformation(TokenHandleLocal, TokenInformationClass, TokenInformation, TokenInformationLength, pReturnLength);
            }
        }
        finally
        {
            if (TokenHandleRefAdded)
                TokenHandle.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL GetTokenInformation(HANDLE TokenHandle, TOKEN_INFORMATION_CLASS TokenInformationClass, [Optional] void* TokenInformation, uint TokenInformationLength, uint* ReturnLength)
    {
        Marshal.SetLastSystemError(0);
        var __result = GetTokenInformationImport(TokenHandle, TokenInformationClass, TokenInformation, TokenInformationLength, ReturnLength);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static BOOL CloseServiceHandle(SC_HANDLE hSCObject)
    {
        Marshal.SetLastSystemError(0);
        var __result = CloseServiceHandleImport(hSCObject);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe CloseServiceHandleSafeHandle OpenSCManager([Optional] string? lpMachineName, [Optional] string? lpDatabaseName, uint dwDesiredAccess)
    {
        fixed (char* pDatabaseName = lpDatabaseName)
        fixed (char* pMachineName = lpMachineName)
        {
            CloseServiceHandleSafeHandle __retVal = new CloseServiceHandleSafeHandle((nint)0, true);
            SC_HANDLE __result = OpenSCManager(pMachineName, pDatabaseName, dwDesiredAccess);
            Marshal.InitHandle(__retVal, (nint)__result.Value);
            return __retVal;
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static SC_HANDLE OpenSCManager([Optional] PCWSTR lpMachineName, [Optional] PCWSTR lpDatabaseName, uint dwDesiredAccess)
    {
        Marshal.SetLastSystemError(0);
        var __result = OpenSCManagerImport(lpMachineName, lpDatabaseName, dwDesiredAccess);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe CloseServiceHandleSafeHandle OpenService(SafeHandle hSCManager, string lpServiceName, uint dwDesiredAccess)
    {
        bool hSCManagerRefAdded = false;
        try
        {
            fixed (char* pServiceName = lpServiceName)
            {
                SC_HANDLE hSCManagerLocal;
                if (hSCManager is not null)
                    hSCManager.DangerousAddRef(ref hSCManagerRefAdded);
                else
                    { throw new ArgumentNullException(nameof(hSCManager)); }
                hSCManagerLocal = (SC_HANDLE)hSCManager.DangerousGetHandle();
                CloseServiceHandleSafeHandle __retVal = new CloseServiceHandleSafeHandle((nint)0, true);
                Marshal.InitHandle(__retVal, (nint)OpenService(hSCManagerLocal, pServiceName, dwDesiredAccess).Value);
                return __retVal;
            }
        }
        finally
        {
            if (hSCManagerRefAdded)
                hSCManager.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static SC_HANDLE OpenService(SC_HANDLE hSCManager, PCWSTR lpServiceName, uint dwDesiredAccess)
    {
        Marshal.SetLastSystemError(0);
        var __result = OpenServiceImport(hSCManager, lpServiceName, dwDesiredAccess);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL QueryServiceStatus(SafeHandle hService, out SERVICE_STATUS lpServiceStatus)
    {
        bool hServiceRefAdded = false;
        try
        {
            fixed (SERVICE_STATUS* plpServiceStatus = &lpServiceStatus)
            {
                SC_HANDLE hServiceLocal;
                if (hService is not null)
                    hService.DangerousAddRef(ref hServiceRefAdded);
                else
                    { throw new ArgumentNullException(nameof(hService)); }
                hServiceLocal = (SC_HANDLE)hService.DangerousGetHandle();
                return QueryServiceStatus(hServiceLocal, plpServiceStatus);
            }
        }
        finally
        {
            if (hServiceRefAdded)
                hService.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL QueryServiceStatus(SC_HANDLE hService, SERVICE_STATUS* lpServiceStatus)
    {
        Marshal.SetLastSystemError(0);
        var __result = QueryServiceStatusImport(hService, lpServiceStatus);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe int GetObject(SafeHandle h, [Optional] Span<byte> pv)
    {
        bool hRefAdded = false;
        try
        {
            fixed (void* pv_ = &pv.GetPinnableReference())
            {
                HGDIOBJ hLocal;
                if (h is not null)
                    h.DangerousAddRef(ref hRefAdded);
                else
                    { throw new ArgumentNullException(nameof(h)); }
                hLocal = (HGDIOBJ)h.DangerousGetHandle();
                return GetObject(hLocal, pv.Length, pv_);
            }
        }
        finally
        {
            if (hRefAdded)
                h.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe int GetDIBits(HDC hdc, SafeHandle hbm, uint start, uint cLines, [Optional] void* lpvBits, BITMAPINFO* lpbmi, DIB_USAGE usage)
    {
        bool hbmRefAdded = false;
        try
        {
            HBITMAP hbmLocal;
            if (hbm is not null)
                hbm.DangerousAddRef(ref hbmRefAdded);
            else
                { throw new ArgumentNullException(nameof(hbm)); }
            hbmLocal = (HBITMAP)hbm.DangerousGetHandle();
            return GetDIBits(hdc, hbmLocal, start, cLines, lpvBits, lpbmi, usage);
        }
        finally
        {
            if (hbmRefAdded)
                hbm.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe int GetDIBits(HDC hdc, SafeHandle hbm, uint start, uint cLines, BITMAPINFO* lpbmi, DIB_USAGE usage)
    {
        bool hbmRefAdded = false;
        try
        {
            HBITMAP hbmLocal;
            if (hbm is not null)
                hbm.DangerousAddRef(ref hbmRefAdded);
            else
                { throw new ArgumentNullException(nameof(hbm)); }
            hbmLocal = (HBITMAP)hbm.DangerousGetHandle();
            return GetDIBits(hdc, hbmLocal, start, cLines, null, lpbmi, usage);
        }
        finally
        {
            if (hbmRefAdded)
                hbm.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL CloseHandle(HANDLE hObject)
    {
        Marshal.SetLastSystemError(0);
        var __result = CloseHandleImport(hObject);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe SafeFileHandle GetCurrentProcess_SafeHandle()
    {
        SafeFileHandle __retVal = new SafeFileHandle((nint)0, false);
        Marshal.InitHandle(__retVal, (nint)GetCurrentProcess().Value);
        return __retVal;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static BOOL FreeLibrary(HMODULE hLibModule)
    {
        Marshal.SetLastSystemError(0);
        var __result = FreeLibraryImport(hLibModule);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe FreeLibrarySafeHandle GetModuleHandle([Optional] string? lpModuleName)
    {
        fixed (char* pModuleName = lpModuleName)
        {
            FreeLibrarySafeHandle __retVal = new FreeLibrarySafeHandle((nint)0, false);
            Marshal.InitHandle(__retVal, (nint)GetModuleHandle(pModuleName).Value);
            return __retVal;
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static HMODULE GetModuleHandle([Optional] PCWSTR lpModuleName)
    {
        Marshal.SetLastSystemError(0);
        var __result = GetModuleHandleImport(lpModuleName);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe HRESULT CoCreateInstance<T>(in Guid rclsid, [Optional] IUnknown* pUnkOuter, CLSCTX dwClsContext, out T* ppv)
        where T : unmanaged
    {
        fixed (Guid* rclsidLocal = &rclsid)
        {
            var riid = typeof(T).GUID;
            void* ppvLocal;
            HRESULT __result = CoCreateInstance(rclsidLocal, pUnkOuter, dwClsContext, &riid, &ppvLocal);
            ppv = (T*)ppvLocal;
            return __result;
        }
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HRESULT PropVariantClear(ref PROPVARIANT pvar)
    {
        fixed (PROPVARIANT* pvarLocal = &pvar)
            return PropVariantClear(pvarLocal);
    }

    [OverloadResolutionPriority(1)]
    internal static unsafe SysFreeStringSafeHandle SysAllocString([Optional] string? psz)
    {
        fixed (char* pszLocal = psz)
        {
            SysFreeStringSafeHandle __retVal = new SysFreeStringSafeHandle((nint)0, true);
            Marshal.InitHandle(__retVal, (nint)SysAllocString(pszLocal).Value);
            return __retVal;
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe HRESULT SHCreateItemFromParsingName<T>(string pszPath, [Optional] IBindCtx* pbc, out T* ppv)
        where T : unmanaged
    {
        fixed (char* pszPathLocal = pszPath)
        {
            var riid = typeof(T).GUID;
            void* ppvLocal;
            HRESULT __result = SHCreateItemFromParsingName(pszPathLocal, pbc, &riid, &ppvLocal);
            ppv = (T*)ppvLocal;
            return __result;
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HRESULT SHGetKnownFolderPath(in Guid rfid, KNOWN_FOLDER_FLAG dwFlags, [Optional] SafeHandle hToken, out CoTaskMemFreePWSTRSafeHandle ppszPath)
    {
        bool hTokenRefAdded = false;
        try
        {
            fixed (Guid* rfidLocal = &rfid)
            {
                HANDLE hTokenLocal;
                if (hToken is not null)
                {
                    hToken.DangerousAddRef(ref hTokenRefAdded);
                    hTokenLocal = (HANDLE)hToken.DangerousGetHandle();
                }
                else
                    hTokenLocal = new HANDLE(new(0));
                ppszPath = new CoTaskMemFreePWSTRSafeHandle((nint)0, true);
                PWSTR ppszPathLocal;
                HRESULT __result = SHGetKnownFolderPath(rfidLocal, dwFlags, hTokenLocal, &ppszPathLocal);
                Marshal.InitHandle(ppszPath, (nint)ppszPathLocal.Value);
                return __result;
            }
        }
        finally
        {
            if (hTokenRefAdded)
                hToken.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe HRESULT SHGetKnownFolderPath(Guid* rfid, KNOWN_FOLDER_FLAG dwFlags, [Optional] HANDLE hToken, PWSTR* ppszPath) => SHGetKnownFolderPathImport((Guid*)rfid, (uint)dwFlags, hToken, ppszPath);

    [SupportedOSPlatform("windows6.1")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HRESULT SetCurrentProcessExplicitAppUserModelID(string AppID)
    {
        fixed (char* AppIDLocal = AppID)
            return SetCurrentProcessExplicitAppUserModelID(AppIDLocal);
    }

    [SupportedOSPlatform("windows6.1")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HRESULT GetCurrentProcessExplicitAppUserModelID(out PWSTR AppID)
    {
        fixed (PWSTR* AppIDLocal = &AppID)
            return GetCurrentProcessExplicitAppUserModelID(AppIDLocal);
    }

    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HRESULT SHQueryUserNotificationState(out QUERY_USER_NOTIFICATION_STATE pquns)
    {
        fixed (QUERY_USER_NOTIFICATION_STATE* pqunsLocal = &pquns)
            return SHQueryUserNotificationState(pqunsLocal);
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL DestroyIcon(HICON hIcon)
    {
        Marshal.SetLastSystemError(0);
        var __result = DestroyIconImport(hIcon);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL DestroyCursor(HCURSOR hCursor)
    {
        Marshal.SetLastSystemError(0);
        var __result = DestroyCursorImport(hCursor);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe ushort RegisterClassEx(in WNDCLASSEXW param0)
    {
        fixed (WNDCLASSEXW* param0Local = &param0)
            return RegisterClassEx(param0Local);
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe ushort RegisterClassEx(WNDCLASSEXW* param0)
    {
        Marshal.SetLastSystemError(0);
        var __result = RegisterClassExImport(param0);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL UnregisterClass(string lpClassName, [Optional] SafeHandle hInstance)
    {
        bool hInstanceRefAdded = false;
        try
        {
            fixed (char* pClassName = lpClassName)
            {
                HINSTANCE hInstanceLocal;
                if (hInstance is not null)
                {
                    hInstance.DangerousAddRef(ref hInstanceRefAdded);
                    hInstanceLocal = (HINSTANCE)hInstance.DangerousGetHandle();
                }
                else
                    hInstanceLocal = new HINSTANCE(new(0));
                return UnregisterClass(pClassName, hInstanceLocal);
            }
        }
        finally
        {
            if (hInstanceRefAdded)
                hInstance.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL UnregisterClass(PCWSTR lpClassName, [Optional] HINSTANCE hInstance)
    {
        Marshal.SetLastSystemError(0);
        var __result = UnregisterClassImport(lpClassName, hInstance);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL DestroyMenu(HMENU hMenu)
    {
        Marshal.SetLastSystemError(0);
        var __result = DestroyMenuImport(hMenu);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HWND CreateWindowEx(WINDOW_EX_STYLE dwExStyle, [Optional] string? lpClassName, [Optional] string? lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, [Optional] HWND hWndParent, [Optional] SafeHandle hMenu, [Optional] SafeHandle hInstance, [Optional] void* lpParam)
    {
        bool hMenuRefAdded = false;
        bool hInstanceRefAdded = false;
        try
        {
            fixed (char* pWindowName = lpWindowName)
            fixed (char* pClassName = lpClassName)
            {
                HMENU hMenuLocal;
                if (hMenu is not null)
                {
                    hMenu.DangerousAddRef(ref hMenuRefAdded);
                    hMenuLocal = (HMENU)hMenu.DangerousGetHandle();
                }
                else
                    hMenuLocal = new HMENU((nint)0);
                HINSTANCE hInstanceLocal;
                if (hInstance is not null)
                {
                    hInstance.DangerousAddRef(ref hInstanceRefAdded);
                    hInstanceLocal = (HINSTANCE)hInstance.DangerousGetHandle();
                }
                else
                    hInstanceLocal = new HINSTANCE(new(0));
                return CreateWindowEx(dwExStyle, pClassName, pWindowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, hMenuLocal, hInstanceLocal, lpParam);
            }
        }
        finally
        {
            if (hMenuRefAdded)
                hMenu.DangerousRelease();
            if (hInstanceRefAdded)
                hInstance.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe HWND CreateWindowEx(WINDOW_EX_STYLE dwExStyle, [Optional] PCWSTR lpClassName, [Optional] PCWSTR lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, [Optional] HWND hWndParent, [Optional] HMENU hMenu, [Optional] HINSTANCE hInstance, [Optional] void* lpParam)
    {
        Marshal.SetLastSystemError(0);
        var __result = CreateWindowExImport(dwExStyle, lpClassName, lpWindowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, hMenu, hInstance, lpParam);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL DestroyWindow(HWND hWnd)
    {
        Marshal.SetLastSystemError(0);
        var __result = DestroyWindowImport(hWnd);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe nuint SetTimer([Optional] HWND hWnd, nuint nIDEvent, uint uElapse, [Optional] delegate* unmanaged[Stdcall]<HWND, uint, nuint, uint, void> lpTimerFunc)
    {
        Marshal.SetLastSystemError(0);
        var __result = SetTimerImport(hWnd, nIDEvent, uElapse, lpTimerFunc);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL KillTimer([Optional] HWND hWnd, nuint uIDEvent)
    {
        Marshal.SetLastSystemError(0);
        var __result = KillTimerImport(hWnd, uIDEvent);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static BOOL UnregisterPowerSettingNotification(HPOWERNOTIFY Handle)
    {
        Marshal.SetLastSystemError(0);
        var __result = UnregisterPowerSettingNotificationImport(Handle);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe UnregisterPowerSettingNotificationSafeHandle RegisterPowerSettingNotification(SafeHandle hRecipient, in Guid PowerSettingGuid, REGISTER_NOTIFICATION_FLAGS Flags)
    {
        bool hRecipientRefAdded = false;
        try
        {
            fixed (Guid* PowerSettingGuidLocal = &PowerSettingGuid)
            {
                HANDLE hRecipientLocal;
                if (hRecipient is not null)
                    hRecipient.DangerousAddRef(ref hRecipientRefAdded);
                else
                    { throw new ArgumentNullException(nameof(hRecipient)); }
                hRecipientLocal = (HANDLE)hRecipient.DangerousGetHandle();
                UnregisterPowerSettingNotificationSafeHandle __retVal = new UnregisterPowerSettingNotificationSafeHandle((nint)0, true);
                var __result = RegisterPowerSettingNotification(hRecipientLocal, PowerSettingGuidLocal, Flags);
                Marshal.InitHandle(__retVal, (nint)__result);
                return __retVal;
            }
        }
        finally
        {
            if (hRecipientRefAdded)
                hRecipient.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe HPOWERNOTIFY RegisterPowerSettingNotification(HANDLE hRecipient, Guid* PowerSettingGuid, REGISTER_NOTIFICATION_FLAGS Flags)
    {
        Marshal.SetLastSystemError(0);
        var __result = RegisterPowerSettingNotificationImport(hRecipient, PowerSettingGuid, Flags);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows8.0")]
    [OverloadResolutionPriority(1)]
    internal static UnregisterPowerSettingNotificationSafeHandle RegisterSuspendResumeNotification(SafeHandle hRecipient, REGISTER_NOTIFICATION_FLAGS Flags)
    {
        bool hRecipientRefAdded = false;
        try
        {
            HANDLE hRecipientLocal;
            if (hRecipient is not null)
                hRecipient.DangerousAddRef(ref hRecipientRefAdded);
            else
                { throw new ArgumentNullException(nameof(hRecipient)); }
            hRecipientLocal = (HANDLE)hRecipient.DangerousGetHandle();
            UnregisterPowerSettingNotificationSafeHandle __retVal = new UnregisterPowerSettingNotificationSafeHandle((nint)0, true);
            var __result = RegisterSuspendResumeNotification(hRecipientLocal, Flags);
            Marshal.InitHandle(__retVal, (nint)__result);
            return __retVal;
        }
        finally
        {
            if (hRecipientRefAdded)
                hRecipient.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows8.0")]
    internal static HPOWERNOTIFY RegisterSuspendResumeNotification(HANDLE hRecipient, REGISTER_NOTIFICATION_FLAGS Flags)
    {
        Marshal.SetLastSystemError(0);
        var __result = RegisterSuspendResumeNotificationImport(hRecipient, Flags);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows8.0")]
    [OverloadResolutionPriority(1)]
    internal static BOOL UnregisterSuspendResumeNotification(SafeHandle Handle)
    {
        bool HandleRefAdded = false;
        try
        {
            HPOWERNOTIFY HandleLocal;
            if (Handle is not null)
                Handle.DangerousAddRef(ref HandleRefAdded);
            else
                { throw new ArgumentNullException(nameof(Handle)); }
            HandleLocal = (HPOWERNOTIFY)Handle.DangerousGetHandle();
            return UnregisterSuspendResumeNotification(HandleLocal);
        }
        finally
        {
            if (HandleRefAdded)
                Handle.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows8.0")]
    internal static BOOL UnregisterSuspendResumeNotification(HPOWERNOTIFY Handle)
    {
        Marshal.SetLastSystemError(0);
        var __result = UnregisterSuspendResumeNotificationImport(Handle);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetLastInputInfo(ref LASTINPUTINFO plii)
    {
        fixed (LASTINPUTINFO* pliiLocal = &plii)
            return GetLastInputInfo(pliiLocal);
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe UnhookWinEventSafeHandle SetWinEventHook(uint eventMin, uint eventMax, [Optional] SafeHandle hmodWinEventProc, delegate* unmanaged[Stdcall]<HWINEVENTHOOK, uint, HWND, int, int, uint, uint, void> pfnWinEventProc, uint idProcess, uint idThread, uint dwFlags)
    {
        bool hmodWinEventProcRefAdded = false;
        try
        {
            HMODULE hmodWinEventProcLocal;
            if (hmodWinEventProc is not null)
            {
                hmodWinEventProc.DangerousAddRef(ref hmodWinEventProcRefAdded);
                hmodWinEventProcLocal = (HMODULE)hmodWinEventProc.DangerousGetHandle();
            }
            else
                hmodWinEventProcLocal = new HMODULE(new(0));
            UnhookWinEventSafeHandle __retVal = new UnhookWinEventSafeHandle((nint)0, true);
            Marshal.InitHandle(__retVal, (nint)SetWinEventHook(eventMin, eventMax, hmodWinEventProcLocal, pfnWinEventProc, idProcess, idThread, dwFlags).Value);
            return __retVal;
        }
        finally
        {
            if (hmodWinEventProcRefAdded)
                hmodWinEventProc.DangerousRelease();
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe int GetClassName(HWND hWnd, Span<char> lpClassName)
    {
        fixed (char* lpClassName_ = &lpClassName.GetPinnableReference())
            return GetClassName(hWnd, lpClassName_, lpClassName.Length);
    }

    [SupportedOSPlatform("windows5.0")]
    internal static int GetClassName(HWND hWnd, PWSTR lpClassName, int nMaxCount)
    {
        Marshal.SetLastSystemError(0);
        var __result = GetClassNameImport(hWnd, lpClassName, nMaxCount);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe uint GetWindowThreadProcessId(HWND hWnd, out uint lpdwProcessId)
    {
        fixed (uint* lpdwProcessIdLocal = &lpdwProcessId)
            return GetWindowThreadProcessId(hWnd, lpdwProcessIdLocal);
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe uint GetWindowThreadProcessId(HWND hWnd)
    {
        return GetWindowThreadProcessId(hWnd, (uint*)0);
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static BOOL WTSRegisterSessionNotification(HWND hWnd, uint dwFlags)
    {
        Marshal.SetLastSystemError(0);
        var __result = WTSRegisterSessionNotificationImport(hWnd, dwFlags);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static BOOL WTSUnRegisterSessionNotification(HWND hWnd)
    {
        Marshal.SetLastSystemError(0);
        var __result = WTSUnRegisterSessionNotificationImport(hWnd);
        Marshal.SetLastPInvokeError(Marshal.GetLastSystemError());
        return __result;
    }

}
