using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NetLoc;
using Paratext.Data;
using Paratext.Data.Checking;
using Paratext.Data.Find;
using Paratext.Data.Languages;
using Paratext.Data.ProjectSettingsAccess;
using PtxUtils;
using SIL.Scripture;
using static Paratext.Data.ProjectSettingsAccess.Setting;
using static System.String;
using static PtxUtils.StringUtils;

namespace Paratext.Checks.Checks
{
	/// <summary>
	/// Compares a book's chapter and verse numbers with those its versification expects. Each error
	/// goes to the recorder and is also kept as a string.
	/// </summary>
	public class ChapterVerseCheck : ScriptureCheckBase
{
	public static readonly string WarningMsg = Localizer.Str("ChapterVerseCheck_17", "Chapter/Verse errors may result in " +
		"unexpected behavior.\r\n\r\nRun the Chapter/Verse Numbers check and resolve errors before proceeding.");

	private readonly string Err_ChapterNumberBlank = Localizer.Str("ChapterVerseCheck_1", "Chapter number blank");
	private readonly string Err_ExtraChapter = Localizer.Str("ChapterVerseCheck_2", "Extra chapter present OR project Versification is wrong");
	private readonly string Err_VerseOutOfOrder = Localizer.Str("ChapterVerseCheck_3", "Verse out of order");
	private readonly string Err_DuplicatedVerse = Localizer.Str("ChapterVerseCheck_4", "Duplicated verse");
	private readonly string Err_DuplicatedVerseSegment = Localizer.Str("ChapterVerseCheck_5", "Duplicated verse segment");
	private readonly string Err_VerseWithoutExpectedSegment = Localizer.Str("ChapterVerseCheck_6", "Verse found without expected segment");
	private readonly string Err_VerseSegmentOutOfOrder = Localizer.Str("ChapterVerseCheck_7", "Verse segment out of order");
	private readonly string Err_ExtraVerses = Localizer.Str("ChapterVerseCheck_8", "Extra verse(s) at end of chapter");
	private readonly string Err_VerseMissing = Localizer.Str("ChapterVerseCheck_9", "Verse missing");
	private readonly string Err_VersesMissing = Localizer.Str("ChapterVerseCheck_10", "Verses missing");
	private readonly string Err_EmptyVerse = Localizer.Str("ChapterVerseCheck_11", "Empty verse");
	private readonly string Err_EmptyVerses = Localizer.Str("ChapterVerseCheck_12", "Empty verses");
	private readonly string Err_InvalidChapterNumber = Localizer.Str("ChapterVerseCheck_13", "Invalid chapter number");
	private readonly string Err_InvalidVerseNumber = Localizer.Str("ChapterVerseCheck_14", "Invalid verse number");
	private readonly string Err_ExcludedVersePresent = Localizer.Str("ChapterVerseCheck_15", "Verse present but unexpected");
	private readonly string Err_VerseInSectionHead = Localizer.Str("ChapterVerseCheck_16", "Verse number in heading");
	private readonly string Err_VerseFollowingChapterNum = Localizer.Str("ChapterVerseCheck_extraTextError", "Unexpected text following chapter number: ");

	private VerseRef _bookRef;
	private string[] segmentOrder = new[] {"a", "b", "c", "d" };

	/// <summary>
	/// Never cleared, so errors accumulate across runs on the same instance.
	/// </summary>
	private readonly List<string> errorList = new List<string>();
	private readonly HashSet<long> versesEncountered = new HashSet<long>();

	private int lastChapterWithExtraVerses;
	private int handledMissingRef;

	private IRecordCheckError errorRecorder;

	/// <summary>Returns <see cref="Paratext.Data.Checking.CheckType.ChapterVerse">
	/// Paratext.Data.Checking.CheckType.ChapterVerse</see>.</summary>
	public override Enum<CheckType> Type
	{
		get { return CheckType.ChapterVerse; }
	}

	public override CheckDataFormat NeededFormat { get { return CheckDataFormat.TextTokens; } }

	/// <summary>Returns "Check_ChapterVerse"</summary>
	public override string CheckMarkSettingsKey { get { return "Check_ChapterVerse"; } }

	/// <summary>Always returns true since there is no setup needed.</summary>
	public override bool SetupComplete { get { return true; } }

	/// <summary>Always returns "" since there is no setup needed.</summary>
	public override string LocalizedSetupCommand { get { return ""; } }

