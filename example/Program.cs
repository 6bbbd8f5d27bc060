/*
 * Packs three eight-point series into the rows of one array and prints their Pearson correlation
 * matrix and a two-tailed probability for the a and b coefficient. It then regresses y on a and b
 * and prints the fitted equation with a t quantile.
 */
using System;
using LorleFen.Ppcm.Statistics.Correlation;
using LorleFen.Ppcm.Statistics.Distributions;
using LorleFen.Ppcm.Statistics.Regression;

namespace LorleFen.Ppcm.Statistics.Example
{
	/// <summary>
	/// Runs a few of the library's jobs on three series and prints what comes back.
	/// </summary>
	class Program
	{
		static void Main()
		{
			double[] y = { 3, 1, 4, 1, 5, 9, 2, 6 };
			double[] a = { 2, 7, 1, 8, 2, 8, 1, 8 };
			double[] b = { 1, 4, 1, 4, 2, 1, 3, 5 };
			// Each series is a row, because the correlation matrix is indexed by row; r[1, 2]
			// below is a against b.
			double[,] series = new double[3, y.Length];
			for (int i = 0; i < y.Length; i++)
			{
				series[0, i] = y[i];
				series[1, i] = a[i];
				series[2, i] = b[i];
			}

			double[,] r = PearsonCorrelation.GetCorrelationMatrix(series);
			Console.WriteLine("Correlation matrix of y, a, b:");
			for (int i = 0; i < 3; i++)
				Console.WriteLine("  {0,9:F6} {1,9:F6} {2,9:F6}", r[i, 0], r[i, 1], r[i, 2]);
			Console.WriteLine("P(r(a, b) is more than chance) = {0:F6}",
				PearsonCorrelation.ProbabilityOfCorrelation(y.Length, r[1, 2], TailDirection.Both));

			var fit = new LinearRegression(y, a, b).GetResults();
			Console.WriteLine("y = {0:F6} + {1:F6} a + {2:F6} b", fit.intercept, fit.coeff[0], fit.coeff[1]);
			// 8 - 3 = 5 degrees of freedom, one lost to each of the intercept and the two
			// coefficients.
			Console.WriteLine("t for 0.975 with {0} degrees of freedom = {1:F6}", y.Length - 3, Student.GetTValue(0.975, y.Length - 3));
		}
	}
}
