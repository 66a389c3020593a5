// Stand-in for Paratext.Data.ScrTextType: what kind of text a USFM style holds.
namespace Paratext.Data
{
	/// <summary>What kind of text a USFM style holds.</summary>
	public enum ScrTextType
	{
		/// <summary>Titles.</summary>
		scrTitle,
		/// <summary>Section heads.</summary>
		scrSection,
		/// <summary>Scripture text.</summary>
		scrVerseText,
		/// <summary>Note text.</summary>
		scrNoteText,
		/// <summary>Anything else.</summary>
		scrOther
	}
}