	/// <summary>Initializes this checking instance</summary>
	/// <param name="source">Paratext data to use during the check run</param>
	public override void Initialize(ChecksDataSource source)
	{
		// Keeps the project's verse-segment setting and the language's value in step. A value
		// found only in the project setting is moved to the language. Otherwise the language's
		// value overwrites the setting. Resource projects are not written to.
		if (!source.ScrText.IsResourceProject)
		{
			var scrLanguage = source.ScrText.Language;
			var oldSegments = source.ScrText.Settings.GetSetting(VERSESEGMENTS, "");
			var langSegments = scrLanguage.VerseSegments;
			if (langSegments == Empty && oldSegments != Empty)
			{
				scrLanguage.VerseSegments = oldSegments;
				scrLanguage.Save(source.ScrText);
				source.ScrText.Settings.RemoveSetting(VERSESEGMENTS.ToString());
			}
			else if (oldSegments != langSegments)
			{
				source.ScrText.Settings.SetSetting(VERSESEGMENTS, langSegments);
				source.ScrText.Save();
			}
		}

		// if there is a value configured, then parse it to setup our segment sequence,
		// but abandon it if it's just whitespace
		string segments = source.GetParameterValue("SegmentOrder").Trim();
		// Segments are separated by spaces only. An empty value falls back to a through z.
		if (segments != "")
			segmentOrder = segments.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		else
			segmentOrder = "a b c d e f g h i j k l m n o p q r s t u v w x y z".Split();
	}

	/// <summary>
	/// Performs the ChapterVerse checking.
	/// </summary>
	/// <param name="bookNum">book number of book that is being checked</param>
	/// <param name="source">Data to be checked.</param>
	/// <param name="recordError">recorder that manages whether a particular error exists.</param>
	public override void Run(int bookNum, ChecksDataSource source, IRecordCheckError recordError)
	{
		errorRecorder = recordError;

		// we need the first text token to get the VerseRef that holds the versification scheme
		var firstTextToken = (ParatextTextToken) source.TextTokens.FirstOrDefault();
		// An empty token list or a non-canonical book produces no errors.
		if (firstTextToken == null || !Canon.IsCanonical(firstTextToken.VerseRef.BookNum))
			return;

		VerseRef vref = firstTextToken.VerseRef.Clone();
		vref.ChapterNum = vref.LastChapter;
		vref.VerseNum = vref.LastVerse;
		// vref now holds the book's last chapter and verse. A last reference of 1:1 is taken to
		// mean no verses are defined.
		if (vref.ChapterNum == 1 && vref.VerseNum == 1)
		{
			RecordError(firstTextToken.VerseRef, Localizer.Str("ChapterVerseCheck_18",
				"Versification doesn't define any verses for book"), 0, "",
				MessageId.CV_VersificationHasNoVerses);
			return;
		}

		var verseRefs = GetVerseRefs(source.TextTokens);
		if (verseRefs.Count == 0)
		{
			// This book contains no verses. Report that the first one is missing.
			var scrVers = source.ScrText.Settings.Versification;
			// With no verses in the text, the whole span from the first expected verse to the last
			// is reported as missing.
			var expectedVref = scrVers.FirstIncludedVerse(bookNum, 1) ?? new VerseRef(bookNum, 1, 1, scrVers);
			RecordMissingVerse(expectedVref, vref, true);
		}
		else
			CheckVerses(verseRefs);
	}

	/// <summary>
	/// Convenience method for finding chapter-verse errors in the specified scripture text
	/// </summary>
	public static bool Check(ScrText scrText, int bookNum, int chapter)
	{
		var dataSource = new ChecksDataSource(scrText);
		var cvCheck = new ChapterVerseCheck();
		cvCheck.Initialize(dataSource);
		// Returns true only for errors other than missing or empty verses, matched by the
		// localized message text.
		var versesInChapter = scrText.Parser.GetVersesInText(new VerseRef(bookNum, chapter, 0, scrText.Settings.Versification), chapter > 0);
		if (versesInChapter.Count == 0)
			return false;
		var cvErrors = cvCheck.CheckVerses(versesInChapter);
		bool foundError = false;
		foreach (string error in cvErrors)
		{
			if (!error.Contains(cvCheck.Err_VerseMissing) && !error.Contains(cvCheck.Err_VersesMissing) &&
				!error.Contains(cvCheck.Err_EmptyVerse) && !error.Contains(cvCheck.Err_EmptyVerses))
			{
				foundError = true;
				break;
			}
		}
		return foundError;
	}

