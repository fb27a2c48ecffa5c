/*
 * Publishes a class factory that wraps the widget provider, so COM can reach the provider in this
 * process, and withdraws the factory on Dispose.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace SolvaRel.Platform;

/// <summary>The process's COM class factories, published while the Board runs.</summary>
internal sealed class ComServer : IDisposable
{
    private readonly nint _factory;
    private uint _cookie;

    public ComServer(Guid classId, Microsoft.Windows.Widgets.Providers.IWidgetProvider provider)
    {
        var wrappers = new StrategyBasedComWrappers();
        this._factory = wrappers.GetOrCreateComInterfaceForObject(new ProviderFactory(provider), CreateComInterfaceFlags.None);
        unsafe
        {
            // Multiple-use registration lets every activation share this one factory until it is
            // revoked.
            var hr = PInvoke.CoRegisterClassObject(classId, (IUnknown*)this._factory,
                CLSCTX.CLSCTX_LOCAL_SERVER, REGCLS.REGCLS_MULTIPLEUSE, out var cookie);
            if (hr.Failed)
            {
                // On failure, the reference from GetOrCreateComInterfaceForObject is dropped
                // before throwing, because Dispose never runs for a constructor that throws.
                Marshal.Release(this._factory);
                Marshal.ThrowExceptionForHR(hr.Value);
            }
            this._cookie = (uint)cookie;
        }
    }

    public void Dispose()
    {
        // A zero cookie means the registration was already revoked, so a second Dispose does
        // nothing.
        if (this._cookie == 0) return;
        PInvoke.CoRevokeClassObject(this._cookie);
        this._cookie = 0;
        Marshal.Release(this._factory);
    }
}
