/*
 * Tests ChecksDataSource: where check parameters are read and saved for a study Bible additions
 * project and its base, how unset options get defaults, and which text formats GetText fills. Also
 * tested: how additions are merged into the base text, and how failures are traced.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Paratext.Checks;
using Paratext.Checks.Checks;
using Paratext.Checks.CMS;
using Paratext.Data;
using Paratext.Data.ProjectSettingsAccess;
using Xunit;

namespace Tests
{
	public class ChecksDataSourceTests
	{
		private const string Book = "\\id GEN\n\\c 1\n\\p\n\\v 1 a\n\\v 2 b\n\\v 3 c\n\\c 2\n\\p\n\\v 1 x\n\\v 2 y\n";

		/// <summary>
		/// Builds a base project and an additions project in sibling folders of one root. The
		/// additions project has no GEN text and names BASE in its TranslationInfo, so its text
		/// comes from the base.
		/// </summary>
		private static TestProject StudyBibleAdditions(string additions, out TestProject baseProject)
		{
			string root = TestProject.NewFolder();
			baseProject = new TestProject(Book, settings: "Check_Base=b\n", folder: Path.Combine(root, "BASE"));
			return new TestProject(null, "", "TranslationInfo=StudyBibleAdditions:BASE\n", Path.Combine(root, "SBA"))
				.Write("StudyBibleAdditions.txt", additions);
		}

		[Fact]
		public void ParametersGoToTheProjectWhoseSettingsApply()
		{
			var sba = StudyBibleAdditions("", out var baseProject);
			var source = new ChecksDataSource(sba.ScrText);
			// Check_Base exists only in the base settings, so reads fall through to the base.
			Assert.Equal("b", source.GetParameterValue("Check_Base"));
			source.SetParameterValue("PoeticStyles", "q1\uFFFDq2");
			source.SetParameterValue("Check_StudyBible", "s");
			source.SetParameterValue(Setting.MarkersTabCheckFlagDeprecated, "True");
			source.ShowCombinations = true;
			source.CharacterShowCombinations = false;
			source.Save();

			Assert.Equal("q1\uFFFDq2", source.GetParameterValue("PoeticStyles"));
			Assert.Equal("s", source.GetParameterValue("Check_StudyBible"));
			Assert.Equal("True", source.GetParameterValue(Setting.MarkersTabCheckFlagDeprecated));
			// MarkerShowCombinations stays false even though ShowCombinations was set true.
			Assert.True(source.ShowCombinations && !source.CharacterShowCombinations && !source.MarkerShowCombinations);
			Assert.Equal(new[] { 1 }, source.SelectedPassageSet.Books);
			// PoeticStyles is saved in the base with U+FFFD stored as a space, yet reads back with
			// U+FFFD.
			Assert.Equal("q1 q2", baseProject.ScrText.Settings.GetSetting("PoeticStyles", ""));
			Assert.Equal("s", sba.ScrText.Settings.GetSetting("Check_StudyBible", ""));
			// Check_StudyBible stays in the additions project and never reaches the base.
			Assert.Equal("", baseProject.ScrText.Settings.GetSetting("Check_StudyBible", ""));
			Assert.Equal("True", sba.ScrText.Settings.GetSetting(ChecksDataSource.AdvancedViewParameterName, ""));
		}

		[Fact]
		public void SetDefaultParameterValuesFillsOnlyUnsetOptionsThatHaveADefault()
		{
			var project = new TestProject(Book, settings: "Set=mine\n");
			var source = new ChecksDataSource(project.ScrText);
			source.SetDefaultParameterValues(new List<CMSOption>
			{
				new CMSOption("Set", "", "", "Yes"), new CMSOption("Unset", "", "", "No"), new CMSOption("NoDefault")
			});
			source.Save();
			// Skip(1) drops the [Settings] header. Set keeps its own value, Unset gets its
			// default, and the option with no default writes nothing.
			Assert.Equal(new[] { "Set=mine", "Unset=No" }, File.ReadAllLines(Path.Combine(project.Folder, "Settings.ini")).Skip(1));
		}

		[Fact]
		public void GetTextCollectsTheFormatsAskedForOfABookOrAChapter()
		{
			var source = new ChecksDataSource(new TestProject(Book).ScrText);
			source.GetText(1, 0, CheckDataFormat.BookUsfm);
			Assert.Equal(Book, source.BookUsfm);
			// Each GetText call fills only the format asked for; the others stay null.
			Assert.Null(source.UsfmTokens);

			source.GetText(1, 0, CheckDataFormat.UsfmTokens);
			Assert.Equal(15, source.UsfmTokens.Count);
			Assert.Null(source.TextTokens);

			source.GetText(1, 2, CheckDataFormat.TextTokens);
			// Chapter 2 alone gives its chapter number, then verse numbers and text.
			Assert.Equal(new[] { "2", "1", "x ", "2", "y " }, source.TextTokens.Cast<ParatextTextToken>().Select(t => t.Text));
			Assert.Equal(1, source.BookNum);
		}

		[Fact]
		public void StudyBibleAdditionsAreMergedIntoTheBaseTextAndAMissingVerseIsOnlyTraced()
		{
			// Each addition line is a reference, a tab, then USFM. Verse 1:9 is outside the
			// versification, so it cannot attach.
			var sba = StudyBibleAdditions("GEN 1:2\t\\p A nOte\nGEN 1:9\t\\p lost\n", out _);
			var traces = new StringWriter();
			var listener = new TextWriterTraceListener(traces);
			Trace.Listeners.Add(listener);
			var source = new ChecksDataSource(sba.ScrText);
			List<string> errors;
			try
			{
				errors = sba.Run(new MixedCapitalizationCheck());
				// With SbaContentOnly set, the text tokens hold only the addition's content.
				source.SbaContentOnly = true;
				source.GetText(1, 1, CheckDataFormat.TextTokens);
			}
			finally
			{
				Trace.Listeners.Remove(listener);
			}
			Assert.Equal(new[] { "GEN 1:2|#Mixed capitalization|nOte" }, errors);
			Assert.Equal(new[] { "A nOte " }, source.TextTokens.Cast<ParatextTextToken>().Select(t => t.Text));
			Assert.Contains("Failed to attach", traces.ToString());
			// The addition is wrapped in esb/esbe after the verse it names.
			Assert.Contains("\\v 2 b\n\\esb \\p A nOte\n\\esbe\n\\v 3", source.ScrText.GetText(1));
		}

		[Fact]
		public void ReportFailTracesTheMessageAndTheBookOnce()
		{
			var failures = new StringWriter();
			var listener = new TextWriterTraceListener(failures);
			Trace.Listeners.Remove("Default");
			Trace.Listeners.Add(listener);
			var source = new ChecksDataSource(new TestProject(Book).ScrText);
			source.GetText(1, 0, CheckDataFormat.TextTokens);
			source.ReportFail("first");
			source.ReportFail("second");
			Trace.Listeners.Remove(listener);
			// The first failure is traced with the whole book USFM; the second is not traced at
			// all.
			Assert.Contains("first\r\n" + Book, failures.ToString());
			Assert.DoesNotContain("second", failures.ToString());
		}
	}
}
