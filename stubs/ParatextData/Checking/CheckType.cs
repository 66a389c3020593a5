// Stand-in for Paratext.Data.Checking.CheckType: the checks this library has.
namespace Paratext.Data.Checking
{
	/// <summary>The kinds of check.</summary>
	public enum CheckType
	{
		/// <summary>Chapter and verse numbers.</summary>
		ChapterVerse,
		/// <summary>Capitalization.</summary>
		Capitalization
	}
}
