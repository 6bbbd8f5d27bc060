/*
 * Checks the shared helpers of PpcmStatisticsCommon and the solve and inverse of
 * PpcmStatisticsMatrix against hand-worked values.
 */
using System;
using Xunit;

namespace LorleFen.Ppcm.Statistics.Tests
{
	public class CommonTests
	{
		[Fact]
		public void MeanVarianceConfidenceAndJaggedArray()
		{
			// An empty array must give 0.
			Assert.Equal(0.0, PpcmStatisticsCommon.GetMean(new double[0]));
			Assert.Equal(3.0, PpcmStatisticsCommon.GetMean(new double[] { 1, 2, 3, 6 }));
			// Squared deviations from the mean 5 add up to 32, over n - 1 = 7.
			Assert.Equal(32.0 / 7.0, PpcmStatisticsCommon.CalculateVariance(new double[] { 2, 4, 4, 4, 5, 5, 7, 9 }), 12);
			Assert.Equal(0.99, PpcmStatisticsCommon.ConfidenceToDouble(PpcmStatisticsConfidence.pct99));
			Assert.Equal(0.95, PpcmStatisticsCommon.ConfidenceToDouble(PpcmStatisticsConfidence.pct95));
			Assert.Equal(0.90, PpcmStatisticsCommon.ConfidenceToDouble(PpcmStatisticsConfidence.pct90));
			// A second length of 0 counts as out of range.
			Assert.Throws<ArgumentOutOfRangeException>(() => PpcmStatisticsCommon.CreateJaggedDoubleArray(2, 0));
		}

		[Fact]
		public void MatrixSolvesAndInvertsWithRowSwap()
		{
			// The first pivot is 0, so the decomposition must swap rows; the solution is 1, 2, 3.
			double[][] a = { new double[] { 0, 2, 1 }, new double[] { 1, 1, 1 }, new double[] { 2, 1, 3 } };
			var matrix = new PpcmStatisticsMatrix(a);
			double[] x = matrix.SolveLinearSet(new double[] { 7, 6, 13 });
			for (int i = 0; i < 3; i++)
				Assert.Equal(i + 1.0, x[i], 12);

			// Each entry of inverse times the original a is checked against the identity, to 12
			// decimal places.
			PpcmStatisticsMatrix inverse = matrix.Inverse();
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					double sum = 0;
					for (int k = 0; k < 3; k++)
						sum += inverse[i, k] * a[k][j];
					Assert.Equal(i == j ? 1.0 : 0.0, sum, 12);
				}
			}

			// Rows of lengths 2 and 3 make a ragged matrix, which must be refused.
			Assert.Throws<ArgumentException>(() => new PpcmStatisticsMatrix(new[] { new double[2], new double[3] }));
		}
	}
}
