// Stand-in for Paratext.Data.ITextToken: the type the checks' data source hands on; they read ParatextTextToken.
namespace Paratext.Data
{
	/// <summary>A piece of text from a book.</summary>
	public interface ITextToken
	{
	}
}
