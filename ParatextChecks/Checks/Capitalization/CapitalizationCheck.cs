#region Using directives

using System;
using System.Collections.Generic;
using Paratext.Data.Checking;
using PtxUtils;

#endregion

namespace Paratext.Checks.Checks
{
	/// <summary>
	/// Initialization of capitalization validation checks.
	/// </summary>
	public class CapitalizationCheck : ScriptureCheckBase
	{
		/// <summary>
		/// All the other capitalization checks so their setup can be checked.
		/// </summary>
		private readonly MixedCapitalizationCheck mixedCapitalizationCheck = new MixedCapitalizationCheck();
		private readonly SentenceFinalPunctCapitalizationCheck sentenceCapitalizationCheck = new SentenceFinalPunctCapitalizationCheck();
		private readonly UncapitalizedStylesCheck uncapitalizedStylesCheck = new UncapitalizedStylesCheck();

		/// <summary>
		/// A check enumeration meant to identify what type of check this is.
		/// </summary>
		public override Enum<CheckType> Type
		{
			get
			{
				return CheckType.Capitalization;
			}
		}

		/// <summary>Specify what formatting of check data must be collected.</summary>
		public override CheckDataFormat NeededFormat
		{
			get
			{
				// Union of the sub-checks' flags, so every format any of them reads is collected.
				return mixedCapitalizationCheck.NeededFormat | sentenceCapitalizationCheck.NeededFormat
					| uncapitalizedStylesCheck.NeededFormat;
			}
		}

		/// <summary>
		/// Gets the settings key for project which translators can set to turn specific this check on or off.
		///  </summary>
		public override string CheckMarkSettingsKey { get { return "Check_Capitalization"; } }


		/// <summary>
		/// returns whether or not the project has successfully completed checks setup. Used to guide where a user begins
		/// within a checking project setup 'wizard'
		/// </summary>
		public override bool SetupComplete
		{
			get
			{
				// Setup counts as complete only when all three sub-checks are set up.
				return mixedCapitalizationCheck.SetupComplete && sentenceCapitalizationCheck.SetupComplete
					   && uncapitalizedStylesCheck.SetupComplete;
			}
		}

		/// <summary>
		/// returns whether this check has completed setup.
		/// </summary>
		public bool MixedCapitalizationSetupComplete
		{
			get
			{
				return mixedCapitalizationCheck.SetupComplete;
			}
		}

		/// <summary>
		/// returns whether this check has completed setup.
		/// </summary>
		public bool SentenceCapitalizationSetupComplete
		{
			get
			{
				return sentenceCapitalizationCheck.SetupComplete;
			}
		}

		/// <summary>
		/// returns whether this check has completed setup.
		/// </summary>
		public bool UncapitalizedStylesSetupComplete
		{
			get
			{
				return uncapitalizedStylesCheck.SetupComplete;
			}
		}


		/// <summary>
		/// return the localized name of the command to run during setup.
		/// </summary>
		public override String LocalizedSetupCommand
		{
			get
			{
				// Only sub-checks still needing setup are listed, except the styles check, which
				// is always added. The list therefore never has fewer than one entry.
				List<string> localizedStrings = new List<string>();
				if (!mixedCapitalizationCheck.SetupComplete)
					localizedStrings.Add(mixedCapitalizationCheck.LocalizedSetupCommand);
				if (!sentenceCapitalizationCheck.SetupComplete)
					localizedStrings.Add(sentenceCapitalizationCheck.LocalizedSetupCommand);
				localizedStrings.Add(uncapitalizedStylesCheck.LocalizedSetupCommand);
				var loc = NetLoc.Localizer.Str("CapitalizationCheck_1", " and ");
				// Three entries give "A, B and C", two give "A and B", and one is returned as is.
				if (localizedStrings.Count == 3)
				{
					return localizedStrings [0] + ", " + localizedStrings [1] + loc
						   + localizedStrings [2];
				}
				else if (localizedStrings.Count == 2)
				{
					return localizedStrings [0] + loc + localizedStrings [1];
				}
				else
				{
					return localizedStrings [0];
				}
			}
		}

		/// <summary>
		/// Initialize this check with data about the project. It should not do anything with the text passed, or assume any
		/// text will ever be passed.  This should make the check ready to run, should that ever occur.
		/// </summary>
		/// <param name="source">The source of the check.</param>
		public override void Initialize(ChecksDataSource source)
		{
			// Each sub-check reads its own parameters from the same source.
			mixedCapitalizationCheck.Initialize(source);
			sentenceCapitalizationCheck.Initialize(source);
			uncapitalizedStylesCheck.Initialize(source);
		}

		/// <summary>
		/// Verify that the rule has no capitalization problems.
		/// </summary>
		/// <param name="bookNum">Book number</param>
		/// <param name="source">The source of the check.</param>
		/// <param name="recordError">A function that will report errors (via callback)</param>
		public override void Run(int bookNum, ChecksDataSource source, IRecordCheckError recordError)
		{
			// All three report into the same recorder under the Capitalization check type.
			mixedCapitalizationCheck.Run(bookNum, source, recordError);
			sentenceCapitalizationCheck.Run(bookNum, source, recordError);
			uncapitalizedStylesCheck.Run(bookNum, source, recordError);
		}
	}
}
