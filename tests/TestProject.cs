/*
 * Builds a throwaway project folder with settings, a versification and an optional GEN.SFM, then
 * runs checks over it the way a program would. The same object serves as the error recorder, so
 * each check's reports land in Errors and come back as comparable strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Paratext.Checks;
using Paratext.Data;
using Paratext.Data.Checking;
using Paratext.Data.Find;
using PtxUtils;
using SIL.Scripture;

namespace Tests
{
	/// <summary>A project folder made for one test, and the recorder of the errors the checks report in it.</summary>
	internal sealed class TestProject : IRecordCheckError
	{
		public readonly string Folder;
		/// <summary>
		/// Errors is never cleared, so every Run on one object appends to it.
		/// </summary>
		public readonly List<VerseListItem> Errors = new List<VerseListItem>();

		/// <summary>
		/// The default versification gives Genesis three verses in chapter 1 and two in chapter 2.
		/// </summary>
		public TestProject(string genUsfm, string versification = "GEN 1:3 2:2", string settings = "", string folder = null)
		{
			Folder = folder ?? NewFolder();
			Directory.CreateDirectory(Folder);
			// The settings text is prefixed with the [Settings] header.
			Write("Settings.ini", "[Settings]\n" + settings);
			Write("versification.vrs", versification);
			// Passing null leaves out GEN.SFM, for tests that need only settings.
			if (genUsfm != null)
				Write("GEN.SFM", genUsfm);
		}

		public static string NewFolder()
		{
			// A fresh GUID folder under the temp path keeps tests apart.
			string folder = Path.Combine(Path.GetTempPath(), "ptx-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		public TestProject Write(string file, string text)
		{
			File.WriteAllText(Path.Combine(Folder, file), text);
			// Returning this lets a Write follow the constructor in one expression.
			return this;
		}

		public string Read(string file)
		{
			return File.ReadAllText(Path.Combine(Folder, file));
		}

		/// <summary>
		/// A new ScrText is built on each access, so files written earlier are used.
		/// </summary>
		public ScrText ScrText { get { return new ScrText(Folder); } }

		public void RecordError(VerseRef vref, string selectedText, int offset, string message, Enum<CheckType> checkType,
			Enum<MessageId> messageId, VerseListItemType itemType)
		{
			// Offset, check type and item type are dropped; only reference, selection, message and
			// id are kept.
			Errors.Add(new VerseListItem(vref, selectedText, message, messageId));
		}

		/// <summary>Runs the check over Genesis (or one chapter), as a program does; returns "reference|message|selected text" a line.</summary>
		public List<string> Run(ScriptureCheckBase check, int chapter = 0)
		{
			var source = new ChecksDataSource(ScrText);
			check.Initialize(source);
			// Book 1 is Genesis, and chapter 0 asks for the whole book in the check's format.
			source.GetText(1, chapter, check.NeededFormat);
			check.Run(1, source, this);
			// The selected text is added only when it is not empty.
			return Errors.Select(e => e.Selection.VerseRef + "|" + e.Message + (e.Selection.SelectedText == "" ? "" : "|" + e.Selection.SelectedText)).ToList();
		}
	}
}
