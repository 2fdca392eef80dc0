using System;
using System.ComponentModel;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Calculator performs the statistical calculations and tests of one series.
	/// </summary>
	/// <remarks>
	/// CalculatorMulti keeps one Calculator per series that is not ignored. Values the chart treats
	/// as hidden (NaN or Chart.Hidden) are left out. Data holds the values in ascending order and
	/// DataX the X value of each of them, in the same order; a series without X values takes the
	/// point positions 1, 2, 3... as X. Variance and the measures built on it divide by N - 1 for
	/// sample data and by N otherwise.
	/// </remarks>
	public class Calculator : IPersistable
	{
		#region Private Fields
		private const int ResultCount = (int) Analysis.PolynomialRegression + 1;

		private bool sampleData;
		private int series;
		private double[] data;
		private double[] dataX;
		internal double[] values;
		private double[] results;
		private double sigma;
		private double usl;
		private double lsl;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a calculator for sample data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Calculator() : this(true)
		{
		}

		/// <summary>
		/// Creates a calculator.
		/// </summary>
		/// <param name="sampleData">True when the values are a sample of a larger population.</param>
		public Calculator(bool sampleData)
		{
			this.sampleData = sampleData;
			// NaN means not set: Sigma then follows the standard deviation, and the capability
			// indexes stay NaN until the specification limits are given.
			sigma = usl = lsl = Double.NaN;
			data = new double[0];
			dataX = new double[0];
			values = new double[0];
			results = new double[ResultCount];
			Calculate();
		}
		#endregion

		#region IPersistable Members
		void IPersistable.Serialize(bool saving, IPersistBase archive)
		{
			archive.Serialize("SampleData", ref sampleData, true);
			archive.Serialize("Series", ref series, 0);
			archive.Serialize("Sigma", ref sigma, Double.NaN);
			archive.Serialize("Usl", ref usl, Double.NaN);
			archive.Serialize("Lsl", ref lsl, Double.NaN);
			results = (double[]) archive.Serialize("Results", results, null, ObjFlags.SubObject);
			data = (double[]) archive.Serialize("Data", data, null, ObjFlags.SubObject);
			dataX = (double[]) archive.Serialize("DataX", dataX, null, ObjFlags.SubObject);
			values = (double[]) archive.Serialize("Values", values, null, ObjFlags.SubObject);

			if (!saving)
			{
				// An archive without the arrays leaves an empty series rather than null arrays.
				if (data == null)
					data = new double[0];
				if (dataX == null || dataX.Length != data.Length)
					dataX = new double[data.Length];
				if (values == null || values.Length != data.Length)
					values = (double[]) data.Clone();
				if (results == null || results.Length != ResultCount)
				{
					results = new double[ResultCount];
					Calculate();
				}
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Reads one series of the data and calculates its statistics.
		/// </summary>
		internal void AnalyseData(IData rValues, int series)
		{
			this.series = series;

			int points = rValues.Points;
			IDataArray y = rValues.Y;
			IDataArray x = rValues.X;
			bool hasX = x != null && x.HasData;

			double[] ys = new double[points];
			double[] xs = new double[points];
			int count = 0;
			for (int point = 0; point < points; point++)
			{
				double value = y[series, point];
				if (DataValues.IsHiddenValue(value))
					continue;

				double xValue = hasX ? x[series, point] : Double.NaN;
				if (DataValues.IsHiddenValue(xValue))
					xValue = point + 1;

				ys[count] = value;
				xs[count] = xValue;
				count++;
			}

			values = new double[count];
			Array.Copy(ys, values, count);
			data = (double[]) values.Clone();
			dataX = new double[count];
			Array.Copy(xs, dataX, count);
			// The pairs are sorted by value, so DataX[i] stays the X of Data[i].
			Array.Sort(data, dataX);

			Calculate();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Fills results from the values. The specification-limit and control-chart measures are
		/// not stored: Get works them out from Sigma, Usl and Lsl when asked.
		/// </summary>
		private void Calculate()
		{
			for (int i = 0; i < ResultCount; i++)
				results[i] = Double.NaN;

			int n = data.Length;
			results[(int) Analysis.N] = n;
			if (n == 0)
				return;

			double sum = 0.0, sumX = 0.0;
			for (int i = 0; i < n; i++)
			{
				sum += data[i];
				sumX += dataX[i];
			}
			double mean = sum / n;
			double meanX = sumX / n;

			results[(int) Analysis.Sum] = sum;
			results[(int) Analysis.Mean] = mean;
			results[(int) Analysis.Min] = data[0];
			results[(int) Analysis.Max] = data[n - 1];
			results[(int) Analysis.Range] = data[n - 1] - data[0];
			results[(int) Analysis.Median] = Percentile(0.5);
			results[(int) Analysis.LowerQuartile] = Percentile(0.25);
			results[(int) Analysis.UpperQuartile] = Percentile(0.75);
			results[(int) Analysis.IQR] = results[(int) Analysis.UpperQuartile] - results[(int) Analysis.LowerQuartile];
			results[(int) Analysis.Mode] = Mode();

			// Central moments of the values, and the sums of squares and products of the (x, y)
			// pairs for the regression.
			double m2 = 0.0, m3 = 0.0, m4 = 0.0, sxx = 0.0, sxy = 0.0;
			for (int i = 0; i < n; i++)
			{
				double d = data[i] - mean;
				double dx = dataX[i] - meanX;
				m2 += d * d;
				m3 += d * d * d;
				m4 += d * d * d * d;
				sxx += dx * dx;
				sxy += dx * d;
			}

			double divisor = sampleData ? n - 1 : n;
			if (divisor > 0)
			{
				double variance = m2 / divisor;
				double deviation = Math.Sqrt(variance);
				results[(int) Analysis.Variance] = variance;
				results[(int) Analysis.StandardDeviation] = deviation;
				results[(int) Analysis.CoefficientOfVariation] = deviation / mean;
				results[(int) Analysis.StandardError] = deviation / Math.Sqrt(n);
				results[(int) Analysis.Covariance] = sxy / divisor;
			}

			if (m2 > 0.0)
			{
				// Population skewness m3 / m2^1.5 and excess kurtosis m4 / m2^2 - 3 (moments over
				// N); sample data takes the bias-corrected forms, which need 3 and 4 values.
				double g1 = (m3 / n) / Math.Pow(m2 / n, 1.5);
				double g2 = (m4 / n) / ((m2 / n) * (m2 / n)) - 3.0;
				if (!sampleData)
				{
					results[(int) Analysis.Skewness] = g1;
					results[(int) Analysis.Kurtosis] = g2;
				}
				else
				{
					if (n > 2)
						results[(int) Analysis.Skewness] = g1 * Math.Sqrt(n * (n - 1.0)) / (n - 2.0);
					if (n > 3)
						results[(int) Analysis.Kurtosis] = ((n + 1.0) * g2 + 6.0) * (n - 1.0) / ((n - 2.0) * (n - 3.0));
				}
			}

			// Least-squares line y = M x + B. It needs at least two distinct X values.
			if (sxx > 0.0)
			{
				double slope = sxy / sxx;
				double ssr = slope * sxy;
				double sse = Math.Max(m2 - ssr, 0.0);

				results[(int) Analysis.LinearRegressionM] = slope;
				results[(int) Analysis.LinearRegressionB] = mean - slope * meanX;
				results[(int) Analysis.SSR] = ssr;
				results[(int) Analysis.SST] = m2;
				results[(int) Analysis.SSE] = sse;
				if (m2 > 0.0)
				{
					double r = sxy / Math.Sqrt(sxx * m2);
					results[(int) Analysis.PearsonCorrelationCoefficient] = r;
					results[(int) Analysis.CoefficientOfDetermination] = r * r;
				}
				// One degree of freedom for the regression, N - 2 for the error.
				if (n > 2)
				{
					double mse = sse / (n - 2);
					results[(int) Analysis.MSR] = ssr;
					results[(int) Analysis.MSE] = mse;
					results[(int) Analysis.StandardErrorOfEstimate] = Math.Sqrt(mse);
					results[(int) Analysis.LinearRegressionF] = ssr / mse;
					results[(int) Analysis.LinearRegressionT] = slope / Math.Sqrt(mse / sxx);
				}
			}
		}

		/// <summary>
		/// Quantile by linear interpolation between the sorted values: the p quantile sits at
		/// position (N - 1) p. For 1, 2, 3, 4 the lower quartile is 1.75.
		/// </summary>
		private double Percentile(double p)
		{
			int n = data.Length;
			double position = (n - 1) * p;
			int index = (int) Math.Floor(position);
			if (index >= n - 1)
				return data[n - 1];
			return data[index] + (position - index) * (data[index + 1] - data[index]);
		}

		/// <summary>
		/// The most frequent value, the smallest one on a tie. NaN when no value repeats, unless
		/// there is a single value.
		/// </summary>
		private double Mode()
		{
			int n = data.Length;
			double mode = data[0];
			int best = 1, run = 1;
			for (int i = 1; i < n; i++)
			{
				run = (data[i] == data[i - 1]) ? run + 1 : 1;
				if (run > best)
				{
					best = run;
					mode = data[i];
				}
			}
			if (best == 1 && n > 1)
				return Double.NaN;
			return mode;
		}

		/// <summary>
		/// Process capability against the specification limits for a given sigma: the smaller of
		/// (Usl - mean) / 3 sigma and (mean - Lsl) / 3 sigma, or the one that is defined when only
		/// one limit is set.
		/// </summary>
		private double Capability(double s)
		{
			double mean = results[(int) Analysis.Mean];
			double upper = (usl - mean) / (3.0 * s);
			double lower = (mean - lsl) / (3.0 * s);
			if (Double.IsNaN(upper))
				return lower;
			if (Double.IsNaN(lower))
				return upper;
			return Math.Min(upper, lower);
		}

		/// <summary>
		/// Counts the points, in series order, that break one of the Western Electric rules around
		/// the mean with Sigma: one point beyond 3 sigma, 2 of 3 beyond 2 sigma on one side, 4 of 5
		/// beyond 1 sigma on one side, 8 in a row on one side.
		/// </summary>
		private int WecoViolations()
		{
			double mean = results[(int) Analysis.Mean];
			double s = Sigma;
			int n = values.Length;
			int count = 0;
			for (int i = 0; i < n; i++)
			{
				double z = (values[i] - mean) / s;
				bool broken = Math.Abs(z) > 3.0
					|| BeyondInWindow(i, 3, 2, 2.0, z)
					|| BeyondInWindow(i, 5, 4, 1.0, z)
					|| BeyondInWindow(i, 8, 8, 0.0, z);
				if (broken)
					count++;
			}
			return count;
		}

		/// <summary>
		/// True when point i lies beyond limit sigma and at least required of the window points
		/// ending at i lie beyond limit sigma on the same side.
		/// </summary>
		private bool BeyondInWindow(int i, int window, int required, double limit, double z)
		{
			if (i + 1 < window || Double.IsNaN(z) || Math.Abs(z) <= limit)
				return false;
			double mean = results[(int) Analysis.Mean];
			double s = Sigma;
			int sign = Math.Sign(z);
			int beyond = 0;
			for (int j = i - window + 1; j <= i; j++)
			{
				double zj = (values[j] - mean) / s;
				if (Math.Sign(zj) == sign && Math.Abs(zj) > limit)
					beyond++;
			}
			return beyond >= required;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns a calculation on the series.
		/// </summary>
		/// <param name="analysis">The calculation.</param>
		/// <returns>Its value, or NaN when the data does not define it.</returns>
		public double Get(Analysis analysis)
		{
			switch (analysis)
			{
				case Analysis.Sigma1:
					return Sigma;
				case Analysis.Sigma2:
					return 2.0 * Sigma;
				case Analysis.Sigma3:
					return 3.0 * Sigma;
				case Analysis.Usl:
					return usl;
				case Analysis.Lsl:
					return lsl;
				case Analysis.Cp:
					return (usl - lsl) / (6.0 * Sigma);
				case Analysis.Cpk:
					return Capability(Sigma);
				case Analysis.Pp:
					return (usl - lsl) / (6.0 * results[(int) Analysis.StandardDeviation]);
				case Analysis.Ppk:
					return Capability(results[(int) Analysis.StandardDeviation]);
				case Analysis.Weco:
					if (values.Length == 0)
						return Double.NaN;
					return WecoViolations();
			}
			int index = (int) analysis;
			if (index < 0 || index >= results.Length)
				return Double.NaN;
			return results[index];
		}

		/// <summary>
		/// Runs a test on the series.
		/// </summary>
		/// <param name="test">The test.</param>
		/// <returns>
		/// The confidence with which the test passes, in the range [0,1]: for the regression tests
		/// the probability that the slope is not zero (two-tailed t with N - 2 degrees of freedom,
		/// or F with 1 and N - 2), for Weco 1 when no point breaks a rule and 0 otherwise.
		/// </returns>
		public double PerformTest(Test test)
		{
			int n = data.Length;
			switch (test)
			{
				case Test.RegressionTTest:
				{
					double t = results[(int) Analysis.LinearRegressionT];
					if (Double.IsNaN(t) || n < 3)
						return Double.NaN;
					return 2.0 * Distributions.CumulativeT(Math.Abs(t), n - 2) - 1.0;
				}
				case Test.RegressionFTest:
				{
					double f = results[(int) Analysis.LinearRegressionF];
					if (Double.IsNaN(f) || n < 3)
						return Double.NaN;
					return Distributions.CumulativeF(f, 1, n - 2);
				}
				case Test.Weco:
					if (n == 0)
						return Double.NaN;
					return WecoViolations() == 0 ? 1.0 : 0.0;
			}
			return Double.NaN;
		}

		/// <summary>
		/// Runs a test on the series at a confidence level.
		/// </summary>
		/// <param name="test">The test.</param>
		/// <param name="confidence">The confidence level (from 0 to 1).</param>
		/// <returns>Whether the test passes; a NaN result fails.</returns>
		public bool PerformTest(Test test, double confidence)
		{
			return PerformTest(test) >= confidence;
		}

		/// <summary>
		/// Number of standard deviations between a value and the mean.
		/// </summary>
		public double CalculateZScore(double value)
		{
			return (value - results[(int) Analysis.Mean]) / results[(int) Analysis.StandardDeviation];
		}

		/// <summary>
		/// The regression line at x.
		/// </summary>
		public double CalculateRegression(double x)
		{
			return results[(int) Analysis.LinearRegressionM] * x + results[(int) Analysis.LinearRegressionB];
		}

		/// <summary>
		/// The normal curve of the series at x, scaled so that it is 1 at the mean.
		/// </summary>
		public double CalculateNormal(double x)
		{
			return Distributions.Normal(CalculateZScore(x)) * Distributions.SqrtTwoPi;
		}
		#endregion

		#region Properties
		/// <summary>
		/// True when the values are a sample: variance and the measures built on it divide by
		/// N - 1.
		/// </summary>
		internal bool SampleData
		{
			get { return sampleData; }
			set
			{
				sampleData = value;
				Calculate();
			}
		}

		/// <summary>
		/// The standard deviation the control-chart studies use (Sigma1..3, Cp, Cpk, Weco). It is
		/// the series' own until set; setting NaN goes back to it.
		/// </summary>
		public double Sigma
		{
			get { return Double.IsNaN(sigma) ? results[(int) Analysis.StandardDeviation] : sigma; }
			set { sigma = value; }
		}

		/// <summary>
		/// Upper specification limit, NaN when not set.
		/// </summary>
		public double Usl
		{
			get { return usl; }
			set { usl = value; }
		}

		/// <summary>
		/// Lower specification limit, NaN when not set.
		/// </summary>
		public double Lsl
		{
			get { return lsl; }
			set { lsl = value; }
		}

		/// <summary>
		/// Number of values analysed.
		/// </summary>
		public int N
		{
			get { return data.Length; }
		}

		/// <summary>
		/// Index of the analysed series in the chart data.
		/// </summary>
		public int Series
		{
			get { return series; }
		}

		/// <summary>
		/// The analysed values, in ascending order.
		/// </summary>
		public double[] Data
		{
			get { return data; }
		}

		/// <summary>
		/// The X value of each of Data, in the same order.
		/// </summary>
		public double[] DataX
		{
			get { return dataX; }
		}
		#endregion
	}
}
