using System;
using Paratext.Data.Checking;
using PtxUtils;

namespace Paratext.Checks.References
{
	/// <summary>This class contains information about errors detected in reference text.</summary>
	public sealed class ReferenceError
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceError" /> class.
		/// </summary>
		/// <param name="message">The Warning or Error message.</param>
		/// <param name="messageId">The message identifier.</param>
		/// <param name="offset">The offset of the error/warning in the check text.</param>
		/// <param name="errorText">The error text (section of the check text which caused the error/warning).</param>
		public ReferenceError(string message, Enum<MessageId> messageId, int offset, string errorText)
		{
			// This is the only constructor that adds the "#" prefix. It does not pass message
			// through string.Format, so any braces in it are kept literally.
			ErrorMessage = "#" + message;
			MessageID    = messageId;
			Offset       = offset;
			ErrorText    = errorText;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceError"/> class.
		/// </summary>
		/// <param name="message">The Warning or Error message.</param>
		/// <param name="messageParam">A message parameter to be substituted in.</param>
		/// <param name="messageId">The message identifier.</param>
		/// <param name="isRtl">if set to <c>true</c> [it is a Right to Left (RtL) script].</param>
		/// <param name="offset">The offset of the error/warning in the check text.</param>
		/// <param name="errorText">The error text (section of the check text which caused the error/warning).</param>
		public ReferenceError(string message, string messageParam, Enum<MessageId> messageId, bool isRtl, int offset, string errorText)
		{
			// If messageParam is null, message is used verbatim, so any placeholders stay in the
			// text. Otherwise {0} is the parameter and {1} is the RTL marker. For example, "Bad
			// {0}{1}" with "5" and isRtl true becomes "Bad 5~~".
			ErrorMessage = (messageParam != null) ? String.Format(message, messageParam, GetRtlStr(isRtl)) : message;
			MessageID    = messageId;
			Offset       = offset;
			ErrorText    = errorText;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceError"/> class, with the given
		/// replacements are substituted in the given order.
		/// </summary>
		/// <param name="message">The Warning or Error message.</param>
		/// <param name="messageParam1">The first message parameter, which may be substituted in.</param>
		/// <param name="messageParam2">The second message parameter, which may be substituted in.</param>
		/// <param name="messageId">The message identifier.</param>
		/// <param name="isRtl">if set to <c>true</c> [it is a Right to Left (RtL) script].</param>
		/// <param name="offset">The offset.</param>
		/// <param name="errorText">The error text.</param>
		public ReferenceError(string message, string messageParam1, string messageParam2, Enum<MessageId> messageId, bool isRtl, int offset, string errorText)
		{
			// {0} and {1} take the parameters and {2} takes the RTL marker. A placeholder index
			// above {2} makes string.Format throw FormatException.
			ErrorMessage = string.Format(message, messageParam1, messageParam2, GetRtlStr(isRtl));
			MessageID    = messageId;
			Offset       = offset;
			ErrorText    = errorText;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceError"/> class, with the given
		/// replacements are substituted in the given order.
		/// </summary>
		/// <param name="message">The Warning or Error message.</param>
		/// <param name="messageParam1">The first message parameter, which may be substituted in.</param>
		/// <param name="messageParam2">The second message parameter, which may be substituted in.</param>
		/// <param name="messageParam3">The third message parameter, which may be substituted in.</param>
		/// <param name="messageId">The message identifier.</param>
		/// <param name="isRtl">if set to <c>true</c> [it is a Right to Left (RtL) script].</param>
		/// <param name="offset">The offset.</param>
		/// <param name="errorText">The error text.</param>
		public ReferenceError(string message, string messageParam1, string messageParam2, string messageParam3, Enum<MessageId> messageId, bool isRtl, int offset, string errorText)
		{
			// {0} to {2} take the parameters and {3} takes the RTL marker, so the marker's
			// position in the output is set by the message text.
			ErrorMessage = string.Format(message, messageParam1, messageParam2, messageParam3, GetRtlStr(isRtl));
			MessageID    = messageId;
			Offset       = offset;
			ErrorText    = errorText;
		}

		/// <summary>
		/// Return a string representing this error.
		/// </summary>
		public override string ToString()
		{
			return ErrorMessage + ", ErrorText: " + ErrorText + ", Offset: " + Offset;
		}

		private static string GetRtlStr(bool isRtl)
		{
			// For left-to-right text this returns an empty string, so the RTL placeholder
			// disappears from the formatted message.
			return isRtl ? "~~" : "";
		}

		/// <summary>error message</summary>
		public readonly string ErrorMessage;

		/// <summary>The message id</summary>
		public readonly Enum<MessageId> MessageID;

		/// <summary>the offset of the error  in the string</summary>
		public readonly int Offset;

		/// <summary>
		/// The text that caused the error. This is always the subsection of the checked text that failed the check.
		/// </summary>
		public readonly string ErrorText;
	}
}
