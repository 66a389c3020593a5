// Stand-in for Paratext.Data.Languages.LanguageCharacters: the type only; no member is called.
namespace Paratext.Data.Languages
{
	/// <summary>The characters of a language.</summary>
	public class LanguageCharacters
	{
	}
}