	/// <summary>
	/// Verifies that the versesInBook are identical to the versesExpected
	/// </summary>
	/// <param name="verses"></param>
	public List<string> CheckVerses(List<VerseRef> verses)
	{
		// verses must not be empty. The book reference is taken before expansion.
		_bookRef = verses[0].Clone();
		verses = ExpandVerses(verses);
		if (verses.Count == 0)
			return errorList;

		var expected = new ExpectedChapterVerseEnumerator(_bookRef, segmentOrder);
		// If even the first actual verse cannot be found among the expected ones, every verse is
		// reported as unexpected.
		if (!expected.NextVerse(verses[0], true))
		{
			foreach (var verse in verses)
				RecordError(verse, Err_ExcludedVersePresent, 0, "", MessageId.CV_VerseUnexpected);
			return errorList;
		}

		var missingVerses = new List<VerseRef>();
		versesEncountered.Clear();
		lastChapterWithExtraVerses = 0;
		handledMissingRef = 0;

		VerseRef lastExpectedVerse = default(VerseRef);
		int lastExpectedSegmentNum = -1;
		int previousActualIndex = -1;
		int actualIndex = 0;
		var prevActual = new VerseRef(_bookRef.BookNum, 1, 0, _bookRef.Versification);
		var actual = verses[actualIndex];
		while (true)
		{
			var expectedVerse = expected.Ref;

			// since actual verses are expanded into segments, the reported
			// error on duplicate verses only gets reported on the first
			// segment, leaving the second and subsequent segment creating a
			// strange configuration.
			bool foundMissingVerse = false;
			bool incrementActual = true;
			bool foundUnexpectedVerse = true;
			// An index can be visited twice when the actual verse is not advanced, so the
			// duplicate test runs only on the first visit. Segmented verses are left to the
			// segment handling.
			if (previousActualIndex != actualIndex && !actual.HasSegmentsDefined && versesEncountered.Contains(actual.LongHashCode))
			{
				RecordError(actual, Err_DuplicatedVerse, 0, "", MessageId.CV_VerseDuplicated);
				foundUnexpectedVerse = false;
			}
			else if (!expectedVerse.Equals(actual))
				foundUnexpectedVerse = HandleUnexpectedVerse(prevActual, actual, expected, missingVerses, out foundMissingVerse, out incrementActual);

			previousActualIndex = actualIndex;

			// if found an unexpected verse, handle appropriately and break from verse loop
			if (incrementActual)
				actualIndex++;
			if (actualIndex >= verses.Count)
			{
				// After the last actual verse, every remaining expected verse is missing.
				while (expected.NextVerse(default(VerseRef), true))
					missingVerses.Add(expected.Ref.Clone());
				break;
			}

			// A false foundUnexpectedVerse keeps the expected position from moving past a
			// duplicated, excluded or extra verse.
			if (!expected.NextVerse(verses[actualIndex], foundUnexpectedVerse))
			{
				// couldn't find next actual verse in expected enumeration
				HandleExtraVerses(verses[actualIndex], expected);
				break;
			}

			// After a missing verse, the same actual verse is compared again, so it is not yet the
			// previous one.
			if (!foundMissingVerse)
				prevActual = actual;

			// a VerseRef can take two enumerations to be examined. Since we're probably the only
			// users of VerseRefs that do this by design, we need to check for a certain condition
			// and report it as an infinite loop
			if (previousActualIndex == actualIndex && expected.Ref.Equals(lastExpectedVerse) && lastExpectedSegmentNum == expected.SegmentNum)
			{
				Trace.TraceError("Previous reference: " + prevActual);
				Trace.TraceError("Actual reference: " + actual);
				Trace.TraceError("Next reference: " + verses[actualIndex]);
				Trace.TraceError("Expected reference: " + expected.Ref);
				throw new Exception("Chapter-verse check is in infinite loop");
			}

			lastExpectedSegmentNum = expected.SegmentNum;
			lastExpectedVerse = expected.Ref.Clone();
			// Only verses actually consumed are remembered, so they can cancel missing-verse
			// reports.
			if (previousActualIndex != actualIndex)
				versesEncountered.Add(actual.LongHashCode);
			actual = verses[actualIndex];
		}

		// Verses reported missing but found later, out of order, are dropped. The rest are
		// reported as ranges.
		UpdateMissingReferences(missingVerses);
		RecordCollapsedVerseRefs(missingVerses, true);

		return errorList;
	}

