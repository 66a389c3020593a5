using System.Collections.Generic;
using Paratext.Checks;
using Paratext.Data.Checking;
using Paratext.Data.Find;
using PtxUtils;
using SIL.Scripture;

namespace Example
{
	/// <summary>
	/// Gathers the errors a check reports as verse list items.
	/// </summary>
	public class ErrorList : IRecordCheckError
	{
		/// <summary>The errors, in the order reported.</summary>
		public List<VerseListItem> Items { get; } = new List<VerseListItem>();

		/// <summary>Keeps the error.</summary>
		public void RecordError(VerseRef vref, string selectedText, int offset, string message, Enum<CheckType> checkType,
			Enum<MessageId> messageId, VerseListItemType itemType)
		{
			Items.Add(new VerseListItem(vref, selectedText, message, messageId));
		}
	}
}
