/*
 * Tests reading CMS options from project settings, their yes/no detection, ReferenceError message
 * formatting and the Matched helper on regex groups.
 */
using System.Text.RegularExpressions;
using Paratext.Checks.CMS;
using Paratext.Checks.References;
using Paratext.Data.Checking;
using Xunit;

namespace Tests
{
	public class OptionsAndReferenceErrorTests
	{
		[Theory]
		[InlineData("Option", "Option=NullValue\n", "")]
		[InlineData("Option", "Option= mine \n", "mine")]
		[InlineData("Option", "", "Yes")]
		[InlineData("Err_Option", "Err_Option=stored\n", "Yes")]
		public void GetValueReadsTheSettingOrTheDefault(string name, string settings, string expected)
		{
			var option = new CMSOption(name, "Name", "Description", "Yes");
			Assert.Equal(expected, option.GetValue(new TestProject(null, settings: settings).ScrText));
		}

		[Fact]
		public void IsYesNoFollowsTheDefault()
		{
			// Only an option whose default is noValue is yes/no.
			Assert.True(new CMSOption("A", "", "", CMSOption.noValue).IsYesNo);
			Assert.False(new CMSOption("A", "", "", "Maybe").IsYesNo);
			Assert.False(new CMSOption("A").IsYesNo);
		}

		[Fact]
		public void ReferenceErrorFormatsItsMessage()
		{
			Assert.Equal("#Bad reference, ErrorText: Gen 1, Offset: 4",
				new ReferenceError("Bad reference", MessageId.CV_VerseUnexpected, 4, "Gen 1").ToString());
			Assert.Equal("No book", new ReferenceError("No book", null, MessageId.CV_VerseUnexpected, true, 0, "").ErrorMessage);
			// With the flag true, the unfilled {1} becomes "~~". With it false, the unfilled {2}
			// gives nothing.
			Assert.Equal("Book {X}~~", new ReferenceError("Book {{{0}}}{1}", "X", MessageId.CV_VerseUnexpected, true, 0, "").ErrorMessage);
			Assert.Equal("A-B", new ReferenceError("{0}-{1}{2}", "A", "B", MessageId.CV_VerseUnexpected, false, 0, "").ErrorMessage);
			var error = new ReferenceError("{0}{1}{2}{3}", "A", "B", "C", MessageId.CV_ExtraVerses, true, 2, "x");
			Assert.Equal("ABC~~", error.ErrorMessage);
			Assert.Equal(MessageId.CV_ExtraVerses.ToString(), error.MessageID.ToString());
		}

		[Fact]
		public void MatchedTellsWhetherACaptureHasText()
		{
			Match match = Regex.Match("Gen 1", @"(\w+) ?(\d*)(:\d+)?");
			Assert.True(match.Groups[1].Matched());
			// Group 3 takes no part in the match, so Matched is false.
			Assert.False(match.Groups[3].Matched());
		}
	}
}
