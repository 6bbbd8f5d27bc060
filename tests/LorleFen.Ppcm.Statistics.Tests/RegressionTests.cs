/*
 * Checks the least-squares regressions. An exact model must be recovered with zero standard error,
 * and collinear predictors must fail with a message. The weighted fit must give the line and the
 * stated error texts.
 */
using LorleFen.Ppcm.Statistics.Regression;
using Xunit;

namespace LorleFen.Ppcm.Statistics.Tests
{
	public class RegressionTests
	{
		[Fact]
		public void LinearRegressionRecoversExactModel()
		{
			double[] x1 = { 1, 2, 3, 4, 5 };
			double[] x2 = { 2, 1, 4, 3, 6 };
			double[] y = new double[5];
			for (int i = 0; i < 5; i++)
				y[i] = 1 + 2 * x1[i] - 3 * x2[i];

			var results = new LinearRegression(y, x1, x2).GetResults();
			Assert.True(results.ok);
			Assert.Equal(1.0, results.intercept, 9);
			Assert.Equal(2.0, results.coeff[0], 9);
			Assert.Equal(-3.0, results.coeff[1], 9);
			Assert.Equal(0.0, results.coeffSd[0], 9);
		}

		[Fact]
		public void LinearRegressionRejectsCollinearPredictors()
		{
			double[] x = { 1, 2, 3, 4, 5 };
			// The same array is passed as both predictors, so the design has two equal columns.
			var results = new LinearRegression(new double[] { 2, 4, 5, 4, 5 }, x, x).GetResults();
			Assert.False(results.ok);
			Assert.False(string.IsNullOrEmpty(results.errorMsg));
		}

		[Fact]
		public void WeightedRegressionFitsLineAndReportsFailures()
		{
			var regression = new WeightedLinearRegression();
			// Rows of x are predictors, a row of ones and 0 to 3; y is 2 + 0.5x exactly, so the
			// weights 1 to 4 cannot shift the fit.
			double[,] x = { { 1, 1, 1, 1 }, { 0, 1, 2, 3 } };
			var res = regression.GetResults(new[] { 2.0, 2.5, 3.0, 3.5 }, x, new[] { 1.0, 2.0, 3.0, 4.0 });
			Assert.True(res.Ok);
			Assert.Equal(2.0, res.Intercept, 9);
			Assert.Equal(0.5, res.Coefficients(0), 9);

			// Three predictor rows against two observations leave no degrees of freedom.
			res = regression.GetResults(new[] { 1.0, 2.0 }, new double[,] { { 1, 1 }, { 1, 2 }, { 3, 5 } }, new[] { 1.0, 1.0 });
			Assert.False(res.Ok);
			Assert.Equal("An insufficient number of degrees of freedom exists for analysis.", res.ErrorMsg);

			// The second predictor row is twice the first, so the matrix to invert is singular.
			res = regression.GetResults(new[] { 1.0, 2.0, 3.0 }, new double[,] { { 1, 1, 1 }, { 2, 2, 2 } }, new[] { 1.0, 2.0, 3.0 });
			Assert.False(res.Ok);
			Assert.Equal("Unable to calculate the inverse of a (singular) matrix.", res.ErrorMsg);
		}
	}
}
