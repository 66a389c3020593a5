// Stand-in for Paratext.Data.ProjectSettingsAccess.TranslationInfo: the base project of a Study Bible additions project.
using System.IO;

namespace Paratext.Data.ProjectSettingsAccess
{
	/// <summary>What a project is made from: the setting TranslationInfo=StudyBibleAdditions:&lt;base folder name&gt;.</summary>
	public class TranslationInfo
	{
		internal const string StudyBibleAdditionsPrefix = "StudyBibleAdditions:";
		private readonly string baseFolder;
		private ScrText baseScrText;

		internal TranslationInfo(string projectFolder, string setting)
		{
			if (setting.StartsWith(StudyBibleAdditionsPrefix))
				baseFolder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(projectFolder).TrimEnd(Path.DirectorySeparatorChar)),
					setting.Substring(StudyBibleAdditionsPrefix.Length));
		}

		/// <summary>The base project, a sibling folder; null where there is none.</summary>
		public ScrText BaseScrText
		{
			get { return baseFolder == null ? null : baseScrText ?? (baseScrText = new ScrText(baseFolder)); }
		}
	}
}
