using System;

namespace PtxUtils
{
	/// <summary>
	/// Provides support for lazy initialization that is also thread-safe.
	/// </summary>
	/// <remarks>If this needs to be used with value types, it should be serialized.</remarks>
	public sealed class LazyInitHelper<T>
	{
		private readonly Func<T> initValue;
		private readonly object syncObj = new object();
		private T valueInternal;

		public LazyInitHelper(Func<T> initValue)
		{
			this.initValue = initValue;
		}

		internal T InternalValue
		{
			get { lock (syncObj) return valueInternal; }
		}

		public bool IsInitialized
		{
			// A stored default counts as unset, so an initializer returning null, or 0 for int,
			// runs again on every Value read.
			get { lock (syncObj) return !Equals(valueInternal, default(T)); }
		}

		public T Value
		{
			get
			{
				lock (syncObj)
				{
					// Calling IsInitialized takes syncObj again; C# locks are reentrant, so this
					// cannot deadlock.
					if (!IsInitialized)
						valueInternal = initValue();
					return valueInternal;
				}
			}
		}

		/// <summary>
		/// Sets or replaces a value (which must not be defaults)
		/// </summary>
		public void Set(T value)
		{
			lock (syncObj)
			{
				// if it can be disposed, then dispose it before replacing with new object
				(valueInternal as IDisposable)?.Dispose();
				valueInternal = value;
			}
		}

		/// <summary>
		/// This is useful for NOT lazily initializing when replacing a 'real' value with another 'real' value.
		/// Also to make sure it's disposed.
		/// </summary>
		public void Reset()
		{
			lock (syncObj)
			{
				// if it can be disposed, then dispose it before replacing with new object
				(valueInternal as IDisposable)?.Dispose();
				valueInternal = default(T);
			}
		}

		/// <summary>
		/// Reads like monadic 'return' if we had such a syntax.
		/// If it already has a non-trivial value, returns that value.
		/// Otherwise, returns a new, non-trivial value.
		/// </summary>
		public static implicit operator T(LazyInitHelper<T> lazy)
		{
			return lazy.Value;
		}
	}
}