	// ---------------------------------------------------------------------------------------
	/// <summary>
	/// Validates a verse for correct format (may include alpha segments, etc.). This is
	/// used by this class and CharContextFilter
	/// </summary>
	/// <param name="verseNum"></param>
	/// <returns>True if the verse number is valid, False otherwise</returns>
	// ---------------------------------------------------------------------------------------
	public static bool VerseIsValid(string verseNum)
	{
		// Accepts digits with an optional non-digit suffix, separated by ',' or at most one '-'.
		// "1", "1a", "1-3", "1a-2b" and "1,3-5" are valid. "", "a1", "1a2", "1-" and "1-2-3" are
		// not.
		bool validDigitFound = false;
		bool invalidDigitFound = false;
		bool dashEncountered = false;
		bool separatorEncountered = false;
		foreach (char c in verseNum)
		{
			if (char.IsDigit(c))
			{
				if (invalidDigitFound)
					return false;
				validDigitFound = true;
				separatorEncountered = false;
				continue;
			}

			if (c == '-' || c == ',')
			{
				if (c == '-')
				{
					if (dashEncountered)
						return false;
					dashEncountered = true;
				}
				separatorEncountered = true;
				validDigitFound = false;
				invalidDigitFound = false;
				continue;
			}

			if (!validDigitFound)
				return false;

			invalidDigitFound = true;
		}
		return (!separatorEncountered && validDigitFound);
	}

	// ---------------------------------------------------------------------------------------
	/// <summary>
	/// Updates the missing verse reference list to remove duplicates
	/// </summary>
	/// <param name="missingVerses"></param>
	// ---------------------------------------------------------------------------------------
	private void UpdateMissingReferences(List<VerseRef> missingVerses)
	{
		// Matching by LongHashCode drops every missing entry with the same hash as an encountered
		// verse.
		if (missingVerses.Count == 0)
			return;

		//remove those that were later encountered
		for (int i = missingVerses.Count - 1; i >= 0; i--)
		{
			// HashSet.Remove uses hashcode, however NUnit uses literal comparisons of the
			// two VerseRefs (equivalent to CompareTo(other, true, true)) to determine
			// duplicates. This means the hashcode isn't sufficient to determine whether a
			// VerseRef has actually been found
			if (versesEncountered.Contains(missingVerses[i].LongHashCode))
				missingVerses.RemoveAt(i);
		}
	}

