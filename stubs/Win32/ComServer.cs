// Stand-in for the CsWin32 source generator's declarations of the calls the Widgets board provider
// (SolvaRel) makes: publishing its class factory, and letting the app it opens take the foreground.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32;

internal static partial class PInvoke
{
    internal const uint ASFW_ANY = 0xFFFFFFFF;

    [DllImport("OLE32.dll", ExactSpelling = true)]
    private static extern unsafe HRESULT CoRegisterClassObject(Guid* rclsid, IUnknown* pUnk, CLSCTX dwClsContext, REGCLS flags, uint* lpdwRegister);

    internal static unsafe HRESULT CoRegisterClassObject(in Guid rclsid, IUnknown* pUnk, CLSCTX dwClsContext, REGCLS flags, out uint lpdwRegister)
    {
        fixed (Guid* classId = &rclsid)
        fixed (uint* cookie = &lpdwRegister)
        {
            return CoRegisterClassObject(classId, pUnk, dwClsContext, flags, cookie);
        }
    }

    [DllImport("OLE32.dll", ExactSpelling = true)]
    internal static extern HRESULT CoRevokeClassObject(uint dwRegister);

    [DllImport("USER32.dll", ExactSpelling = true, SetLastError = true)]
    internal static extern BOOL AllowSetForegroundWindow(uint dwProcessId);
}
