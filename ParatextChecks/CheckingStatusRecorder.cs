/*
 * Records per-book checking results in the project's checking statuses, each under its book and
 * check name with a hash of the book's text. The first record call loads message denials, the
 * statuses store and the edit permission, and users without a non-observer role record nothing.
 * RecordOneCheck may be called again and again with the same growing error list. It remembers how
 * far it has already counted each list, counts only the items added since then, and adds them to
 * running totals per book and check, so each stored status holds the total count so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Paratext.Data;
using Paratext.Data.Checking;
using Paratext.Data.Find;
using PtxUtils;
using SIL.Scripture;

namespace Paratext.Checks
{
	public class CheckingStatusRecorder
	{
		#region Variables
		/// <summary>
		/// Each book's text hash is computed on the first record for that book and then reused for
		/// the life of this recorder.
		/// </summary>
		private readonly Dictionary<string,string> md5s = new Dictionary<string, string>();
		private readonly ScrText scrText;
		protected ErrorMessageDenials denials;
		private CheckingStatuses checkingStatuses;
		private bool canEdit;
		private readonly Dictionary<string, int> runningErrorCount = new Dictionary<string, int>();
		private readonly Dictionary<string, int> runningDeniedErrorCount = new Dictionary<string, int>();
		/// <summary>
		/// Keyed by the list object itself, so a caller must pass the same list instance to have
		/// only its new items counted.
		/// </summary>
		private Dictionary<IReadOnlyList<VerseListItem>, ListStateInfo> previousVerseListStates =
			new Dictionary<IReadOnlyList<VerseListItem>, ListStateInfo>();
		#endregion

		public CheckingStatusRecorder(ScrText scrText)
		{
			if (scrText.IsResourceProject)
			{
				throw new ArgumentException("Can not record checking results for a resource");
			}
			this.scrText = scrText;
		}

		private void RecordCheck(int bookNum, string checkName, int errorCount, int deniedErrorCount)
		{
			string bookId = Canon.BookNumberToId(bookNum);

			if (!md5s.ContainsKey(bookId))
				md5s.Add(bookId, StringUtils.FindHashHex(scrText.GetText(bookNum), 0));

			checkingStatuses.PutCheckingStatus(new CheckingStatus(bookId,
				checkName, md5s[bookId], errorCount, deniedErrorCount));
		}

		/// <summary>
		/// This version is for checks that don't have error messages that need to be denied.
		/// This is currently true of manuscript checks as well as things like Capitalization
		/// and Punctuation Whitespace.
		/// It just records a pass even if there are no errors displayed for a particular check.
		/// </summary>
		/// <param name="bookNum"></param>
		/// <param name="checkType"></param>
		public void RecordSuccessfulCheck(int bookNum, Enum<CheckType> checkType, int deniedErrorCount)
		{
			// Denials doubles as the flag for whether Initialize has run.
			if (denials == null)
				Initialize();
			if (!canEdit)
				return;
			RecordCheck(bookNum, checkType.ToString(), 0, deniedErrorCount);
		}

		/// <summary>
		/// Records the results of running a single check.
		/// </summary>
		public void RecordOneCheck(IReadOnlyList<VerseListItem> errorList, int bookNum, Enum<CheckType> checkType)
		{
			if (denials == null)
				Initialize();
			if (!canEdit)
				return;

			ListStateInfo stateInfo;
			// If the list has shrunk, or the item where the last call stopped has changed, the
			// list is treated as new and counted from the start; for example, 5 items seen before
			// and 3 now resets Count to 0.
			if (!previousVerseListStates.TryGetValue(errorList, out stateInfo))
				previousVerseListStates[errorList] = stateInfo = new ListStateInfo { Count = 0 };
			else if (errorList.Count < stateInfo.Count
				|| (stateInfo.Count > 0 && errorList[stateInfo.Count - 1] != stateInfo.LastItem))
			{
				stateInfo.Count = 0;
			}

			string bookString = Canon.BookNumberToId(bookNum);
			string checkName = checkType.ToString();
			string key = bookString + " " + checkName;

			int errorCount;
			int deniedErrorCount;

			// An overflow list is counted without checking for denials, and a call with no new
			// items records nothing.
			if (ListHasOverflow(errorList))
			{
				if (errorList.Count == stateInfo.Count)
					return;
				errorCount = errorList.Count - stateInfo.Count;
				stateInfo.Count = errorList.Count;
				deniedErrorCount = 0;
			}
			else
			{
				if (errorList.Skip(stateInfo.Count).Any(i => new VerseRef(i.BBBCCCVVV()).BookNum != bookNum))
					throw new InvalidOperationException("New items in errorList passed to RecordOneCheck must all be for the specified book.");
				errorCount = errorList.Skip(stateInfo.Count).Count(item => !denials.IsDenied(
					item.MessageID, item.Selection.VerseRef, item.Message, item.Selection.SelectedText));
				// Worked example: 10 items with 4 seen before, of which 4 of the 6 new items are
				// not denied, gives errorCount 4 and deniedErrorCount 2.
				deniedErrorCount = errorList.Count - stateInfo.Count - errorCount;
				stateInfo.Count = errorList.Count;
			}

			// Both totals are always written together, so a key present in one dictionary is also
			// present in the other.
			if (runningErrorCount.ContainsKey(key))
			{
				errorCount += runningErrorCount[key];
				deniedErrorCount += runningDeniedErrorCount[key];
			}
			runningErrorCount[key] = errorCount;
			runningDeniedErrorCount[key] = deniedErrorCount;

			RecordCheck(bookNum, checkName, errorCount, deniedErrorCount);
			// Stored after recording, so the next call can tell whether the list was extended or
			// replaced.
			stateInfo.LastItem = errorList.LastOrDefault();
		}

		private static bool ListHasOverflow(IReadOnlyList<VerseListItem> errorList)
		{
			// A list counts as overflowing when its last item has no selection and a message
			// starting with "## ".
			if (errorList.Count == 0)
				return false;
			VerseListItem lastItem = errorList[errorList.Count - 1];
			return lastItem.Selection == null && lastItem.Message.StartsWith("## ", StringComparison.Ordinal);
		}

		private void Initialize()
		{
			denials = ErrorMessageDenials.Get(scrText);
			checkingStatuses = CheckingStatuses.Get(scrText);
			canEdit = scrText.Permissions.HaveRoleNotObserver;
		}

		private class ListStateInfo
		{
			public int Count { get; set; }
			public VerseListItem LastItem { get; set; }
		}
	}
}
