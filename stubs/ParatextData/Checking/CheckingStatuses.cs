// Stand-in for Paratext.Data.Checking.CheckingStatuses: the project's CheckingStatus.ini, a section a book.
using System.IO;
using PtxUtils;

namespace Paratext.Data.Checking
{
	/// <summary>The checking results of a project, one a book and check: "[GEN]" then "ChapterVerse=md5,errors,denied".</summary>
	public class CheckingStatuses
	{
		private readonly IniLines statuses = new IniLines();
		private readonly string path;

		private CheckingStatuses(ScrText scrText)
		{
			path = Path.Combine(scrText.Folder, "CheckingStatus.ini");
			if (File.Exists(path))
				statuses.LoadIfChanged(path);
		}

		/// <summary>The project's results.</summary>
		public static CheckingStatuses Get(ScrText scrText)
		{
			return new CheckingStatuses(scrText);
		}

		/// <summary>Keeps the result in place of the book's earlier one for the check, and saves.</summary>
		public void PutCheckingStatus(CheckingStatus status)
		{
			statuses.Write(status.BookId, status.CheckName, status.MD5 + "," + status.Errors + "," + status.DeniedErrors);
			statuses.Save(path);
		}
	}
}
