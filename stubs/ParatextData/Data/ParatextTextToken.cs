// Stand-in for Paratext.Data.ParatextTextToken: a piece of a book's text, with the verse it is in and its style.
using SIL.Scripture;

namespace Paratext.Data
{
	/// <summary>A chapter number, verse number or run of text from a book.</summary>
	public class ParatextTextToken : ITextToken
	{
		internal ParatextTextToken(string text, TextType textType, VerseRef verseRef, ScrTag style, bool isParagraphStart,
			int verseOffset, bool isStudyBibleContent)
		{
			Text = text;
			TextType = textType;
			VerseRef = verseRef;
			Style = style;
			IsParagraphStart = isParagraphStart;
			VerseOffset = verseOffset;
			IsStudyBibleContent = isStudyBibleContent;
		}

		/// <summary>The text (a chapter or verse number as written).</summary>
		public string Text { get; }

		/// <summary>What kind of text it is.</summary>
		public TextType TextType { get; }

		/// <summary>The verse the token is in; for a verse number, the verse as written.</summary>
		public VerseRef VerseRef { get; }

		/// <summary>The innermost style the token is in.</summary>
		public ScrTag Style { get; }

		/// <summary>True for the first token of a paragraph.</summary>
		public bool IsParagraphStart { get; }

		/// <summary>Where the token starts, counted from its verse's (or chapter's) marker in the USFM.</summary>
		public int VerseOffset { get; }

		/// <summary>True inside a Study Bible sidebar (\esb … \esbe), where that was asked for.</summary>
		public bool IsStudyBibleContent { get; }
	}
}
