// Stand-in for Paratext.Data.Find.VerseListItem: one line of a list of errors.
using Paratext.Data.Checking;
using PtxUtils;
using SIL.Scripture;

namespace Paratext.Data.Find
{
	/// <summary>An error in a list: a message at a selection; an overflow item has none and a message starting "## ".</summary>
	public class VerseListItem
	{
		/// <summary>An error at a verse.</summary>
		public VerseListItem(VerseRef verseRef, string selectedText, string message, Enum<MessageId> messageId)
		{
			Selection = new ScriptureSelection(verseRef, selectedText);
			Message = message;
			MessageID = messageId;
		}

		/// <summary>An item with no selection, such as "## too many errors".</summary>
		public VerseListItem(string message)
		{
			Message = message;
		}

		/// <summary>The message.</summary>
		public string Message { get; }

		/// <summary>The message's id.</summary>
		public Enum<MessageId> MessageID { get; }

		/// <summary>Where the error is; null for an overflow item.</summary>
		public ScriptureSelection Selection { get; }

		/// <summary>The reference as a BBBCCCVVV number (0 without a selection).</summary>
		public int BBBCCCVVV()
		{
			return Selection?.VerseRef.BBBCCCVVV ?? 0;
		}
	}
}
