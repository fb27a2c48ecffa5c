// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.Foundation), which no
// package serves here: the handle, string and result types that the checked-in Win32 code and the
// hand-written callers use, in the shape they use them.
using System.Diagnostics;

namespace Windows.Win32.Foundation;

[DebuggerDisplay("{Value}")]
internal readonly struct BOOL : IEquatable<BOOL>
{
    internal BOOL(bool value) => Value = value ? 1 : 0;
    internal readonly int Value;
    public static implicit operator bool(BOOL value) => value.Value != 0;
    public static implicit operator BOOL(bool value) => new(value);
    public bool Equals(BOOL other) => Value == other.Value;
    public override bool Equals(object? obj) => obj is BOOL other && Equals(other);
    public override int GetHashCode() => Value;
}

[DebuggerDisplay("{Value}")]
internal readonly struct HANDLE : IEquatable<HANDLE>
{
    internal HANDLE(nint value) => Value = value;
    internal readonly nint Value;
    public static implicit operator nint(HANDLE value) => value.Value;
    public static explicit operator HANDLE(nint value) => new(value);
    public bool Equals(HANDLE other) => Value == other.Value;
    public override bool Equals(object? obj) => obj is HANDLE other && Equals(other);
    public override int GetHashCode() => Value.GetHashCode();
}

[DebuggerDisplay("{Value}")]
internal readonly unsafe struct HLOCAL : IEquatable<HLOCAL>
{
    internal HLOCAL(void* value) => Value = value;
    internal readonly void* Value;
    internal bool IsNull => Value == null;
    public static explicit operator HLOCAL(nint value) => new((void*)value);
    public bool Equals(HLOCAL other) => Value == other.Value;
    public override bool Equals(object? obj) => obj is HLOCAL other && Equals(other);
    public override int GetHashCode() => ((nint)Value).GetHashCode();
}

/// <summary>A pointer to a constant, null-terminated string of 16-bit characters.</summary>
internal readonly unsafe struct PCWSTR
{
    internal PCWSTR(char* value) => Value = value;
    internal readonly char* Value;
    public static implicit operator PCWSTR(char* value) => new(value);
    public override string? ToString() => Value is null ? null : new string(Value);
}

/// <summary>A pointer to a null-terminated string of 16-bit characters.</summary>
internal readonly unsafe struct PWSTR
{
    internal PWSTR(char* value) => Value = value;
    internal readonly char* Value;
    public static implicit operator PWSTR(char* value) => new(value);
    public override string? ToString() => Value is null ? null : new string(Value);
}

[DebuggerDisplay("{Value}")]
internal readonly unsafe struct HWND : IEquatable<HWND>
{
    internal HWND(void* value) => Value = value;
    internal HWND(nint value) : this((void*)value) { }
    internal readonly void* Value;
    internal static HWND Null => default;
    internal bool IsNull => Value == null;
    public static implicit operator nint(HWND value) => (nint)value.Value;
    public static bool operator ==(HWND left, HWND right) => left.Value == right.Value;
    public static bool operator !=(HWND left, HWND right) => !(left == right);
    public bool Equals(HWND other) => Value == other.Value;
    public override bool Equals(object? obj) => obj is HWND other && Equals(other);
    public override int GetHashCode() => ((nint)Value).GetHashCode();
}

internal readonly struct WPARAM
{
    internal WPARAM(nuint value) => Value = value;
    internal readonly nuint Value;
    public static implicit operator nuint(WPARAM value) => value.Value;
    public static implicit operator WPARAM(nuint value) => new(value);
}

internal readonly struct LPARAM
{
    internal LPARAM(nint value) => Value = value;
    internal readonly nint Value;
    public static implicit operator LPARAM(nint value) => new(value);
}

internal readonly struct LRESULT
{
    internal LRESULT(nint value) => Value = value;
    internal readonly nint Value;
    public static implicit operator nint(LRESULT value) => value.Value;
    public static explicit operator LRESULT(nint value) => new(value);
}

/// <summary>What a wait function returns.</summary>
internal enum WAIT_EVENT : uint
{
    /// <summary>
    /// Only WAIT_OBJECT_0 is named here. The generated enum also names WAIT_TIMEOUT,
    /// WAIT_ABANDONED_0 and WAIT_FAILED, so those results show up here as bare numbers.
    /// </summary>
    WAIT_OBJECT_0 = 0,
}

[DebuggerDisplay("{Value}")]
internal readonly struct HINSTANCE
{
    internal HINSTANCE(nint value) => Value = value;
    internal readonly nint Value;
    public static explicit operator HINSTANCE(nint value) => new(value);
}

[DebuggerDisplay("{Value}")]
internal readonly struct HMODULE
{
    internal HMODULE(nint value) => Value = value;
    internal readonly nint Value;
    internal static HMODULE Null => default;
    public static implicit operator HINSTANCE(HMODULE value) => new(value.Value);
    public static explicit operator HMODULE(nint value) => new(value);
}

/// <summary>A string allocated by SysAllocString, freed with SysFreeString.</summary>
internal readonly unsafe struct BSTR
{
    internal BSTR(char* value) => Value = value;
    internal BSTR(nint value) : this((char*)value) { }
    public static explicit operator BSTR(nint value) => new(value);
    internal readonly char* Value;
    internal int Length => Value is null ? 0 : *(((int*)Value) - 1) / 2;
    public override string? ToString() => Value is null ? null : new string(Value, 0, Length);
}

internal readonly struct VARIANT_BOOL
{
    internal readonly short Value;
}

internal enum WIN32_ERROR : uint
{
    /// <summary>
    /// Only NO_ERROR is named here. The generated enum names the Win32 error codes, which show up
    /// here as plain numbers.
    /// </summary>
    NO_ERROR = 0,
}

internal struct RECT
{
    internal int left;
    internal int top;
    internal int right;
    internal int bottom;
}
