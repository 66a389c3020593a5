// Stand-in for Paratext.Data.StudyBible.MergedStudyBible: a Study Bible additions project seen merged with its base text.
using SIL.Scripture;

namespace Paratext.Data.StudyBible
{
	/// <summary>A Study Bible additions project whose text is its base project's with the additions applied as sidebars.</summary>
	public class MergedStudyBible : ScrText
	{
		/// <summary>Merges the additions project with its base project.</summary>
		public MergedStudyBible(ScrText studyBibleAdditions) : base(studyBibleAdditions.Folder)
		{
		}

		/// <summary>The base text of the book (or chapter) with the additions applied; one whose verse is missing is left out.</summary>
		public override string GetText(VerseRef vref, bool chapterOnly, bool includeAll)
		{
			var modifier = new UsfmModifier(this, StudyBibleOperations.GetSelectedAdditions(a => a.Attachment.BookNum == vref.BookNum, false))
			{
				AddSidebar = true
			};
			modifier.Failure += (UsfmModify modify, VerseTokens tokens, string errorString, ref bool handled, ref bool success) => handled = true;
			return modifier.Apply(Settings.TranslationInfo.BaseScrText.GetText(vref, chapterOnly, includeAll), vref.BookNum, chapterOnly);
		}
	}
}
