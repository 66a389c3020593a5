// Stand-in for Paratext.Data.ScrStylesheet: a small built-in table of the common USFM markers.
using System.Collections.Generic;

namespace Paratext.Data
{
	/// <summary>The styles of the USFM markers; an unknown marker is a character style of Scripture text.</summary>
	public class ScrStylesheet
	{
		private readonly Dictionary<string, ScrTag> tags = new Dictionary<string, ScrTag>();

		internal ScrStylesheet()
		{
			Add(ScrStyleType.scrParagraphStyle, ScrTextType.scrVerseText, "p m pi pi1 pi2 q q1 q2 q3 q4 qc qm li li1 li2 nb pc mi b d");
			Add(ScrStyleType.scrParagraphStyle, ScrTextType.scrSection, "s s1 s2 s3 s4 ms ms1 ms2 mr sr r sp");
			Add(ScrStyleType.scrParagraphStyle, ScrTextType.scrTitle, "mt mt1 mt2 mt3 mt4");
			Add(ScrStyleType.scrParagraphStyle, ScrTextType.scrOther, "id h toc1 toc2 toc3 ide rem ip is is1 io io1 c esb esbe");
			Add(ScrStyleType.scrNoteStyle, ScrTextType.scrNoteText, "f fe x");
			Add(ScrStyleType.scrCharacterStyle, ScrTextType.scrNoteText, "fr ft fq fqa fk fv xo xt xk xq");
			Add(ScrStyleType.scrCharacterStyle, ScrTextType.scrVerseText, "v nd wj bk qs qt tl sc it bd bdit em k w add pn sls");
		}

		private void Add(ScrStyleType styleType, ScrTextType textType, string markers)
		{
			foreach (string marker in markers.Split(' '))
				tags[marker] = new ScrTag(marker, styleType, textType);
		}

		/// <summary>The style of the marker (without backslash).</summary>
		public ScrTag GetTag(string marker)
		{
			return tags.TryGetValue(marker, out ScrTag tag) ? tag : new ScrTag(marker, ScrStyleType.scrCharacterStyle, ScrTextType.scrVerseText);
		}
	}
}
