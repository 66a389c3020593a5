// Stand-in for SIL.IO.RobustFile (SIL's package may not be used): hands on to System.IO.File.
using System.IO;
using System.Text;

namespace SIL.IO
{
	/// <summary>File reading and writing, as the callers use it.</summary>
	public static class RobustFile
	{
		/// <summary>Reads all lines of a file.</summary>
		public static string[] ReadAllLines(string path, Encoding encoding)
		{
			return File.ReadAllLines(path, encoding);
		}

		/// <summary>Reads the whole text of a file.</summary>
		public static string ReadAllText(string path, Encoding encoding)
		{
			return File.ReadAllText(path, encoding);
		}

		/// <summary>Writes the whole text of a file.</summary>
		public static void WriteAllText(string path, string contents, Encoding encoding)
		{
			File.WriteAllText(path, contents, encoding);
		}
	}
}
