// Stand-in for Paratext.Data.StudyBible.UsfmModifier: puts Study Bible additions into USFM as sidebars.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Paratext.Data.StudyBible
{
	/// <summary>Applies additions to a book's (or chapter's) USFM: each goes after the text of its verse.</summary>
	public class UsfmModifier
	{
		private readonly List<UsfmModify> additions;

		/// <summary>A modifier of the project's text with these additions.</summary>
		public UsfmModifier(ScrText scrText, IEnumerable<UsfmModify> additions)
		{
			this.additions = additions.ToList();
		}

		/// <summary>Also apply additions not joined to others.</summary>
		public bool ApplyDisconnectedItems { get; set; }
		/// <summary>Add USFM.</summary>
		public bool AddUsfm { get; set; }
		/// <summary>Add each addition as a sidebar (\esb … \esbe).</summary>
		public bool AddSidebar { get; set; }
		/// <summary>Add paragraphs.</summary>
		public bool AddParagraph { get; set; }
		/// <summary>Hide paragraphs.</summary>
		public bool HideParagraph { get; set; }
		/// <summary>Replace paragraphs.</summary>
		public bool ReplaceParagraph { get; set; }
		/// <summary>Replace notes.</summary>
		public bool ReplaceNote { get; set; }
		/// <summary>Hide notes.</summary>
		public bool HideNote { get; set; }
		/// <summary>Mark added and replaced paragraphs.</summary>
		public bool MarkAddedReplacedParagraphs { get; set; }

		/// <summary>Raised for an addition whose verse isn't in the text; unhandled, Apply throws.</summary>
		public event UsfmModifierFailureHandler Failure;

		/// <summary>The USFM with each addition after the text of its verse (before the next \v or \c).</summary>
		public string Apply(string usfm, int bookNum, bool chapterOnly)
		{
			MatchCollection markers = Regex.Matches(usfm, @"\\(c|v)\s+([^\s\\]+)");
			var insertions = new List<Tuple<int, string>>();
			foreach (UsfmModify addition in additions)
			{
				if (chapterOnly && !markers.Any(m => m.Groups[1].Value == "c" && m.Groups[2].Value == addition.Attachment.Chapter))
					continue;
				int position = FindEndOfVerse(usfm, markers, addition);
				if (position >= 0)
				{
					string text = AddSidebar ? "\\esb " + addition.Usfm + "\n\\esbe\n" : addition.Usfm + "\n";
					insertions.Add(Tuple.Create(position, text));
					continue;
				}
				string error = "Verse not found: " + addition.Attachment;
				bool handled = false, success = false;
				Failure?.Invoke(addition, new VerseTokens(), error, ref handled, ref success);
				if (!handled)
					throw new InvalidOperationException(error);
			}
			foreach (var insertion in insertions.Select((item, order) => new { item, order })
				.OrderByDescending(i => i.item.Item1).ThenByDescending(i => i.order))
				usfm = usfm.Insert(insertion.item.Item1, insertion.item.Item2);
			return usfm;
		}

		private static int FindEndOfVerse(string usfm, MatchCollection markers, UsfmModify addition)
		{
			string chapter = "";
			for (int i = 0; i < markers.Count; i++)
			{
				if (markers[i].Groups[1].Value == "c")
				{
					chapter = markers[i].Groups[2].Value;
					continue;
				}
				var verse = addition.Attachment;
				verse.Verse = markers[i].Groups[2].Value;
				if (chapter == addition.Attachment.Chapter && verse.AllVerses(false).Any(v => v.VerseNum == addition.Attachment.VerseNum))
					return i + 1 < markers.Count ? markers[i + 1].Index : usfm.Length;
			}
			return -1;
		}
	}
}
