/*
 * Runs the capitalization check over small Genesis texts and compares its reports with expected
 * lines. Three rules are covered: mixed-case words, lower-case words after sentence-final
 * punctuation, and lower-case starts of the listed styles. The last test reads only the settings,
 * because setup completeness depends on the two parameters and not on the text.
 */
using Paratext.Checks.Checks;
using Xunit;

namespace Tests
{
	public class CapitalizationCheckTests
	{
		/// <summary>
		/// The doubled escapes leave two backslashes before nd in the settings file, so the
		/// capitalized styles are s and nd.
		/// </summary>
		private const string Settings = "SentenceFinalPunctuation=. ? !\nCapitalizedStyles=s \\\\nd\n";

		[Fact]
		public void RunReportsEachOfTheThreeRules()
		{
			var project = new TestProject("\\id GEN\n\\c 1\n\\s the beginning\n\\p\n\\v 1 In the bEginning. god said \\nd lord\\nd* is here\n",
				settings: Settings);
			// The heading error at 1:0 comes after the verse 1:1 errors, so reports are grouped by
			// rule rather than sorted by reference.
			Assert.Equal(new[]
			{
				"GEN 1:1|#Mixed capitalization|bEginning",
				"GEN 1:1|#Lower case letter after sentence-final punctuation|god",
				"GEN 1:0|#Style starts with a lower case letter|the",
				"GEN 1:1|#Style starts with a lower case letter|lord"
			}, project.Run(new CapitalizationCheck()));
		}

		[Theory]
		[InlineData(@"\p \v 1 GoD and God and GOD and hEllo", "GEN 1:1|#Mixed capitalization|GoD;GEN 1:1|#Mixed capitalization|hEllo")]
		[InlineData(@"\p \v 1 It ends. \v 2 then. \f + \ft a note. here\f* Yes! and", "GEN 1:2|#Lower case letter after sentence-final punctuation|then;" +
			"GEN 1:2|#Lower case letter after sentence-final punctuation|and")]
		[InlineData(@"\p \v 1 ""Who? \v 2 ... 3 is it", "GEN 1:2|#Lower case letter after sentence-final punctuation|is")]
		[InlineData(@"\p \v 1 X \nd Lord\nd* kept this \s a head \p \v 2 low", "GEN 1:1|#Style starts with a lower case letter|a")]
		public void EachRuleFlagsOnlyWhatItNames(string chapter, string expected)
		{
			var project = new TestProject("\\id GEN\n\\c 1\n" + chapter, settings: Settings);
			// Expected reports are joined with ';' in the data and split back into one line per
			// report.
			Assert.Equal(expected.Split(';'), project.Run(new CapitalizationCheck()));
		}

		[Theory]
		[InlineData("", false, "Sentence-final punctuation and Styles to capitalize")]
		[InlineData("SentenceFinalPunctuation=.\n", false, "Styles to capitalize")]
		[InlineData(Settings, true, "Styles to capitalize")]
		public void SetupIsCompleteWhenBothParametersAreSet(string settings, bool complete, string command)
		{
			var check = new CapitalizationCheck();
			check.Initialize(new Paratext.Checks.ChecksDataSource(new TestProject(null, settings: settings).ScrText));
			Assert.Equal(complete, check.SetupComplete);
			Assert.Equal(command, check.LocalizedSetupCommand);
			// Mixed capitalization needs no parameters, so it is complete in every row.
			Assert.True(check.MixedCapitalizationSetupComplete);
		}
	}
}
