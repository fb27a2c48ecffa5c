/*
 * Declares two power-notification interop types: a setting payload whose Data bytes run inline
 * past its fixed header, and a readonly handle wrapper over a native-sized integer. The handle
 * compares, hashes and converts only by its Value, so two wrappers of the same integer are equal
 * and default is the null handle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Power;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
[StructLayout(LayoutKind.Sequential)]
internal struct POWERBROADCAST_SETTING
{
    internal global::System.Guid PowerSetting;

    internal uint DataLength;

    internal VariableLengthInlineArray<byte> Data;
    internal static unsafe int SizeOf(int count)
    {
        int size = sizeof(POWERBROADCAST_SETTING);
        if (count > 1)
        {
            // Each element is one byte and the struct already holds the first. A 4-byte payload
            // therefore adds 3 bytes, and checked arithmetic throws on overflow instead of
            // wrapping.
            size += checked(count - 1);
        }
        else if (count < 0)
        {
            throw new global::System.ArgumentOutOfRangeException();
        }

        return size;
    }
}

/// <summary>Represents a Windows power notification handle.</summary>
[DebuggerDisplay("{Value}")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly struct HPOWERNOTIFY : IEquatable<HPOWERNOTIFY>
{
    internal readonly nint Value;

    internal HPOWERNOTIFY(nint value) => Value = value;

    /// <summary>Gets a value that represents a null handle.</summary>
    internal static HPOWERNOTIFY Null => default;

    internal bool IsNull => Value == 0;

    public static implicit operator nint(HPOWERNOTIFY value) => value.Value;

    public static explicit operator HPOWERNOTIFY(nint value) => new HPOWERNOTIFY(value);

    public static bool operator ==(HPOWERNOTIFY left, HPOWERNOTIFY right) => left.Value == right.Value;

    public static bool operator !=(HPOWERNOTIFY left, HPOWERNOTIFY right) => !(left == right);

    public bool Equals(HPOWERNOTIFY other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HPOWERNOTIFY other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}
