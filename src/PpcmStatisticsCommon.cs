using System;
using CenterSpace.NMath.Core;

namespace LorleFen.Ppcm.Statistics
{
	/// <summary>
	/// Confidence levels for statistical calculations.
	/// </summary>
	public enum PpcmStatisticsConfidence
	{
		/// <summary>
		/// Each member sets its value explicitly, so reordering the members does not change the
		/// stored numbers.
		/// </summary>
		pct99 = 0,
		pct95 = 1,
		pct90 = 2,
	}

	/// <summary>
	/// Offers standard utility methods for statistical calculations.
	/// </summary>
	public class PpcmStatisticsCommon
	{
		#region Convenience Methods

		/// <summary>
		/// Compute the mean of the data passed in
		/// </summary>
		public static double GetMean(double [] values)
		{
			// An empty array gives 0 rather than NaN; a null array throws on the Length access.
			if (values.Length == 0)
			{
				return 0.0;
			}
			else
			{
				double sum = 0;
				for (int i=0; i<values.Length; i++)
				{
					sum += values[i];
				}

				return sum / values.Length;
			}
		}

		/// <summary>
		/// Create a jagged double array with the appropriate dimensions
		/// </summary>
		public static double [][] CreateJaggedDoubleArray(
			int dimension1, int dimension2)
		{
			// Zero is rejected for both sizes, so an empty jagged array cannot be made here.
			if (dimension1 <= 0)
				throw new ArgumentOutOfRangeException(
					"dimension1 must be 1 or greater.");

			if (dimension2 <= 0)
				throw new ArgumentOutOfRangeException(
					"dimension2 must be 1 or greater.");

			double [][] retVal = new double[dimension1][];
			for (int i=0; i<retVal.Length; i++)
			{
				retVal[i] = new double[dimension2];
			}
			return retVal;
		}

		/// <summary>
		/// Convert a confidence value to a double [0-1]
		/// </summary>
		public static double ConfidenceToDouble(
            PpcmStatisticsConfidence confidence)
		{
			switch (confidence)
			{
				case PpcmStatisticsConfidence.pct90: 
					return 0.90;
				case PpcmStatisticsConfidence.pct95: 
					return 0.95;
				case PpcmStatisticsConfidence.pct99: 
					return 0.99;
				// This is reached only by an integer cast to the enum that matches no member.
				default:
					throw new NotImplementedException(
						"Unsupported confidence value " + confidence.ToString());
			}
		}

		/// <summary>
		/// Calculate the variance of an array of doubles.
		/// </summary>
		public static double CalculateVariance(double[] data)
		{
			// The variance itself comes from NMath, so the choice of divisor (n or n - 1) is
			// whatever that library uses.
			DoubleVector retVal = new DoubleVector(data);

			return NMathFunctions.Variance(retVal);
		}
		#endregion // Convenience Methods
	}
}

namespace LorleFen.Ppcm.Statistics
{
	/// <summary>
	/// Tail direction of a statistical test.
	/// </summary>
	public enum TailDirection
	{
		Both,
		Left,
		Right
	}
}
