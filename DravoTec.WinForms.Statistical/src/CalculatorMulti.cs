using System;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// CalculatorMulti is a class that performs statistical calculations and tests among multiple series.
	/// </summary>
	/// <remarks>
	/// CalculatorMulti is an interface which performs statistical methods among multiple values series,
	/// such as finding the mean and testing if two series have equal variances. It is used by Statistics.
	/// </remarks>
	public class CalculatorMulti : DravoTec.WinForms.Internal.IPersistable
	{
		#region Private Fields
		private Calculator[] calculators;
		private double[] results;
		private int seriesCount;
		private int seriesValidCount;
		private int[] ignoredSeries;
		#endregion

		#region Internal Fields
		internal static double[] d2Factors;
		internal static double[] d3Factors;
		#endregion

		#region Constructors/Destructors

		public CalculatorMulti()
		{
			seriesCount = 0;
			results = new double[Enum.GetValues(typeof(AnalysisMulti)).Length];
		}

		static CalculatorMulti()
		{
			// Control-chart constants for range-based estimates. Both tables are read by position,
			// so their order must not change.
			d2Factors = new double[] { 1.128, 1.693, 2.059, 2.326, 2.534, 2.704, 2.847, 2.97, 3.078, 3.173, 3.258, 3.336, 3.407, 3.472, 3.532, 3.588, 3.64, 3.689, 3.735, 3.778, 3.819, 3.858, 3.895, 3.931 };
			d3Factors = new double[] { 0.853, 0.888, 0.88, 0.864, 0.848, 0.833, 0.82, 0.808, 0.797, 0.787, 0.778, 0.77, 0.763, 0.756, 0.75, 0.744, 0.739, 0.734, 0.729, 0.724, 0.72, 0.716, 0.712, 0.708 };
		}
		#endregion
		
		#region IPersistable Members
		/// <summary>
		/// The archive reads or writes each field depending on saving. IgnoredSeries is only
		/// present in archives of version 2 or later, so older files leave the field as it was.
		/// </summary>
		void DravoTec.WinForms.Internal.IPersistable.Serialize(bool saving, DravoTec.WinForms.Internal.IPersistBase archive)
		{
			results = (double[]) archive.Serialize("Results", results, null, DravoTec.WinForms.Internal.ObjFlags.SubObject);
			calculators = (Calculator[]) archive.Serialize("Calculators", calculators, null, DravoTec.WinForms.Internal.ObjFlags.SubObject | DravoTec.WinForms.Internal.ObjFlags.MultiItem);
			if (archive.FileVersion >= 2)
			{
				ignoredSeries = (int[]) archive.Serialize("IgnoredSeries", ignoredSeries, null, DravoTec.WinForms.Internal.ObjFlags.SubObject);
			}
		}
		#endregion

		#region Internal Methods
		/// <summary>
		/// Builds one Calculator per series that is not ignored, then derives the cross-series
		/// results. If rValues is null, the previous state is kept unchanged.
		/// </summary>
		internal void Analyse(DravoTec.WinForms.Internal.IData rValues, bool absoluteValues, bool skipMultiAnalysis)
		{
			if (rValues == null)
               return;
			seriesCount = rValues.Series;

			Calculator[] newArray;
			// When resizing, existing Calculator instances are copied over so that per-series
			// settings such as SampleData survive a change in series count.
			if (calculators == null)
				calculators = new Calculator[seriesCount];
			else if (calculators.Length != seriesCount)
			{
				newArray = new Calculator[seriesCount];
				Array.Copy(calculators, 0, newArray, 0, Math.Min(seriesCount, calculators.Length));
				calculators = newArray;
			}

			// cn walks ignoredSeries and count is the next compact slot. ignoredSeries must be
			// sorted ascending, because cn only advances on a match. For example, with {1, 3} and
			// five series, series 0, 2 and 4 land in slots 0, 1 and 2.
			int cn = 0, count = 0, totalSkipped = 0;
			for (int seriesIndex = 0; seriesIndex < seriesCount; seriesIndex++)
			{
				if (calculators[seriesIndex] == null)
					calculators[seriesIndex] = new Calculator(absoluteValues);

				if (ignoredSeries != null && cn < ignoredSeries.Length && ignoredSeries[cn] == seriesIndex)
				{
					cn++;
					totalSkipped++;
				}
				else
				{
					calculators[count].AnalyseData(rValues, seriesIndex);
					count++;
				}
			}
			// From here on, seriesCount means the number of analysed series. Calculators past this
			// index are not used by the multi-series results.
			seriesCount -= totalSkipped;

			// skipMultiAnalysis leaves results as they were, so Get and PerformTest return values
			// from the last full analysis.
			if (!skipMultiAnalysis)
				CalculateExtraParams();
		}

		#endregion	

		#region Private Methods
		/// <summary>
		/// Fills results from the per-series calculators. OverallMin and OverallMax are the extremes
		/// across all series. OverallMean is the unweighted mean of the series means, not the mean
		/// weighted by N.
		/// </summary>
		private void CalculateExtraParams()
		{
			double totalMeans, totalRange, totalSumOfSquares, subMean;
			double totalWSumOfSquares = 0, totalN = 0, grandMean = 0, grandN = 0;
			double left, right, tempMean;
			int N;

			// With no series, nothing is written and every result keeps its previous value.
			if (seriesCount < 1)
				return;

			totalMeans = totalRange = 0.0;
			left = double.PositiveInfinity;
			right = double.NegativeInfinity;

			for (int index = 0; index < seriesCount; index++)
			{
				totalMeans += calculators[index].Get(Analysis.Mean);
				grandMean += calculators[index].Get(Analysis.N) * calculators[index].Get(Analysis.Mean);
				grandN += calculators[index].Get(Analysis.N);
				totalRange += calculators[index].Get(Analysis.Range);
				double extremum = calculators[index].Get(Analysis.Min);
				if (extremum < left)
					left = extremum;
				extremum = calculators[index].Get(Analysis.Max);
				if (extremum > right)
					right = extremum;
			}
			results[(int) AnalysisMulti.OverallMin] = left;
			results[(int) AnalysisMulti.OverallMax] = right;

			totalMeans /= seriesCount;
			grandMean /= grandN;
			totalRange /= seriesCount;
			totalSumOfSquares = 0.0;
			totalWSumOfSquares = 0.0;
			totalN = 0.0;
			seriesValidCount = 0;

			// One-way ANOVA sums. SumA = Σ N·(mean − grand mean)² and SumE = Σ (N−1)·variance. For
			// example, two series of 3 values with means 1 and 3 give a grand mean of 2 and SumA =
			// 3·1 + 3·1 = 6.
			for (int index = 0; index < seriesCount; index++)
			{
				N = (int) calculators[index].Get(Analysis.N);
				totalN += N;
				tempMean = calculators[index].Get(Analysis.Mean);
				seriesValidCount += N;
				totalWSumOfSquares += (N - 1) * calculators[index].Get(Analysis.Variance);
				subMean = tempMean - grandMean;
				totalSumOfSquares += N * subMean * subMean;
			}

			results[(int) AnalysisMulti.OverallMean] = totalMeans;
			results[(int) AnalysisMulti.AverageRange] = totalRange;
			results[(int) AnalysisMulti.SampleSize] = totalN / seriesCount;

			// A single series has no between-group term, so the ANOVA and two-sample results stay
			// as they were.
			if (seriesCount < 2)
				return;

			// MSA = SumA/(k−1) and MSE = SumE/(total N − k). In the example above with SumE = 4,
			// MSA = 6/1 = 6, MSE = 4/4 = 1, and AnovaF = 6.
			double msb = totalSumOfSquares / (seriesCount - 1);
			double msw = totalWSumOfSquares / (seriesValidCount - seriesCount);

			results[(int) AnalysisMulti.AnovaSSTR] = totalSumOfSquares;
			results[(int) AnalysisMulti.AnovaDFNumerator] = seriesCount - 1;
			results[(int) AnalysisMulti.AnovaMSTR] = msb;
			results[(int) AnalysisMulti.AnovaSSE] = totalWSumOfSquares;
			results[(int) AnalysisMulti.AnovaMSE] = msw;
			results[(int) AnalysisMulti.AnovaSST] = totalWSumOfSquares + totalSumOfSquares;
			results[(int) AnalysisMulti.AnovaDFDenominator] = seriesValidCount - seriesCount;
			results[(int) AnalysisMulti.AnovaDFTotal] = seriesValidCount - 1;
			results[(int) AnalysisMulti.AnovaF] = msb / msw;

			// The two-sample statistics always compare only the first two analysed series, even
			// when more are present.
			double N1 = calculators[0].Get(Analysis.N);
			double N2 = calculators[1].Get(Analysis.N);
			double sdev1 = calculators[0].Get(Analysis.Variance);
			double sdev2 = calculators[1].Get(Analysis.Variance);
		
			double tScore1 = (calculators[0].Get(Analysis.Mean) - calculators[1].Get(Analysis.Mean)) / Math.Sqrt(sdev1 / N1 + sdev2 / N2);
			results[(int) AnalysisMulti.EqualVariancesZ] = tScore1;

			// Pooled variance weights each variance by its degrees of freedom. For example, N = 5
			// and 5 with variances 2 and 4 give (4·2 + 4·4)/8 = 3.
			double sp = ((N1 - 1) * sdev1 + (N2 - 1) * sdev2) / (N1 + N2 - 2);
			results[(int) AnalysisMulti.PooledEstimator] = sp;

			double tScore2 = (calculators[0].Get(Analysis.Mean) - calculators[1].Get(Analysis.Mean)) / Math.Sqrt(sp * (1.0 / N1 + 1.0 / N2));
			results[(int) AnalysisMulti.SameVariancesT] = tScore2;
			results[(int) AnalysisMulti.SameVariancesDF] = N1 + N2 - 2;

			double tScore3 = (calculators[0].Get(Analysis.Mean) - calculators[1].Get(Analysis.Mean)) / Math.Sqrt(sdev1 / N1 + sdev2 / N2);
			results[(int) AnalysisMulti.DifferentVariancesT] = tScore3;
			double dividend2 = sdev1 / N1 + sdev2 / N2;
			double left2 = sdev1/N1;
			double right2 = sdev2 / N2;
		
			// Welch–Satterthwaite degrees of freedom. The result is fractional, and PerformTest
			// truncates it to an integer.
			results[(int) AnalysisMulti.DifferentVariancesDF] = dividend2 * dividend2 / (left2 * left2 / (N1 - 1) + right2 * right2 / (N2 - 1));

			// The matched test only applies when both series have the same count, and pairs the
			// values of the two series in series order. Otherwise MatchedSamplesT and
			// MatchedSamplesDF keep their previous values.
			if (N1 == N2)
			{
				double meanDifference = (calculators[0].Get(Analysis.Sum) - calculators[1].Get(Analysis.Sum)) / N1;
				double differenceSquares = 0.0;
				for (int index = 0; index < N1; index++)
					differenceSquares += Math.Pow(calculators[0].values[index] - calculators[1].values[index] - meanDifference, 2);
				differenceSquares /= N1 - 1.0;
				results[(int) AnalysisMulti.MatchedSamplesT] = meanDifference / (Math.Sqrt(differenceSquares) / Math.Sqrt(N1));
				results[(int) AnalysisMulti.MatchedSamplesDF] = N1 - 1.0;
			}

			// The larger variance is placed in the numerator, so VariaceRatio is at least 1.
			// DFNumerator belongs to that series and DFDenominator to the other.
			int greater, smaller;
			if (sdev2 > sdev1)
			{
				greater = 1;
				smaller = 0;
			}
			else
			{
				greater = 0;
				smaller = 1;
			}
			results[(int) AnalysisMulti.VariaceRatio] = calculators[greater].Get(Analysis.Variance) / calculators[smaller].Get(Analysis.Variance);
			results[(int) AnalysisMulti.DFNumerator] = calculators[greater].Get(Analysis.N) - 1.0;
			results[(int) AnalysisMulti.DFDenominator] = calculators[smaller].Get(Analysis.N) - 1.0;
		}

		#endregion

		#region Internal Properties
		/// <summary>
		/// Calculators must already exist, so this has to be set after Analyse has run at least
		/// once.
		/// </summary>
		internal bool SampleData
		{
			set
			{
				int length = calculators.Length;
				for (int i = 0; i < length; i++)
					calculators[i].SampleData = value;
			}
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Indexer to reach the Calculator instances of the collection.
		/// </summary>
		public Calculator this[int series]
		{
			// Indexes past the end are clamped to the last calculator instead of throwing.
			get { return calculators[Math.Min(series, calculators.Length - 1)]; }
		}

		/// <summary>
		/// Returns a certain calculation of the current CalculatorMulti instance as a double.
		/// </summary>
		/// <param name="calculation">The calculation you need to specify.</param>
		/// <returns></returns>
		public double Get(AnalysisMulti calculation)
		{
			return results[(int) calculation];
		}

		/// <summary>
		/// Runs a test on the multi-series dataset.
		/// </summary>
		/// <param name="test">The test you want to run.</param>
		/// <returns></returns>
		/// <remarks>
		/// Return values can be interpreted as follows:
		/// Tests are by default performed at a 0.95 level of confidence. 
		/// Consider that performing more than one test can lead to correlation 
		/// among the trends you are comparing and thus causing errors. It is 
		/// recommended you utilize Anova test instead if you are comparing more
		/// than two series. 
		/// <b style="text-align=left;">FTest:</b>
		/// Returns a value in the range of [0,1]. A returned value greater or equal to 0.95 means the 
		/// variances differ at the 0.95 level of confidence. 
		/// 
		/// <b style="text-align=left;">TTest:</b>
		/// Returns the cumulative probability of the test statistic. When both series hold at least 30 values,
		/// the test of equal variances uses the normal distribution and returns a value in the range of [-1,1],
		/// whose sign depends on which series mean is greater. In case the absolute value of the returned value 
		/// is greater or euqal to 0.95, you can accept the tested hypothèsis at the 0.95 level of confidence.
		/// Otherwise, the hypothèsis is rejected.
		/// 
		/// <b style="text-align=left;">AnovaF:</b>
		/// Returns a value in the range of [0,1]. The test accepts the hypothèsis that there is at least one 
		/// significant difference among the series means (ie they are not all equal) if the returned value is 
		/// greater or equal to 0.95. If the value is smaller than 0.95, the hypothèsis is rejected (the means
		/// are assumed equal).
		/// </remarks>
		public double PerformTest(TestMulti test)
		{

			// With fewer than two analysed series, every test reports 0, which is below any
			// positive confidence threshold.
			if (seriesCount < 2)
				return 0.0;
			switch (test)
			{
				case TestMulti.TTestMeans:
					// First checks variance equality at 0.95 and then picks the pooled or unpooled
					// t-test.
					if (PerformTest(TestMulti.FTestEqual, 0.95))
						return PerformTest(TestMulti.TTestDifferentVariances);
					return PerformTest(TestMulti.TTestEqualVariances);
				case TestMulti.TTestEqualVariances:
					// When both samples hold at least 30 values, the normal approximation is used
					// and mapped to [−1, 1] through 2Φ(z) − 1.
					if (calculators[0].Get(Analysis.N) >= 30 && calculators[1].Get(Analysis.N) >= 30)
						return 2.0 * Distributions.CumulativeNormal(results[(int) AnalysisMulti.EqualVariancesZ]) - 1.0;
					return Distributions.CumulativeT(results[(int) AnalysisMulti.SameVariancesT], (int) results[(int) AnalysisMulti.SameVariancesDF]);
				case TestMulti.TTestDifferentVariances:
					return Distributions.CumulativeT(results[(int) AnalysisMulti.DifferentVariancesT], (int) results[(int) AnalysisMulti.DifferentVariancesDF]);
				case TestMulti.TTestMatched:
					return Distributions.CumulativeT(results[(int) AnalysisMulti.MatchedSamplesT], (int) results[(int) AnalysisMulti.MatchedSamplesDF]);
				case TestMulti.FTestEqual:
					return Distributions.CumulativeF(results[(int) AnalysisMulti.VariaceRatio], (int) results[(int) AnalysisMulti.DFNumerator], (int) results[(int) AnalysisMulti.DFDenominator]);
				// FTestGreater evaluates the same distribution call as FTestEqual.
				case TestMulti.FTestGreater:
					return Distributions.CumulativeF(results[(int) AnalysisMulti.VariaceRatio], (int) results[(int) AnalysisMulti.DFNumerator], (int) results[(int) AnalysisMulti.DFDenominator]);
				case TestMulti.AnovaF:
					return Distributions.CumulativeF(results[(int) AnalysisMulti.AnovaF], (int) results[(int) AnalysisMulti.AnovaDFNumerator], (int) results[(int) AnalysisMulti.AnovaDFDenominator]);
			}
			// Reached only for a TestMulti value that has no case above.
			return System.Double.NaN;
		}
		/// <summary>
		/// Runs a test on the multi-series dataset, with incertitude percentage.
		/// </summary>
		/// <param name="test">The test you want to run.</param>
		/// <param name="confidence">The confidence level (ranging from 0 to 1), 0.95 by default.</param>
		/// <returns>Indicates wether the test is successful or not.</returns>
		public bool PerformTest(TestMulti test, double confidence)
		{
			// A test passes when its returned value is at or above confidence, so a NaN result
			// always fails.
			return (this.PerformTest(test) >= confidence);
		}
		#endregion
		#region Persistable Fields

		/// <summary>
		/// Returns the number of series
		/// </summary>
		public int Count
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return seriesCount; }
		}

		internal int[] IgnoredSeries
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return ignoredSeries; }
			[System.Diagnostics.DebuggerStepThrough]
			set { ignoredSeries = value; }
		}


		#endregion
	}
}
