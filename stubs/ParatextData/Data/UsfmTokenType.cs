// Stand-in for Paratext.Data.UsfmTokenType: the kinds of USFM token.
namespace Paratext.Data
{
	/// <summary>The kinds of USFM token.</summary>
	public enum UsfmTokenType
	{
		/// <summary>\id and its book code.</summary>
		Book,
		/// <summary>\c and its number.</summary>
		Chapter,
		/// <summary>\v and its number.</summary>
		Verse,
		/// <summary>A paragraph marker.</summary>
		Paragraph,
		/// <summary>A character marker.</summary>
		Character,
		/// <summary>A note marker and its caller.</summary>
		Note,
		/// <summary>An end marker such as \nd* or \f*.</summary>
		End,
		/// <summary>Text.</summary>
		Text
	}
}
