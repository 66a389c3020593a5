using System;
using System.IO;
using Paratext.Checks;
using Paratext.Checks.Checks;
using Paratext.Data;
using Paratext.Data.Find;

namespace Example
{
	/// <summary>
	/// Runs the chapter/verse and capitalization checks over each book of the project folder given,
	/// prints each error with its reference, and records the results in the project's CheckingStatus.ini.
	/// </summary>
	public static class Program
	{
		/// <summary>The program's start: <c>Example &lt;project folder&gt;</c>.</summary>
		public static int Main(string[] args)
		{
			if (args.Length != 1 || !Directory.Exists(args[0]))
			{
				Console.Error.WriteLine("Usage: Example <project folder>");
				return 1;
			}
			var scrText = new ScrText(args[0]);
			var source = new ChecksDataSource(scrText);
			var recorder = new CheckingStatusRecorder(scrText);
			foreach (ScriptureCheckBase check in new ScriptureCheckBase[] { new ChapterVerseCheck(), new CapitalizationCheck() })
			{
				check.Initialize(source);
				if (!check.SetupComplete)
					Console.WriteLine(check.Type + ": to check fully, set " + check.LocalizedSetupCommand);
				foreach (int bookNum in source.SelectedPassageSet.Books)
				{
					var errors = new ErrorList();
					source.GetText(bookNum, 0, check.NeededFormat);
					check.Run(bookNum, source, errors);
					foreach (VerseListItem item in errors.Items)
						Console.WriteLine(item.Selection.VerseRef + "\t" + item.Message.TrimStart('#') +
							(item.Selection.SelectedText == "" ? "" : " (" + item.Selection.SelectedText.Trim() + ")"));
					recorder.RecordOneCheck(errors.Items, bookNum, check.Type);
				}
			}
			return 0;
		}
	}
}
