// Stand-in for SIL.Scripture.BookSet (SIL's package may not be used): a set of book numbers.
using System.Collections;
using System.Collections.Generic;

namespace SIL.Scripture
{
	/// <summary>A set of book numbers, enumerated in order.</summary>
	public class BookSet : IEnumerable<int>
	{
		private readonly SortedSet<int> books = new SortedSet<int>();

		/// <summary>Adds the book.</summary>
		public void Add(int bookNum)
		{
			books.Add(bookNum);
		}

		/// <summary>True when the book is in the set.</summary>
		public bool Contains(int bookNum)
		{
			return books.Contains(bookNum);
		}

		/// <summary>The books, in order.</summary>
		public IEnumerator<int> GetEnumerator()
		{
			return books.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
