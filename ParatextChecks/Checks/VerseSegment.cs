using System;
using SIL.Scripture;

namespace Paratext.Checks.Checks
{
	/// <summary>
	/// The segment of a verse ("a" of "3a") and its place among the verse's segments.
	/// </summary>
	public sealed class VerseSegment
	{
		/// <summary>The segment of <paramref name="vref"/>, placed among its versification's segments or else <paramref name="segmentOrder"/>.</summary>
		public VerseSegment(VerseRef vref, string[] segmentOrder)
		{
			SegmentValue = vref.Segment();
			// A segment missing from the list gives IndexOf -1, plus 1, so 0, the same as having
			// no segment.
			SegmentNum = SegmentValue == "" ? 0 : Array.IndexOf(vref.GetSegments(segmentOrder), SegmentValue) + 1;
		}

		/// <summary>The verse's segment, "" if none.</summary>
		public string SegmentValue { get; }

		/// <summary>The segment's 1-based place in the verse's segments, 0 if none.</summary>
		public int SegmentNum { get; }
	}
}
