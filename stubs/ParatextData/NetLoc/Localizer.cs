// Stand-in for NetLoc.Localizer: no translations are loaded, so each string is its English text.
namespace NetLoc
{
	/// <summary>Looks up localized strings.</summary>
	public static class Localizer
	{
		/// <summary>The string with this id in the user's language; here always <paramref name="english"/>.</summary>
		public static string Str(string id, string english)
		{
			return english;
		}
	}
}
