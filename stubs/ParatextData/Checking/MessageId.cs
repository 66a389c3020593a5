// Stand-in for Paratext.Data.Checking.MessageId: the ids of the messages the checks record.
namespace Paratext.Data.Checking
{
	/// <summary>The ids of the checks' messages.</summary>
	public enum MessageId
	{
		CV_VersificationHasNoVerses,
		CV_VerseUnexpected,
		CV_VerseDuplicated,
		CV_VerseNumInvalid,
		CV_VerseNumInHeading,
		CV_ChapterNumBlank,
		CV_ChapterNumInvalid,
		CV_ExtraChapter,
		CV_VerseSegUnknown,
		CV_VerseOutOfOrder,
		CV_VerseFoundWithoutSegment,
		CV_VerseSegOutOfOrder,
		CV_VerseSegmentDuplicate,
		CV_ExtraVerses,
		CV_VerseExtraAfterChapter,
		CV_VerseNumMissing,
		CV_VerseEmpty,
		CAP_MixedCapitalization,
		CAP_LowerAfterSentenceFinal,
		CAP_LowerAtStyleStart
	}
}
