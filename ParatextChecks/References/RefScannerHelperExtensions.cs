using System.Text.RegularExpressions;

namespace Paratext.Checks.References
{
	/// <summary>
	/// Helper extensions for regular expression captures.
	/// </summary>
	public static class RefScannerHelperExtensions
	{
		/// <summary>
		/// Returns whether the capture matched any text.
		/// </summary>
		public static bool Matched(this Capture capture)
		{
			// An empty capture counts as unmatched, the same as a group that did not take part.
			return capture.Value.Length > 0;
		}
	}
}
