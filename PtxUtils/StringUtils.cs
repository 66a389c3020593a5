using System.Security.Cryptography;
using System.Text;

namespace PtxUtils
{
	/// <summary>
	/// String helpers shared by the settings files and the checks.
	/// </summary>
	public static class StringUtils
	{
		private const string directionMarkers = "\u200E\u200F\u061C\u202A\u202B\u202C\u202D\u202E\u2066\u2067\u2068\u2069";

		/// <summary>
		/// Escapes backslash, newline, carriage return and tab so that the text fits on one line.
		/// </summary>
		public static string EscapeText(string text)
		{
			var result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				switch (c)
				{
					// The backslash itself must be escaped so the text reads back unchanged. A
					// literal backslash followed by n becomes three characters and is not read
					// back as a newline.
					case '\\': result.Append("\\\\"); break;
					case '\n': result.Append("\\n"); break;
					case '\r': result.Append("\\r"); break;
					case '\t': result.Append("\\t"); break;
					default: result.Append(c); break;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Reverses <see cref="EscapeText"/>. An unknown escape is kept as it is.
		/// </summary>
		public static string UnescapeText(string text)
		{
			var result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				// A backslash at the very end has nothing to escape and is kept as it is.
				if (c != '\\' || i + 1 == text.Length)
				{
					result.Append(c);
					continue;
				}
				// The pre-increment consumes the escape's second character so the loop does not
				// read it again.
				char next = text[++i];
				switch (next)
				{
					case '\\': result.Append('\\'); break;
					case 'n': result.Append('\n'); break;
					case 'r': result.Append('\r'); break;
					case 't': result.Append('\t'); break;
					// An unknown escape such as "\x" keeps both of its characters.
					default: result.Append(c).Append(next); break;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Returns the MD5 hash, in hexadecimal, of the UTF-8 bytes of the text from <paramref name="start"/> on.
		/// </summary>
		public static string FindHashHex(string text, int start)
		{
			// start must lie between 0 and the text's length, or Substring throws. The hex is
			// lowercase and 32 characters long.
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text.Substring(start)));
			var hex = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
				hex.Append(b.ToString("x2"));
			return hex.ToString();
		}

		/// <summary>
		/// Removes the Unicode direction marks, embeddings, overrides and isolates from the text.
		/// </summary>
		public static string RemoveDirectionMarkers(this string text)
		{
			var result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (directionMarkers.IndexOf(c) < 0)
					result.Append(c);
			}
			return result.ToString();
		}
	}
}
