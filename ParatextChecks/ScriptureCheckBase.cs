using Paratext.Data.Checking;
using PtxUtils;

namespace Paratext.Checks
{
	/// <summary>
	/// A check of Scripture text: it is initialized with the project's data, then run over books.
	/// </summary>
	public abstract class ScriptureCheckBase
	{
		/// <summary>A check enumeration meant to identify what type of check this is.</summary>
		public abstract Enum<CheckType> Type { get; }

		/// <summary>Specify what formatting of check data must be collected.</summary>
		public abstract CheckDataFormat NeededFormat { get; }

		/// <summary>Gets the settings key for project which translators can set to turn this check on or off.</summary>
		public abstract string CheckMarkSettingsKey { get; }

		/// <summary>Whether the project has completed the setup this check needs.</summary>
		public abstract bool SetupComplete { get; }

		/// <summary>The localized name of the command to run during setup.</summary>
		public abstract string LocalizedSetupCommand { get; }

		/// <summary>Initializes this check with data about the project.</summary>
		public abstract void Initialize(ChecksDataSource source);

		/// <summary>Runs the check over the book's data in <paramref name="source"/>, reporting errors to <paramref name="recordError"/>.</summary>
		public abstract void Run(int bookNum, ChecksDataSource source, IRecordCheckError recordError);
	}
}
