using System;
using System.Collections.Generic;

namespace Zenmelor.Mathematics
{
	using System;
	/// <summary>
	/// This class hides System.Math inside the Zenmelor.Mathematics namespace, which is why library
	/// calls below are written as System.Math.
	/// </summary>
	class Math
	{
		#region Functions for the linear regression

		/// <summary>
		/// Linear fit function.
		/// </summary>
		/// <param name="x">The x points of the graph.</param>
		/// <param name="y">The y points of the graph.</param>
		/// <param name="zeroIntercept">Determines if one parameter is fix at zero.</param>
		/// <returns>Parameters of the linear function.</returns>
		public static double[] FitLinear(double[] x, double[] y, bool zeroIntercept)
		{
			double[] parameter = new double[2];
			// Only x.Length drives the sums, so y must hold at least as many values as x. A
			// shorter y throws IndexOutOfRangeException, and extra y values are ignored.
			double N = x.Length;
			if (zeroIntercept == true)
			{
				// This is the least-squares slope through the origin, sum(xy) / sum(x²). If every
				// x is zero, this is 0/0 and gives NaN.
				parameter[0] = SumXY(x, 1, y, 1) / SumX(x, 2);
				parameter[1] = 0.0;
			}
			else
			{
				// The slope is (mean(xy) − mean(x)·mean(y)) / (mean(x²) − mean(x)²). For x =
				// {0,1,2} and y = {1,3,5}, that is (13/3 − 3) / (5/3 − 1) = 2. If all x are equal
				// or the arrays are empty, the denominator is zero and the result is infinite or
				// NaN.
				parameter[0] = ((1.0 / N) * SumXY(x, 1, y, 1) - (1.0 / N) * SumX(x, 1) * (1.0 / N) * SumX(y, 1)) / ((1.0 / N) * SumX(x, 2) - (1.0 / N) * SumX(x, 1) * ((1.0 / N) * SumX(x, 1)));
				// This reads parameter[0], so the slope must be computed first. Example: 3 − 2·1 =
				// 1.
				parameter[1] = ((1.0 / N) * SumX(y, 1) - parameter[0] * (1.0 / N) * SumX(x, 1));
			}

			return (parameter);
		}

		/// <summary>
		/// Linear fit function with constant slope.
		/// </summary>
		/// <param name="x">The x points of the graph.</param>
		/// <param name="y">The y points of the graph.</param>
		/// <param name="constSlope">The constant slope of the linear function.</param>
		/// <returns>Parameters of the linear function.</returns>
		public static double[] FitLinear(double[] x, double[] y, double constSlope)
		{
			double[] parameter = new double[2];
			double N = x.Length;

			parameter[0] = constSlope;
			// The intercept is mean(y) − slope·mean(x).
			parameter[1] = ((1.0 / N) * SumX(y, 1) - parameter[0] * (1.0 / N) * SumX(x, 1));

			return (parameter);
		}

