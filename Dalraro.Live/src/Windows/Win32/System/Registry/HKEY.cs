using System;
using System.Diagnostics;

namespace Windows.Win32.System.Registry;

/// <summary>Represents a registry key handle.</summary>
[DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe struct HKEY : IEquatable<HKEY>
{
    /// <summary>Initializes a new instance of the <see cref="HKEY" /> struct.</summary>
    /// <param name="value">A pointer to a registry key handle.</param>
    internal HKEY(void* value) => Value = value;

    /// <summary>
    /// Converts through ToPointer so both constructors store the same raw pointer.
    /// </summary>
    internal HKEY(nint value) : this(value.ToPointer()) { }

    /// <summary>Gets a value that represents a null handle.</summary>
    internal static HKEY Null => default;

    internal readonly void* Value;

    /// <summary>Gets a value indicating whether the handle is null.</summary>
    internal bool IsNull => (nint)Value == 0;

    public static implicit operator void*(HKEY value) => value.Value;

    public static explicit operator HKEY(void* value) => new HKEY(value);

    /// <summary>
    /// Equality compares raw pointer values only, so two handles are equal only when they hold the
    /// same address.
    /// </summary>
    public static bool operator ==(HKEY left, HKEY right) => left.Value == right.Value;

    public static bool operator !=(HKEY left, HKEY right) => !(left == right);

    public bool Equals(HKEY other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HKEY other && Equals(other);

    /// <summary>
    /// Truncates the pointer to 32 bits on 64-bit processes, so distinct handles may share a hash
    /// code, although Equals still tells them apart.
    /// </summary>
    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(HKEY value) => new IntPtr(value.Value);

    public static explicit operator HKEY(nint value) => new HKEY(value.ToPointer());

    /// <summary>
    /// Accepts unsigned values as well, so handle constants above the signed range can be built
    /// without a cast.
    /// </summary>
    public static explicit operator HKEY(nuint value) => new HKEY(value.ToPointer());
}
