using System;
using Paratext.Data;

namespace Paratext.Checks.CMS
{
	/// <summary>
	/// A class to define an option in a configuration management system.
	/// Controls the value stored, and optionally, the desired UI presentation.
	/// </summary>
	public sealed class CMSOption
	{
		/// <summary>
		/// Create an instance of CMSOption with only a name. Name will appear when displayed.
		/// </summary>
		/// <param name="name">Name of option</param>
		public CMSOption(string name)
		{
			// DefaultValue stays null here, so GetValue returns null when the setting is unset.
			Name = name;
		}

		/// <summary>
		/// Create an instance of CMSOption in full.
		/// </summary>
		/// <param name="name">Name of option</param>
		/// <param name="localizedName">Localized name of the option (used when displaying for editing).</param>
		/// <param name="localizedDescription">Localized description</param>
		/// <param name="defaultValue">Default value of the option</param>
		public CMSOption(string name, string localizedName, string localizedDescription, string defaultValue)
		{
			Name = name;
			LocalizedName = localizedName;
			LocalizedDescription = localizedDescription;
			DefaultValue = defaultValue;
		}

		/// <summary>Comparison value for this name, irrespective of case.</summary>
		public readonly string Name;

		/// <summary>Actual localized name of option</summary>
		public string LocalizedName;

		/// <summary>Localize description of option</summary>
		public string LocalizedDescription;

		/// <summary>Default value if no override has been created</summary>
		public string DefaultValue;

		/// <summary>value employed for "blank" cases in settings, used instead of the empty string, which often signifies a default setting in PT.
		/// Note that this class has responsibility for anticipating user customization of settings within the checks configuration file.</summary>
		public const string nullValue = "NullValue";

		/// <summary>yes value (used to check return of TryGetValue)</summary>
		public const string yesValue = "Yes";

		/// <summary>no value (used to check return of TryGetValue)</summary>
		public const string noValue = "No";

		/// <summary>
		/// whether to hide this option for the end user. Useful for circumstances where certain setting may not make sense in a given application,
		/// and will be handled by procedural logic.
		/// </summary>
		public bool Hide = false;

		/// <summary>
		/// True iff this option corresponds to either a "Yes" or a "No" string.
		/// </summary>
		public bool IsYesNo
		{
			get
			{
				// Only DefaultValue is compared, and the comparison is case-sensitive: "yes" or a
				// null default gives false.
				return (DefaultValue == yesValue || DefaultValue == noValue);
			}
		}

		/// <summary>
		/// Whether to list all of the texts for a given check in CMS, or to list only those for which the value was included in the settings file.
		/// </summary>
		public bool ListAllTexts = false;


		/// <summary>Whether to allow auto-correct for FormatCheck, in cases where it is offered.</summary>
		public bool AllowAutoCorrect = false;

		private bool IsErrorStorage
		{
			get
			{
				// The length check must come first, because Substring(0, 4) throws on names
				// shorter than four characters. "ERR_Mark" matches because case is ignored; "err"
				// does not.
				return Name.Length >= 4 && Name.Substring(0, 4).Equals("err_", StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// Gets this setting's value in the specified ScrText's Settings.
		/// </summary>
		public string GetValue(ScrText sText)
		{
			// A missing setting comes back as "", and Trim makes a value of only spaces count as
			// blank too, so both fall through to DefaultValue.
			var value = sText.Settings.GetSetting(Name, "").Trim();
			// This check must run before the default substitution below, so a deliberate blank
			// stored as nullValue still returns "" instead of the default, even for err_ options.
			if (value == nullValue)
				return "";
			// Options whose names start with "err_" never use their stored value; they always
			// return DefaultValue.
			if (value == "" || IsErrorStorage)
				value = DefaultValue;

			return value;
		}
	}
}
