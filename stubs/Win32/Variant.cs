// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.System.Variant): the
// tagged value COM automation passes.
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.System.Variant;

internal enum VARENUM : ushort
{
    VT_I4 = 3,
}

/// <summary>A tagged value: its type, and sixteen bytes of data.</summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
internal struct VARIANT
{
    [FieldOffset(0)] internal VARENUM vt;
    [FieldOffset(8)] internal int lVal;
    [FieldOffset(8)] internal BSTR bstrVal;
    [FieldOffset(8)] internal VARIANT_BOOL boolVal;

    internal static VARIANT Int(int value) => new() { vt = VARENUM.VT_I4, lVal = value };
}
