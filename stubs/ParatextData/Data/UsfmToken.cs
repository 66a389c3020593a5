// Stand-in for Paratext.Data.UsfmToken: splits USFM into markers and text.
using System.Collections.Generic;

namespace Paratext.Data
{
	/// <summary>A marker or a run of text in USFM.</summary>
	public class UsfmToken
	{
		/// <summary>The kind of token.</summary>
		public UsfmTokenType Type { get; private set; }

		/// <summary>The marker without backslash or asterisk (null for text).</summary>
		public string Marker { get; private set; }

		/// <summary>The book code, chapter or verse number, or note caller, as written.</summary>
		public string Data { get; private set; }

		/// <summary>The text of a text token.</summary>
		public string Text { get; private set; }

		/// <summary>Where the token starts in the USFM.</summary>
		public int Index { get; private set; }

		/// <summary>Splits the USFM into tokens; newlines in text become spaces unless whitespace is preserved.</summary>
		public static List<UsfmToken> Tokenize(ScrStylesheet stylesheet, string usfm, bool preserveWhitespace)
		{
			var tokens = new List<UsfmToken>();
			int i = 0;
			while (i < usfm.Length)
			{
				int start = i;
				if (usfm[i] != '\\')
				{
					while (i < usfm.Length && usfm[i] != '\\')
						i++;
					string text = usfm.Substring(start, i - start);
					if (!preserveWhitespace)
						text = text.Replace('\r', ' ').Replace('\n', ' ');
					tokens.Add(new UsfmToken { Type = UsfmTokenType.Text, Text = text, Index = start });
					continue;
				}
				i++;
				while (i < usfm.Length && !char.IsWhiteSpace(usfm[i]) && usfm[i] != '\\' && usfm[i] != '*')
					i++;
				var token = new UsfmToken { Marker = usfm.Substring(start + 1, i - start - 1), Index = start };
				tokens.Add(token);
				if (i < usfm.Length && usfm[i] == '*')
				{
					token.Type = UsfmTokenType.End;
					i++;
					continue;
				}
				token.Type = token.Marker == "id" ? UsfmTokenType.Book : token.Marker == "c" ? UsfmTokenType.Chapter :
					token.Marker == "v" ? UsfmTokenType.Verse : TypeOfStyle(stylesheet.GetTag(token.Marker).StyleType);
				if (token.Type != UsfmTokenType.Paragraph && token.Type != UsfmTokenType.Character)
				{
					while (i < usfm.Length && char.IsWhiteSpace(usfm[i]))
						i++;
					int dataStart = i;
					while (i < usfm.Length && !char.IsWhiteSpace(usfm[i]) && usfm[i] != '\\')
						i++;
					token.Data = usfm.Substring(dataStart, i - dataStart);
				}
				if (i < usfm.Length && char.IsWhiteSpace(usfm[i]))
					i++;
			}
			return tokens;
		}

		private static UsfmTokenType TypeOfStyle(ScrStyleType styleType)
		{
			if (styleType == ScrStyleType.scrNoteStyle)
				return UsfmTokenType.Note;
			return styleType == ScrStyleType.scrCharacterStyle ? UsfmTokenType.Character : UsfmTokenType.Paragraph;
		}
	}
}
