// Stand-in for the selection of Paratext.Data.Find.VerseListItem: where an error is.
using SIL.Scripture;

namespace Paratext.Data.Find
{
	/// <summary>A verse and the text selected in it.</summary>
	public class ScriptureSelection
	{
		/// <summary>A selection.</summary>
		public ScriptureSelection(VerseRef verseRef, string selectedText)
		{
			VerseRef = verseRef;
			SelectedText = selectedText;
		}

		/// <summary>The verse.</summary>
		public VerseRef VerseRef { get; }

		/// <summary>The selected text.</summary>
		public string SelectedText { get; }
	}
}
