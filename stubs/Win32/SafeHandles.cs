// Stand-in for the SafeHandle classes the CsWin32 source generator makes beside the calls in Dalraro.Live's
// checked-in PInvoke.cs: each releases its handle with the matching call.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Power;

namespace Windows.Win32;

internal sealed class FreeLibrarySafeHandle : SafeHandle
{
    internal FreeLibrarySafeHandle() : base(0, true) { }
    internal FreeLibrarySafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
    public override bool IsInvalid => handle == 0;
    protected override bool ReleaseHandle() => PInvoke.FreeLibrary(new HMODULE(handle));
}

internal sealed class SysFreeStringSafeHandle : SafeHandle
{
    internal SysFreeStringSafeHandle() : base(0, true) { }
    internal SysFreeStringSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
    public override bool IsInvalid => handle == 0;
    protected override unsafe bool ReleaseHandle()
    {
        PInvoke.SysFreeString(new BSTR((char*)handle));
        return true;
    }
}

internal sealed class CoTaskMemFreePWSTRSafeHandle : SafeHandle
{
    internal CoTaskMemFreePWSTRSafeHandle() : base(0, true) { }
    internal CoTaskMemFreePWSTRSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
    public override bool IsInvalid => handle == 0;
    protected override unsafe bool ReleaseHandle()
    {
        PInvoke.CoTaskMemFree((void*)handle);
        return true;
    }
}

internal sealed class UnregisterPowerSettingNotificationSafeHandle : SafeHandle
{
    internal UnregisterPowerSettingNotificationSafeHandle() : base(0, true) { }
    internal UnregisterPowerSettingNotificationSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
    public override bool IsInvalid => handle == 0;
    protected override bool ReleaseHandle() => PInvoke.UnregisterPowerSettingNotification(new HPOWERNOTIFY(handle));
}

internal sealed class UnhookWinEventSafeHandle : SafeHandle
{
    internal UnhookWinEventSafeHandle() : base(0, true) { }
    internal UnhookWinEventSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
    public override bool IsInvalid => handle == 0;
    protected override bool ReleaseHandle() => PInvoke.UnhookWinEvent(new UI.Accessibility.HWINEVENTHOOK(handle));
}
