// Stand-in for the SafeHandle class the CsWin32 source generator makes beside LocalFree in TorviRen's
// checked-in NativeMethods.g.cs.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

/// <summary>Memory from LocalAlloc, freed with LocalFree.</summary>
internal sealed class LocalFreeSafeHandle : SafeHandle
{
    internal LocalFreeSafeHandle() : base(0, true) { }
    internal LocalFreeSafeHandle(nint preexistingHandle, bool ownsHandle = true) : base(0, ownsHandle) => SetHandle(preexistingHandle);
    public override bool IsInvalid => handle == 0;
    protected override bool ReleaseHandle() => PInvoke.LocalFree((HLOCAL)handle).IsNull;
}
