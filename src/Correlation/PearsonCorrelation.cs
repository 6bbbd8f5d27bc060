using System;
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Core;
using LorleFen.Shared.Common;


namespace LorleFen.Ppcm.Statistics.Correlation
{
	public class PearsonCorrelation
	{
		/// <summary>
		/// Bounds exceed ±1 to tolerate rounding; values within them are clamped to ±1 afterwards,
		/// and values outside them are treated as errors.
		/// </summary>
		private const double maxCorrelationCoefficient = 1.01;
		private const double minCorrelationCoefficient = -1.01;
		/// <summary>
		/// Calculates the correlation coefficient between two samples of data.
		/// </summary>
		/// <param name="x">First data sample.</param>
		/// <param name="y">Second data sample.</param>
		/// <returns>The correlation coefficient between x and y.</returns>
		public static double GetCorrelationCoefficient(double[] x, double[] y)
		{
			double result = StatsFunctions.Correlation(x, y);

			// Degenerate input, such as a constant sample, gives NaN or infinity and is reported
			// as zero correlation.
			if (double.IsInfinity(result) || double.IsNaN(result))
				result = 0;

			if (result < minCorrelationCoefficient || result > maxCorrelationCoefficient)
				throw new ApplicationException(string.Format("The calculated correlation " +
				"coefficient {0} is out of bounds.", result.ToString()));

			//avoid floating point rounding issues
			if (result < -1.0)
				result = -1.0;

			if (result > 1.0)
				result = 1.0;

			return result;
		}
		/// <summary>
		/// Gets the correlation coefficient for two rows in the given data array.
		/// </summary>
		/// <param name="data">Data array.</param>
		/// <param name="row1">First row index.</param>
		/// <param name="row2">Second row index.</param>
		/// <returns>Correlation coefficient between row1 and row2.</returns>
		public static double GetCorrelationCoefficient(double[,] data, int row1, int row2)
		{
			// Uses every column of both rows.
			int n = QArray.Columns(data);

			double[] x = new double[n];
			double[] y = new double[n];

			for (int i = 0; i < n; i++)
			{
				x[i] = data[row1, i];
				y[i] = data[row2, i];
			}

			return GetCorrelationCoefficient(x, y);
		}
		/// <summary>
		/// Gets the coefficient of determination.
		/// </summary>
		/// <param name="x">Variables on which the regression depends for each degree of freedom/dimension.</param>
		/// <param name="y">Result of the regression for each degree of freedom/dimension.</param>
		/// <returns>Coefficient of determination.</returns>
		public static double GetCoefficientOfDetermination(double[,] x, double[] y)
		{
			// x has variables in rows, so it is transposed to observations in rows for NMath; the
			// model includes an intercept.
			double[,] transposed = QArray.SwapRowsAndColumns(x);
			var xMatrix = new DoubleMatrix(transposed);
			var yVector = new DoubleVector(y);
			var lr = new LinearRegression(xMatrix, yVector, true);
			if (!lr.IsGood)
				throw new ApplicationException(string.Format("Unable to perform multiple linear regression : {0}",
					lr.ParameterCalculationErrorMessage));
			var anova = new LinearRegressionAnova(lr);
			return anova.RSquared;
		}
		/// <summary>
		/// Returns the probability that the specified linear correlation is greater than what could happen by chance.
		/// </summary>
		/// <param name="numberOfValues">Number of pairs of data.</param>
		/// <param name="correlationCoefficient">Pearson's correlation coefficient value for a given data set.</param>
		/// <param name="tailDirection">Specifies the number of tails to the T distribution that is required for the calculation.</param>
		/// <returns>A probability value indicating the confidence that the value indicated is more than chance.</returns>
		public static double ProbabilityOfCorrelation(int numberOfValues, double correlationCoefficient, TailDirection tailDirection)
		{
			// Rejects only values beyond the ±1.01 tolerance, so slightly out-of-range
			// coefficients pass through.
			if(correlationCoefficient > maxCorrelationCoefficient || correlationCoefficient < minCorrelationCoefficient)
			{
				throw new ArgumentOutOfRangeException("The correlationCoefficient is out of range");
			}
			try
			{
				switch (tailDirection)
				{
					case TailDirection.Both:
						// A perfect correlation in the tested direction returns 1 directly,
						// because t would divide by zero.
						if (Math.Abs(correlationCoefficient) >= 1)
						{
							return 1;
						}
						break;
					case TailDirection.Left:
						if (correlationCoefficient <= -1)
							return 1;
						break;
					case TailDirection.Right:
						if (correlationCoefficient >= 1)
							return 1;
						break;
				}

				// t = r·√(n−2)/√(1−r²); for example r = 0.5 and n = 18 gives 0.5·4/√0.75 ≈ 2.31
				// with 16 degrees of freedom.
				double t = correlationCoefficient * Math.Sqrt(numberOfValues - 2)
					/ Math.Sqrt(1 - Math.Pow(correlationCoefficient, 2));
				return LorleFen.Ppcm.Statistics.Distributions.Student.GetProbability(t, numberOfValues - 2, tailDirection);
			}
			catch (Exception ex)
			{
				string msg = "{0}\nnumberOfValues = {1}\ncorrelationCoefficient = {2}\ntailDirection = {3}";
				throw new ApplicationException(string.Format(msg, ex.Message,
					numberOfValues.ToString(), correlationCoefficient.ToString(), tailDirection.ToString()), ex);
			}
		}
		/// <summary>
		/// Calculates the partial correlation coefficient between x and y, keeping z constant.
		/// </summary>
		/// <param name="rxy">Correlation coefficient between x and y.</param>
		/// <param name="rxz">Correlation coefficient between x and z.</param>
		/// <param name="ryz">Correlation coefficient between y and z.</param>
		/// <returns>Partial correlation coefficient.</returns>
		public static double PartialCorrelation(double rxy, double rxz, double ryz)
		{
			// r = (rxy − rxz·ryz)/√((1−rxz²)(1−ryz²)); for example 0.5, 0.5, 0.5 gives 0.25/0.75 ≈
			// 0.333.
			double numerator = rxy - (rxz * ryz);
			double denominator = Math.Sqrt((1 - Math.Pow(rxz, 2)) * (1 - Math.Pow(ryz, 2)));
			// If z correlates perfectly with x or y, the result is defined as 0.
			if (denominator == 0)
				return 0;
			double result = numerator / denominator;

			if (result < minCorrelationCoefficient || result > maxCorrelationCoefficient)
			{
				throw new ApplicationException("The calculated partial correlation coefficient is out of bounds.");
			}

			//avoid floating point rounding issues
			if (result < -1.0)
				result = -1.0;

			if (result > 1.0)
				result = 1.0;

			return result;
		}
		/// <summary>
		/// Checks the input matrix to verify that it has at least a combined Y-X dimension
		/// (i.e. minDimensions). Throws ArgumentNullException if data is not ok.
		/// </summary>
		/// <param name="values">Data array to check.</param>
		/// <param name="minDimensions">Minimum dimensions required.</param>
		private static void CheckArray(double[,] values, int minDimensions)
		{
			if (values == null)
				throw new ArgumentNullException("The values argument must not be null.");
			int dimensions = QArray.Rows(values);
			if (dimensions == 0)
				throw new ArgumentNullException("The values argument must not be empty.");
			if (dimensions < minDimensions)
				throw new ArgumentNullException(string.Format("The values argument should contain at least {0} " +
					"dimensions of data.", minDimensions.ToString()));
		}
		/// <summary>
		/// Returns a matrix of correlation coefficients. This is a square matrix
		/// of rank = rows in input values array.
		/// The rows of values contain the measurements. The columns of values contain
		/// observations.
		/// </summary>
		/// <param name="values">Array of data. (Rows represent measurements, Columns, observations.)</param>
		/// <returns>Correlation coefficient matrix.</returns>
		public static double[,] GetCorrelationMatrix(double[,] values)
		{
			CheckArray(values, 2);
			int dimensions = QArray.Rows(values);
			double[,] result = new double[dimensions, dimensions];
			for (int i = 0; i < dimensions; i++)
			{
				result[i, i] = 1.0;
			}

			// Fills only the lower triangle and mirrors it, since the matrix is symmetric and has
			// 1 on the diagonal.
			for (int i = 1; i < dimensions; i++)
			{
				for (int j = 0; j < i; j++)
				{
					result[i, j] = GetCorrelationCoefficient(values, i, j);
					result[j, i] = result[i, j];
				}
			}

			return result;
		}
		/// <summary>
		/// Gets the Partial Correlation Matrix from the given array of data
		/// where each row represents a measurement and each column, an observation.
		/// </summary>
		/// <param name="values">Data array.</param>
		/// <param name="partialCorrelationCoefficients">Output correlation coefficients.</param>
		/// <returns>False if the correlation matrix is near singular or a coefficient is out of bounds, otherwise true.</returns>
		public static bool GetPartialCorrelationMatrix(double[,] values, out double[,] partialCorrelationCoefficients)
		{
			double[,] corMatrix = GetCorrelationMatrix(values);
			DoubleMatrix c = new DoubleMatrix(corMatrix);
			int dimensions = QArray.Rows(values);
			partialCorrelationCoefficients = new double[dimensions, dimensions];

			// A near-zero one-norm condition estimate is treated as singular, and false is
			// returned before inversion.
			double conditionNumber = NMathFunctions.EstimateConditionNumber(c, NormType.OneNorm);
			if (conditionNumber < 1.0E-06)
				return false;

			DoubleMatrix inverse = NMathFunctions.Inverse(c);
			for (int i = 0; i < inverse.Rows; i++)
			{
				for (int j = 0; j < inverse.Cols; j++)
				{
					// Partial correlation from the inverse P: −P[i,j]/√(P[i,i]·P[j,j]). The output
					// may be partly filled when false is returned.
					if (i == j)
						partialCorrelationCoefficients[i, j] = 1.0;
					else
						partialCorrelationCoefficients[i, j] = -inverse.Row(i)[j]
							/ (Math.Sqrt(inverse.Row(i)[i] * inverse.Row(j)[j]));

					if (partialCorrelationCoefficients[i, j] > maxCorrelationCoefficient)
						return false;

					if (partialCorrelationCoefficients[i, j] < minCorrelationCoefficient)
						return false;

					//avoid floating point rounding issues
					if (partialCorrelationCoefficients[i, j] < -1.0)
						partialCorrelationCoefficients[i, j] = -1.0;

					if (partialCorrelationCoefficients[i, j] > 1.0)
						partialCorrelationCoefficients[i, j] = 1.0;
				}
			}
			return true;
		}
		/// <summary>
		/// Merges the y vector and x matrix into one matrix for use when getting partial correlation.
		/// </summary>
		/// <param name="yValues">Vector of y values.</param>
		/// <param name="xValues">Matrix of x values in rows.</param>
		/// <returns>Merged matrix.</returns>
		private static double[,] MergeYAndXValues(double[] yValues, double[,] xValues)
		{
			// The y values go in row 0 and the x rows are shifted down by one, so yValues must not
			// be longer than the x column count.
			int xRows = QArray.Rows(xValues);
			int cols = QArray.Columns(xValues);
			double[,] merge = new double[1 + xRows, cols];
			for (int i = 0; i < yValues.Length; i++)
			{
				merge[0, i] = yValues[i];
			}
			for (int i = 0; i < xRows; i++)
			{
				for (int j = 0; j < cols; j++)
				{
					merge[i + 1, j] = xValues[i, j];
				}
			}
			return merge;
		}
		/// <summary>
		/// Gets the full partial correlation matrix for the given input x vector, y matrix data.
		/// </summary>
		/// <param name="yValues">Vector of y values.</param>
		/// <param name="xValues">Matrix (vectors in rows) of x values.</param>
		/// <param name="yxPartialCorrelations">yx partial correlation vector.</param>
		/// <param name="xxPartialCorrelations">xx partial correlation matrix</param>
		/// <returns>False if the partial correlation matrix could not be calculated, otherwise true.</returns>
		public static bool GetCompletePartialCorrelations(double[] yValues, double[,] xValues,
			out double[] yxPartialCorrelations, out double[,] xxPartialCorrelations)
		{
			int xRows = QArray.Rows(xValues);

			double[,] merge = MergeYAndXValues(yValues, xValues);

			yxPartialCorrelations = new double[xRows];
			xxPartialCorrelations = new double[xRows, xRows];
			double[,] pPartialCorrelations;

			if(!GetPartialCorrelationMatrix(merge, out pPartialCorrelations))
			{
				return false;
			}

			// Row 0 of the merged matrix is y, so the y–x partials are taken from column 0 and the
			// x–x block starts at 1,1.
			for (int i = 1; i <= xRows; i++)
			{
				yxPartialCorrelations[i - 1] = pPartialCorrelations[i, 0];
			}

			int dim = xRows + 1;
			for (int j = 1; j < dim; j++)
			{
				for (int k = 1; k < dim; k++)
				{
					xxPartialCorrelations[j - 1, k - 1] = pPartialCorrelations[j, k];
				}
			}
			return true;
		}
	}
}
