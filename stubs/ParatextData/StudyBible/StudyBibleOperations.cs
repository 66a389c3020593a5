// Stand-in for Paratext.Data.StudyBible.StudyBibleOperations: the project's StudyBibleAdditions.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SIL.Scripture;

namespace Paratext.Data.StudyBible
{
	/// <summary>The Study Bible additions of a project, one a line: "GEN 1:2", a tab, then the USFM.</summary>
	public class StudyBibleOperations
	{
		private readonly ScrText scrText;

		internal StudyBibleOperations(ScrText scrText)
		{
			this.scrText = scrText;
		}

		/// <summary>The additions that pass the filter, in the file's order.</summary>
		public IEnumerable<UsfmModify> GetSelectedAdditions(Func<UsfmModify, bool> filter, bool includeHidden)
		{
			string path = Path.Combine(scrText.Folder, "StudyBibleAdditions.txt");
			if (!File.Exists(path))
				return Enumerable.Empty<UsfmModify>();
			var additions = new List<UsfmModify>();
			foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('\t')))
			{
				string[] parts = line.Split('\t', 2);
				string[] reference = parts[0].Trim().Split(' ', ':');
				var vref = new VerseRef(Canon.BookIdToNumber(reference[0]), int.Parse(reference[1]), int.Parse(reference[2]),
					scrText.Settings.Versification);
				additions.Add(new UsfmModify(vref, parts[1]));
			}
			return additions.Where(filter).ToList();
		}
	}
}
