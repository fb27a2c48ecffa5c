// Stand-in for part of the CsWin32 source generator's output (Windows.Win32.System.Com and the
// HRESULT of Windows.Win32.Foundation): the COM base the checked-in code calls through.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.Foundation
{
    internal readonly struct HRESULT : IEquatable<HRESULT>
    {
        internal HRESULT(int value) => Value = value;
        internal readonly int Value;
        internal static readonly HRESULT S_OK = new(0);
        internal bool Succeeded => Value >= 0;
        internal bool Failed => Value < 0;
        public static implicit operator HRESULT(int value) => new(value);
        public bool Equals(HRESULT other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HRESULT other && Equals(other);
        public override int GetHashCode() => Value;
        internal HRESULT ThrowOnFailure()
        {
            Marshal.ThrowExceptionForHR(Value);
            return this;
        }
    }
}

namespace Windows.Win32.System.Com
{
    using Windows.Win32.Foundation;

    /// <summary>The base of every COM interface: a pointer to its table of methods.</summary>
    internal unsafe struct IUnknown
    {
        private Vtbl* lpVtbl;

        internal uint Release() => lpVtbl->Release_3((IUnknown*)Unsafe.AsPointer(ref this));

        internal struct Vtbl
        {
            internal delegate* unmanaged[Stdcall]<IUnknown*, Guid*, void**, HRESULT> QueryInterface_1;
            internal delegate* unmanaged[Stdcall]<IUnknown*, uint> AddRef_2;
            internal delegate* unmanaged[Stdcall]<IUnknown*, uint> Release_3;
        }
    }
}