		/// <summary>
		/// Parabola fit function.
		/// </summary>
		/// <param name="x">The x points of the graph.</param>
		/// <param name="y">The y points of the graph.</param>
		/// <returns>Parameters of the parabola.</returns>
		public static double[] FitParabola(double[] x, double[] y)
		{
			double[] parameter = new double[3];
			double N = x.Length;
			double x1 = SumX(x, 1);
			double x2 = SumX(x, 2);
			double x3 = SumX(x, 3);
			double x4 = SumX(x, 4);
			double y1 = SumX(y, 1);
			double xy1 = SumXY(x, 1, y, 1);
			double xy2 = SumXY(x, 2, y, 1);
			// With fewer than three points the system is underdetermined, so {0,0,0} is returned
			// unchanged.
			if (x.Length >= 3)
			{
				// Every term divides by the determinant of the normal equations. The results are
				// [0] for x², [1] for x and [2] for the constant. For x = {0,1,2} and y = {0,1,4},
				// the determinant is −4 and the result is {1,0,0}. Fewer than three distinct x
				// values make the determinant zero.
				parameter[0] = (-1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * N * x2 * xy2 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * N * x3 * xy1 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x2 * x2 * y1 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x1 * x1 * xy2 -
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x1 * x2 * xy1 -
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x3 * x1 * y1;
				parameter[1] = (-1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x1 * x2 * xy2 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x1 * y1 * x4 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x2 * x2 * xy1 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * N * x3 * xy2 -
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * N * xy1 * x4 -
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x2 * x3 * y1;
				parameter[2] = (1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * y1 * x3 * x3 -
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * y1 * x2 * x4 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x2 * x2 * xy2 -
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x2 * x3 * xy1 -
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x1 * x3 * xy2 +
								(1.0 / (N * x3 * x3 - N * x2 * x4 + x2 * x2 * x2 + x1 * x1 * x4 - 2.0 * x3 * x1 * x2)) * x1 * xy1 * x4;
			}

			return (parameter);
		}

		/// <summary>
		/// Summation of values in the array with the entered exponent.
		/// 
		/// formular:
		/// sum(x^n), where n is the exponent
		/// </summary>
		/// <param name="x">Values form which the sum will be computed.</param>
		/// <param name="n">Exponent.</param>
		/// <returns>The computed sum.</returns>
		public static double SumX(double[] x, int n)
		{
			double sum = 0;
			double count = 1;
			for (int i = 0; i < x.Length; i++)
			{
				count = 1;
				// n ≤ 0 adds 1 per element, so the sum equals the length. Example: SumX({2,3}, 2)
				// = 13.
				for (int j = 0; j < n; j++)
				{
					count *= x[i];
				}
				sum += count;
			}

			return sum;
		}

		/// <summary>
		/// Summation of product.
		/// 
		/// formular:
		/// sum(x^n*y^m), where n and m are exponents
		/// </summary>
		/// <param name="x">Values of one array.</param>
		/// <param name="n">Exponent of x values.</param>
		/// <param name="y">Values of one array.</param>
		/// <param name="m">Exponent of y values.</param>
		/// <returns></returns>
		public static double SumXY(double[] x, int n, double[] y, int m)
		{
			double sum = 0;
			double countX = 1;
			double countY = 1;
			for (int i = 0; i < x.Length; i++)
			{
				countX = 1;
				for (int j = 0; j < n; j++)
				{
					countX *= x[i];
				}
				countY = 1;
				for (int k = 0; k < m; k++)
				{
					countY *= y[i];
				}

				sum += countX * countY;
			}

			return sum;
		}
		#endregion

		#region Misc
		/// <summary>
		/// Computes the mean and the standard deviation.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static double[] MeanSD(List<double> data)
		{
			double[] result = new double[2];

			foreach (var v in data)
			{
				result[0] += v;
			}
			result[0] = result[0] / data.Count;

			double sum = 0;
			foreach (var v in data)
			{
				sum +=  (v - result[0]) * (v - result[0]);
			}

			// This is the sample standard deviation, dividing by n − 1. For {2,4} the mean is 3
			// and the SD is √2. A single value gives 0/0, which is NaN, and an empty list already
			// makes the mean NaN.
			result[1] = System.Math.Sqrt((1.0 / (data.Count - 1.0)) * sum);
			
			return (result);
		}

		/// <summary>
		/// Get the index of max value in the array.
		/// </summary>
		/// <param name="array">Array of values.</param>
		/// <param name="max">Max value.</param>
		/// <returns>Index of first max value. If not found or array is empty, return -1.</returns>
		public static int GetFirstIndexOfValue(double[] array, double max)
		{
			int result = -1;

			if (array.Length != 0)
			{
				for (int i = 0; i < array.Length; i++)
				{
					// This uses exact equality, so a NaN argument never matches and -1 is
					// returned.
					if (array[i] == max)
						return i;
				}
			}

			return (result);
		} 
		#endregion
	}
}