	/// <summary>
	/// Returns the valid verse references in text order. Along the way it records invalid numbers,
	/// verses in headings, empty verses, chapter number errors and text after a chapter number.
	/// </summary>
	private List<VerseRef> GetVerseRefs(IEnumerable<ITextToken> toks)
	{
		VerseRef vref = default(VerseRef);
		VerseRef prevVref = default(VerseRef);
		var refs = new List<VerseRef>();
		var outOfOrderTokens = new List<ParatextTextToken>();
		var verseRefsToCheck = new List<VerseRef>();
		bool inSectionHead = false;
		int inchapter = 0;
		ParatextTextToken prevToken = null;
		foreach (ParatextTextToken textToken in toks)
		{
			// Tokens of an extra chapter already reported are skipped entirely.
			if (inchapter > 0)
			{
				if (textToken.VerseRef.ChapterNum == inchapter)
				{
					prevToken = textToken;
					continue;
				}
			}
			ScrTag tag = textToken.Style;
			if (tag != null && tag.StyleType == ScrStyleType.scrParagraphStyle)
				inSectionHead = (tag.TextType == ScrTextType.scrSection);

			//save empty verses to be reported later
			if (textToken.IsParagraphStart || textToken.TextType == TextType.Verse)
			{
				// vref holds the last verse with no text yet. Reaching a paragraph start or the
				// next verse while it is still set means that verse is empty.
				if (!vref.IsDefault && vref.Verse != "" && !vref.IsExcluded)
					verseRefsToCheck.Add(vref);
				vref = default(VerseRef);
			}
			if (textToken.TextType == TextType.Verse)
			{
				if (textToken.VerseRef.ChapterNum < 0)
				{
					prevToken = textToken;
					continue;
				}
				vref = textToken.VerseRef.Clone();
				// Direction markers are removed before validation so they do not make the number
				// invalid.
				vref.Verse = vref.Verse.RemoveDirectionMarkers();
				if (VerseIsValid(vref.Verse))
				{
					prevVref = vref;
					refs.Add(vref);
					if (inSectionHead)
					{
						// Report verses in section headings
						RecordError(vref, Err_VerseInSectionHead, 0, "", MessageId.CV_VerseNumInHeading);
					}
				}
				else
				{
					// Reported at the last valid verse when there is one, so the error has a
					// usable location.
					RecordError(!prevVref.IsDefault ? prevVref : vref, Err_InvalidVerseNumber +
						": " + vref.Verse, 0, vref.Verse, MessageId.CV_VerseNumInvalid);
					vref = default(VerseRef);
				}
			}
			else if (textToken.TextType == TextType.Chapter)
			{
				if (!vref.IsDefault && !vref.IsExcluded)
					verseRefsToCheck.Add(vref);

				vref = default(VerseRef);

				string chapterNum = textToken.Text.Trim();
				if (chapterNum.Length == 0)
				{
					var errorRef = textToken.VerseRef.Clone();
					errorRef.ChapterNum = 0;
					RecordError(errorRef, Err_ChapterNumberBlank, 0, "", MessageId.CV_ChapterNumBlank);
				}
				else if (chapterNum.Any(c => c < '0' || c > '9') || textToken.VerseRef.ChapterNum < 0)
				{
					var errorRef = textToken.VerseRef.Clone();
					errorRef.ChapterNum = 0;
					RecordError(errorRef, Err_InvalidChapterNumber + ": " + chapterNum, 0, "", MessageId.CV_ChapterNumInvalid);
				}
				else
				{
					// Moves the fallback location to verse 0 of the new chapter for invalid
					// numbers that follow.
					if (!prevVref.IsDefault)
					{
						prevVref.ChapterNum = textToken.VerseRef.ChapterNum;
						prevVref.VerseNum = 0;
					}
					if (textToken.VerseRef.ChapterNum > textToken.VerseRef.LastChapter)
					{
						// Reported as an extra chapter only when the versification defines no
						// verses for it. Its tokens are then skipped.
						if (textToken.VerseRef.LastVerse == 0)
						{
							RecordError(textToken.VerseRef, Err_ExtraChapter, 0, "", MessageId.CV_ExtraChapter);
							inchapter = textToken.VerseRef.ChapterNum;
						}
					}
				}
			}
			else if (textToken.Text.Trim() != "")
				vref = default(VerseRef);

			// list tokens with text after a chapter number
			// unless the text is all whitespace or contains some but is the contents are empty.
			if (prevToken != null && prevToken.TextType == TextType.Chapter && textToken.TextType == TextType.Other &&
				!IsNullOrEmpty(textToken.Text) && !textToken.IsParagraphStart)
			{
				outOfOrderTokens.Add(textToken);
			}

			prevToken = textToken;
		}
		// The last verse of the book may also be empty.
		if (!vref.IsDefault && !vref.IsExcluded)
			verseRefsToCheck.Add(vref);
		RecordCollapsedVerseRefs(verseRefsToCheck, false);
		RecordExtraDataAfterChapter(outOfOrderTokens);
		return refs;
	}

	/// <summary>
	/// convert input references that indicate multiple verses into a list that contains all verses included
	/// </summary>
	/// <param name="verses">input references</param>
	/// <returns>a list of all verses indicated in the input param</returns>
	private List<VerseRef> ExpandVerses(IEnumerable<VerseRef> verses)
	{
		var expandedVerses = new List<VerseRef>();
		foreach (var verse in verses)
		{
			// Verse 0 is dropped. Ranges such as 1-3 are expanded into 1, 2 and 3.
			if (verse.VerseNum > 0)
			{
				foreach (var expandedVerse in verse.AllVerses(false))
				{
					var segments = expandedVerse.GetSegments(segmentOrder);
					var verseSegment = expandedVerse.Segment();
					// Segments not in the segment order are reported and left out of the
					// comparison.
					if (IsNullOrEmpty(verseSegment) || segments.Contains(verseSegment))
						expandedVerses.Add(expandedVerse);
					else
					{
						expandedVerse.Simplify();
						RecordError(expandedVerse, Localizer.Str("ChapterVerseCheck_19", "Unknown verse segment") +
							": " + verseSegment, 0, "", MessageId.CV_VerseSegUnknown);
					}
				}
			}
		}
		return expandedVerses;
	}

