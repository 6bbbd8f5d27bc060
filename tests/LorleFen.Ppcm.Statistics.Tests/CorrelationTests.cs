/*
 * Tests the Pearson coefficient, the matrix of series stored as rows, the probability that a
 * coefficient is more than chance, and partial correlations, using small series whose results can
 * be traced by hand.
 */
using System;
using LorleFen.Ppcm.Statistics.Correlation;
using Xunit;

namespace LorleFen.Ppcm.Statistics.Tests
{
	/// <summary>
	/// Expected coefficients were worked by hand from the series' sums of squares and products.
	/// </summary>
	public class CorrelationTests
	{
		/// <summary>
		/// Means are 3 and 4; the deviations -2, -1, 0, 1, 2 and -2, 0, 1, 0, 1 give the sums used
		/// below.
		/// </summary>
		static readonly double[] x = { 1, 2, 3, 4, 5 };
		static readonly double[] y = { 2, 4, 5, 4, 5 };

		// Three series whose pairwise r are 0.209655 (y, a), -0.370001 (y, b) and 0.552456 (a, b).
		static readonly double[] ys = { 3, 1, 4, 1, 5, 9, 2, 6 };
		static readonly double[,] abs = { { 2, 7, 1, 8, 2, 8, 1, 8 }, { 1, 4, 1, 4, 2, 1, 3, 5 } };

		[Fact]
		public void CoefficientAndMatrix()
		{
			// Sxy = 6, Sxx = 10, Syy = 6, so r = 6/√60.
			double r = 6 / Math.Sqrt(60);
			Assert.Equal(r, PearsonCorrelation.GetCorrelationCoefficient(x, y), 12);
			// The third row falls as the first rises, so its r is -1 with the first row and -r
			// with the second.
			double[,] data = { { 1, 2, 3, 4, 5 }, { 2, 4, 5, 4, 5 }, { 5, 4, 3, 2, 1 } };
			Assert.Equal(r, PearsonCorrelation.GetCorrelationCoefficient(data, 0, 1), 12);

			double[,] matrix = PearsonCorrelation.GetCorrelationMatrix(data);
			double[,] expected = { { 1, r, -1 }, { r, 1, -r }, { -1, -r, 1 } };
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 3; j++)
					Assert.Equal(expected[i, j], matrix[i, j], 12);

			// A constant partner series must give 0.
			Assert.Equal(0.0, PearsonCorrelation.GetCorrelationCoefficient(x, new double[] { 3, 3, 3, 3, 3 }));
			// A single row leaves no pair to correlate; the test pins the exception type.
			Assert.Throws<ArgumentNullException>(() => PearsonCorrelation.GetCorrelationMatrix(new double[,] { { 1, 2, 3 } }));
		}

		[Fact]
		public void CoefficientOfDetermination()
		{
			// 4, 7, 10, 13, 16 is 1 + 3x exactly, so the fit is perfect and R² is 1.
			Assert.Equal(1.0, PearsonCorrelation.GetCoefficientOfDetermination(new double[,] { { 1, 2, 3, 4, 5 } },
				new double[] { 4, 7, 10, 13, 16 }), 12);
			// The fitted line is 2.2 + 0.6x: SS_residual = 2.4 and SS_total = 6.
			Assert.Equal(0.6, PearsonCorrelation.GetCoefficientOfDetermination(new double[,] { { 1, 2, 3, 4, 5 } }, y), 12);
		}

		[Fact]
		public void ProbabilityOfCorrelation()
		{
			// r = 0.5 and n = 18 give t = 2.3094 with 16 degrees of freedom, whose CDF is 0.982700.
			Assert.Equal(0.965400, PearsonCorrelation.ProbabilityOfCorrelation(18, 0.5, TailDirection.Both), 6);
			// Right is the CDF itself; Both is 2 × 0.982700 - 1 = 0.965400, the chance that |t|
			// stays below 2.3094.
			Assert.Equal(0.982700, PearsonCorrelation.ProbabilityOfCorrelation(18, 0.5, TailDirection.Right), 6);
			// |r| above 1 is out of range.
			Assert.Throws<ArgumentOutOfRangeException>(() => PearsonCorrelation.ProbabilityOfCorrelation(18, 1.5, TailDirection.Both));
		}

		[Fact]
		public void PartialCorrelations()
		{
			// (0.5 - 0.5 × 0.5) / √(0.75 × 0.75) = 0.25 / 0.75 = 1/3.
			Assert.Equal(1.0 / 3.0, PearsonCorrelation.PartialCorrelation(0.5, 0.5, 0.5), 12);

			double[,] merged = new double[3, 8];
			for (int j = 0; j < 8; j++)
			{
				merged[0, j] = ys[j];
				merged[1, j] = abs[0, j];
				merged[2, j] = abs[1, j];
			}
			double[,] partial;
			// Rows are y, a, b, and each entry holds the third series fixed, e.g. [1, 0] =
			// (0.209655 + 0.370001 × 0.552456) / √((1 - 0.370001²)(1 - 0.552456²)) = 0.534701.
			// Entries are read from both sides of the diagonal.
			Assert.True(PearsonCorrelation.GetPartialCorrelationMatrix(merged, out partial));
			Assert.Equal(0.534701, partial[1, 0], 6);
			Assert.Equal(-0.596094, partial[0, 2], 6);
			Assert.Equal(0.693571, partial[2, 1], 6);

			double[] yx;
			double[,] xx;
			// The same numbers come back split: yx holds y against each predictor row and xx the
			// predictors among themselves, with 1 on the diagonal.
			Assert.True(PearsonCorrelation.GetCompletePartialCorrelations(ys, abs, out yx, out xx));
			Assert.Equal(0.534701, yx[0], 6);
			Assert.Equal(-0.596094, yx[1], 6);
			Assert.Equal(0.693571, xx[0, 1], 6);
			Assert.Equal(1.0, xx[1, 1]);

			// The first two rows are identical, so their r is 1 and a 1 - r² denominator becomes
			// 0; false is expected.
			Assert.False(PearsonCorrelation.GetPartialCorrelationMatrix(new double[,] { { 1, 2, 3, 5 }, { 1, 2, 3, 5 }, { 4, 1, 3, 2 } }, out partial));
		}
	}
}
