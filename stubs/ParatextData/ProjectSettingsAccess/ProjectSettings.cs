// Stand-in for Paratext.Data.ProjectSettingsAccess.ProjectSettings: the [Settings] section of the project's Settings.ini.
using System.IO;
using PtxUtils;
using SIL.Scripture;

namespace Paratext.Data.ProjectSettingsAccess
{
	/// <summary>A project's settings, read with <see cref="IniLines"/> and saved by <see cref="ScrText.Save"/>.</summary>
	public class ProjectSettings
	{
		private const string section = "Settings";
		private readonly ScrText scrText;
		private ScrVers versification;
		private TranslationInfo translationInfo;

		internal ProjectSettings(ScrText scrText)
		{
			this.scrText = scrText;
			string path = Path.Combine(scrText.Folder, "Settings.ini");
			if (File.Exists(path))
				Ini.LoadIfChanged(path);
		}

		internal IniLines Ini { get; } = new IniLines();

		/// <summary>The setting's value, or <paramref name="defaultValue"/> where it isn't set.</summary>
		public string GetSetting(string key, string defaultValue)
		{
			return Ini.Read(section, key, defaultValue);
		}

		/// <summary>The setting's value, or <paramref name="defaultValue"/> where it isn't set.</summary>
		public string GetSetting(Setting setting, string defaultValue)
		{
			return GetSetting(setting.ToString(), defaultValue);
		}

		/// <summary>Sets the setting (saved with the project).</summary>
		public void SetSetting(string key, string value)
		{
			Ini.Write(section, key, value);
		}

		/// <summary>Sets the setting (saved with the project).</summary>
		public void SetSetting(Setting setting, string value)
		{
			SetSetting(setting.ToString(), value);
		}

		/// <summary>Removes the setting.</summary>
		public void RemoveSetting(string key)
		{
			Ini.Remove(section, key);
		}

		/// <summary>True for a Study Bible additions project (TranslationInfo=StudyBibleAdditions:&lt;base&gt;).</summary>
		public bool IsStudyBibleAdditions
		{
			get { return GetSetting("TranslationInfo", "").StartsWith(TranslationInfo.StudyBibleAdditionsPrefix); }
		}

		/// <summary>What the project is a translation of.</summary>
		public TranslationInfo TranslationInfo
		{
			get { return translationInfo ?? (translationInfo = new TranslationInfo(scrText.Folder, GetSetting("TranslationInfo", ""))); }
		}

		/// <summary>The versification (versification.vrs; a Study Bible additions project uses its base project's).</summary>
		public ScrVers Versification
		{
			get
			{
				if (IsStudyBibleAdditions)
					return TranslationInfo.BaseScrText.Settings.Versification;
				string path = Path.Combine(scrText.Folder, "versification.vrs");
				return versification ?? (versification = new ScrVers(File.Exists(path) ? File.ReadAllLines(path) : new string[0]));
			}
		}

		/// <summary>The books that have a file in the project.</summary>
		public BookSet BooksPresentSet
		{
			get
			{
				var books = new BookSet();
				for (int bookNum = 1; Canon.IsCanonical(bookNum); bookNum++)
				{
					if (File.Exists(scrText.BookPath(bookNum)))
						books.Add(bookNum);
				}
				return books;
			}
		}
	}
}
