using global::Windows.Win32;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.System.Com;
using global::Windows.Win32.System.Variant;
using global::Windows.Win32.UI.Accessibility;

namespace Dalraro.Blocking.Browsers;

public sealed partial class UiaBrowserTabs
{
    /// <summary>
    /// Creates the UI Automation object and the two conditions the readings search by: edit fields
    /// (the address bar) and documents (the page). False when UI Automation can't be had.
    /// </summary>
    private unsafe bool Initialise()
    {
        if (PInvoke.CoCreateInstance(CUIAutomation8.CLSID, null, CLSCTX.CLSCTX_INPROC_SERVER, out IUIAutomation2* uia).Failed)
        {
            _log?.Invoke("UI Automation isn't available; browsers can't be read");
            return false;
        }
        _uia = uia;
        _fieldCondition = uia->CreatePropertyCondition(UIA_PROPERTY_ID.UIA_ControlTypePropertyId,
            VARIANT.Int((int)UIA_CONTROLTYPE_ID.UIA_EditControlTypeId));
        _documentCondition = uia->CreatePropertyCondition(UIA_PROPERTY_ID.UIA_ControlTypePropertyId,
            VARIANT.Int((int)UIA_CONTROLTYPE_ID.UIA_DocumentControlTypeId));
        return true;
    }
}
