// Stand-in for Paratext.Data.ScrText: a project kept as a folder (Settings.ini, one <ID>.SFM file a book, versification.vrs).
using System.IO;
using System.Text.RegularExpressions;
using Paratext.Data.Languages;
using Paratext.Data.ProjectSettingsAccess;
using Paratext.Data.StudyBible;
using SIL.Scripture;

namespace Paratext.Data
{
	/// <summary>A Scripture project, read from and saved to its folder.</summary>
	public class ScrText
	{
		private static readonly ScrStylesheet stylesheet = new ScrStylesheet();
		private ScrLanguage language;

		/// <summary>Opens the project in the folder.</summary>
		public ScrText(string folder)
		{
			Folder = folder;
			Settings = new ProjectSettings(this);
			Parser = new ScrParser(this);
		}

		/// <summary>The project's folder.</summary>
		public string Folder { get; }

		/// <summary>The project's settings (Settings.ini).</summary>
		public ProjectSettings Settings { get; }

		/// <summary>The project whose settings apply: the base project of a Study Bible additions project, else this one.</summary>
		public ScrText SettingsScrText
		{
			get { return Settings.IsStudyBibleAdditions ? Settings.TranslationInfo.BaseScrText : this; }
		}

		/// <summary>The project's language settings.</summary>
		public ScrLanguage Language
		{
			get { return language ?? (language = new ScrLanguage(Settings.Ini.Read("Language", "VerseSegments", ""))); }
		}

		/// <summary>Reads the project's USFM.</summary>
		public ScrParser Parser { get; }

		/// <summary>What the user may do in the project (the setting Role).</summary>
		public Permissions Permissions
		{
			get { return new Permissions(Settings); }
		}

		/// <summary>True for a resource (setting ResourceProject=True).</summary>
		public bool IsResourceProject
		{
			get { return Settings.GetSetting("ResourceProject", "") == "True"; }
		}

		/// <summary>Tells letters and their case.</summary>
		public CharacterCategorizer CharacterCategorizer
		{
			get { return new CharacterCategorizer(); }
		}

		/// <summary>The Study Bible additions of the project.</summary>
		public StudyBibleOperations StudyBibleOperations
		{
			get { return new StudyBibleOperations(this); }
		}

		/// <summary>The USFM of the book.</summary>
		public string GetText(int bookNum)
		{
			return GetText(new VerseRef(bookNum, 0, 0, Settings.Versification), false, true);
		}

		/// <summary>The USFM of the book, or of the chapter from its \c marker to the next.</summary>
		public virtual string GetText(VerseRef vref, bool chapterOnly, bool includeAll)
		{
			string path = BookPath(vref.BookNum);
			string text = File.Exists(path) ? File.ReadAllText(path) : "";
			if (!chapterOnly)
				return text;
			Match start = Regex.Match(text, @"\\c\s+" + vref.ChapterNum + @"(?!\d)");
			if (!start.Success)
				return "";
			Match next = Regex.Match(text.Substring(start.Index + start.Length), @"\\c(?=\s)");
			return next.Success ? text.Substring(start.Index, start.Length + next.Index) : text.Substring(start.Index);
		}

		internal string BookPath(int bookNum)
		{
			return Path.Combine(Folder, Canon.BookNumberToId(bookNum) + ".SFM");
		}

		/// <summary>The project that holds the whole book; here always this one.</summary>
		public ScrText GetJoinedText(int bookNum)
		{
			return this;
		}

		/// <summary>The stylesheet for the book.</summary>
		public ScrStylesheet ScrStylesheet(int bookNum)
		{
			return stylesheet;
		}

		/// <summary>Saves the settings to Settings.ini, and those of the project whose settings apply.</summary>
		public void Save()
		{
			if (SettingsScrText != this)
				SettingsScrText.Save();
			Settings.Ini.Save(Path.Combine(Folder, "Settings.ini"));
		}
	}
}
