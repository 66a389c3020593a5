// Stand-in for the type of Paratext.Data.StudyBible.UsfmModifier.Failure.
namespace Paratext.Data.StudyBible
{
	/// <summary>Told when an addition can't be applied; sets <paramref name="handled"/> when it dealt with it.</summary>
	public delegate void UsfmModifierFailureHandler(UsfmModify modify, VerseTokens tokens, string errorString, ref bool handled,
		ref bool success);
}
