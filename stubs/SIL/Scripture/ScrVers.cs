// Stand-in for SIL.Scripture.ScrVers (SIL's package may not be used): a versification read from text lines.
using System.Collections.Generic;
using System.Linq;

namespace SIL.Scripture
{
	/// <summary>
	/// A versification, read from lines such as "GEN 1:31 2:25" (the last verse of each chapter),
	/// "-GEN 1:5" (an excluded verse) and "*GEN 1:3,a,b" (the segments of a verse); "#" starts a comment.
	/// </summary>
	public sealed class ScrVers
	{
		private readonly Dictionary<int, List<int>> lastVerses = new Dictionary<int, List<int>>();
		private readonly HashSet<int> excludedVerses = new HashSet<int>();
		private readonly Dictionary<int, string[]> verseSegments = new Dictionary<int, string[]>();

		/// <summary>Reads the versification from its lines.</summary>
		public ScrVers(IEnumerable<string> lines)
		{
			foreach (string rawLine in lines)
			{
				string line = rawLine.Trim();
				if (line == "" || line.StartsWith("#"))
					continue;
				if (line[0] == '-')
					excludedVerses.Add(ParseVerse(line.Substring(1)).BBBCCCVVV);
				else if (line[0] == '*')
				{
					string[] parts = line.Substring(1).Split(',');
					verseSegments[ParseVerse(parts[0]).BBBCCCVVV] = parts.Skip(1).Select(s => s.Trim()).ToArray();
				}
				else
				{
					string[] parts = line.Split((char[]) null, System.StringSplitOptions.RemoveEmptyEntries);
					var chapters = new List<int>();
					foreach (string chapterVerse in parts.Skip(1))
					{
						string[] numbers = chapterVerse.Split(':');
						int chapter = int.Parse(numbers[0]);
						while (chapters.Count < chapter)
							chapters.Add(0);
						chapters[chapter - 1] = int.Parse(numbers[1]);
					}
					lastVerses[Canon.BookIdToNumber(parts[0])] = chapters;
				}
			}
		}

		private VerseRef ParseVerse(string text)
		{
			string[] parts = text.Trim().Split(' ', ':');
			return new VerseRef(Canon.BookIdToNumber(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), this);
		}

		/// <summary>The first verse of the chapter that is not excluded, or null where the book or chapter isn't defined.</summary>
		public VerseRef? FirstIncludedVerse(int bookNum, int chapterNum)
		{
			for (int verse = 1; verse <= GetLastVerse(bookNum, chapterNum) && lastVerses.ContainsKey(bookNum); verse++)
			{
				var vref = new VerseRef(bookNum, chapterNum, verse, this);
				if (!vref.IsExcluded)
					return vref;
			}
			return null;
		}

		internal int GetLastChapter(int bookNum)
		{
			return lastVerses.TryGetValue(bookNum, out var chapters) ? chapters.Count : 1;
		}

		internal int GetLastVerse(int bookNum, int chapterNum)
		{
			if (!lastVerses.TryGetValue(bookNum, out var chapters))
				return 1;
			return chapterNum >= 1 && chapterNum <= chapters.Count ? chapters[chapterNum - 1] : 0;
		}

		internal bool IsExcluded(int bbbcccvvv)
		{
			return excludedVerses.Contains(bbbcccvvv);
		}

		internal string[] GetSegments(int bbbcccvvv)
		{
			return verseSegments.TryGetValue(bbbcccvvv, out var segments) ? segments : null;
		}
	}
}
