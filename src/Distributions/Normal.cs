/*
 * Standard normal helpers that convert between a symmetric probability and a number of standard
 * deviations, evaluate the density, and draw normal samples with a given mean and spread.
 */
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Core;

namespace LorleFen.Ppcm.Statistics.Distributions
{
	public class Normal
	{
		public static double ProbabilityToStandardDeviations(double probability)
		{
			var dist = new NormalDistribution(0, 1);
			// Splits the probability evenly about zero, so 0.95 reads the quantile at 0.975, about
			// 1.96.
			return dist.InverseCDF(0.5 + (probability / 2));
		}
		public static double StandardDeviationsToProbability(double standardDeviations)
		{
			var dist = new NormalDistribution(0, 1);
			// Area between -s and +s, the inverse of the conversion above, so 1.96 gives about
			// 0.95.
			return dist.CDF(standardDeviations) - dist.CDF(-standardDeviations);
		}
		public static double Pdf(double x)
		{
			var dist = new NormalDistribution(0, 1);
			return dist.PDF(x);
		}
		public static double[] RandomNumber(double mean, double standardDeviation, int count)
		{
			return RandomNumber(mean, standardDeviation, count, 0);
		}
		public static double[] RandomNumber(double mean, double standardDeviation, int count, int seed)
		{
			RandGenNormal normalDistributionRNG;
			// A seed of zero selects the constructor without a seed; the second argument is the
			// standard deviation squared.
			if (seed == 0)
				normalDistributionRNG = new RandGenNormal(mean, (standardDeviation * standardDeviation));
			else
				normalDistributionRNG = new RandGenNormal(mean, (standardDeviation * standardDeviation), seed);

			double[] result = new double[count];
			normalDistributionRNG.Fill(result);
			return result;
		}

	}
}
