// Stand-in for Paratext.Data.Languages.ScrLanguage: the [Language] section of the project's Settings.ini.
namespace Paratext.Data.Languages
{
	/// <summary>A project's language settings.</summary>
	public class ScrLanguage
	{
		internal ScrLanguage(string verseSegments)
		{
			VerseSegments = verseSegments;
		}

		/// <summary>The verse segments the language uses.</summary>
		public string VerseSegments { get; set; }

		/// <summary>The language's characters.</summary>
		public LanguageCharacters Characters { get; } = new LanguageCharacters();

		/// <summary>Saves the language settings into the project.</summary>
		public void Save(ScrText scrText)
		{
			scrText.Settings.Ini.Write("Language", "VerseSegments", VerseSegments);
			scrText.Save();
		}
	}
}
