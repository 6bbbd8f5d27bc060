/*
 * Carries the outcome of a weighted fit: a status, a message, and zero-filled arrays sized by the
 * observation and term counts, which GetResults adds into directly.
 */
namespace LorleFen.Ppcm.Statistics.Regression
{
	public class WeightedLinearRegressionResult
	{
		public bool Ok;
		public string ErrorMsg;

		internal double[] yCalculated;
		internal double[] yResiduals;

		internal double[] coefficients;
		internal double[] coefficientStandardError;

		internal double[] leastSquaresVector;
		internal double[,] matrixValues;

		public double Intercept
		{
			get { return coefficients[0]; }
		}

		/// <summary>
		/// The index is offset by one, so index 0 returns the second coefficient, the one after
		/// Intercept.
		/// </summary>
		public double Coefficients(int index)
		{
			return coefficients[index + 1];
		}

		public WeightedLinearRegressionResult(int count, int linearTermCount)
		{
			yCalculated = new double[count];
			yResiduals = new double[count];

			matrixValues = new double[linearTermCount, linearTermCount];
			coefficients = new double[linearTermCount];
			coefficientStandardError = new double[linearTermCount];

			leastSquaresVector = new double[linearTermCount];
		}
	}
}
