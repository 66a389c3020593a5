/*
 * Gives checks a project's text and settings, using a merged study Bible view when the project
 * holds study Bible additions. GetText must run before UsfmTokens, TextTokens or BookUsfm are
 * read. It fills only the forms requested by the format flags and sets the book number that
 * ReportFail uses. Parameter reads and writes are routed by key. Style parameters swap spaces with
 * U+FFFD, keys ending in the study Bible suffix use this project's own settings, and all other
 * keys go to the settings project. Boolean view options are stored as the strings "True" and
 * "False".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Paratext.Checks.CMS;
using Paratext.Data;
using Paratext.Data.Filters;
using Paratext.Data.Languages;
using Paratext.Data.ProjectSettingsAccess;
using Paratext.Data.StudyBible;
using SIL.Scripture;

namespace Paratext.Checks
{
	public class ChecksDataSource
	{
		/// <summary>
		/// Values of these keys are space-separated lists, and the spaces are swapped for U+FFFD in
		/// the values checks see.
		/// </summary>
		static readonly List<string> styleParams = new List<string> { "PoeticStyles", "IntroductionOutlineStyles", "ContinueAt" };
		public const string AdvancedViewParameterName = "AdvancedView";
		public const string CharacterAdvancedViewParameterName = "CharacterAdvancedView";
		public const string MarkersAdvancedViewParameterName = "MarkerAdvancedView";
		public const string SentenceFinalAdvancedViewParameterName = "SentenceFinalAdvancedView";

		public const string nonTextParameterSuffix = "_NonText";
		public const string studyBibleParameterSuffix = "_StudyBible";

		protected List<UsfmToken> usfmTokens;
		protected List<ParatextTextToken> textTokens;

		protected string bookUsfm;
		protected readonly ScrText scrText;
		protected int bookNum;
		/// <summary>
		/// Static, so at most one failure is reported per process across all instances.
		/// </summary>
		static bool failureAlreadyReported = false;

		public ChecksDataSource(ScrText scriptureText)
		{
			scrText = scriptureText;
			if (scrText.Settings.IsStudyBibleAdditions)
				scrText = new MergedStudyBible(scrText);
			// Selection starts as every book present in the settings project.
			SelectedPassageSet = new SelectedPassages(scrText.SettingsScrText.Settings.BooksPresentSet);
		}

		public ScrText ScrText { get { return scrText; } }
		public SelectedPassages SelectedPassageSet { get; set; }
		public int BookNum { get { return bookNum; } }
		public bool SbaContentOnly { get; set; }
		public bool MarkStudyBibleContent { get; set; }

		public string GetParameterValue(string key)
		{
			if (styleParams.Contains(key))
				return scrText.SettingsScrText.Settings.GetSetting(key, "").Replace(' ', '\uFFFD');
			// Study Bible keys are read from this project's own settings rather than from the
			// settings project.
			if (key.EndsWith(studyBibleParameterSuffix, StringComparison.Ordinal))
				return scrText.Settings.GetSetting(key, "");
			return scrText.SettingsScrText.Settings.GetSetting(key, "");

		}
		public string GetParameterValue(Setting setting)
		{
			return scrText.SettingsScrText.Settings.GetSetting(setting, "");
		}

		public void SetParameterValue(string key, string value)
		{
			if (styleParams.Contains(key))
			{
				scrText.SettingsScrText.Settings.SetSetting(key, value.Replace('\uFFFD', ' '));
				return;
			}
			if (key.EndsWith(studyBibleParameterSuffix, StringComparison.Ordinal))
			{
				scrText.Settings.SetSetting(key, value);
				return;
			}
			scrText.SettingsScrText.Settings.SetSetting(key, value);
		}

		public void SetParameterValue(Setting setting, string value)
		{
			// Goes through the string overload, so the same key routing applies.
			SetParameterValue(setting.ToString(), value);
		}

		public LanguageCharacters LanguageCharacters
		{
			get { return scrText.SettingsScrText.Language.Characters; }
		}

		public ScrLanguage LanguageEngine
		{
			get { return scrText.SettingsScrText.Language; }
		}

		public bool ShowCombinations
		{
			get
			{
				// An unset value reads as false.
				return scrText.Settings.GetSetting(AdvancedViewParameterName, "") == "True";
			}
			set
			{
				scrText.Settings.SetSetting(AdvancedViewParameterName, value ? "True" : "False");
			}
		}

		public bool MarkerShowCombinations
		{
			get
			{
				return scrText.Settings.GetSetting(MarkersAdvancedViewParameterName, "") == "True";
			}
			set
			{
				scrText.Settings.SetSetting(MarkersAdvancedViewParameterName, value ? "True" : "False");
			}
		}

		public bool FlagDeprecatedMarkers
		{
			get { return scrText.Settings.GetSetting(Setting.MarkersTabCheckFlagDeprecated, "") == "True"; }
			set { scrText.Settings.SetSetting(Setting.MarkersTabCheckFlagDeprecated, value ? "True" : "False"); }
		}

		public bool CharacterShowCombinations
		{
			get
			{
				// Unlike the other view options, an unset value reads as true, because only an
				// explicit "False" turns it off.
				return scrText.Settings.GetSetting(CharacterAdvancedViewParameterName, "") != "False";
			}
			set
			{
				scrText.Settings.SetSetting(CharacterAdvancedViewParameterName, value ? "True" : "False");
			}
		}

		public bool ShowSentenceFinalAdvanced
		{
			get
			{
				return scrText.Settings.GetSetting(SentenceFinalAdvancedViewParameterName, "") == "True";
			}
			set
			{
				scrText.Settings.SetSetting(SentenceFinalAdvancedViewParameterName, value ? "True" : "False");
			}
		}

		/// <summary>
		/// If a check has changed the data, this saves it. The checks themselves don't do this.
		/// </summary>
		public virtual void Save()
		{
			scrText.Save();
		}

		/// <summary>
		/// A chapter number of 0 selects the whole book, and any other value selects that single
		/// chapter.
		/// </summary>
		public virtual void GetText(int bookNum, int chapterNum, CheckDataFormat neededFormat)
		{
			this.bookNum = bookNum;

			ScrText jText = scrText.GetJoinedText(bookNum);
			VerseRef firstVerse = new VerseRef(bookNum, chapterNum, 0, jText.Settings.Versification);

			// This branch ignores neededFormat and always builds all three forms from the merged
			// additions.
			if (scrText.Settings.IsStudyBibleAdditions)
			{
				bookUsfm = GenerateUsfmForSba(chapterNum);
				usfmTokens = UsfmToken.Tokenize(jText.ScrStylesheet(bookNum), bookUsfm, false);
				textTokens = jText.Parser.GetTextTokens(firstVerse, usfmTokens, false, false, true);

				// Keeps only study Bible tokens, dropping the base text.
				if (SbaContentOnly)
					textTokens = textTokens.Where(t => t.IsStudyBibleContent).ToList();
			}
			else
			{
				// Forms that are not requested keep whatever an earlier call left in them.
				if ((neededFormat & CheckDataFormat.BookUsfm) != 0)
					bookUsfm = jText.Parser.GetBookUsfm(bookNum);
				// Text tokens are built from the USFM tokens, so either flag causes them to be
				// loaded.
				if ((neededFormat & CheckDataFormat.TextTokens) != 0 || (neededFormat & CheckDataFormat.UsfmTokens) != 0)
					usfmTokens = jText.Parser.GetUsfmTokens(firstVerse, chapterNum > 0, true);
				if ((neededFormat & CheckDataFormat.TextTokens) != 0)
					textTokens = jText.Parser.GetTextTokens(firstVerse, usfmTokens, false, false, false);
			}
		}

		public virtual List<UsfmToken> UsfmTokens { get { return usfmTokens; } }
		public virtual IEnumerable<ITextToken> TextTokens { get { return textTokens; } }
		public string BookUsfm { get { return bookUsfm; } }

		public CharacterCategorizer CharacterCategorizer
		{
			get
			{
				return scrText.SettingsScrText.CharacterCategorizer;
			}
		}

		public void SetDefaultParameterValues(List<CMSOption> CMSOptions)
		{
			foreach (CMSOption option in CMSOptions)
			{
				// A default is written only when the option has one and the project's current
				// value is empty, so existing settings are never overwritten.
				if (!string.IsNullOrEmpty(option.DefaultValue))
				{
					ProjectSettings settings = scrText.SettingsScrText.Settings;
					if (settings.GetSetting(option.Name, "") == "")
					{
						settings.SetSetting(option.Name, option.DefaultValue);
					}
				}
			}
		}

		public void ReportFail(string message)
		{
			if (failureAlreadyReported)
				return;

			failureAlreadyReported = true;
			// Uses the book from the last GetText call, or book 0 if GetText has not been called.
			string usfm = scrText.GetJoinedText(bookNum).Parser.GetBookUsfm(bookNum);
			Trace.Fail(message + "\r\n" + usfm);
		}

		private string GenerateUsfmForSba(int chapterNum)
		{
			// Gets the selected additions attached to the current book.
			IEnumerable<UsfmModify> additions = scrText.StudyBibleOperations.GetSelectedAdditions(ca => ca.Attachment.BookNum == bookNum, false);

			UsfmModifier modifier = new UsfmModifier(scrText, additions)
			{
				ApplyDisconnectedItems = true,
				AddUsfm = true,
				AddSidebar = true,
				AddParagraph = true,
				HideParagraph = true,
				ReplaceParagraph = true,
				ReplaceNote = true,
				HideNote = true,
				MarkAddedReplacedParagraphs = true
			};

			// Each failed attachment is marked handled and traced with its GUID.
			modifier.Failure += (UsfmModify modify, VerseTokens tokens, string errorString, ref bool handled, ref bool success) =>
			{
				handled = true;
				Trace.TraceError("Failed to attach " + modify.Guid);
			};

			VerseRef firstVerse = new VerseRef(bookNum, chapterNum, 0, scrText.Settings.Versification);

			bool chapterOnly = (chapterNum != 0);
			// Text comes from the base project named in the translation info, limited to one
			// chapter when chapterNum is nonzero.
			string baseText = scrText.Settings.TranslationInfo.BaseScrText.GetText(firstVerse, chapterOnly, true);

			return modifier.Apply(baseText, bookNum, chapterOnly);
		}
	}
}
