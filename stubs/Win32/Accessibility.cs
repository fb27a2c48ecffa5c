// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.UI.Accessibility): the
// window-event hook handle and the UI Automation interfaces the browser reader calls, as COM structs
// whose methods go through their table of methods and throw on a failed HRESULT.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Variant;

namespace Windows.Win32.UI.Accessibility;

internal readonly struct HWINEVENTHOOK
{
    internal HWINEVENTHOOK(nint value) => Value = value;
    internal readonly nint Value;
    internal static HWINEVENTHOOK Null => default;
    internal bool IsNull => Value == 0;
    public static bool operator ==(HWINEVENTHOOK left, HWINEVENTHOOK right) => left.Value == right.Value;
    public static bool operator !=(HWINEVENTHOOK left, HWINEVENTHOOK right) => left.Value != right.Value;
    public override bool Equals(object? obj) => obj is HWINEVENTHOOK other && other.Value == Value;
    public override int GetHashCode() => Value.GetHashCode();
}

internal enum OBJECT_IDENTIFIER
{
    OBJID_WINDOW = 0,
}

/// <summary>
/// Only descendants is declared; CsWin32's TreeScope also has element, children and subtree.
/// </summary>
internal enum TreeScope
{
    TreeScope_Descendants = 4,
}

internal enum UIA_PATTERN_ID
{
    UIA_ValuePatternId = 10002,
}

internal enum UIA_PROPERTY_ID
{
    UIA_ControlTypePropertyId = 30003,
}

internal enum UIA_CONTROLTYPE_ID
{
    UIA_EditControlTypeId = 50004,
    UIA_DocumentControlTypeId = 50030,
}

/// <summary>The UI Automation object of Windows 8 and later.</summary>
internal static class CUIAutomation8
{
    internal static readonly Guid CLSID = new("e22ad333-b25f-460c-83d0-0581107395c9");
}

[Guid("352ffba8-0973-437c-a61f-f64cafd81df9")]
internal unsafe struct IUIAutomationCondition
{
    private void** lpVtbl;
    internal uint Release() => ((delegate* unmanaged[Stdcall]<void*, uint>)lpVtbl[2])(Unsafe.AsPointer(ref this));
}

[Guid("34723aff-0c9d-49d0-9896-7ab52df8cd8a")]
internal unsafe struct IUIAutomation2
{
    /// <summary>
    /// Only Release and two calls are declared, with no AddRef or QueryInterface; CsWin32's struct
    /// has every method of the interface.
    /// </summary>
    private void** lpVtbl;

    internal uint Release() => ((delegate* unmanaged[Stdcall]<void*, uint>)lpVtbl[2])(Unsafe.AsPointer(ref this));

    internal IUIAutomationElement* ElementFromHandle(HWND hwnd)
    {
        IUIAutomationElement* element;
        ((delegate* unmanaged[Stdcall]<void*, HWND, IUIAutomationElement**, HRESULT>)lpVtbl[6])(Unsafe.AsPointer(ref this), hwnd, &element).ThrowOnFailure();
        return element;
    }

    internal IUIAutomationCondition* CreatePropertyCondition(UIA_PROPERTY_ID propertyId, VARIANT value)
    {
        IUIAutomationCondition* condition;
        ((delegate* unmanaged[Stdcall]<void*, UIA_PROPERTY_ID, VARIANT, IUIAutomationCondition**, HRESULT>)lpVtbl[23])(Unsafe.AsPointer(ref this), propertyId, value, &condition).ThrowOnFailure();
        return condition;
    }
}

[Guid("d22108aa-8ac5-49a5-837b-37bbb3d7591e")]
internal unsafe struct IUIAutomationElement
{
    private void** lpVtbl;

    private void* This => Unsafe.AsPointer(ref this);

    internal uint Release() => ((delegate* unmanaged[Stdcall]<void*, uint>)lpVtbl[2])(This);

