// Stand-in for SIL.Scripture.VerseRef (SIL's package may not be used): a reference to a verse as written.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIL.Scripture
{
	/// <summary>
	/// A book, chapter and verse in a versification. The verse is kept as written ("3", "3a", "1-3", "1,3");
	/// <c>default(VerseRef)</c> is no reference.
	/// </summary>
	public struct VerseRef
	{
		private int bookNum;
		private int chapterNum;
		private int verseNum;
		private string verse;
		private ScrVers versification;

		/// <summary>A reference to a verse by its numbers.</summary>
		public VerseRef(int bookNum, int chapterNum, int verseNum, ScrVers versification)
		{
			this.bookNum = bookNum;
			this.chapterNum = chapterNum;
			this.verseNum = verseNum;
			this.versification = versification;
			verse = null;
		}

		/// <summary>A reference from its BBBCCCVVV number, with no versification.</summary>
		public VerseRef(int bbbcccvvv) : this(bbbcccvvv / 1000000, bbbcccvvv / 1000 % 1000, bbbcccvvv % 1000, null)
		{
		}

		/// <summary>The book number (1 = GEN).</summary>
		public int BookNum { get { return bookNum; } }

		/// <summary>The chapter number.</summary>
		public int ChapterNum { get { return chapterNum; } set { chapterNum = value; } }

		/// <summary>The (first) verse number; -1 where the verse text isn't a number. Setting it drops segment and range.</summary>
		public int VerseNum { get { return verseNum; } set { verseNum = value; verse = null; } }

		/// <summary>The chapter, as text.</summary>
		public string Chapter { get { return chapterNum.ToString(); } }

		/// <summary>The verse as written; setting it re-reads <see cref="VerseNum"/>.</summary>
		public string Verse
		{
			get { return verse ?? verseNum.ToString(); }
			set
			{
				verse = value;
				int digits = value.TakeWhile(char.IsDigit).Count();
				verseNum = digits == 0 ? -1 : int.Parse(value.Substring(0, digits));
			}
		}

		/// <summary>The versification the reference is in.</summary>
		public ScrVers Versification { get { return versification; } }

		/// <summary>Book, chapter and verse number as one number, ignoring segment and range.</summary>
		public int BBBCCCVVV { get { return bookNum * 1000000 + chapterNum * 1000 + verseNum; } }

		/// <summary>A number that also tells the verse's segments apart.</summary>
		public long LongHashCode
		{
			get { return ((long) BBBCCCVVV << 32) | Segment().Aggregate(0u, (hash, c) => hash * 31 + c); }
		}

		/// <summary>True for <c>default(VerseRef)</c>.</summary>
		public bool IsDefault { get { return bookNum == 0; } }

		/// <summary>True when the versification excludes this verse.</summary>
		public bool IsExcluded { get { return versification != null && versification.IsExcluded(BBBCCCVVV); } }

		/// <summary>True when the versification defines segments for this verse.</summary>
		public bool HasSegmentsDefined { get { return versification?.GetSegments(BBBCCCVVV) != null; } }

		/// <summary>The book's last chapter (1 for a book the versification doesn't define).</summary>
		public int LastChapter { get { return versification?.GetLastChapter(bookNum) ?? 1; } }

		/// <summary>The chapter's last verse (1 for a book the versification doesn't define, 0 for a chapter it doesn't have).</summary>
		public int LastVerse { get { return versification?.GetLastVerse(bookNum, chapterNum) ?? 1; } }

		/// <summary>A copy of this reference.</summary>
		public VerseRef Clone()
		{
			return this;
		}

		/// <summary>Each verse a range or sequence names: "1-3" gives 1, 2 and 3; "1,3" gives 1 and 3.</summary>
		public IEnumerable<VerseRef> AllVerses(bool orderSegments)
		{
			var verses = new List<VerseRef>();
			foreach (string part in Verse.Split(','))
			{
				string[] range = part.Split('-');
				VerseRef first = this;
				first.Verse = range[0];
				verses.Add(first);
				if (range.Length < 2)
					continue;
				VerseRef last = this;
				last.Verse = range[1];
				for (int num = first.VerseNum + 1; num < last.VerseNum; num++)
				{
					VerseRef between = this;
					between.VerseNum = num;
					verses.Add(between);
				}
				if (last.VerseNum > first.VerseNum)
					verses.Add(last);
			}
			return verses;
		}

		/// <summary>The segment of a single verse ("a" of "3a"), else "".</summary>
		public string Segment()
		{
			string text = Verse;
			int digits = text.TakeWhile(char.IsDigit).Count();
			return digits == 0 || text.IndexOfAny(new[] { '-', ',' }) >= 0 ? "" : text.Substring(digits);
		}

		/// <summary>The segment, where it is one of <paramref name="validSegments"/>, else "".</summary>
		public string Segment(string[] validSegments)
		{
			string segment = Segment();
			return validSegments.Contains(segment) ? segment : "";
		}

		/// <summary>The segments the versification defines for this verse, else <paramref name="defaultSegments"/>.</summary>
		public string[] GetSegments(string[] defaultSegments)
		{
			return versification?.GetSegments(BBBCCCVVV) ?? defaultSegments;
		}

		/// <summary>Drops the segment and range, keeping the first verse number.</summary>
		public void Simplify()
		{
			verse = null;
		}

		/// <summary>
		/// Moves to the next verse (the next segment where the versification defines segments), over the end
		/// of a chapter to verse 1 of the next; false, leaving the reference as it was, past the book's end.
		/// </summary>
		public bool NextVerse()
		{
			string[] segments = versification?.GetSegments(BBBCCCVVV);
			int segmentIndex = segments == null ? -1 : Array.IndexOf(segments, Segment());
			if (segments != null && segmentIndex + 1 < segments.Length)
			{
				Verse = verseNum + segments[segmentIndex + 1];
				return true;
			}
			if (verseNum < LastVerse)
				VerseNum = verseNum + 1;
			else if (chapterNum < LastChapter)
			{
				chapterNum++;
				VerseNum = 1;
			}
			else
				return false;
			segments = versification?.GetSegments(BBBCCCVVV);
			if (segments != null)
				Verse = verseNum + segments[0];
			return true;
		}

		/// <summary>
		/// Moves to the next verse within <paramref name="books"/>, skipping excluded verses if asked;
		/// false, leaving the reference as it was, past the last one.
		/// </summary>
		public bool NextVerse(BookSet books, bool skipExcluded)
		{
			VerseRef next = this;
			do
			{
				if (!next.NextVerse())
				{
					int nextBook = books.FirstOrDefault(book => book > next.bookNum);
					if (nextBook == 0)
						return false;
					next = new VerseRef(nextBook, 1, 1, versification);
				}
			}
			while (!books.Contains(next.bookNum) || skipExcluded && next.IsExcluded);
			this = next;
			return true;
		}

		/// <summary>Moves one verse back (verse 1 goes to verse 0).</summary>
		public void PreviousVerse()
		{
			VerseNum = verseNum - 1;
		}

		/// <summary>
		/// Compares by book, chapter and verse, then, if asked, the last verse of a range and the segment
		/// (by its place in <paramref name="segmentOrder"/>, else by its text).
		/// </summary>
		public int CompareTo(VerseRef other, string[] segmentOrder, bool compareAllVerses, bool compareSegments)
		{
			int result = BBBCCCVVV.CompareTo(other.BBBCCCVVV);
			if (result == 0 && compareAllVerses)
				result = AllVerses(false).Last().VerseNum.CompareTo(other.AllVerses(false).Last().VerseNum);
			if (result != 0 || !compareSegments)
				return result;
			string segment = Segment();
			string otherSegment = other.Segment();
			int index = segmentOrder == null ? -1 : Array.IndexOf(segmentOrder, segment);
			int otherIndex = segmentOrder == null ? -1 : Array.IndexOf(segmentOrder, otherSegment);
			return index >= 0 && otherIndex >= 0 ? index.CompareTo(otherIndex) : string.CompareOrdinal(segment, otherSegment);
		}

		/// <summary>True when the left reference comes first.</summary>
		public static bool operator <(VerseRef left, VerseRef right)
		{
			return left.CompareTo(right, null, true, true) < 0;
		}

		/// <summary>True when the left reference comes last.</summary>
		public static bool operator >(VerseRef left, VerseRef right)
		{
			return left.CompareTo(right, null, true, true) > 0;
		}

		/// <summary>True for the same book, chapter and verse as written.</summary>
		public bool Equals(VerseRef other)
		{
			return bookNum == other.bookNum && chapterNum == other.chapterNum && verseNum == other.verseNum && Verse == other.Verse;
		}

		/// <summary>True for the same book, chapter and verse as written.</summary>
		public override bool Equals(object obj)
		{
			return obj is VerseRef other && Equals(other);
		}

		/// <summary>A hash of book, chapter and verse number.</summary>
		public override int GetHashCode()
		{
			return BBBCCCVVV;
		}

		/// <summary>The reference as "GEN 1:3".</summary>
		public override string ToString()
		{
			return IsDefault ? "" : Canon.BookNumberToId(bookNum) + " " + Chapter + ":" + Verse;
		}
	}
}
