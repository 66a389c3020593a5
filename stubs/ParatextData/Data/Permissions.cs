// Stand-in for Paratext.Data's permissions: the user's role is the project setting Role.
using Paratext.Data.ProjectSettingsAccess;

namespace Paratext.Data
{
	/// <summary>What the user may do in a project.</summary>
	public class Permissions
	{
		private readonly ProjectSettings settings;

		internal Permissions(ProjectSettings settings)
		{
			this.settings = settings;
		}

		/// <summary>True unless the user's role is Observer.</summary>
		public bool HaveRoleNotObserver
		{
			get { return settings.GetSetting("Role", "") != "Observer"; }
		}
	}
}