    internal void SetFocus() => ((delegate* unmanaged[Stdcall]<void*, HRESULT>)lpVtbl[3])(This).ThrowOnFailure();

    internal IUIAutomationElement* FindFirst(TreeScope scope, IUIAutomationCondition* condition)
    {
        IUIAutomationElement* found;
        ((delegate* unmanaged[Stdcall]<void*, TreeScope, IUIAutomationCondition*, IUIAutomationElement**, HRESULT>)lpVtbl[5])(This, scope, condition, &found).ThrowOnFailure();
        return found;
    }

    internal IUIAutomationElementArray* FindAll(TreeScope scope, IUIAutomationCondition* condition)
    {
        IUIAutomationElementArray* found;
        ((delegate* unmanaged[Stdcall]<void*, TreeScope, IUIAutomationCondition*, IUIAutomationElementArray**, HRESULT>)lpVtbl[6])(This, scope, condition, &found).ThrowOnFailure();
        return found;
    }

    internal void* GetCurrentPatternAs(UIA_PATTERN_ID patternId, Guid* riid)
    {
        void* pattern;
        ((delegate* unmanaged[Stdcall]<void*, UIA_PATTERN_ID, Guid*, void**, HRESULT>)lpVtbl[14])(This, patternId, riid, &pattern).ThrowOnFailure();
        return pattern;
    }

    internal BOOL CurrentHasKeyboardFocus => Get<BOOL>(26);
    internal BSTR CurrentAutomationId => Get<BSTR>(29);
    internal BSTR CurrentClassName => Get<BSTR>(30);
    internal BOOL CurrentIsOffscreen => Get<BOOL>(38);
    internal RECT CurrentBoundingRectangle => Get<RECT>(43);

    private T Get<T>(int slot) where T : unmanaged
    {
        T value;
        ((delegate* unmanaged[Stdcall]<void*, T*, HRESULT>)lpVtbl[slot])(This, &value).ThrowOnFailure();
        return value;
    }
}

[Guid("14314595-b4bc-4055-95f2-58f2e42c9855")]
internal unsafe struct IUIAutomationElementArray
{
    private void** lpVtbl;

    internal uint Release() => ((delegate* unmanaged[Stdcall]<void*, uint>)lpVtbl[2])(Unsafe.AsPointer(ref this));

    internal int Length
    {
        get
        {
            int length;
            ((delegate* unmanaged[Stdcall]<void*, int*, HRESULT>)lpVtbl[3])(Unsafe.AsPointer(ref this), &length).ThrowOnFailure();
            return length;
        }
    }

    internal IUIAutomationElement* GetElement(int index)
    {
        IUIAutomationElement* element;
        ((delegate* unmanaged[Stdcall]<void*, int, IUIAutomationElement**, HRESULT>)lpVtbl[4])(Unsafe.AsPointer(ref this), index, &element).ThrowOnFailure();
        return element;
    }
}

[Guid("a94cd8b1-0844-4cd6-9d2d-640537ab39e9")]
internal unsafe struct IUIAutomationValuePattern
{
    internal static readonly Guid IID_Guid = new("a94cd8b1-0844-4cd6-9d2d-640537ab39e9");

    private void** lpVtbl;

    internal uint Release() => ((delegate* unmanaged[Stdcall]<void*, uint>)lpVtbl[2])(Unsafe.AsPointer(ref this));

    internal void SetValue(BSTR value) =>
        ((delegate* unmanaged[Stdcall]<void*, BSTR, HRESULT>)lpVtbl[3])(Unsafe.AsPointer(ref this), value).ThrowOnFailure();

    internal BSTR CurrentValue
    {
        get
        {
            BSTR value;
            ((delegate* unmanaged[Stdcall]<void*, BSTR*, HRESULT>)lpVtbl[4])(Unsafe.AsPointer(ref this), &value).ThrowOnFailure();
            return value;
        }
    }
}
