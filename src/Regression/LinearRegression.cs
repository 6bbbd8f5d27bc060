/*
 * Wraps the NMath least-squares regression: the constructor loads each x series as a data frame
 * column and fits y with an intercept, and GetResults copies the fit into a plain struct.
 */
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;

namespace LorleFen.Ppcm.Statistics.Regression
{
	public class LinearRegression
	{
		CenterSpace.NMath.Stats.LinearRegression lr;

		public LinearRegression(double[] yData, params double[][] xData)
		{
			Initialize(yData, xData);
		}

		void Initialize(double[] yData, params double[][] xData)
		{
			DataFrame df = new DataFrame();

			DFNumericColumn y = new DFNumericColumn("y", yData);

			// Columns are named x0, x1 and so on in argument order, and GetResults returns the
			// coefficients in that same order.
			for (int i = 0; i < xData.Length; i++)
			{
				DFNumericColumn dfx = new DFNumericColumn("x" + i.ToString(), xData[i]);
				df.AddColumn(dfx);
			}

			lr = new CenterSpace.NMath.Stats.LinearRegression(df, y, true);
		}

		public LinearRegressionResults GetResults()
		{
			LinearRegressionResults results = new LinearRegressionResults();
			results.ok = lr.IsGood;
			if (!lr.IsGood)
			{
				// On failure only ok and errorMsg are set; coeff and coeffSd stay null.
				results.errorMsg = lr.ParameterCalculationErrorMessage;
			}
			else
			{
				// Parameter 0 is the intercept, so the coefficient arrays are one shorter than the
				// parameter count.
				results.intercept = lr.ParameterEstimates[0].Value;
				results.interceptSd = lr.ParameterEstimates[0].StandardError;
				results.coeff = new double[lr.NumberOfParameters - 1];
				results.coeffSd = new double[lr.NumberOfParameters - 1];
				for (int i = 1; i < lr.NumberOfParameters; i++)
				{
					results.coeff[i - 1] = lr.ParameterEstimates[i].Value;
					results.coeffSd[i - 1] = lr.ParameterEstimates[i].StandardError;
				}
			}

			return results;		
		}

		public struct LinearRegressionResults
		{
			public bool ok;
			public string errorMsg;
			public double intercept;
			public double interceptSd;
			public double[] coeff;
			public double[] coeffSd;
		}

	}
}
