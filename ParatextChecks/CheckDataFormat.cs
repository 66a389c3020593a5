using System;

namespace Paratext.Checks
{
	/// <summary>
	/// The forms of a book's data a check needs <see cref="ChecksDataSource.GetText"/> to collect.
	/// </summary>
	[Flags]
	public enum CheckDataFormat
	{
		/// <summary>The book's USFM as one string.</summary>
		BookUsfm = 1,
		/// <summary>The USFM tokens.</summary>
		UsfmTokens = 2,
		/// <summary>The text tokens.</summary>
		TextTokens = 4
	}
}
