/*
 * Checks the F, normal and Student t helpers against printed table values and against their own
 * inverses, and that seeded normal draws repeat.
 */
using System.Linq;
using LorleFen.Ppcm.Statistics.Distributions;
using Xunit;

namespace LorleFen.Ppcm.Statistics.Tests
{
	/// <summary>
	/// Expected values are table values, to the precision the tables give.
	/// </summary>
	public class DistributionTests
	{
		[Fact]
		public void FTestCriticalValueAndProbability()
		{
			double critical = FTest.GetCriticalValue(0.95, 3, 10);
			Assert.Equal(3.708, critical, 3);
			// Feeding the critical value back must return 0.95, so the two F calls must invert
			// each other.
			Assert.Equal(0.95, FTest.GetProbability(critical, 3, 10), 6);
		}

		[Fact]
		public void NormalQuantileProbabilityAndDensity()
		{
			Assert.Equal(1.95996, Normal.ProbabilityToStandardDeviations(0.95), 5);
			Assert.Equal(0.95000, Normal.StandardDeviationsToProbability(1.96), 5);
			Assert.Equal(0.398942, Normal.Pdf(0), 6);
		}

		[Fact]
		public void NormalRandomNumbersRepeatWithSeed()
		{
			// Seed 7 used twice must give equal arrays, and 4000 draws must have a sample mean and
			// standard deviation close to 10 and 2.
			double[] first = Normal.RandomNumber(10, 2, 4000, 7);
			Assert.Equal(first, Normal.RandomNumber(10, 2, 4000, 7));
			double mean = first.Average();
			double sd = System.Math.Sqrt(first.Sum(v => (v - mean) * (v - mean)) / (first.Length - 1));
			Assert.InRange(mean, 9.85, 10.15);
			Assert.InRange(sd, 1.9, 2.1);
		}

		[Fact]
		public void StudentTailsAndTValue()
		{
			// CDF(2.228) with 10 degrees of freedom is 0.975.
			Assert.Equal(0.950, Student.GetProbability(2.228, 10, TailDirection.Both), 4);
			Assert.Equal(0.025, Student.GetProbability(2.228, 10, TailDirection.Left), 4);
			Assert.Equal(0.975, Student.GetProbability(2.228, 10, TailDirection.Right), 4);
			// The inverse of the right tail: the t whose CDF is 0.975 with 10 degrees of freedom.
			Assert.Equal(2.2281, Student.GetTValue(0.975, 10), 4);
		}
	}
}
