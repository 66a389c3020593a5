using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SIL.IO;

namespace PtxUtils
{
	/// <summary>
	/// A simple, fast ini file reader/writer that preserves comments and formatting as much as possible.
	/// No attempt is made to handle duplicate entries. If duplicate entries already exist, they are all
	/// read, but only the first one is changed or removed.
	/// </summary>
	public class IniLines
	{
		#region Data members

		private List<string> lines;

		#endregion

		#region Constructors

		public IniLines()
		{
			lines = new List<string>();
		}

		public IniLines(IEnumerable<string> iniLines)
		{
			Load(iniLines);
		}

		protected void Load(IEnumerable<string> iniLines)
		{
			lines = iniLines.ToList();
		}

		#endregion
		/// <summary>
		/// Load the specified file, ignoring it if it's already loaded and has not changed.
		/// </summary>
		/// <returns><c>true</c> if the file was loaded, <c>false</c> otherwise.</returns>
		public bool LoadIfChanged(string path)
		{
			var otherLines = RobustFile.ReadAllLines(path, Encoding.UTF8);
			// If the line count differs, the whole file is reloaded. Otherwise changed lines are
			// replaced in place, and the result tells whether any differed.
			if (lines == null || otherLines.Count() != lines.Count)
			{
				Load(otherLines);
				return true;
			}
			var changed = false;
			for (var i = 0; i < lines.Count; ++i)
			{
				if (otherLines[i] == lines[i])
					continue;
				changed = true;
				lines[i] = otherLines[i];
			}
			return changed;
		}

		public void Save(string path)
		{
			// An empty list writes nothing and leaves any existing file untouched. Only one
			// trailing blank line is dropped, and it is dropped from the list itself.
			if (lines.Count > 0)
			{
				// To prevent adding a Unicode Byte Order Mark (BOM) at the beginning of our ini file,
				// we need to remove any trailing empty strings from the end of lines list.
				// Otherwise writing empty strings will insert the BOM on the first empty string.
				// It may be that the BOM is written when we use RobustFile.WriteAllLines
				// because it calls GetFileStreamForAtomicChange instead of a normal stream.
				if (lines[lines.Count - 1].Trim().Length == 0)
					lines.RemoveAt(lines.Count - 1);
				System.IO.File.WriteAllLines(path, lines, new UTF8Encoding(false));
			}
		}

		public void Write(string section, string key, string value)
		{
			KeyValuePair<string, string> foundItem;
			var line = FindLine(section, key, out foundItem);
			var newLine = FormatLine(key, value);
			if (line >= 0)
			{
				// Without a match, FindLine points at the section's last key line, or at its
				// header. The new key goes just after it, ahead of any trailing blank or comment
				// lines.
				if (foundItem.Key != null)	// found the place to change
					lines[line] = newLine;
				else						// found the place to add it
					lines.Insert(line + 1, newLine);
			}
			else
			{
				// An unknown section is added at the end of the file.
				lines.Add("[" + section + "]");	// no section found, so create one
				lines.Add(newLine);
				lines.Add("");
			}
		}

		public string Read(string section, string key)
		{
			return Read(section, key, null);
		}

		public string Read(string section, string key, string defaultValue)
		{
			KeyValuePair<string, string> foundItem;
			FindLine(section, key, out foundItem);
			// The default is used only when the key is absent. A key with an empty value returns
			// "".
			return (foundItem.Key == null) ? defaultValue : foundItem.Value;
		}

		public void Remove(string section, string key)
		{
			KeyValuePair<string, string> foundItem;
			var line = FindLine(section, key, out foundItem);
			// A line found without a key is only an insertion point, so it must not be removed.
			if (line >= 0 && foundItem.Key != null)
				lines.RemoveAt(line);
		}

		public IEnumerable<string> GetSections()
		{
			return (from l in lines
				let section = GetSection(l)
				where section != null
				select section);
		}

		public IEnumerable<KeyValuePair<string, string>> ReadSection(string section)
		{
			string curSection = null;

			foreach (var l in lines)
			{
				// Lines before the first header have a null section, so ReadSection(null) returns
				// their keys.
				curSection = GetSection(l) ?? curSection;
				if (curSection != section)
					continue;
				var data = GetData(l);
				if (data.Key != null)
					yield return data;
			}
		}

		public void WriteSection(string section, IEnumerable<KeyValuePair<string, string>> items)
		{
			// Only the first header with this name is rewritten. Everything up to the next header
			// goes, comments included.
			var start = lines.FindIndex(l => GetSection(l) == section);

			if (start != -1)
			{
				var curOrEnd = lines.FindIndex(start + 1, l => GetSection(l) != null);
				if (curOrEnd != -1)
					lines.RemoveRange(start + 1, curOrEnd - start - 1);
				else
					lines.RemoveRange(start + 1, lines.Count - start - 1);
			}
			else
			{
				lines.Add("[" + section + "]");
				start = lines.Count - 1;
			}

			lines.Insert(start + 1, "");
			// Inserted at the same index as the blank line, the items end up before it.
			lines.InsertRange(start + 1, from i in items select FormatLine(i.Key, i.Value));
		}

		public override string ToString()
		{
			// Like Save, this drops one trailing blank line from the stored list.
			if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length == 0)
				lines.RemoveAt(lines.Count - 1);
			return string.Join("\r\n", lines) + "\r\n";
		}

		#region Private Methods

		private string FormatLine(string key, string value)
		{
			return key + "=" + Escape(value);
		}

		private static string GetSection(string line)
		{
			line = line.Trim();
			if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
				return line.Substring(1, line.Length - 2);
			return null;
		}

		private KeyValuePair<string, string> GetData(string line)
		{
			line = line.TrimStart();
			if (line.StartsWith("#", StringComparison.Ordinal))
				return new KeyValuePair<string, string>();
			// A limit of 2 keeps any further "=" in the value. The key is not trimmed: "k = v"
			// yields key "k " and value " v".
			var data = line.Split(new[] { '=' }, 2);
			if (data.Length <= 1)
				return new KeyValuePair<string, string>();
			return new KeyValuePair<string, string>(data[0], Unescape(data[1]));
		}

		private int FindLine(string section, string key, out KeyValuePair<string, string> foundItem)
		{
			foundItem = new KeyValuePair<string, string>();

			int foundLine = -1;
			var sectionLine = lines.FindIndex(l => GetSection(l) == section);
			if (sectionLine >= 0)
			{
				foundLine = sectionLine;
				for (var i = sectionLine + 1; i < lines.Count; ++i)
				{
					if (GetSection(lines[i]) != null)
						break;
					var data = GetData(lines[i]);
					if (data.Key != null)
					{
						if (data.Key != key)
							foundLine = i;
						else
						{
							foundItem = data;
							// With duplicate keys, the first in the section is the one returned.
							return i;
						}
					}
				}
			}
			return foundLine;
		}

		protected virtual string Escape(string value)
		{
			return StringUtils.EscapeText(value);
		}

		protected virtual string Unescape(string value)
		{
			return StringUtils.UnescapeText(value);
		}
		#endregion
	}
}
