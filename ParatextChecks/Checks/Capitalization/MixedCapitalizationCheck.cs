using System.Linq;
using NetLoc;
using Paratext.Data;
using Paratext.Data.Checking;
using Paratext.Data.Languages;
using PtxUtils;

namespace Paratext.Checks.Checks
{
	/// <summary>
	/// Finds words with an upper-case letter after a lower-case one ("hEllo", "GoD").
	/// </summary>
	public class MixedCapitalizationCheck : ScriptureCheckBase
	{
		private readonly string Err_MixedCapitalization = Localizer.Str("MixedCapitalizationCheck_1", "Mixed capitalization");

		private CharacterCategorizer categorizer;

		/// <summary>Returns <see cref="Paratext.Data.Checking.CheckType.Capitalization"/>.</summary>
		public override Enum<CheckType> Type { get { return CheckType.Capitalization; } }

		/// <summary>The check reads text tokens.</summary>
		public override CheckDataFormat NeededFormat { get { return CheckDataFormat.TextTokens; } }

		/// <summary>Returns "Check_Capitalization"</summary>
		public override string CheckMarkSettingsKey { get { return "Check_Capitalization"; } }

		/// <summary>Always returns true since there is no setup needed.</summary>
		public override bool SetupComplete { get { return true; } }

		/// <summary>Always returns "" since there is no setup needed.</summary>
		public override string LocalizedSetupCommand { get { return ""; } }

		/// <summary>Takes the project's letter categories.</summary>
		public override void Initialize(ChecksDataSource source)
		{
			categorizer = source.CharacterCategorizer;
		}

		/// <summary>Reports each word of the book's text with an upper-case letter after a lower-case one.</summary>
		public override void Run(int bookNum, ChecksDataSource source, IRecordCheckError recordError)
		{
			foreach (ParatextTextToken token in source.TextTokens)
			{
				// Chapter and verse number tokens hold no words to check.
				if (token.TextType == TextType.Chapter || token.TextType == TextType.Verse)
					continue;
				string text = token.Text;
				for (int i = 0; i < text.Length; i++)
				{
					// A word starts only at a letter not preceded by a letter in the same token,
					// so each word is tested once. A word split across tokens is tested as
					// separate pieces.
					if (!categorizer.IsLetter(text[i]) || i > 0 && categorizer.IsLetter(text[i - 1]))
						continue;
					// The word is the longest run of letters starting at i.
					string word = new string(text.Skip(i).TakeWhile(categorizer.IsLetter).ToArray());
					if (IsMixed(word))
						recordError.RecordError(token.VerseRef, word, token.VerseOffset + i, "#" + Err_MixedCapitalization,
							CheckType.Capitalization, MessageId.CAP_MixedCapitalization, VerseListItemType.Scripture);
				}
			}
		}

		/// <summary>
		/// True when an upper-case letter follows any lower-case one. "GoD" is true; "God" and
		/// "GOD" are false. Letters that are neither lower nor upper case do not reset the search.
		/// </summary>
		private bool IsMixed(string word)
		{
			bool lowerFound = false;
			foreach (char c in word)
			{
				if (categorizer.IsLower(c))
					lowerFound = true;
				else if (lowerFound && categorizer.IsUpper(c))
					return true;
			}
			return false;
		}
	}
}
