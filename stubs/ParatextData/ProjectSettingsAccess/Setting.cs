// Stand-in for Paratext.Data.ProjectSettingsAccess.Setting: the named settings the checks use.
namespace Paratext.Data.ProjectSettingsAccess
{
	/// <summary>Settings known by name; each is stored under its name.</summary>
	public enum Setting
	{
		/// <summary>The verse segments (older place of the language's VerseSegments).</summary>
		VERSESEGMENTS,
		/// <summary>Whether the markers check flags deprecated markers.</summary>
		MarkersTabCheckFlagDeprecated
	}
}
