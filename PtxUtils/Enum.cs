using System;

namespace PtxUtils
{
	/// <summary>
	/// Wraps a value of the enumeration <typeparamref name="T"/>, so that it can be passed and compared
	/// as a value and turned into its name.
	/// </summary>
	public struct Enum<T> : IEquatable<Enum<T>> where T : struct, System.Enum
	{
		/// <summary>
		/// default(Enum&lt;T&gt;) wraps default(T), the zero value, whether or not T has a member
		/// for it.
		/// </summary>
		private readonly T value;

		/// <summary>Wraps the value.</summary>
		public Enum(T value)
		{
			this.value = value;
		}

		/// <summary>Wraps an enumeration value.</summary>
		public static implicit operator Enum<T>(T value)
		{
			return new Enum<T>(value);
		}

		/// <summary>True when both wrap the same value.</summary>
		public bool Equals(Enum<T> other)
		{
			return value.Equals(other.value);
		}

		/// <summary>True when <paramref name="obj"/> wraps the same value.</summary>
		public override bool Equals(object obj)
		{
			return obj is Enum<T> other && Equals(other);
		}

		/// <summary>The hash code of the wrapped value.</summary>
		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		/// <summary>The name of the wrapped value.</summary>
		public override string ToString()
		{
			// If no member matches the value, Enum.ToString gives the number instead of a name.
			return value.ToString();
		}
	}
}
