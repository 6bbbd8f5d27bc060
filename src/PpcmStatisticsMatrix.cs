using System;

namespace LorleFen.Ppcm.Statistics
{
	/// <summary>
	/// A dense matrix of doubles with LU decomposition support.
	/// </summary>
	public class PpcmStatisticsMatrix
	{
		#region Fields

		// The number of rows and columns of this matrix
		private int rowCount;
		private int colCount;

		// This class wraps a double[][] array which is internally
		// protected
		private double[][] matrix;

		// Row permutation recorded by the LU decomposition and used
		// by the back substitution step
		private int[] index;

		#endregion // Fields

		#region Constructor(s)

		/// <summary>
		/// Creates an empty matrix of size rowCount x colCount.
		/// </summary>
		public PpcmStatisticsMatrix(int rowCount, int colCount)
		{
			Construct(rowCount, colCount, null);
		}

		/// <summary>
		/// Wraps a 2D double array; all rows must have the same length.
		/// </summary>
		public PpcmStatisticsMatrix(double [][]values)
		{
			// Every row is checked against the first row's length, so a ragged array is rejected
			// before any storage is assigned.
			if (values != null && values.Length > 0)
			{
				int count = values[0].Length;
				for (int i=0; i<values.Length; i++)
				{
					if (values[i].Length != count)
					{
						throw new ArgumentException("All rows must have the same length");
					}
				}

				// The caller's array is kept, not copied, so later changes to it through either
				// reference show up in both.
				Construct(values.Length, count, values);
			}
			else
			{
				throw new ArgumentException("The values argument must not be null, nor empty");
			}
		}

		private void Construct(int rowCount, int colCount, double [][]values)
		{
			this.rowCount = rowCount;
			this.colCount = colCount;

			if (values == null)
			{
				matrix = PpcmStatisticsCommon.CreateJaggedDoubleArray(rowCount, colCount);
			}
			else
			{
				matrix = values;
			}

			// Starts as the identity permutation, so back substitution on a matrix that was never
			// decomposed leaves the vector order unchanged.
			index = new int[rowCount];
			for (int r=0; r<rowCount; r++)
			{
				index[r] = r;
			}
		}
		#endregion // Constructor(s)

		#region Operators

		/// <summary>
		/// Indexed access to the matrix row and column dimensions.
		/// </summary>
		public double this[int row, int col]
		{
			get
			{
				return matrix[row][col];
			}
			set
			{
				matrix[row][col] = value;
			}
		}
		#endregion // Operators

		/// <summary>
		/// Retrieves an identity matrix of dimension ``rowCount''
		/// </summary>
		public static PpcmStatisticsMatrix IdentityMatrix(int rowCount)
		{
			// Zero passes this check but still throws, because CreateJaggedDoubleArray rejects a
			// zero dimension.
			if (rowCount >= 0)
			{
				PpcmStatisticsMatrix m = new PpcmStatisticsMatrix(rowCount, rowCount);
				for (int row=0; row < rowCount; row++)
				{
					m[row, row] = 1.0;
				}
				return m;
			}
			throw new ArgumentException("rowCount parameter is not valid");
		}

		#region Properties

		/// <summary>
		/// The number of rows in this matrix
		/// </summary>
		public int Rows
		{
			get
			{
				return rowCount;
			}
		}

		/// <summary>
		/// The number of columns in this matrix
		/// </summary>
		public int Columns
		{
			get
			{
				return colCount;
			}
		}
		#endregion // Properties

		#region Internal Properties

		/// <summary>
		/// Internal access to the matrix as an array.  Used by many of the
		/// algorithms that appear in the rest of this file.  Changing the
		/// way the data is stored would probably involve changing this
		/// convenient function
		/// </summary>
		private double [][]InternalMatrixArray
		{
			get
			{
				return matrix;
			}
		}
		#endregion // Internal Properties


		/// <summary>
		/// Return the matrix contents as a 2 dimensional array
		/// </summary>
		public double [][]ToArray()
		{
			double [][]retVal = PpcmStatisticsCommon.CreateJaggedDoubleArray(this.Rows, this.Columns);
			
			// Copy the contents of matrix into retVal
			for (int row=0; row<retVal.Length; row++)
			{
				for (int col=0; col<retVal[row].Length; col++)
				{
					retVal[row][col] = matrix[row][col];
				}
			}
			return retVal;
		}

		/// <summary>
		/// Return a deep copy of this matrix
		/// </summary>
		public PpcmStatisticsMatrix Clone()
		{
			PpcmStatisticsMatrix copy = new PpcmStatisticsMatrix(this.Rows, this.Columns);
			// deep copy of values
			for (int row=0; row<Rows; row++)
			{
				for (int col=0; col<Columns; col++)
				{
					copy[row, col] = matrix[row][col];
				}
			}
			return copy;
		}

		/// <summary>
		/// Inverses the current matrix. This is an inefficient way to solve
		/// a set of linear equations
		/// </summary>
		public PpcmStatisticsMatrix Inverse()
		{
			// The matrix is decomposed once, then each column of the inverse is solved from a unit
			// vector; for size 3, column 1 comes from solving with b = {0,1,0}.
			int size = this.Rows;
			if (size == this.Columns)
			{
				double [] b = new double[size];
				double [] x = new double[size];
				
				PpcmStatisticsMatrix retVal = new PpcmStatisticsMatrix(size, size);
				double [][]returnMat = retVal.InternalMatrixArray;

				PpcmStatisticsMatrix decomposition = this.LuDecomposition();

				for (int i=0; i<size; i++)
				{
					for (int j=0; j<size; j++)
					{
						b[j] = 0.0;
					}
					b[i] = 1.0;
					x = decomposition.LuBackSub(b);

					for (int j=0; j<size; j++)
					{
						// Each solution vector is written down a column, not along a row.
						returnMat[j][i] = x[j];
					}
				}

				return retVal;
			}
			throw new ApplicationException("Matrix is not square");
		}

