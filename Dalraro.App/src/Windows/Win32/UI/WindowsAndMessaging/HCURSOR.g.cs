namespace Windows.Win32.UI.WindowsAndMessaging
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR"), global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
	internal readonly struct HCURSOR : global::System.IEquatable<HCURSOR>
	{
		internal readonly unsafe void* Value;

		internal unsafe HCURSOR(void* value)
		{
			this.Value = value;
		}

		internal unsafe HCURSOR(nint value)
			: this((void*)value)
		{
		}

		internal static HCURSOR Null => default(HCURSOR);

		internal unsafe bool IsNull => (nuint)(nint)Value == 0;

		public static unsafe implicit operator void*(HCURSOR value)
		{
			return value.Value;
		}

		public static unsafe explicit operator HCURSOR(void* value)
		{
			return new HCURSOR(value);
		}

		public static unsafe bool operator ==(HCURSOR left, HCURSOR right)
		{
			return (nint)left.Value == (nint)right.Value;
		}

		public static bool operator !=(HCURSOR left, HCURSOR right)
		{
			return !(left == right);
		}

		public unsafe bool Equals(HCURSOR other)
		{
			return (nint)Value == (nint)other.Value;
		}

		public override bool Equals(object? obj)
		{
			if (obj is HCURSOR other)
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

		public static unsafe implicit operator nint(HCURSOR value)
		{
			return new global::System.IntPtr(value.Value);
		}

		public static unsafe explicit operator HCURSOR(nint value)
		{
			return new HCURSOR(value.ToPointer());
		}

		public static unsafe explicit operator HCURSOR(nuint value)
		{
			return new HCURSOR(value.ToPointer());
		}

		public static unsafe implicit operator HICON(HCURSOR value)
		{
			return new HICON(value.Value);
		}
	}
}
