// Stand-in for Paratext.Data.Checking.CheckingStatus: one check's result for one book.
namespace Paratext.Data.Checking
{
	/// <summary>The result of one check on one book, with the hash of the text it ran on.</summary>
	public class CheckingStatus
	{
		/// <summary>A result.</summary>
		public CheckingStatus(string bookId, string checkName, string md5, int errors, int deniedErrors)
		{
			BookId = bookId;
			CheckName = checkName;
			MD5 = md5;
			Errors = errors;
			DeniedErrors = deniedErrors;
		}

		/// <summary>The book's id.</summary>
		public string BookId { get; }

		/// <summary>The check's name.</summary>
		public string CheckName { get; }

		/// <summary>The hash of the book's text.</summary>
		public string MD5 { get; }

		/// <summary>The errors not denied.</summary>
		public int Errors { get; }

		/// <summary>The denied errors.</summary>
		public int DeniedErrors { get; }
	}
}
