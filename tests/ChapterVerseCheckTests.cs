/*
 * Runs the chapter-verse check over Genesis texts measured against a small versification file. The
 * tests cover missing, duplicated, empty, extra and out-of-order verses, bad chapter and verse
 * numbers, and verse segments. They also test the static helpers Check and VerseIsValid, and the
 * move of the old verse-segment setting into the language.
 */
using System.IO;
using Paratext.Checks.Checks;
using Paratext.Data.ProjectSettingsAccess;
using Xunit;

namespace Tests
{
	public class ChapterVerseCheckTests
	{
		/// <summary>
		/// Chapter2 matches the two verses chapter 2 has in the versification these tests use.
		/// </summary>
		private const string Chapter2 = @"\c 2 \p \v 1 x \v 2 y";

		[Fact]
		public void RunReportsMissingDuplicatedAndOutOfOrderVerses()
		{
			// The versification allows five verses in chapter 1 and three in chapter 2. The gap at
			// 1:3 is reported at 1:2, the verse before it, and after the other errors.
			var project = new TestProject(@"\id GEN \c 1 \p \v 1 a \v 2 b \v 4 d \v 4 d \v 5 e \c 2 \p \v 1 x \v 3 z \v 2 y", "GEN 1:5 2:3");
			Assert.Equal(new[] { "GEN 1:4|#Duplicated verse", "GEN 2:2|#Verse out of order", "GEN 1:2|#Verse missing: 1:3" },
				project.Run(new ChapterVerseCheck()));
		}