	// ---------------------------------------------------------------------------------------
	/// <summary>
	/// This method handles when a verse is found that isn't the next expected value
	/// </summary>
	/// <param name="prevActual"></param>
	/// <param name="actual"></param>
	/// <param name="expected"></param>
	/// <param name="missingVerses"></param>
	/// <param name="foundMissingVerse"></param>
	/// <param name="incrementActual"></param>
	/// <returns>false if the actual VerseRef is considered invalid (e.g. if duplicated)</returns>
	// ---------------------------------------------------------------------------------------
	private bool HandleUnexpectedVerse(VerseRef prevActual, VerseRef actual, ExpectedChapterVerseEnumerator expected,
		List<VerseRef> missingVerses, out bool foundMissingVerse, out bool incrementActual)
	{
		foundMissingVerse = false;
		bool actualVerseIsValid = true;
		incrementActual = true;

		// ---- verses are out of order
		if (prevActual.BBBCCCVVV > actual.BBBCCCVVV)
		{
			RecordError(actual, Err_VerseOutOfOrder, 0, "", MessageId.CV_VerseOutOfOrder);
			// the actual verse ref is out of order, but not necessarily the missing verse reference
			// removing all missing verses reported for this reference prevents other errors from being
			// erroneously created
			RemoveMissingVersesFor(actual, missingVerses);
		}
		// ---- verse is excluded from expected list
		else if (actual.IsExcluded)
		{
			RecordError(actual, Err_ExcludedVersePresent, 0, "", MessageId.CV_VerseUnexpected);
			actualVerseIsValid = false; // indicates do not include this reference in versesEncountered
		}
		// ---- verses are different
		else
		{
			// verse references are for the same parent verse (i.e. ignoring segments)
			if (actual.BBBCCCVVV == expected.Ref.BBBCCCVVV)
			{
				// there are segments involved, search for the next expected one
				var actualVSeg = GetVerseSegment(actual);
				var prevActualVSeg = GetVerseSegment(prevActual);
				var expectedVSeg = GetVerseSegment(expected.Ref);

				// An unsegmented verse stands where segments are expected. handledMissingRef stops
				// the same verse from also being reported missing.
				if (actualVSeg.SegmentNum == 0 && expectedVSeg.SegmentNum == 1)
				{
					RecordError(actual, Err_VerseWithoutExpectedSegment, 0, "", MessageId.CV_VerseFoundWithoutSegment);
					handledMissingRef = actual.BBBCCCVVV;
				}
				else if (actualVSeg.SegmentNum < expectedVSeg.SegmentNum)
				{
					RecordError(actual, Err_VerseSegmentOutOfOrder + ": " + actualVSeg.SegmentValue, 0, "", MessageId.CV_VerseSegOutOfOrder);
					// the actual verse ref is out of order, but not necessarily the missing verse reference
					// removing all missing verses reported for this reference prevents other errors from being
					// erroneously created
					RemoveMissingVersesFor(actual, missingVerses);
				}
				else if (actualVSeg.SegmentNum > expectedVSeg.SegmentNum)
				{
					// A segment was skipped, so the expected one is missing and the same actual
					// verse is compared with the next segment.
					missingVerses.Add(expected.Ref.Clone());
					foundMissingVerse = true;
					incrementActual = false;
				}
				else if (prevActualVSeg.SegmentNum == actualVSeg.SegmentNum)
					RecordError(actual, Err_DuplicatedVerseSegment + ": " + actualVSeg.SegmentValue, 0, "", MessageId.CV_VerseSegmentDuplicate);
			}
			// verse is a duplicate of the last verse
			else if (prevActual.BBBCCCVVV == actual.BBBCCCVVV)
			{
				RecordError(actual, Err_DuplicatedVerse, 0, "", MessageId.CV_VerseDuplicated);
				actualVerseIsValid = false; // indicates do not include this reference in versesEncountered
			}
			// extra verse is at end of chapter
			else if (actual < expected.Ref)
			{
				// Reported once per chapter, and only when the verse is past the chapter's last
				// verse or was already seen.
				if (lastChapterWithExtraVerses != actual.ChapterNum)
				{
					if (actual.VerseNum > actual.LastVerse || versesEncountered.Contains(actual.LongHashCode))
					{
						RecordError(actual, Err_ExtraVerses, 0, "", MessageId.CV_ExtraVerses);
						lastChapterWithExtraVerses = actual.ChapterNum;
					}
				}
				actualVerseIsValid = false;
			}
			// previous verse is missing
			else
			{
				if (expected.Ref.BBBCCCVVV != handledMissingRef)
					missingVerses.Add(expected.Ref.Clone());
				foundMissingVerse = true;
				incrementActual = false;
			}
		}

		return actualVerseIsValid;
	}

	// ---------------------------------------------------------------------------------------
	/// <summary>
	/// Handles verses that are unexpected.
	/// </summary>
	/// <param name="verse">Verse.</param>
	/// <param name="expected">Expected.</param>
	// ---------------------------------------------------------------------------------------
	private void HandleExtraVerses(VerseRef verse, ExpectedChapterVerseEnumerator expected)
	{
		// An extra verse in the expected chapter is reported as extra or unexpected. Any other
		// chapter is reported as an extra chapter.
		if (expected.Ref.ChapterNum == verse.ChapterNum)
			RecordError(verse, verse.IsExcluded ? Err_ExcludedVersePresent : Err_ExtraVerses, 0, "",
				verse.IsExcluded ? MessageId.CV_VerseUnexpected : MessageId.CV_ExtraVerses);
		else
			RecordError(verse, Err_ExtraChapter, 0, "", MessageId.CV_ExtraChapter);
	}

