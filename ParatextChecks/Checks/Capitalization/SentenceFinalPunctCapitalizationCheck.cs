using System.Linq;
using NetLoc;
using Paratext.Data;
using Paratext.Data.Checking;
using Paratext.Data.Languages;
using PtxUtils;

namespace Paratext.Checks.Checks
{
	/// <summary>
	/// Finds sentences that start with a lower-case letter: the first letter after a sentence-final punctuation
	/// character (the check parameter "SentenceFinalPunctuation") must be upper case.
	/// </summary>
	public class SentenceFinalPunctCapitalizationCheck : ScriptureCheckBase
	{
		private const string SentenceFinalPunctuationParameterName = "SentenceFinalPunctuation";

		private readonly string Err_LowerAfterSentenceFinal = Localizer.Str("SentenceFinalPunctCapitalizationCheck_1",
			"Lower case letter after sentence-final punctuation");

		private CharacterCategorizer categorizer;
		/// <summary>
		/// Empty means setup is incomplete, and then no character ever counts as sentence-final.
		/// </summary>
		private string sentenceFinalPunctuation = "";

		/// <summary>Returns <see cref="Paratext.Data.Checking.CheckType.Capitalization"/>.</summary>
		public override Enum<CheckType> Type { get { return CheckType.Capitalization; } }

		/// <summary>The check reads text tokens.</summary>
		public override CheckDataFormat NeededFormat { get { return CheckDataFormat.TextTokens; } }

		/// <summary>Returns "Check_Capitalization"</summary>
		public override string CheckMarkSettingsKey { get { return "Check_Capitalization"; } }

		/// <summary>True when the sentence-final punctuation is set.</summary>
		public override bool SetupComplete { get { return sentenceFinalPunctuation != ""; } }

		/// <summary>The name of the setting to set.</summary>
		public override string LocalizedSetupCommand
		{
			get { return Localizer.Str("SentenceFinalPunctCapitalizationCheck_2", "Sentence-final punctuation"); }
		}

		/// <summary>Reads the sentence-final punctuation (whitespace ignored) and the project's letter categories.</summary>
		public override void Initialize(ChecksDataSource source)
		{
			categorizer = source.CharacterCategorizer;
			// Whitespace is removed so a value such as ". ! ?" acts as the three characters ".!?".
			sentenceFinalPunctuation = new string(source.GetParameterValue(SentenceFinalPunctuationParameterName)
				.Where(c => !char.IsWhiteSpace(c)).ToArray());
		}

		/// <summary>Reports each word of Scripture text that follows sentence-final punctuation and starts in lower case.</summary>
		public override void Run(int bookNum, ChecksDataSource source, IRecordCheckError recordError)
		{
			// The flag carries across tokens, so punctuation ending one verse-text token applies
			// to the first letter of the next. Skipped tokens leave it unchanged.
			bool afterSentenceFinal = false;
			foreach (ParatextTextToken token in source.TextTokens)
			{
				if (token.TextType != TextType.VerseText)
					continue;
				string text = token.Text;
				for (int i = 0; i < text.Length; i++)
				{
					// Punctuation is tested before letters, so a listed character is never treated
					// as a letter here.
					if (sentenceFinalPunctuation.IndexOf(text[i]) >= 0)
						afterSentenceFinal = true;
					else if (categorizer.IsLetter(text[i]))
					{
						if (afterSentenceFinal && categorizer.IsLower(text[i]))
							recordError.RecordError(token.VerseRef, new string(text.Skip(i).TakeWhile(categorizer.IsLetter).ToArray()),
								token.VerseOffset + i, "#" + Err_LowerAfterSentenceFinal, CheckType.Capitalization,
								MessageId.CAP_LowerAfterSentenceFinal, VerseListItemType.Scripture);
						// Any letter clears the flag, so only the first letter after the
						// punctuation is tested. Spaces, digits and quotes in between leave it
						// set.
						afterSentenceFinal = false;
					}
				}
			}
		}
	}
}
