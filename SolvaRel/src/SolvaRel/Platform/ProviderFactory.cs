/*
 * Answers COM activation requests by handing out the same provider object, wrapped as a WinRT
 * interface pointer and queried for whichever interface is asked for.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace SolvaRel.Platform;

[GeneratedComClass]
internal sealed partial class ProviderFactory(Microsoft.Windows.Widgets.Providers.IWidgetProvider provider) : IClassFactory
{
    private Microsoft.Windows.Widgets.Providers.IWidgetProvider _provider = provider;

    private const int NoAggregation = unchecked((int)0x80040110); // CLASS_E_NOAGGREGATION

    public int CreateInstance(nint outer, in Guid iid, out nint instance)
    {
        instance = 0;
        if (outer != 0) return NoAggregation;
        var provider = WinRT.MarshalInspectable<Microsoft.Windows.Widgets.Providers.IWidgetProvider>.FromManaged(this._provider, true);
        try
        {
            // QueryInterface adds its own reference for the caller, so the temporary wrapper
            // reference is released in finally whether or not the query succeeds.
            return Marshal.QueryInterface(provider, iid, out instance);
        }
        finally
        {
            Marshal.Release(provider);
        }
    }

    public int LockServer(bool doLock) => 0;
}
