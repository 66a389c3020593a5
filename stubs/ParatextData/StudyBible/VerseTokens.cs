// Stand-in for Paratext.Data.StudyBible.VerseTokens: the type only, handed to UsfmModifier.Failure handlers.
namespace Paratext.Data.StudyBible
{
	/// <summary>The tokens of a verse.</summary>
	public class VerseTokens
	{
	}
}
