/*
 * Checks that CheckingStatusRecorder writes one line per check under the book's section of
 * CheckingStatus.ini. Each line holds a hash of the book text, the error count and the denied
 * count. Repeated calls for one book keep running totals. Observers record nothing, and resource
 * projects are refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Paratext.Checks;
using Paratext.Checks.Checks;
using Paratext.Data.Checking;
using Paratext.Data.Find;
using PtxUtils;
using SIL.Scripture;
using Xunit;

namespace Tests
{
	public class CheckingStatusRecorderTests
	{
		/// <summary>
		/// The chapter-verse check finds three errors here: the duplicated 1:1, the gap at 1:2 and
		/// the out-of-order chapter 2.
		/// </summary>
		private const string Book = @"\id GEN \c 1 \p \v 1 a \v 1 a \v 3 c \c 2 \p \v 2 y \v 1 x";

		private static string Status(TestProject project, string check, int errors, int denied)
		{
			// Builds the expected value: check name, then hash of GEN.SFM, error count and denied
			// count, comma-separated.
			return check + "=" + StringUtils.FindHashHex(project.Read("GEN.SFM"), 0) + "," + errors + "," + denied;
		}

		[Fact]
		public void RecordOneCheckSavesTheBooksErrorCountLessTheDeniedOnes()
		{
			var project = new TestProject(Book);
			project.Run(new ChapterVerseCheck());
			Assert.Equal(3, project.Errors.Count);
			// Tab-separated denial of the duplicate: message id, reference, message. After it, 2
			// errors and 1 denied are saved.
			project.Write("ErrorMessageDenials.txt", "CV_VerseDuplicated\tGEN 1:1\t#Duplicated verse\t\n");

			// The argument 1 is the book number, Genesis.
			new CheckingStatusRecorder(project.ScrText).RecordOneCheck(project.Errors, 1, CheckType.ChapterVerse);
			Assert.Contains("[GEN]", project.Read("CheckingStatus.ini"));
			Assert.Contains(Status(project, "ChapterVerse", 2, 1), project.Read("CheckingStatus.ini"));
		}

		[Fact]
		public void RecordOneCheckCountsOnlyNewItemsAndKeepsRunningTotals()
		{
			var project = new TestProject(Book);
			var recorder = new CheckingStatusRecorder(project.ScrText);
			var items = new List<VerseListItem> { Item(1001001) };
			// The second call counts only 1:2 as new, giving 2. The list of 2:1 adds 1 for 3. The
			// list of 1:1 alone then adds 1 for 4, because 1:1 was absent from the call just
			// before. So new means absent from the previous call's list.
			recorder.RecordOneCheck(items, 1, CheckType.ChapterVerse);
			items.Add(Item(1001002));
			recorder.RecordOneCheck(items, 1, CheckType.ChapterVerse);
			Assert.Contains(Status(project, "ChapterVerse", 2, 0), project.Read("CheckingStatus.ini"));

			recorder.RecordOneCheck(new List<VerseListItem> { Item(1002001) }, 1, CheckType.ChapterVerse);
			Assert.Contains(Status(project, "ChapterVerse", 3, 0), project.Read("CheckingStatus.ini"));

			items.RemoveAt(1);
			recorder.RecordOneCheck(items, 1, CheckType.ChapterVerse);
			Assert.Contains(Status(project, "ChapterVerse", 4, 0), project.Read("CheckingStatus.ini"));
		}

		[Fact]
		public void RecordOneCheckCountsAnOverflowListWholeAndOnlyOnce()
		{
			var project = new TestProject(Book);
			var recorder = new CheckingStatusRecorder(project.ScrText);
			var items = new List<VerseListItem> { Item(1001001) };
			recorder.RecordOneCheck(items, 1, CheckType.Capitalization);
			// The "## Too many errors" item marks an overflow list.
			items.AddRange(new[] { Item(1001002), new VerseListItem("## Too many errors") });
			recorder.RecordOneCheck(items, 1, CheckType.Capitalization);
			Assert.Contains(Status(project, "Capitalization", 3, 0), project.Read("CheckingStatus.ini"));
			File.Delete(Path.Combine(project.Folder, "CheckingStatus.ini"));
			// After the file is deleted, the same overflow list is not counted again, so no file
			// is written.
			recorder.RecordOneCheck(items, 1, CheckType.Capitalization);
			Assert.False(File.Exists(Path.Combine(project.Folder, "CheckingStatus.ini")));
		}

		[Fact]
		public void RecordOneCheckRefusesItemsOfAnotherBook()
		{
			var recorder = new CheckingStatusRecorder(new TestProject(Book).ScrText);
			// Items from book 2 cannot be recorded against book 1.
			Assert.Throws<InvalidOperationException>(() =>
				recorder.RecordOneCheck(new List<VerseListItem> { Item(2001001) }, 1, CheckType.ChapterVerse));
		}

		[Fact]
		public void RecordSuccessfulCheckSavesNoErrors()
		{
			var project = new TestProject(Book);
			// The last argument is saved as the denied count, with 0 errors.
			new CheckingStatusRecorder(project.ScrText).RecordSuccessfulCheck(1, CheckType.Capitalization, 2);
			Assert.Contains(Status(project, "Capitalization", 0, 2), project.Read("CheckingStatus.ini"));
		}

		[Fact]
		public void NothingIsRecordedForAnObserverAndNothingCanBeForAResource()
		{
			var observer = new TestProject(Book, settings: "Role=Observer\n");
			var recorder = new CheckingStatusRecorder(observer.ScrText);
			recorder.RecordSuccessfulCheck(1, CheckType.ChapterVerse, 0);
			recorder.RecordOneCheck(new List<VerseListItem> { Item(1001001) }, 1, CheckType.ChapterVerse);
			Assert.False(File.Exists(Path.Combine(observer.Folder, "CheckingStatus.ini")));

			var resource = new TestProject(Book, settings: "ResourceProject=True\n");
			// A resource project cannot have a recorder at all.
			Assert.Throws<ArgumentException>(() => new CheckingStatusRecorder(resource.ScrText));
		}

		private static VerseListItem Item(int bbbcccvvv)
		{
			// The integer is BBBCCCVVV, so 1001002 is GEN 1:2.
			return new VerseListItem(new VerseRef(bbbcccvvv), "", "#Error", MessageId.CV_VerseDuplicated);
		}
	}
}