	// ---------------------------------------------------------------------------------------
	/// <summary>
	/// Returns the VerseSegment for the specified VerseRef
	/// </summary>
	/// <param name="vref"></param>
	/// <returns></returns>
	// ---------------------------------------------------------------------------------------
	private VerseSegment GetVerseSegment(VerseRef vref)
	{
		return new VerseSegment(vref, segmentOrder);
	}

	/// <summary>
	/// Removes all verse references that exactly match <paramref name="verseToRemove"/> in
	/// <paramref name="missingVerses"/>
	/// </summary>
	private void RemoveMissingVersesFor(VerseRef verseToRemove, List<VerseRef> missingVerses)
	{
		for (int i = missingVerses.Count - 1; i >= 0; i--)
		{
			if (verseToRemove.Equals(missingVerses[i]))
				missingVerses.RemoveAt(i);
		}
	}

	/// <summary>
	/// for Verse tokens that have Other text following, report an error
	/// </summary>
	/// <param name="versesWithExtraText"></param>
	private void RecordExtraDataAfterChapter(List<ParatextTextToken> versesWithExtraText)
	{
		foreach (var textToken in versesWithExtraText)
			RecordError(textToken.VerseRef, Err_VerseFollowingChapterNum + textToken.Text, textToken.VerseOffset, textToken.Text, MessageId.CV_VerseExtraAfterChapter);
	}

	/// <summary>
	/// For references that have been grouped together in a collapsed fashion (e.g. 3:1a,1b,1c
	/// is carried around as #3:1a - 3:1c), report the error
	/// </summary>
	/// <param name="versesWithErrors"></param>
	/// <param name="isMissingVerse"></param>
	private void RecordCollapsedVerseRefs(List<VerseRef> versesWithErrors, bool isMissingVerse)
	{
		if (versesWithErrors.Count == 0)
			return;

		// Consecutive references are grouped into one report. For example, 3:4, 3:5, 3:6 and 3:9
		// give 3:4-6 and 3:9.
		var startMissing = versesWithErrors[0].Clone();
		var lastExpectedVerse = startMissing.Clone();
		var prevVerseClone = lastExpectedVerse.Clone();

		for (int i = 1; i < versesWithErrors.Count; i++)
		{
			if (lastExpectedVerse.HasSegmentsDefined || prevVerseClone.BBBCCCVVV != versesWithErrors[i].BBBCCCVVV)
				lastExpectedVerse.NextVerse();

			if (!versesWithErrors[i].Equals(lastExpectedVerse))
			{
				RecordMissingVerse(startMissing, prevVerseClone, isMissingVerse);
				startMissing = versesWithErrors[i].Clone();
				lastExpectedVerse = startMissing.Clone();
			}

			prevVerseClone = versesWithErrors[i];
		}

		RecordMissingVerse(startMissing, prevVerseClone, isMissingVerse);
	}

	// ---------------------------------------------------------------------------------------
	/// <summary>
	/// Reports the specified error (starts at startMissing: ends at endMissing)
	/// </summary>
	/// <param name="startMissing"></param>
	/// <param name="endMissing"></param>
	/// <param name="isMissingVerse"></param>
	// ---------------------------------------------------------------------------------------
	private void RecordMissingVerse(VerseRef startMissing, VerseRef endMissing, bool isMissingVerse)
	{
		var err = isMissingVerse ? Err_VersesMissing : Err_EmptyVerses;
		VerseRef errorVerse = startMissing.Clone();
		// A missing range is reported at the verse before it, which exists in the text. For
		// example, missing 3:4-6 is shown at 3:3.
		if (isMissingVerse)
			errorVerse.PreviousVerse();
		Enum<MessageId> messageId = isMissingVerse ? MessageId.CV_VerseNumMissing : MessageId.CV_VerseEmpty;
		if (startMissing.ChapterNum != endMissing.ChapterNum)
			RecordError(errorVerse, err + ": " + startMissing.Chapter + ":" + startMissing.Verse + " - " + endMissing.Chapter + ":" + endMissing.Verse, 0, "", messageId);
		else if (startMissing.Verse != endMissing.Verse)
			RecordError(errorVerse, err + ": " + startMissing.Chapter + ":" + startMissing.Verse + "-" + endMissing.Verse, 0, "", messageId);
		else
		{
			var err2 = isMissingVerse ? Err_VerseMissing : Err_EmptyVerse;
			// An empty verse is reported at that verse, so its reference is not repeated in the
			// message.
			var error = !isMissingVerse ? err2 : err2 + ": " + startMissing.Chapter + ":" + startMissing.Verse;
			RecordError(errorVerse, error, 0, "", messageId);
		}
	}

