// Stand-in for Paratext.Data.ScrStyleType: the kinds of USFM style.
namespace Paratext.Data
{
	/// <summary>The kinds of USFM style.</summary>
	public enum ScrStyleType
	{
		/// <summary>A paragraph style such as \p or \s.</summary>
		scrParagraphStyle,
		/// <summary>A character style such as \nd.</summary>
		scrCharacterStyle,
		/// <summary>A note such as \f.</summary>
		scrNoteStyle
	}
}
