/*
 * Lets a type state its COM interface ID statically, as a read-only reference.
 */
namespace Windows.Win32
{
    internal interface IComIID
    {
        internal static abstract ref readonly global::System.Guid Guid { get; }
    }
}
