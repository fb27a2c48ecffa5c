namespace Windows.Win32.UI.WindowsAndMessaging
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR"), global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
	internal readonly struct HICON : global::System.IEquatable<HICON>
	{
		internal readonly unsafe void* Value;

		internal unsafe HICON(void* value)
		{
			this.Value = value;
		}

		internal unsafe HICON(nint value)
			: this((void*)value)
		{
		}

		internal static HICON Null => default(HICON);

		internal unsafe bool IsNull => (nuint)(nint)Value == 0;

		public static unsafe implicit operator void*(HICON value)
		{
			return value.Value;
		}

		public static unsafe explicit operator HICON(void* value)
		{
			return new HICON(value);
		}

		public static unsafe bool operator ==(HICON left, HICON right)
		{
			return (nint)left.Value == (nint)right.Value;
		}

		public static bool operator !=(HICON left, HICON right)
		{
			return !(left == right);
		}

		public unsafe bool Equals(HICON other)
		{
			return (nint)Value == (nint)other.Value;
		}

		public override bool Equals(object? obj)
		{
			if (obj is HICON other)
			{
				return Equals(other);
			}

			return false;
		}

		public override unsafe int GetHashCode()
		{
			return (int)Value;
		}

		public override unsafe string ToString()
		{
			return $"0x{(nuint)Value:x}";
		}

		public static unsafe implicit operator nint(HICON value)
		{
			return new global::System.IntPtr(value.Value);
		}

		public static unsafe explicit operator HICON(nint value)
		{
			return new HICON(value.ToPointer());
		}

		public static unsafe explicit operator HICON(nuint value)
		{
			return new HICON(value.ToPointer());
		}
	}
}
