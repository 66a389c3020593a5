// Stand-in for Paratext.Data.Languages.CharacterCategorizer: letters and case as Unicode defines them.
namespace Paratext.Data.Languages
{
	/// <summary>Tells letters and their case.</summary>
	public class CharacterCategorizer
	{
		/// <summary>True for a letter.</summary>
		public bool IsLetter(char c)
		{
			return char.IsLetter(c);
		}

		/// <summary>True for an upper-case letter.</summary>
		public bool IsUpper(char c)
		{
			return char.IsUpper(c);
		}

		/// <summary>True for a lower-case letter.</summary>
		public bool IsLower(char c)
		{
			return char.IsLower(c);
		}
	}
}
