using System;

namespace PtxUtils
{
	public static class MathUtils
	{
		/// <summary>
		/// Calculates the percentage out of 100 of a value where "done" is the finished
		/// portion of the total value.
		/// </summary>
		public static int CalcPercent(float done, float total)
		{
			return (total != 0) ? RoundToWholePercentage(done / total) : 0;
		}

		public static int RoundToWholePercentage(float percentage)
		{
			// Below one half it rounds up, so any progress shows at least 1%. From one half it
			// truncates, so 0.999 shows 99 and 100 only appears when done.
			if (percentage >= 0.5)
				return (int)(percentage * 100);
			return (int)Math.Ceiling(percentage * 100);
		}

		public static void Swap<T>(ref T a, ref T b)
		{
			var temp = a;
			a = b;
			b = temp;
		}

		public static int ShiftsForValue(int value)
		{
			int shifts;
			// Gives the smallest n with 2^n >= value: 5 gives 3, and 1 or less gives 0.
			for (shifts = 0; (1L << shifts) < value; ++shifts)
				{ }
			return shifts;
		}
	}
}
