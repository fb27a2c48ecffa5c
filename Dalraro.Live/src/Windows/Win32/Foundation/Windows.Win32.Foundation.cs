/*
 * Mirrors the native PROPERTYKEY layout for interop: fmtid names the property set and pid selects
 * one property inside it.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace Windows.Win32.Foundation;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal struct PROPERTYKEY
{
    internal global::System.Guid fmtid;

    internal uint pid;
}
