// Stand-in for SIL.Scripture.Canon (SIL's package may not be used): the 66 books' standard ids.
using System;

namespace SIL.Scripture
{
	/// <summary>The books of the canon, by number (1 = GEN … 66 = REV) and three-letter id.</summary>
	public static class Canon
	{
		private static readonly string[] bookIds = (
			"GEN EXO LEV NUM DEU JOS JDG RUT 1SA 2SA 1KI 2KI 1CH 2CH EZR NEH EST JOB PSA PRO ECC SNG ISA JER LAM " +
			"EZK DAN HOS JOL AMO OBA JON MIC NAM HAB ZEP HAG ZEC MAL MAT MRK LUK JHN ACT ROM 1CO 2CO GAL EPH PHP " +
			"COL 1TH 2TH 1TI 2TI TIT PHM HEB JAS 1PE 2PE 1JN 2JN 3JN JUD REV").Split(' ');

		/// <summary>The id of the book number, or "" when it is not one.</summary>
		public static string BookNumberToId(int bookNum)
		{
			return IsCanonical(bookNum) ? bookIds[bookNum - 1] : "";
		}

		/// <summary>The number of the book id, or 0 when it is not one.</summary>
		public static int BookIdToNumber(string id)
		{
			return Array.IndexOf(bookIds, id.ToUpperInvariant()) + 1;
		}

		/// <summary>True for the numbers of the canon's books.</summary>
		public static bool IsCanonical(int bookNum)
		{
			return bookNum >= 1 && bookNum <= bookIds.Length;
		}
	}
}
