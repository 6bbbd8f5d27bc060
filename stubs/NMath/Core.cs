// Stand-in for CenterSpace NMath (namespace CenterSpace.NMath.Core), a commercial library that no
// package registry here serves. It holds only the members LorleFen.Ppcm.Statistics calls and hands
// the numerical work to MathNet.Numerics.
using System;
using MathNet.Numerics.Distributions;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.Random;
using MathNet.Numerics.Statistics;

namespace CenterSpace.NMath.Core
{
	/// <summary>
	/// A vector of doubles.
	/// </summary>
	public class DoubleVector
	{
		internal readonly Vector<double> vector;

		public DoubleVector(double[] values)
		{
			vector = Vector<double>.Build.DenseOfArray(values);
		}

		internal DoubleVector(Vector<double> vector)
		{
			this.vector = vector;
		}

		public double this[int index]
		{
			get { return vector[index]; }
		}
	}

	/// <summary>
	/// A dense matrix of doubles.
	/// </summary>
	public class DoubleMatrix
	{
		internal readonly Matrix<double> matrix;

		public DoubleMatrix(double[,] values)
		{
			matrix = Matrix<double>.Build.DenseOfArray(values);
		}

		internal DoubleMatrix(Matrix<double> matrix)
		{
			this.matrix = matrix;
		}

		public int Rows
		{
			get { return matrix.RowCount; }
		}

		public int Cols
		{
			get { return matrix.ColumnCount; }
		}

		public DoubleVector Row(int row)
		{
			return new DoubleVector(matrix.Row(row));
		}

		public double[,] ToArray()
		{
			return matrix.ToArray();
		}
	}

	/// <summary>
	/// The matrix norm a condition number is estimated in.
	/// </summary>
	public enum NormType
	{
		OneNorm
	}

	public static class NMathFunctions
	{
		/// <summary>
		/// Throws SingularMatrixException when the LU decomposition has a zero pivot.
		/// </summary>
		public static DoubleMatrix Inverse(DoubleMatrix a)
		{
			var lu = a.matrix.LU();
			if (lu.Determinant == 0.0)
				throw new SingularMatrixException("The matrix is singular.");
			return new DoubleMatrix(lu.Inverse());
		}

		/// <summary>
		/// The sample variance, with the divisor n - 1.
		/// </summary>
		public static double Variance(DoubleVector v)
		{
			return Statistics.Variance(v.vector);
		}

		/// <summary>
		/// The reciprocal condition number 1/(‖A‖·‖A⁻¹‖): 1 for the identity, near 0 when A is
		/// ill-conditioned and 0 when it is singular.
		/// </summary>
		public static double EstimateConditionNumber(DoubleMatrix a, NormType normType)
		{
			var lu = a.matrix.LU();
			if (lu.Determinant == 0.0)
				return 0.0;
			return 1.0 / (a.matrix.L1Norm() * lu.Inverse().L1Norm());
		}
	}

	public class NMathException : Exception
	{
		public NMathException(string message) : base(message)
		{
		}
	}

	public class SingularMatrixException : NMathException
	{
		public SingularMatrixException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Normally distributed random numbers; the same seed gives the same numbers.
	/// </summary>
	public class RandGenNormal
	{
		private readonly Normal normal;

		public RandGenNormal(double mean, double variance)
		{
			normal = new Normal(mean, Math.Sqrt(variance));
		}

		public RandGenNormal(double mean, double variance, int seed)
		{
			normal = new Normal(mean, Math.Sqrt(variance), new MersenneTwister(seed));
		}

		public void Fill(double[] values)
		{
			normal.Samples(values);
		}
	}
}
