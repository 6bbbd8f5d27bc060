/*
 * Wraps an F distribution with the two given degrees of freedom: one method maps a value to its
 * cumulative probability, the other maps a probability back.
 */
using CenterSpace.NMath.Stats;


namespace LorleFen.Ppcm.Statistics.Distributions
{
	public class FTest
	{
		public static double GetProbability(double criticalValue, int degreesOfFreedom1, int degreesOfFreedom2)
		{
			FDistribution dist = new FDistribution(degreesOfFreedom1, degreesOfFreedom2);
			return dist.CDF(criticalValue);
		}
		public static double GetCriticalValue(double probability, int degreesOfFreedom1, int degreesOfFreedom2)
		{
			FDistribution dist = new FDistribution(degreesOfFreedom1, degreesOfFreedom2);
			return dist.InverseCDF(probability);
		}
	}
}
