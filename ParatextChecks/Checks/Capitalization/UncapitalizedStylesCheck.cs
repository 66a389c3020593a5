using System;
using System.Linq;
using NetLoc;
using Paratext.Data;
using Paratext.Data.Checking;
using Paratext.Data.Languages;
using PtxUtils;

namespace Paratext.Checks.Checks
{
	/// <summary>
	/// Finds paragraph and character styles that start with a lower-case letter, for the styles that must start
	/// with a capital (the check parameter "CapitalizedStyles": markers, space separated).
	/// </summary>
	public class UncapitalizedStylesCheck : ScriptureCheckBase
	{
		private const string CapitalizedStylesParameterName = "CapitalizedStyles";

		private readonly string Err_LowerAtStyleStart = Localizer.Str("UncapitalizedStylesCheck_1", "Style starts with a lower case letter");

		private CharacterCategorizer categorizer;
		private string[] capitalizedStyles = new string[0];

		/// <summary>Returns <see cref="Paratext.Data.Checking.CheckType.Capitalization"/>.</summary>
		public override Enum<CheckType> Type { get { return CheckType.Capitalization; } }

		/// <summary>The check reads text tokens.</summary>
		public override CheckDataFormat NeededFormat { get { return CheckDataFormat.TextTokens; } }

		/// <summary>Returns "Check_Capitalization"</summary>
		public override string CheckMarkSettingsKey { get { return "Check_Capitalization"; } }

		/// <summary>True when the styles to capitalize are set.</summary>
		public override bool SetupComplete { get { return capitalizedStyles.Length > 0; } }

		/// <summary>The name of the setting to set.</summary>
		public override string LocalizedSetupCommand
		{
			get { return Localizer.Str("UncapitalizedStylesCheck_2", "Styles to capitalize"); }
		}

		/// <summary>Reads the markers of the styles to capitalize and the project's letter categories.</summary>
		public override void Initialize(ChecksDataSource source)
		{
			categorizer = source.CharacterCategorizer;
			// Split on any whitespace, and leading backslashes are dropped, so "\s \mt1" and "s
			// mt1" give the same markers.
			capitalizedStyles = source.GetParameterValue(CapitalizedStylesParameterName)
				.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries).Select(marker => marker.TrimStart('\\')).ToArray();
		}

		/// <summary>Reports each start of a paragraph or character style to capitalize whose first letter is lower case.</summary>
		public override void Run(int bookNum, ChecksDataSource source, IRecordCheckError recordError)
		{
			ScrTag previousStyle = null;
			bool atStyleStart = false;
			foreach (ParatextTextToken token in source.TextTokens)
			{
				// A style starts at a paragraph start or where a character style differs from the
				// previous token's style.
				if (token.IsParagraphStart || token.Style != previousStyle && token.Style?.StyleType == ScrStyleType.scrCharacterStyle)
					atStyleStart = true;
				previousStyle = token.Style;
				// Number tokens skip the reset below, so text following a verse number at the
				// start of a paragraph is still checked as the style's start.
				if (token.TextType == TextType.Chapter || token.TextType == TextType.Verse)
					continue;
				// -1 when the token has no letter.
				int first = token.Text.ToList().FindIndex(categorizer.IsLetter);
				if (atStyleStart && token.Style != null && capitalizedStyles.Contains(token.Style.Marker) && first >= 0 &&
					categorizer.IsLower(token.Text[first]))
				{
					recordError.RecordError(token.VerseRef, new string(token.Text.Skip(first).TakeWhile(categorizer.IsLetter).ToArray()),
						token.VerseOffset + first, "#" + Err_LowerAtStyleStart, CheckType.Capitalization, MessageId.CAP_LowerAtStyleStart,
						VerseListItemType.Scripture);
				}
				// Only the first text token after a style start is examined. If it has no letter,
				// that style start goes unchecked.
				atStyleStart = false;
			}
		}
	}
}
