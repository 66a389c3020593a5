// Stand-in for Paratext.Data.Checking.VerseListItemType: what an error is about.
namespace Paratext.Data.Checking
{
	/// <summary>What a listed error is about.</summary>
	public enum VerseListItemType
	{
		/// <summary>Scripture text.</summary>
		Scripture
	}
}
