namespace LorleFen.Shared.Common
{
	/// <summary>
	/// Helpers for two-dimensional arrays.
	/// </summary>
	public static class QArray
	{
		/// <summary>
		/// The length of the first dimension.
		/// </summary>
		public static int Rows(double[,] values)
		{
			return values.GetLength(0);
		}

		/// <summary>
		/// The length of the second dimension.
		/// </summary>
		public static int Columns(double[,] values)
		{
			return values.GetLength(1);
		}

		/// <summary>
		/// Returns a new array holding the transpose of values.
		/// </summary>
		public static double[,] SwapRowsAndColumns(double[,] values)
		{
			int rows = Rows(values);
			int columns = Columns(values);
			double[,] result = new double[columns, rows];
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < columns; j++)
				{
					result[j, i] = values[i, j];
				}
			}
			return result;
		}
	}
}
