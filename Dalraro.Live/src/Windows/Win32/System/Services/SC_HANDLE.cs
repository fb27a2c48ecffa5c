using System;
using System.Diagnostics;

namespace Windows.Win32.System.Services;

/// <summary>Represents a service control manager handle.</summary>
[DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe struct SC_HANDLE : IEquatable<SC_HANDLE>
{
    /// <summary>Initializes a new instance of the <see cref="SC_HANDLE" /> struct.</summary>
    /// <param name="value">A pointer to a service control manager handle.</param>
    internal SC_HANDLE(void* value) => Value = value;

    /// <summary>
    /// Converts through ToPointer so both constructors store the same raw pointer.
    /// </summary>
    internal SC_HANDLE(nint value) : this(value.ToPointer()) { }

    /// <summary>Gets a value that represents a null handle.</summary>
    internal static SC_HANDLE Null => default;

    internal readonly void* Value;

    /// <summary>Gets a value indicating whether the handle is null.</summary>
    internal bool IsNull => (nint)Value == 0;

    public static implicit operator void*(SC_HANDLE value) => value.Value;

    public static explicit operator SC_HANDLE(void* value) => new SC_HANDLE(value);

    /// <summary>
    /// Equality compares raw pointer values only, so handles are equal only when they hold the same
    /// address.
    /// </summary>
    public static bool operator ==(SC_HANDLE left, SC_HANDLE right) => left.Value == right.Value;

    public static bool operator !=(SC_HANDLE left, SC_HANDLE right) => !(left == right);

    public bool Equals(SC_HANDLE other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is SC_HANDLE other && Equals(other);

    /// <summary>
    /// Truncates the pointer to 32 bits on 64-bit processes, so distinct handles may collide in
    /// hash tables, while Equals still tells them apart.
    /// </summary>
    public override int GetHashCode() => unchecked((int)Value);

    /// <summary>
    /// Casts to nuint so the handle prints as unsigned hex without a sign.
    /// </summary>
    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator nint(SC_HANDLE value) => new IntPtr(value.Value);

    public static explicit operator SC_HANDLE(nint value) => new SC_HANDLE(value.ToPointer());

    /// <summary>
    /// Accepts unsigned values too, so constants above the signed range can be built without a
    /// cast.
    /// </summary>
    public static explicit operator SC_HANDLE(nuint value) => new SC_HANDLE(value.ToPointer());
}
