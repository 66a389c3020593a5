// Stand-in for Paratext.Data.TextType: what kind of text a text token holds.
namespace Paratext.Data
{
	/// <summary>What kind of text a text token holds.</summary>
	public enum TextType
	{
		/// <summary>A chapter number.</summary>
		Chapter,
		/// <summary>A verse number.</summary>
		Verse,
		/// <summary>Scripture text.</summary>
		VerseText,
		/// <summary>Text in a footnote or cross reference.</summary>
		NoteText,
		/// <summary>Any other text: headings, titles, text left on a \c line.</summary>
		Other
	}
}
