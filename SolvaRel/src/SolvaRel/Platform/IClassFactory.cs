/*
 * Declares COM's standard class-factory interface, under its well-known IID, for source-generated
 * COM interop.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace SolvaRel.Platform;

/// <summary>
/// The base class factory interface.
/// </summary>
[GeneratedComInterface]
[Guid("00000001-0000-0000-C000-000000000046")]
internal partial interface IClassFactory
{
    /// <summary>
    /// PreserveSig returns the HRESULT as int rather than throwing on failure.
    /// </summary>
    [PreserveSig]
    int CreateInstance(nint outer, in Guid iid, out nint instance);

    [PreserveSig]
    int LockServer([MarshalAs(UnmanagedType.Bool)] bool doLock);
}
