// Stand-in for Paratext.Data.Checking.ErrorMessageDenials: the project's ErrorMessageDenials.txt.
using System.Collections.Generic;
using System.IO;
using PtxUtils;
using SIL.Scripture;

namespace Paratext.Data.Checking
{
	/// <summary>
	/// The errors the user denied, one a line: message id, reference, message and selected text, tab separated
	/// ("CV_VerseDuplicated	GEN 1:4	#Duplicated verse	").
	/// </summary>
	public class ErrorMessageDenials
	{
		private readonly HashSet<string> denials = new HashSet<string>();

		/// <summary>The project's denials.</summary>
		public static ErrorMessageDenials Get(ScrText scrText)
		{
			var result = new ErrorMessageDenials();
			string path = Path.Combine(scrText.Folder, "ErrorMessageDenials.txt");
			if (File.Exists(path))
				result.denials.UnionWith(File.ReadAllLines(path));
			return result;
		}

		/// <summary>True when the user denied this error.</summary>
		public bool IsDenied(Enum<MessageId> messageId, VerseRef vref, string message, string selectedText)
		{
			return denials.Contains(messageId + "\t" + vref + "\t" + message + "\t" + selectedText);
		}
	}
}
