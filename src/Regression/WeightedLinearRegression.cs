/*
 * Solves weighted least squares through the normal equations: it sums the weighted cross-product
 * matrix and the weighted x-y vector into the result object, inverts the matrix in place, and
 * multiplies the two to get the coefficients.
 */
using CenterSpace.NMath.Core;

namespace LorleFen.Ppcm.Statistics.Regression
{
	public class WeightedLinearRegression
	{
		public WeightedLinearRegressionResult GetResults(double[] yValues, double[,] xValues, double[] weights)
		{
			int count = yValues.Length;
			// Rows of xValues are terms and columns are observations, so a 2 by 5 array with 5 y
			// values gives 2 terms and 3 degrees of freedom.
			int linearTermCount = xValues.Length / count;
			int dof = count - linearTermCount;
			WeightedLinearRegressionResult res = new WeightedLinearRegressionResult(count, linearTermCount);

			if(dof < 1)
			{
				res.Ok = false;
				res.ErrorMsg = "An insufficient number of degrees of freedom exists for analysis.";
				return res;
			}

			for (int row = 0; row < linearTermCount; row++)
			{
				for (int col = 0; col < linearTermCount; col++)
				{
					for (int i = 0; i < count; i++)
					{
						res.matrixValues[row, col] += weights[i] * xValues[row, i] * xValues[col, i];
					}
				}
			}

			for (int i = 0; i < count; i++)
			{
				for (int j = 0; j < linearTermCount; j++)
				{
					res.leastSquaresVector[j] += weights[i] * xValues[j, i] * yValues[i];
				}
			}

			// After this call matrixValues holds the inverse; on a singular matrix it keeps the
			// sums.
			bool ok = InvertMatrix(ref res.matrixValues);
			if (!ok)
			{
				res.Ok = false;
				res.ErrorMsg = "Unable to calculate the inverse of a (singular) matrix.";
				return res;
			}


			for (int i = 0; i < linearTermCount; i++)
			{
				for (int j = 0; j < linearTermCount; j++)
				{
					res.coefficients[i] += res.matrixValues[i, j] * res.leastSquaresVector[j];
				}
			}

			res.Ok = true;
			return res;

		}

		bool InvertMatrix(ref double[,] matrix)
		{
			DoubleMatrix aM = new DoubleMatrix(matrix);
			DoubleMatrix inverse = null;

			try
			{
				inverse = NMathFunctions.Inverse(aM);
			}
			catch(SingularMatrixException)
			{
				return false;
			}

			matrix = inverse.ToArray();

			return true;
		}
	}
}