		[Theory]
		[InlineData(@"\c 1 \p \v 1 a \v 3 c " + Chapter2, "", "GEN 1:1|#Verse missing: 1:2")]
		[InlineData(@"\c 1 \p \v 1 a " + Chapter2, "", "GEN 1:1|#Verses missing: 1:2-3")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c \c 2 \p \v 1 x", "", "GEN 2:1|#Verse missing: 2:2")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 \v 3 c " + Chapter2, "", "GEN 1:2|#Empty verse")]
		[InlineData(@"\c 1 \p \v 1 \v 2 \p \v 3 c " + Chapter2, "", "GEN 1:1|#Empty verses: 1:1-2")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c \v 4 d " + Chapter2, "", "GEN 1:4|#Extra verse(s) at end of chapter")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c " + Chapter2 + @" \c 3 \p \v 1 z \c 4 \p \v 1 w", "", "GEN 4:0|#Extra chapter present OR project Versification is wrong")]
		[InlineData(@"\c 1 \p \v 1 a \v x2 b \v 3 c " + Chapter2, "", "GEN 1:1|#Invalid verse number: x2|x2")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c \c \p \v 1 x", "", "GEN 0:0|#Chapter number blank")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c \c 2b \p \v 1 x", "", "GEN 0:0|#Invalid chapter number: 2b")]
		[InlineData(@"\c 1 \p \v 1 a \s Heading \v 2 b \p \v 3 c " + Chapter2, "", "GEN 1:2|#Verse number in heading")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c \c 2 stray \p \v 1 x \v 2 y", "", "GEN 2:0|#Unexpected text following chapter number: stray |stray ")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c " + Chapter2, "-GEN 1:2", "GEN 1:2|#Verse present but unexpected")]
		[InlineData(@"\c 1 \p \v 1 a \v 2a b \v 2d c \v 3 c " + Chapter2, "SegmentOrder=a b", "GEN 1:2|#Unknown verse segment: d")]
		[InlineData(@"\c 1 \p \v 1 a \v 2b b \v 2a c \v 3 c " + Chapter2, "", "GEN 1:2a|#Verse segment out of order: a")]
		[InlineData(@"\c 1 \p \v 1 a \v 2a b \v 2 c \v 3 c " + Chapter2, "", "GEN 1:2|#Verse found without expected segment")]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c " + Chapter2, "*GEN 1:2,a,b", "GEN 1:2|#Verse found without expected segment")]
		[InlineData(@"\c 1 \p no verses", "", "GEN 1:0|#Verses missing: 1:1 - 2:2")]
		public void RunReportsEachErrorKind(string book, string extra, string expected)
		{
			// Extra data starting with SegmentOrder is a project setting. Any other value is added
			// to the versification file as a further line: a leading '-' line makes 1:2
			// unexpected, and a '*' line makes it expect segments a and b.
			bool isSetting = extra.StartsWith("SegmentOrder");
			var project = new TestProject(@"\id GEN " + book, "GEN 1:3 2:2\n" + (isSetting ? "" : extra), isSetting ? extra : "");
			// Contains is used because a row may also raise other errors.
			Assert.Contains(expected, project.Run(new ChapterVerseCheck()));
		}

		[Theory]
		[InlineData(@"\c 1 \p \v 1 a \v 2 b \v 3 c " + Chapter2)]
		[InlineData(@"\c 1 \p \v 1-2 a \v 3a b \v 3b c " + Chapter2)]
		public void RunFindsNothingInARightBook(string book)
		{
			Assert.Empty(new TestProject(@"\id GEN " + book).Run(new ChapterVerseCheck()));
		}

		[Fact]
		public void RunReportsAVersificationWithoutVerses()
		{
			// An empty versification file defines no verses for GEN, and only that is reported.
			Assert.Equal(new[] { "GEN 1:0|#Versification doesn't define any verses for book" },
				new TestProject(@"\id GEN \c 1 \p \v 1 a", "").Run(new ChapterVerseCheck()));
		}

		[Fact]
		public void InitializeMovesTheOldVerseSegmentsSettingIntoTheLanguage()
		{
			var project = new TestProject(@"\id GEN", settings: "VERSESEGMENTS=a b\n");
			new ChapterVerseCheck().Initialize(new Paratext.Checks.ChecksDataSource(project.ScrText));
			Assert.Equal("a b", project.ScrText.Language.VerseSegments);

			// When the language already has segments, the language value wins and is copied back
			// into the old setting.
			project.Write("Settings.ini", "[Settings]\nVERSESEGMENTS=a\n[Language]\nVerseSegments=x y\n");
			new ChapterVerseCheck().Initialize(new Paratext.Checks.ChecksDataSource(project.ScrText));
			Assert.Equal("x y", project.ScrText.Settings.GetSetting(Setting.VERSESEGMENTS, ""));
		}

		[Fact]
		public void CheckTellsWhetherAChapterHasErrorsOtherThanMissingOrEmptyVerses()
		{
			// Chapter 1 has a duplicated verse. Chapter 2 lacks only verse 1, so Check is true
			// only for chapter 1. A project with no GEN text gives false.
			var scrText = new TestProject(@"\id GEN \c 1 \p \v 1 a \v 1 a \v 3 \c 2 \p \v 2 y").ScrText;
			Assert.True(ChapterVerseCheck.Check(scrText, 1, 1));
			Assert.False(ChapterVerseCheck.Check(scrText, 1, 2));
			Assert.False(ChapterVerseCheck.Check(new TestProject(@"\id GEN").ScrText, 1, 1));
		}

		/// <summary>
		/// A verse may be digits with one trailing segment letter, a range of two, or a comma
		/// sequence. Empty values, leading letters, letters between digits and open or double
		/// ranges fail.
		/// </summary>
		[Theory]
		[InlineData("12", true)]
		[InlineData("3a", true)]
		[InlineData("1-3", true)]
		[InlineData("1,3", true)]
		[InlineData("", false)]
		[InlineData("a3", false)]
		[InlineData("3a4", false)]
		[InlineData("1-2-3", false)]
		[InlineData("1-", false)]
		public void VerseIsValidAcceptsNumbersSegmentsRangesAndSequences(string verse, bool valid)
		{
			Assert.Equal(valid, ChapterVerseCheck.VerseIsValid(verse));
		}
	}
}