	/// <summary>
	/// Records an error using the errorRecorder and adds the error to the errorList
	/// </summary>
	private void RecordError(VerseRef reference, string err, int offset, string text, Enum<MessageId> messageId)
	{
		// Each error string has the form "reference|message", with "|text" appended when text is
		// given.
		errorList.Add(reference + "|" + err + (!IsNullOrEmpty(text) ? "|" + text : ""));
		if (errorRecorder != null)
			errorRecorder.RecordError(reference, text, offset, "#" + err, CheckType.ChapterVerse, messageId, VerseListItemType.Scripture);
	}

	/// <summary>
	/// Walks through the verses (and verse segments) that the versification expects for a book
	/// </summary>
	private sealed class ExpectedChapterVerseEnumerator
	{
		private VerseRef expected;
		private readonly BookSet bookToCheck;
		private int segmentNum;
		private readonly string[] segmentOrder;

		public ExpectedChapterVerseEnumerator(VerseRef bookRef, string[] segmentOrder)
		{
			// Starts at verse 0 of chapter 1, so the first advance lands on the first expected
			// verse.
			expected = new VerseRef(bookRef.BookNum, 1, 0, bookRef.Versification);
			this.segmentOrder = segmentOrder;
			bookToCheck = new BookSet();
			bookToCheck.Add(bookRef.BookNum);
		}

		public VerseRef Ref { get { return expected; } }

		public int SegmentNum { get { return segmentNum; } }

		/// <summary>
		/// Moves to the next expected verse or segment, guided by the next actual verse
		/// </summary>
		/// <returns>false if there is no further expected verse in the book</returns>
		public bool NextVerse(VerseRef nextActual, bool incrementExpected)
		{
			// With no actual verse to guide it, the position simply moves to the next expected
			// verse.
			if (nextActual.IsDefault)
				return expected.NextVerse(bookToCheck, true);

			// the expected verse is already past the next actual verse
			if (expected.CompareTo(nextActual, segmentOrder, false, true) > 0)
				return true;

			// Without advancing, the only change allowed is entering the first segment of the
			// current verse when the actual verse is one of its segments.
			if (!incrementExpected)
			{
				string[] segments = expected.GetSegments(segmentOrder);
				bool segmentExpected = segments.Contains(nextActual.Segment(segments));
				if (expected.BBBCCCVVV == nextActual.BBBCCCVVV && segmentExpected)
				{
					segmentNum = 1;
					expected.Verse = expected.VerseNum.ToString() + segments[0];
				}
				return true;
			}

			// Outside segments, or past the first segment with the actual verse moved on: if the
			// next expected verse has the actual segment, move to that verse's first segment.
			if (segmentNum == 0 || segmentNum > 1 && expected.BBBCCCVVV != nextActual.BBBCCCVVV)
			{
				VerseRef nextExpected = expected.Clone();
				if (nextExpected.NextVerse(bookToCheck, true))
				{
					string[] segments = nextExpected.GetSegments(segmentOrder);
					bool segmentExpected = segments.Contains(nextActual.Segment(segments));
					if (nextExpected.BBBCCCVVV == nextActual.BBBCCCVVV && segmentExpected)
					{
						segmentNum = 1;
						expected.Verse = nextExpected.VerseNum.ToString() + segments[segmentNum - 1];
						expected.ChapterNum = nextExpected.ChapterNum;
						return true;
					}
				}
			}
			else
			{
				string[] segments = expected.GetSegments(segmentOrder);
				if (segmentNum < segments.Length)
				{
					// From the first segment, move on unconditionally. From later segments, move
					// on only while the actual verse stays in the same verse.
					if (segmentNum == 1 || segmentNum > 1 && expected.BBBCCCVVV == nextActual.BBBCCCVVV)
					{
						segmentNum++;
						expected.Verse = expected.VerseNum.ToString() + segments[segmentNum - 1];
						return true;
					}
				}
			}

			// Otherwise leave segment mode and move to the next whole verse.
			segmentNum = 0;
			return expected.NextVerse(bookToCheck, true);
		}
	}
}
}
