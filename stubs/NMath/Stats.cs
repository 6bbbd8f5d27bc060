// Stand-in for CenterSpace NMath (namespace CenterSpace.NMath.Stats), a commercial library that no
// package registry here serves. It holds only the members LorleFen.Ppcm.Statistics calls and hands
// the numerical work to MathNet.Numerics.
using System;
using System.Collections.Generic;
using System.Linq;
using CenterSpace.NMath.Core;
using MathNet.Numerics;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;

namespace CenterSpace.NMath.Stats
{
	public class NormalDistribution
	{
		private readonly Normal normal;

		public NormalDistribution(double mean, double variance)
		{
			normal = new Normal(mean, Math.Sqrt(variance));
		}

		public double CDF(double x)
		{
			return normal.CumulativeDistribution(x);
		}

		public double InverseCDF(double probability)
		{
			return normal.InverseCumulativeDistribution(probability);
		}

		public double PDF(double x)
		{
			return normal.Density(x);
		}
	}

	public class TDistribution
	{
		private readonly StudentT t;

		public TDistribution(int degreesOfFreedom)
		{
			t = new StudentT(0.0, 1.0, degreesOfFreedom);
		}

		public double CDF(double x)
		{
			return Converged(() => t.CumulativeDistribution(x));
		}

		public double InverseCDF(double probability)
		{
			return Converged(() => t.InverseCumulativeDistribution(probability));
		}

		/// <summary>
		/// Reports MathNet's convergence failure as an NMathException saying "Failure to converge".
		/// </summary>
		internal static double Converged(Func<double> calculation)
		{
			try
			{
				return calculation();
			}
			catch (NonConvergenceException ex)
			{
				throw new NMathException("Failure to converge: " + ex.Message);
			}
		}
	}

	public class FDistribution
	{
		private readonly FisherSnedecor f;

		public FDistribution(int degreesOfFreedom1, int degreesOfFreedom2)
		{
			f = new FisherSnedecor(degreesOfFreedom1, degreesOfFreedom2);
		}

		public double CDF(double x)
		{
			return TDistribution.Converged(() => f.CumulativeDistribution(x));
		}

		public double InverseCDF(double probability)
		{
			return TDistribution.Converged(() => f.InverseCumulativeDistribution(probability));
		}
	}

	public static class StatsFunctions
	{
		/// <summary>
		/// Pearson's r; NaN for a constant series.
		/// </summary>
		public static double Correlation(double[] x, double[] y)
		{
			return MathNet.Numerics.Statistics.Correlation.Pearson(x, y);
		}
	}

	public class DFNumericColumn
	{
		internal readonly double[] values;

		public DFNumericColumn(string name, double[] values)
		{
			// This stub drops the name argument, whereas an NMath DFNumericColumn keeps it as the
			// column's name.
			this.values = values;
		}
	}

	/// <summary>
	/// A table of numeric columns.
	/// </summary>
	public class DataFrame
	{
		internal readonly List<DFNumericColumn> columns = new List<DFNumericColumn>();

		public void AddColumn(DFNumericColumn column)
		{
			columns.Add(column);
		}
	}

	public class LinearRegressionParameter
	{
		public double Value;
		public double StandardError;
	}

	/// <summary>
	/// Ordinary least squares with the observations in rows; the intercept, when added, is the
	/// first parameter.
	/// </summary>
	public class LinearRegression
	{
		public bool IsGood;
		public string ParameterCalculationErrorMessage;
		public int NumberOfParameters;
		public LinearRegressionParameter[] ParameterEstimates;

		internal double residualSumOfSquares;
		internal double totalSumOfSquares;

		public LinearRegression(DataFrame predictors, DFNumericColumn observations, bool addIntercept)
		{
			Fit(Matrix<double>.Build.DenseOfColumnArrays(predictors.columns.Select(c => c.values)),
				Vector<double>.Build.DenseOfArray(observations.values), addIntercept);
		}

		public LinearRegression(DoubleMatrix predictors, DoubleVector observations, bool addIntercept)
		{
			Fit(predictors.matrix, observations.vector, addIntercept);
		}

		private void Fit(Matrix<double> x, Vector<double> y, bool addIntercept)
		{
			if (addIntercept)
				x = x.InsertColumn(0, Vector<double>.Build.Dense(x.RowCount, 1.0));
			int n = x.RowCount;
			int p = x.ColumnCount;
			NumberOfParameters = p;

			if (n < p)
			{
				ParameterCalculationErrorMessage = "There are fewer observations than parameters.";
				return;
			}
			if (x.Rank() < p)
			{
				ParameterCalculationErrorMessage = "The predictors are collinear.";
				return;
			}

			Vector<double> beta = x.Solve(y);
			Vector<double> residuals = y - x * beta;
			residualSumOfSquares = residuals.DotProduct(residuals);
			Vector<double> deviations = y - y.Average();
			totalSumOfSquares = deviations.DotProduct(deviations);
			double s2 = residualSumOfSquares / (n - p);
			Matrix<double> covariance = x.TransposeThisAndMultiply(x).Inverse();

			ParameterEstimates = new LinearRegressionParameter[p];
			for (int i = 0; i < p; i++)
			{
				ParameterEstimates[i] = new LinearRegressionParameter
				{
					Value = beta[i],
					StandardError = Math.Sqrt(s2 * covariance[i, i])
				};
			}
			IsGood = true;
		}
	}

	public class LinearRegressionAnova
	{
		/// <summary>
		/// 1 - SS_residual / SS_total.
		/// </summary>
		public double RSquared;

		public LinearRegressionAnova(LinearRegression regression)
		{
			RSquared = 1.0 - regression.residualSumOfSquares / regression.totalSumOfSquares;
		}
	}
}
