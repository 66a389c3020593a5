using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PtxUtils
{
	public static class ListUtils
	{
		/// <summary>
		/// Create a string from the numbers in the list by combining ranges that are sequential,
		/// separating items by ", " and separating rangs by "-".
		/// </summary>
		public static string CreateRangeString(IEnumerable<int> numList, Func<int, string> numToStringFunc)
		{
			// A maxNum of 0 means no limit on the number of ranges.
			return CreateRangeString(numList, 0, numToStringFunc);
		}

		/// <summary>
		/// Create a string from the numbers in the list by combining ranges that are sequential,
		/// separating items by ", " and separating rangs by "-".
		/// </summary>
		public static string CreateRangeString(IEnumerable<int> numList, int maxNum, Func<int, string> numToStringFunc)
		{
			// -1 marks that no number has been seen yet.
			var preNum = -1;
			var startNum = -1;
			var cnt = 0;
			var intsAsString = new StringBuilder();
			// Sorting first lets runs be found whatever the input order. A repeated number neither
			// breaks nor extends a run, so {5, 1, 2, 3, 3, 7} gives "1-3, 5, 7".
			foreach (var num in numList.OrderBy(c => c))
			{
				if (startNum == -1)
					startNum = num;
				else if (preNum != -1 && num != preNum + 1 && num != preNum)
				{
					if (startNum != preNum)
						intsAsString.Append(numToStringFunc(startNum)).Append('-').Append(numToStringFunc(preNum));
					else
						intsAsString.Append(numToStringFunc(startNum));
					cnt++;
					// maxNum counts ranges written, not numbers. With maxNum 2, {1, 2, 4, 6} gives
					// "1-2, 4...". The "..." is added only when a later range exists.
					if (maxNum > 0 && cnt >= maxNum)
					{
						intsAsString.Append("...");
						return intsAsString.ToString();
					}
					intsAsString.Append(", ");
					startNum = num;
				}
				preNum = num;
			}
			// Only a gap writes a run inside the loop, so the last run is written here. An empty
			// list gives "".
			if (startNum != -1)
			{
				if (preNum != -1 && startNum != preNum)
					intsAsString.Append(numToStringFunc(startNum)).Append('-').Append(numToStringFunc(preNum));
				else
					intsAsString.Append(numToStringFunc(startNum));
			}
			return intsAsString.ToString();
		}

		/// <summary>
		/// Compares counts and checks each item is in both lists, but not how often it occurs. {1,
		/// 1, 2} and {1, 2, 2} count as the same. Two null lists are equal; one null list is not.
		/// </summary>
		public static bool ListsContainSameValues<T>(List<T> list1, List<T> list2)
		{
			if (list1 == null && list2 == null)
				return true;
			if (list1 == null || list2 == null)
				return false;
			return list1.Count == list2.Count && list2.TrueForAll(i => list1.Contains(i)) && list1.TrueForAll(i => list2.Contains(i));
		}

		public static void AddRange<T>(this List<T> tList, int index, IEnumerable<T> items)
		{
			// ToArray reads all of items before the list changes. Inserting in reverse at the same
			// index leaves the items in their original order, starting at index.
			foreach (var val in items.ToArray().Reverse())
				tList.Insert(index, val);
		}

		/// <summary>
		/// Compares two collections and returns whether or not the items contained in each are the same.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="first"></param>
		/// <param name="second"></param>
		/// <param name="comparer">If null, will use the default comparitor.</param>
		/// <returns></returns>
		/// <remarks>
		/// As a description it says, "Compare sets of items, <b>ignoring counts</b> (rather than collections of items, ignoring order)."
		/// (emphasis added)
		///
		/// In other words, it ignores multiple occurrences of the same item.
		/// </remarks>
		public static bool KeyedSetsEqual<T>(this ICollection<T> first, ICollection<T> second, IEqualityComparer<T> comparer = null)
		{
			if (first == null)
				throw new ArgumentNullException(nameof(first));
			if (second == null)
				throw new ArgumentNullException(nameof(second));

			if (ReferenceEquals(first, second))
				return true;

			// Collections of different Count are never equal, even if they hold the same distinct
			// items.
			if (first.Count != second.Count)
				return false;

			if (comparer != null)
				return first.All(i => second.Contains(i, comparer)) && second.All(i => first.Contains(i, comparer));

			// Each collection's own Contains is used here, so a HashSet's own comparer applies.
			return first.All(second.Contains) && second.All(first.Contains);
		}

		/// <summary>
		/// Swaps two items in an IList
		/// </summary>
		public static void Swap<T>(this IList<T> list, int firstIndex, int secondIndex)
		{
			// Out-of-range or equal indices are ignored rather than throwing.
			if (firstIndex < 0 || secondIndex < 0 || firstIndex >= list.Count || secondIndex >= list.Count || firstIndex == secondIndex)
				return;
			var tmp = list[firstIndex];
			list[firstIndex] = list[secondIndex];
			list[secondIndex] = tmp;
		}

		/// <summary>
		/// Parses command line parameters given in string format into a List of integers.
		/// </summary>
		/// <param name="chapterStr">A string that specifies which chapters are to be
		/// extracted. Can be a single chapter number e.g. 12, or a range of chaters e.g. 13-15,
		/// or a comma separated sequence e.g. 12,13,18-24
		/// </param>
		/// <remarks>
		/// This does not allow negative numbers, so if you would normally allow those, then
		/// don't use this method.
		/// </remarks>
		public static List<int> ParseIntegerList(string chapterStr)
		{
			// This method parses the following three formats for chapter specification.
			//	ch#						e.g.  1				(single chapter specification
			//	ch#-ch#					e.g.  1-3			(chapter range specification)
			//	ch#,ch#[,ch#...]		e.g.  1,2,3 or 1,3	(chapter sequence specification
			// Illegal formats throw an ArgumentException.
			var intList = new List<int>();

			// Null and empty both throw ArgumentException, not ArgumentNullException.
			if (string.IsNullOrEmpty(chapterStr))
				throw new ArgumentException("No chapters specified");
			chapterStr = chapterStr.Trim();
			var chapParams = chapterStr.Split(',');
			// If we're expecting a sequence, brute-force scan it to ensure that it
			// does not contain any empty strings.
			// e.g. it protects against ",," (which is otherwise not caught as illegal.
			if (chapterStr.Contains(','))
			{
				// Every item of a sequence must be non-empty, so "1,,2" and "1," throw.
				for (int i = 0; i < chapParams.Length; i++)
				{
					if (string.IsNullOrEmpty(chapParams[i]))
						throw new ArgumentException("Invalid chapter sequence: " + chapterStr);
				}
			}
			for (var i = 0; i < chapParams.Length; i++)
			{
				var cp = chapParams[i];
				var subparam = cp.Split('-');
				// If we will be handling a range, ensure only two chapter numbers are provided.
				// If we find more than two, or less than two, declare it bogus.
				// Empty strings are also bogus.
				if (cp.Contains('-'))
				{
					// "1-2-3", "-3" and "3-" all throw. This is why negative numbers cannot be
					// given.
					if (subparam.Length != 2 || string.IsNullOrEmpty(subparam[0]) ||
						string.IsNullOrEmpty(subparam[1]))
					{
						throw new ArgumentException("Invalid chapter range: " + cp);
					}
				}
				// A range's end must be greater than its start, so "5-5" throws as well as "6-1".
				var startCh = 0;
				var endCh = 0;
				var ch = 0;
				// Parse the number(s).
				// This code iterates once for the single chapter case, and twice for the
				// range case.
				for (var j = 0; j < subparam.Length; j++)
				{
					// Trimming each part allows spaces around numbers, as in "1, 3 - 5".
					var numberToParse = subparam[j].Trim();
					ch = 0;
					// Manually parse each number, left to right.
					for (var k = 0; k < numberToParse.Length; k++)
					{
						var chapterDigit = numberToParse[k];
						// Protect against invalid, non-digit chapter numbers.
						// This is the only way to ensure that the string is pure numbers.
						if (chapterDigit < '0' || chapterDigit > '9')
						{
							throw new ArgumentException("Invalid character in chapter number: " + chapterDigit);
						}
						// Builds the value one digit at a time: "24" gives 2, then 2 * 10 + 4 =
						// 24.
						ch = (ch * 10) + (chapterDigit - '0');
					}
					// Record the last two chapter numbers read, which will function as
					// the chapter range start and stop.
					if (j == 0)
						startCh = ch;
					else
						endCh = ch;
				}
				// Handle a chapter range
				if (subparam.Length == 2)
				{
					// If we have been fed an invalid range, e.g. 6-1, throw.
					if (endCh <= startCh)
						throw new ArgumentException("Invalid chapter range: " + cp);
					// List all chapters in the specified range.
					for (var cr = startCh; cr <= endCh; ++cr)
						intList.Add(cr);
				}
				else
				{
					intList.Add(ch);
				}
			}
			// Numbers come out in the order given, with no sorting or removal of repeats. "3,1-3"
			// gives 3, 1, 2, 3.
			return intList;
		}

		/// <summary>
		/// Returns the only item, or the default value if there are no items or more than one item.
		/// </summary>
		public static T SingleOrDefaultIfMultiple<T>(this IEnumerable<T> items)
		{
			// A collection is decided by Count alone, without enumerating it.
			var collection = items as ICollection<T>;
			if (collection != null)
				return collection.Count == 1 ? collection.First() : default(T);

			// Reads at most two items, so a long or endless sequence is not walked. For value
			// types, a returned default cannot be told from a real default item.
			using (var enumerator = items.GetEnumerator())
			{
				if (!enumerator.MoveNext())
					return default(T);
				var first = enumerator.Current;
				return enumerator.MoveNext() ? default(T) : first;
			}
		}

		/// <summary>
		/// Returns the index of the first item equal to the specified item, or -1 if not found.
		/// </summary>
		public static int IndexOf<T>(this IReadOnlyList<T> items, T itemToLookFor)
		{
			for (var i = 0; i < items.Count; i++)
			{
				// The static object.Equals lets null match null and uses T's own Equals override.
				if (Equals(items[i], itemToLookFor))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Enumerate all combinations of items from an arbitrary number of Lists of arbitrary length.
		/// </summary>
		/// <param name="sourceLists"></param>
		/// <returns></returns>
		public static IEnumerable<List<T>> CombinationsFromLists<T>(List<List<T>> sourceLists)
		{
			// No lists gives no combinations at all.
			if (sourceLists.Count == 0)
				yield break;

			if (sourceLists.Count == 1)
			{
				var firstList = sourceLists[0];

				// A single empty list gives one empty combination.
				if (firstList.Count == 0)
				{
					yield return new List<T>();
				}
				else
				{
					foreach (var item in firstList)
						yield return new List<T>() { item };
				}
			}
			else
			{
				// The combinations of the remaining lists are produced again for each item of the
				// first list. Each result is a new list, so callers may change it. {{1, 2}, {3,
				// 4}} gives [1, 3], [1, 4], [2, 3], [2, 4].
				var sublist = sourceLists.Skip(1).ToList();
				foreach (var i in sourceLists[0])
				{
					foreach (var combination in CombinationsFromLists(sublist))
					{
						var newCombi = combination.ToList();
						newCombi.Insert(0, i);
						yield return newCombi;
					}
				}
			}
		}
	}
}
