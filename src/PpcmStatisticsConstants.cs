/*
 * Holds one shared static value, a very small positive double.
 */
namespace LorleFen.Ppcm.Statistics
{
	class PpcmStatisticsConstants
	{
		public static double tinyDouble = 1.0E-300;
	}
}
