using System;

namespace PtxUtils
{
	/// <summary>
	/// Facts about the runtime the program runs on.
	/// </summary>
	public static class Platform
	{
		/// <summary>True when running on the Mono runtime.</summary>
		public static bool IsMono
		{
			// Mono defines the type Mono.Runtime. It is looked up on every call.
			get { return Type.GetType("Mono.Runtime") != null; }
		}
	}
}
