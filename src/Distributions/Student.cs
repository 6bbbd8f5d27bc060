/*
 * Student t probabilities and critical values, with each CDF read routed through one helper that
 * falls back to the standard normal when the t computation fails to converge at ten or more
 * degrees of freedom.
 */
using System;
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Core;

namespace LorleFen.Ppcm.Statistics.Distributions
{
	public class Student
	{
		static double GetCDFWithFaultTolerance(double tValue, int degreesOfFreedom)
		{
			var dist = new TDistribution(degreesOfFreedom);
			try
			{
				return dist.CDF(tValue);
			}
			catch (NMathException ex)
			{
				// The message is matched case-insensitively; below ten degrees of freedom, or for
				// any other error, the exception is rethrown unchanged.
				if (ex.Message.ToLowerInvariant().Contains("failure to converge") && degreesOfFreedom >= 10)
				{
					var normalDist = new NormalDistribution(0, 1);
					return normalDist.CDF(tValue);
				}
				else
				{
					throw;
				}
			}
		}
		public static double GetProbability(double tValue, int degreesOfFreedom, TailDirection tailDirection)
		{
			switch (tailDirection)
			{
				case TailDirection.Both:
					return GetTwoTailedProbability(tValue, degreesOfFreedom);
				case TailDirection.Right:
					return GetOneTailedProbability(tValue, degreesOfFreedom);
				case TailDirection.Left:
					// Left returns the upper area 1 - CDF, while Right returns the CDF itself.
					return 1 - GetCDFWithFaultTolerance(tValue, degreesOfFreedom);
				default:
					throw new NotSupportedException(string.Format("A tail value of " +
						"{0} is not supported.", tailDirection.ToString()));
			}
		}
		public static double GetOneTailedProbability(double tValue, int degreesOfFreedom)
		{
			return GetCDFWithFaultTolerance(tValue, degreesOfFreedom);
		}
		public static double GetTwoTailedProbability(double tValue, int degreesOfFreedom)
		{
			// The sign is dropped, so t = -2 and t = 2 both give the central area between -2 and
			// 2.
			tValue = Math.Abs(tValue);
			return GetCDFWithFaultTolerance(tValue, degreesOfFreedom) - GetCDFWithFaultTolerance(-tValue, degreesOfFreedom);
		}
		public static double GetTValue(double probability, int degreesOfFreedom)
		{
			var dist = new TDistribution(degreesOfFreedom);
			// Taking the absolute value makes 0.025 and 0.975 give the same positive critical
			// value.
			return Math.Abs(dist.InverseCDF(probability));
		}
	}
}
