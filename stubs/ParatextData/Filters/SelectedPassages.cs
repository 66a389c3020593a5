// Stand-in for Paratext.Data.Filters.SelectedPassages: the books chosen for checking.
using SIL.Scripture;

namespace Paratext.Data.Filters
{
	/// <summary>The passages chosen, here whole books.</summary>
	public class SelectedPassages
	{
		/// <summary>Chooses the books.</summary>
		public SelectedPassages(BookSet books)
		{
			Books = books;
		}

		/// <summary>The books chosen.</summary>
		public BookSet Books { get; }
	}
}
