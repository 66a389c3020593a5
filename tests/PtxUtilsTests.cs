/*
 * Tests the PtxUtils helpers. IniLines edits and saves INI files and reloads them only when they
 * change. LogTraceListener prefixes events and trims its file to a maximum size. Also covered:
 * lazy values, range strings and integer lists, list comparison, longest common subsequence, and
 * small math helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PtxUtils;
using Xunit;

namespace Tests
{
	public class PtxUtilsTests
	{
		[Fact]
		public void IniLinesReadsWritesRemovesAndKeepsEscapedValuesThroughAFile()
		{
			var ini = new IniLines(new[] { "# comment", "[A]", "x=1", "y=2", "", "[B]", "z=3" });
			Assert.Equal("2", ini.Read("A", "y"));
			// A missing key returns the given fallback.
			Assert.Equal("none", ini.Read("B", "y", "none"));
			ini.Write("A", "x", "one");
			ini.Write("A", "w", "new");
			ini.Write("C", "k", "v");
			ini.Remove("B", "z");
			// Sections keep their first-seen order. B remains listed after its only key is
			// removed.
			Assert.Equal(new[] { "A", "B", "C" }, ini.GetSections());
			Assert.Equal(new[] { "x=one", "y=2", "w=new" }, ini.ReadSection("A").Select(p => p.Key + "=" + p.Value));
			Assert.Empty(ini.ReadSection("B"));
			ini.WriteSection("B", new[] { new KeyValuePair<string, string>("p", "a\\b\r\nc\td") });
			ini.WriteSection("D", new[] { new KeyValuePair<string, string>("q", "r") });

			string path = Path.Combine(TestProject.NewFolder(), "test.ini");
			ini.Save(path);
			// Backslash, CR, LF and tab are written escaped and restored on load.
			Assert.Contains("p=a\\\\b\\r\\nc\\td", File.ReadAllText(path));
			// The first byte is '#', so the comment line stays first and no byte-order mark
			// precedes it.
			Assert.Equal((byte) '#', File.ReadAllBytes(path)[0]);
			var loaded = new IniLines();
			Assert.True(loaded.LoadIfChanged(path));
			// A second load of the unchanged file reports no change.
			Assert.False(loaded.LoadIfChanged(path));
			Assert.Equal("a\\b\r\nc\td", loaded.Read("B", "p"));
			Assert.Equal("r", loaded.Read("D", "q"));
			Assert.Equal("v", loaded.Read("C", "k"));
			File.WriteAllText(path, File.ReadAllText(path).Replace("q=r", "q=s"));
			Assert.True(loaded.LoadIfChanged(path));
			Assert.Equal("s", loaded.Read("D", "q"));
		}

		[Fact]
		public void LogTraceListenerWritesPrefixedEventsAndCutsTheFileAtItsMaximum()
		{
			string path = Path.Combine(TestProject.NewFolder(), "logs", "trace.log");
			// The log is limited to 400 characters, which the twenty lines below exceed.
			var listener = new LogTraceListener(path, 400);
			listener.TraceEvent(null, "test", TraceEventType.Warning, 1, "first message");
			listener.TraceEvent(null, "test", TraceEventType.Error, 2, "{0} message", "second");
			string data = listener.LogData;
			// Each event line starts with an ISO-style timestamp, the thread and the event type.
			Assert.Matches(@"^\[\d{4}-\d\d-\d\dT[^\]]*, Thread=[^\]]+\] - Warning: first message\r?\n", data);
			Assert.Contains("] - Error: second message", data);

			for (int i = 0; i < 20; i++)
				listener.WriteLine("line " + i + " of the log");
			listener.Flush();
			string cut = listener.LogData;
			Assert.True(cut.Length <= 400, "length " + cut.Length);
			Assert.Contains("line 19 of the log", cut);
			// The oldest text is dropped first, so the newest line survives and the first event is
			// gone.
			Assert.DoesNotContain("first message", cut);
			listener.Close();
			// After Close, LogData reads as empty.
			Assert.Equal("", listener.LogData);

			// A bare file name still yields a LogFilePath that can be deleted.
			var inWorkingFolder = new LogTraceListener("LogTraceListenerTests.log", 400);
			inWorkingFolder.Close();
			File.Delete(inWorkingFolder.LogFilePath);
		}

		[Fact]
		public void LazyInitHelperMakesTheValueOnceAndAgainAfterReset()
		{
			int made = 0;
			// made counts calls to the factory, so each list records which call built it.
			var lazy = new LazyInitHelper<List<int>>(() => new List<int> { ++made });
			Assert.False(lazy.IsInitialized);
			// The implicit conversion creates the value.
			List<int> value = lazy;
			Assert.Same(value, lazy.Value);
			Assert.Equal(1, made);
			lazy.Reset();
			Assert.False(lazy.IsInitialized);
			// Reset makes the next read call the factory again, giving 2.
			Assert.Equal(new[] { 2 }, lazy.Value);
			var replacement = new List<int> { 9 };
			lazy.Set(replacement);
			Assert.Same(replacement, lazy.Value);
		}

		[Theory]
		[InlineData(new[] { 5, 1, 2, 3, 7, 8 }, 0, "1-3, 5, 7-8")]
		[InlineData(new[] { 1, 3, 4, 6, 9 }, 2, "1, 3-4...")]
		[InlineData(new[] { 4 }, 0, "4")]
		[InlineData(new[] { 4, 3, 3 }, 0, "3-4")]
		[InlineData(new int[0], 0, "")]
		public void ListUtilsCreatesRangeStrings(int[] numbers, int max, string expected)
		{
			Assert.Equal(expected, ListUtils.CreateRangeString(numbers, max, n => n.ToString()));
		}

		[Theory]
		[InlineData("12", new[] { 12 })]
		[InlineData(" 3-5 ", new[] { 3, 4, 5 })]
		[InlineData("1,3,7-8", new[] { 1, 3, 7, 8 })]
		public void ListUtilsParsesIntegerLists(string text, int[] expected)
		{
			Assert.Equal(expected, ListUtils.ParseIntegerList(text));
		}

		[Theory]
		[InlineData("")]
		[InlineData("1,,2")]
		[InlineData("1-2-3")]
		[InlineData("3-")]
		[InlineData("6-1")]
		[InlineData("3-0")]
		[InlineData("1a")]
		public void ListUtilsRejectsBadIntegerLists(string text)
		{
			Assert.Throws<ArgumentException>(() => ListUtils.ParseIntegerList(text));
		}

		[Fact]
		public void ListUtilsCombinesComparesSwapsAndPicks()
		{
			var lists = new List<List<string>> { new List<string> { "a", "b" }, new List<string> { "1", "2" } };
			// Combinations follow the order of the first list, then the second.
			Assert.Equal(new[] { "a1", "a2", "b1", "b2" }, ListUtils.CombinationsFromLists(lists).Select(c => string.Concat(c)));
			Assert.Empty(ListUtils.CombinationsFromLists(new List<List<string>>()));

			Assert.True(new[] { 1, 2, 3 }.KeyedSetsEqual(new[] { 3, 2, 1 }));
			Assert.False(new[] { 1, 2, 4 }.KeyedSetsEqual(new[] { 1, 2, 3 }));
			// Counts matter: one 1 does not equal two, and duplicates cannot stand in for a
			// missing value.
			Assert.False(new[] { 1 }.KeyedSetsEqual(new[] { 1, 1 }));
			Assert.False(new[] { 1, 2, 2 }.KeyedSetsEqual(new[] { 1, 2, 3 }));
			Assert.False(ListUtils.ListsContainSameValues(new List<int> { 1, 2, 3 }, new List<int> { 1, 1, 2 }));
			Assert.True(new[] { "A" }.KeyedSetsEqual(new[] { "a" }, StringComparer.OrdinalIgnoreCase));
			Assert.Throws<ArgumentNullException>(() => ((int[]) null).KeyedSetsEqual(new int[0]));

			var list = new List<int> { 1, 2, 3 };
			list.Swap(0, 2);
			// An index out of range leaves the list unchanged instead of throwing.
			list.Swap(0, 5);
			Assert.Equal(new[] { 3, 2, 1 }, list);

			Assert.Equal(4, new[] { 4 }.Where(n => true).SingleOrDefaultIfMultiple());
			// More than one element gives the default, 0.
			Assert.Equal(0, new[] { 4, 5 }.Where(n => true).SingleOrDefaultIfMultiple());
			Assert.Equal(0, new List<int> { 4, 5 }.SingleOrDefaultIfMultiple());
		}

		[Fact]
		public void LongestCommonSubsequenceFinderMatchesItemsOfAToB()
		{
			var finder = new LongestCommonSubsequenceFinder<char, char>();
			var result = finder.Find("abcbd".ToList(), "bdcb".ToList(), (a, b) => a == b);
			// Each item of a gets its index in b, or -1: b, c and b of "abcbd" match b[0], b[2]
			// and b[3].
			Assert.Equal(new[] { -1, 0, 2, 3, -1 }, result);
		}

		[Fact]
		public void MathUtilsAndCoordinates()
		{
			Assert.Equal(50, MathUtils.CalcPercent(1, 2));
			// One in a thousand comes out as 1, not 0. A zero total gives 0.
			Assert.Equal(1, MathUtils.CalcPercent(1, 1000));
			Assert.Equal(0, MathUtils.CalcPercent(1, 0));
			// 5 is binary 101, which needs 3 bits.
			Assert.Equal(3, MathUtils.ShiftsForValue(5));
			Assert.Equal(31, MathUtils.ShiftsForValue(int.MaxValue));
			int a = 1, b = 2;
			MathUtils.Swap(ref a, ref b);
			Assert.Equal((2, 1), (a, b));
			// Only (0, 0) is empty.
			Assert.True(new Coordinates(0, 0).IsEmpty);
			Assert.False(new Coordinates(0, 1).IsEmpty);
		}
	}
}
