// Stand-in for part of the CsWin32 source generator's output (namespace Windows.Win32): the helper
// types its generated structs lean on.
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>The first element of an array that runs on past the end of its struct.</summary>
internal struct VariableLengthInlineArray<T> where T : unmanaged
{
    internal T e0;

}
