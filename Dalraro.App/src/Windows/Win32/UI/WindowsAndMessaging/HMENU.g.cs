namespace Windows.Win32.UI.WindowsAndMessaging
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR"), global::System.Diagnostics.DebuggerDisplayAttribute("{Value}")]
	internal readonly struct HMENU : global::System.IEquatable<HMENU>
	{
		internal readonly unsafe void* Value;

		internal unsafe HMENU(void* value)
		{
			this.Value = value;
		}

		internal unsafe HMENU(nint value)
			: this((void*)value)
		{
		}

		internal static HMENU Null => default(HMENU);

		internal unsafe bool IsNull => (nuint)(nint)Value == 0;

		public static unsafe implicit operator void*(HMENU value)
		{
			return value.Value;
		}

		public static unsafe explicit operator HMENU(void* value)
		{
			return new HMENU(value);
		}

		public static unsafe bool operator ==(HMENU left, HMENU right)
		{
			return (nint)left.Value == (nint)right.Value;
		}

		public static bool operator !=(HMENU left, HMENU right)
		{
			return !(left == right);
		}

		public unsafe bool Equals(HMENU other)
		{
			return (nint)Value == (nint)other.Value;
		}

		public override bool Equals(object? obj)
		{
			if (obj is HMENU other)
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

		public static unsafe implicit operator nint(HMENU value)
		{
			return new global::System.IntPtr(value.Value);
		}

		public static unsafe explicit operator HMENU(nint value)
		{
			return new HMENU(value.ToPointer());
		}

		public static unsafe explicit operator HMENU(nuint value)
		{
			return new HMENU(value.ToPointer());
		}
	}
}
