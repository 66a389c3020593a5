/*
 * Immutable integer point; IsEmpty is true only when both coordinates are zero.
 */
namespace PtxUtils
{
	public struct Coordinates
	{
		public Coordinates(int x, int y)
		{
			X = x;
			Y = y;
		}

		public int X { get; }
		public int Y { get; }
		public bool IsEmpty
		{
			get { return X == 0 && Y == 0; }
		}
	}
}
