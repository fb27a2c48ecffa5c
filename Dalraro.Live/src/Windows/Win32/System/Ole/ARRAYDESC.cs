/*
 * Describes an array type for interop as an element type, a dimension count and a run of bounds
 * stored inline after the struct, with SizeOf giving the bytes to allocate for a given number of
 * bounds.
 */
using System.Runtime.InteropServices;
using Windows.Win32.System.Com;

namespace Windows.Win32.System.Ole;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
[StructLayout(LayoutKind.Sequential)]
internal struct ARRAYDESC
{
    internal Windows.Win32.System.Com.TYPEDESC tdescElem;

    internal ushort cDims;

    internal VariableLengthInlineArray<global::Windows.Win32.System.Com.SAFEARRAYBOUND> rgbounds;
    internal static unsafe int SizeOf(int count)
    {
        int size = sizeof(ARRAYDESC);
        // The struct already holds one inline bound, so only bounds beyond the first add space:
        // count 3 adds two SAFEARRAYBOUND sizes, and counts 0 or 1 add nothing.
        if (count > 1)
        {
            size += checked((count - 1) * sizeof(global::Windows.Win32.System.Com.SAFEARRAYBOUND));
        }
        else if (count < 0)
        {
            throw new global::System.ArgumentOutOfRangeException();
        }

        return size;
    }
}
