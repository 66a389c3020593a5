using Paratext.Data.Checking;
using PtxUtils;
using SIL.Scripture;

namespace Paratext.Checks
{
	/// <summary>
	/// Receives the errors a check finds; the caller of the checks implements it.
	/// </summary>
	public interface IRecordCheckError
	{
		/// <summary>Records one error: where it is, the text it is about and its message (starting with "#").</summary>
		void RecordError(VerseRef vref, string selectedText, int offset, string message, Enum<CheckType> checkType,
			Enum<MessageId> messageId, VerseListItemType itemType);
	}
}
