// Stand-in for Paratext.Data.ScrParser: turns a project's USFM into tokens and verse references.
using System.Collections.Generic;
using System.Linq;
using SIL.Scripture;

namespace Paratext.Data
{
	/// <summary>Reads a project's USFM.</summary>
	public class ScrParser
	{
		private readonly ScrText scrText;

		internal ScrParser(ScrText scrText)
		{
			this.scrText = scrText;
		}

		/// <summary>The USFM of the book.</summary>
		public string GetBookUsfm(int bookNum)
		{
			return scrText.GetText(bookNum);
		}

		/// <summary>The USFM tokens of the book, or of the chapter of <paramref name="vref"/>.</summary>
		public List<UsfmToken> GetUsfmTokens(VerseRef vref, bool chapterOnly, bool includeAll)
		{
			return UsfmToken.Tokenize(scrText.ScrStylesheet(vref.BookNum), scrText.GetText(vref, chapterOnly, includeAll), false);
		}

		/// <summary>
		/// The text tokens of the USFM tokens of the book (or chapter) of <paramref name="vref"/>: chapter and verse
		/// numbers as written, and each run of text that isn't only whitespace, with the verse it is in.
		/// </summary>
		public List<ParatextTextToken> GetTextTokens(VerseRef vref, List<UsfmToken> tokens, bool includeHidden, bool includeFigures,
			bool markStudyBibleContent)
		{
			var textTokens = new List<ParatextTextToken>();
			ScrStylesheet stylesheet = scrText.ScrStylesheet(vref.BookNum);
			var current = new VerseRef(vref.BookNum, vref.ChapterNum > 0 ? vref.ChapterNum : 1, 0, vref.Versification);
			ScrTag paragraph = null, character = null, note = null, paragraphBeforeSidebar = null;
			bool paragraphStart = false, afterChapter = false, inSidebar = false;
			int verseStart = 0;
			foreach (UsfmToken token in tokens)
			{
				ScrTag tag = token.Marker == null ? null : stylesheet.GetTag(token.Marker);
				switch (token.Type)
				{
					case UsfmTokenType.Book:
					case UsfmTokenType.Paragraph:
						if (token.Marker == "esbe")
						{
							inSidebar = false;
							paragraph = paragraphBeforeSidebar;
							break;
						}
						if (token.Marker == "esb")
						{
							inSidebar = true;
							paragraphBeforeSidebar = paragraph;
						}
						paragraph = tag;
						character = note = null;
						paragraphStart = true;
						afterChapter = false;
						break;
					case UsfmTokenType.Chapter:
						int chapter;
						current = new VerseRef(vref.BookNum, token.Data.All(char.IsDigit) && int.TryParse(token.Data, out chapter) ? chapter : -1,
							0, vref.Versification);
						verseStart = token.Index;
						paragraph = tag;
						character = note = null;
						paragraphStart = false;
						afterChapter = true;
						textTokens.Add(new ParatextTextToken(token.Data, TextType.Chapter, current, tag, false, 0, inSidebar && markStudyBibleContent));
						break;
					case UsfmTokenType.Verse:
						current = new VerseRef(vref.BookNum, current.ChapterNum, 0, vref.Versification);
						current.Verse = token.Data;
						verseStart = token.Index;
						textTokens.Add(new ParatextTextToken(token.Data, TextType.Verse, current, character ?? paragraph, paragraphStart, 0,
							inSidebar && markStudyBibleContent));
						paragraphStart = false;
						break;
					case UsfmTokenType.Character:
						character = tag;
						break;
					case UsfmTokenType.Note:
						note = tag;
						character = null;
						break;
					case UsfmTokenType.End:
						if (note != null && token.Marker == note.Marker)
							note = null;
						character = null;
						break;
					case UsfmTokenType.Text:
						if (token.Text.Trim() == "")
							break;
						TextType textType = note != null ? TextType.NoteText : afterChapter ? TextType.Other :
							paragraph?.TextType == ScrTextType.scrVerseText ? TextType.VerseText : TextType.Other;
						textTokens.Add(new ParatextTextToken(token.Text, textType, current, character ?? note ?? paragraph, paragraphStart,
							token.Index - verseStart, inSidebar && markStudyBibleContent));
						paragraphStart = false;
						break;
				}
			}
			return textTokens;
		}

		/// <summary>The verses, as written, whose numbers stand in the book (or the chapter of <paramref name="vref"/>).</summary>
		public List<VerseRef> GetVersesInText(VerseRef vref, bool chapterOnly)
		{
			return GetTextTokens(vref, GetUsfmTokens(vref, chapterOnly, true), false, false, false)
				.Where(token => token.TextType == TextType.Verse).Select(token => token.VerseRef).ToList();
		}
	}
}
