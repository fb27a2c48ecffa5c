using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.System.Com;

namespace Windows.Win32;

/// <summary>
///  Indicates that a type has a known IID.
/// </summary>
/// <remarks>
///  This is needed to determine which IID to use when calling methods that take a COM type instead of a Guid.
/// </remarks>
internal interface IComIID
{
    /// <summary>
    ///  The IID for the type.
    /// </summary>
    internal static abstract ref readonly Guid Guid { get; }
}

/// <summary>
///  Contains the virtual method table layout for this type.
/// </summary>
internal interface IVTable
{
    /// <summary>
    /// Static abstract member, so each COM type supplies its own method table without an instance.
    /// </summary>
    static abstract unsafe IUnknown.Vtbl* VTable { get; }
}
