/*
 * Finds a longest common subsequence of two lists under a caller-supplied equality test. Find
 * stores the inputs in fields, GetLCSTable fills a table of prefix match lengths, and GetMatches
 * walks back from both lists' ends. The result holds one entry per listA item: its matched listB
 * index, or -1. For example, A=[x,y] and B=[y] give [-1,0].
 */
using System.Collections.Generic;

namespace PtxUtils
{
	public class LongestCommonSubsequenceFinder<AType, BType>
	{
		/// <summary>
		/// Check if items are equal as defined in delegate function
		/// </summary>
		/// <param name="typeA"></param>
		/// <param name="typeB"></param>
		/// <returns></returns>
		public delegate bool AreEqual(AType typeA, BType typeB);

		/// <summary>
		/// Get all common subsequences. Excluded Items are less than 0.
		/// </summary>
		/// <param name="listA"></param>
		/// <param name="listB"></param>
		/// <param name="areEqual"></param>
		/// <returns></returns>
		public List<int> Find(List<AType> listA, List<BType> listB, AreEqual areEqual)
		{
			this.listA = listA;
			this.listB = listB;
			this.areEqual = areEqual;
			result = new List<int>();
			GetLCSTable();
			// Empty listA starts at -1 and yields an empty result.
			GetMatches(listA.Count - 1, listB.Count - 1);
			return result;
		}

		private void GetMatches(int aPosition, int bPosition)
		{
			var done = false;
			while (!done)
			{
				// Once listB is used up, each remaining listA item is unmatched.
				if (aPosition >= 0 && bPosition < 0)
				{
					result.Insert(0, -1);
					--aPosition;
				}
				else if (aPosition < 0)
				{
					done = true;
				}
				else if (areEqual(listA[aPosition], listB[bPosition]))
				{
					// prepend result
					result.Insert(0, bPosition);
					--aPosition;
					--bPosition;
				}
				else if (table[aPosition + 1, bPosition] < table[aPosition, bPosition + 1])
				{
					// Dropping this listA item keeps a longer match, so it gets -1.
					result.Insert(0, -1);
					--aPosition;
				}
				else
				{
					--bPosition;
				}
			}
		}

		private void GetLCSTable()
		{
			// Row and column 0 stand for empty prefixes, so table[i,j] covers the first i and j
			// items.
			table = new int[listA.Count + 1,listB.Count + 1];
			for (var i = 0; i < table.GetLength(0); i++)
				table[i, 0] = 0;
			for (var j = 0; j < table.GetLength(1); j++)
				table[0, j] = 0;
			for (var i = 1; i < table.GetLength(0); i++)
			{
				for (var j = 1; j < table.GetLength(1); j++)
				{
					if (areEqual(listA[i - 1], listB[j - 1]))
						table[i, j] = table[i - 1, j - 1] + 1;
					else if (table[i, j - 1] > table[i - 1, j])
						table[i, j] = table[i, j - 1];
					else
						table[i, j] = table[i - 1, j];
				}
			}
		}

		private List<int> result = new List<int>();
		private List<AType> listA;
		private List<BType> listB;
		private AreEqual areEqual;
		private int[,] table;
	}
}