		/// <summary>
		/// Lu Decomposition routine taken from Numerical Recipes for C
		/// </summary>
		public PpcmStatisticsMatrix LuDecomposition()
		{
			int size = this.Rows;
			if (size == this.Columns)
			{
				double [] vv = new double[size];
				// The decomposition works on a copy, so this matrix is left unchanged and the copy
				// holds L and U together.
				PpcmStatisticsMatrix returnVal = this.Clone();
				double [][]returnMat = returnVal.InternalMatrixArray;
				// The sign of the row swaps is tracked here but never returned.
				double d = 1.0;
				double big;
				double temp;
				double sum;
				const double TINY = 1e-30;

				for (int i=0; i<size; i++)
				{
					big = 0.0;
					for (int j=0; j<size; j++)
					{
						big = Math.Max(big, Math.Abs(returnMat[i][j]));
					}
					// A row of all zeros makes the matrix singular; the whole result is filled
					// with NaN so that every later solve gives NaN.
					if (big == 0.0) 
					{
						// Singular matrix
						for (int k=0; k<size; k++)
						{
							for (int k2=0; k2<size; k2++)
							{
								returnMat[k][k2] = Double.NaN;
							}
						}
						return returnVal;
					}
					// Scales each row by its largest magnitude, so pivots are chosen by relative
					// size; a row with largest entry 4 gets a weight of 0.25.
					vv[i] = 1.0/big;
				}

				int max = 0;
				for (int j=0; j<size; j++)
				{
					for (int i=0; i<j; i++)
					{
						sum = returnMat[i][j];
						for (int k=0; k<i; k++)
						{
							sum -= returnMat[i][k] * returnMat[k][j];
						}
						returnMat[i][j] = sum;
					}
					big = 0.0;
					for (int i=j; i<size; i++)
					{
						sum = returnMat[i][j];
						for (int k=0; k<j; k++)
						{
							sum -= returnMat[i][k] * returnMat[k][j];
						}
						returnMat[i][j] = sum;
						temp = vv[i] * Math.Abs(sum);
						// With >=, a tie goes to the lower row in the loop.
						if (temp >= big)
						{
							big = temp;
							max = i;
						}
					}
					// Rows are swapped whole, including columns that already hold L factors, and
					// each swap is recorded in index so back substitution can apply it to b.
					if (j != max)
					{
						for (int k=0; k<size; k++)
						{
							temp = returnMat[max][k];
							returnMat[max][k] = returnMat[j][k];
							returnMat[j][k] = temp;
						}
						d = -d;
						vv[max] = vv[j];
					}
					returnVal.index[j] = max;
					// A zero pivot is replaced by a tiny value, so a singular column gives very
					// large results rather than a division by zero.
					if (returnMat[j][j] == 0.0)
					{
						returnMat[j][j] = TINY;
					}
					if (j != size - 1)
					{
						temp = 1.0 / returnMat[j][j];
						for (int i=j+1; i<size; i++)
						{
							returnMat[i][j] *= temp;
						}
					}
				}

				return returnVal;
			}
			else
			{
				throw new ArgumentException("Matrix is not square");
			}
		}

		/// <summary>
		/// Perform the back substitution step of the LU Decomposition.
		/// Again taken from Numerical Recipes for C
		/// </summary>
		public double [] LuBackSub(double [] bVector)
		{
			int vectorRows = bVector.Length;
			if (vectorRows == this.Columns)
			{
				if (this.Columns == this.Rows)
				{
					double sum = 0.0;
					double [] retVal = new double[vectorRows];
					int row;

					for (int i=0; i<vectorRows; i++)
					{
						retVal[i] = bVector[i];
					}

					// ii stays 0 unless the row-0 branch sets it, and that branch runs only when
					// ii is already nonzero.
					int ii = 0;
					for (row=0; row<vectorRows; row++)
					{
						// Each pivot swap is applied to the vector in the order it was recorded,
						// so this call only gives a correct result on a matrix returned by
						// LuDecomposition.
						int idx = index[row];
						sum = retVal[idx];
						retVal[idx] = retVal[row];
						if (ii == 0)
						{
							for (int col=ii; col<=row-1; col++)
							{
								sum -= matrix[row][col] * retVal[col];
							}
						}
						else if (sum == 0.0)
						{
							ii = row;
						}
						retVal[row] = sum;
					}

					// Back substitution runs from the last row upward, because each unknown needs
					// the ones below it already solved.
					for (row=vectorRows-1; row>=0; row--)
					{
						sum = retVal[row];
						for (int col=row+1; col<vectorRows; col++)
						{
							sum -= matrix[row][col] * retVal[col];
						}
						retVal[row] = sum / matrix[row][row];
					}
					return retVal;
				}
				else
				{
					throw new ArgumentException("matrix is not square");
				}
			}
			else
			{
				throw new ArgumentException("vector length is not equal to matrix dimension");
			}
		}

		/// <summary>
		/// Solves a linear set of equations given by the expression AX = B
		/// We decompose A into A = LU, solve the system LY = B, and then
		/// solve the system UX = Y
		/// </summary>
		public double [] SolveLinearSet(double [] bVector)
		{
			// The decomposition is redone on every call, so solving for several b vectors repeats
			// it each time.
			PpcmStatisticsMatrix luDecomp = this.LuDecomposition();
			return luDecomp.LuBackSub(bVector);
		}
	}
}
