using System;
using System.IO;
using SysaVo.WinForms.Internal;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical{
	/// <summary>
	/// CalculatorMulti provides a set of statistical calculations that evaluate relationships between one or more independent
	/// <see cref="ChartDataView"/>s.
	/// </summary>
	/// <remarks>
	/// They may be used either explicitly, or through DravoTec.NET's Analysis Charts.  To perform explicit calculations, you
	/// should first add the DravoTec.WinForms.Statistical.Libraries.AnalysisMulti data source to the 
	/// <see cref="DravoTec.WinForms.ChartData.DataSources"/> collection in order to enable the CalculatorMulti to retrieve
	/// one or more ChartDataViews.  See the <see href="../ManualRoot/Statistical/DeveloperGuide/Calculator.htm">Using Calculators</see>
	/// topic for background information about using Calculators.
	/// </remarks>
	public class CalculatorMulti : IPersistable, IPropertyManagerContainer{
		private Calculator	[] calcs;
		private double		[] calculations;
		private int			numSeries;
		private int			sum;
		private int			[] ignoredSeries;
		internal static double	[] D2Constants = new double[]{
			1.128, 1.693, 2.059, 2.326, 2.534, 2.704, 2.847, 2.97, 3.078, 3.173, 3.258, 3.336,
			3.407, 3.472, 3.532, 3.588, 3.64, 3.689, 3.735, 3.778, 3.819, 3.858, 3.895, 3.931};
		internal static double	[] D3Constants = new double[]{
			0.853, 0.888, 0.88, 0.864, 0.848, 0.833, 0.82, 0.808, 0.797, 0.787, 0.778, 0.77,
			0.763, 0.756, 0.75, 0.744, 0.739, 0.734, 0.729, 0.724, 0.72, 0.716, 0.712, 0.708};

		private static readonly string[] _propertyNames = 
			{
				"IgnoredSeries", 
				"Results", 
				"Calc"};
		/// <summary>
		/// Initializes a new instance of the CalculatorMulti class.
		/// </summary>
		public CalculatorMulti(){
			numSeries	= 0;
			calculations = new double[Enum.GetValues(typeof(AnalysisMulti)).Length];
		}

		internal void	LoadSeries(IData data, bool isXData, bool isXPosition){
			int		ignored, skipped, pos, order;
			Calculator	[] temp;

			if(data == null)
				return;
			numSeries = data.Series;
			if(calcs == null)
				calcs = new Calculator[numSeries];
			else if(calcs.Length != numSeries){
				temp = new Calculator[numSeries];
				Array.Copy(calcs, 0, temp, 0, Math.Min(numSeries, calcs.Length));
				calcs = temp;
			}
			// pos advances only for kept series, so kept series are packed into
			// calcs[0..numSeries-skipped-1] in their original order. The check against
			// ignoredSeries[ignored] works only if IgnoredSeries is sorted ascending with no
			// duplicates; an unsorted entry stops matching and every later entry is never skipped.
			for(ignored = skipped = pos = order = 0; order < numSeries; order++){
				if(calcs[order] == null)
					calcs[order] = new Calculator(isXData);
				if(ignoredSeries != null && ignored < ignoredSeries.Length && ignoredSeries[ignored] == order){
					ignored++;
					skipped++;
				}
				else{
					calcs[pos].DataChanged(data, order);
					pos++;
				}
			}
			// After this, numSeries counts only kept series, and slots past that index in calcs
			// may hold stale Calculators that PerformCalculations never reads.
			numSeries -= skipped;
			// With isXPosition set, the per-series calculators are refreshed but the cross-series
			// results keep their previous values.
			if(!isXPosition)
				PerformCalculations();
		}

		private void	PerformCalculations(){
			int		i, num, first, second;
			double	xmean, xrange, xmin, xmax, value;
			double	SSB, SSW, totalN, mean, dev, MSB, MSW;
			double	n1, n2, var1, var2, nume, deno, a, b;
			double	dmean, dvar, diff;
			double	grand, grandN;

			if(numSeries < 1)
				return;
			xmean = 0.0;	// mean of all series
			xrange = 0.0;	// mean range
			xmin = double.PositiveInfinity;
			xmax = double.NegativeInfinity;
			grand = 0.0;
			grandN = 0.0;
			for(i = 0; i < numSeries; i++){
				xmean += calcs[i].Get(Analysis.Mean);
				grand += calcs[i].Get(Analysis.N) * calcs[i].Get(Analysis.Mean);
				grandN += calcs[i].Get(Analysis.N);
				xrange += calcs[i].Get(Analysis.Range);
				value = calcs[i].Get(Analysis.Min);
				if(value < xmin)
					xmin = value;
				value = calcs[i].Get(Analysis.Max);
				if(value > xmax)
					xmax = value;
			}
			calculations[23] = xmin;
			calculations[24] = xmax;
			xmean /= (double)numSeries;
			xrange /= (double)numSeries;
			grand /= grandN;
			SSB = 0.0;
			SSW = 0.0;
			totalN = 0.0;
			sum = 0;
			// The returned value is discarded; only the Mean request on the first calculator takes
			// effect.
			calcs[0].Get(Analysis.Mean);
			for(i = 0; i < numSeries; i++){
				num = (int)calcs[i].Get(Analysis.N);
				totalN += num;
				mean = calcs[i].Get(Analysis.Mean);	// mean of series i
				sum += num;	// total number of points among all series
				// SSW is the within-group sum of squares, since (n-1) times the sample variance is
				// the sum of squared deviations. This holds only while Variance uses the n-1
				// divisor.
				SSW += (num - 1) * calcs[i].Get(Analysis.Variance);
				// Deviations are taken from the grand mean of all points, which weights each
				// series mean by its number of points.
				dev = mean - grand;
				SSB += num * dev * dev;
			}
			calculations[21] = xmean;
			calculations[20] = xrange;
			calculations[22] = totalN / numSeries;
			// With a single series, only the range, mean, min, max and average N entries (20 to
			// 24) are refreshed. Every other result keeps its previous value.
			if(numSeries < 2)
				return;

			MSB = SSB / (numSeries - 1);
			// Division by zero occurs when every series has exactly one point, giving infinity or
			// NaN rather than an exception.
			MSW = SSW / (sum - numSeries);
			calculations[12] = SSB;
			calculations[11] = MSB;
			calculations[13] = SSW;
			calculations[15] = MSW;
			calculations[14] = SSB + SSW;
			calculations[16] = numSeries - 1;	// df1
			calculations[17] = sum - numSeries;	// df2
			calculations[18] = sum - 1; // df
			calculations[19] = MSB / MSW;

			// All two-sample tests compare only the first two kept series. Any further series
			// affect only the ANOVA results.
			n1 = calcs[0].Get(Analysis.N);
			n2 = calcs[1].Get(Analysis.N);
			var1 = calcs[0].Get(Analysis.Variance);
			var2 = calcs[1].Get(Analysis.Variance);
			nume = (calcs[0].Get(Analysis.Mean) - calcs[1].Get(Analysis.Mean)) /
				Math.Sqrt(var1 / n1 + var2 / n2);
			calculations[0] = nume;

			deno = ((n1 - 1.0) * var1 + (n2 - 1.0) * var2) / (n1 + n2 - 2.0);
			calculations[1] = deno;
			nume = (calcs[0].Get(Analysis.Mean) - calcs[1].Get(Analysis.Mean)) /
				Math.Sqrt(deno * (1.0 / n1 + 1.0 / n2));
			calculations[2] = nume;

			calculations[3] = n1 + n2 - 2.0;

			nume = (calcs[0].Get(Analysis.Mean) - calcs[1].Get(Analysis.Mean)) /
				Math.Sqrt(var1 / n1 + var2 / n2);
			calculations[4] = nume;

			deno = var1 / n1 + var2 / n2;
			a = var1 / n1;
			b = var2 / n2;
			// The Welch-Satterthwaite degrees of freedom. For example, var1=4, n1=5, var2=9, n2=10
			// gives a=0.8, b=0.9, deno=1.7 and df = 2.89/(0.16+0.09) ≈ 11.56. PerformTest
			// truncates this to 11.
			calculations[5] = deno * deno / (a * a / (n1 - 1.0) + b * b / (n2 - 1.0));

			// The matched test needs equal counts because it pairs point i of one series with
			// point i of the other. When the counts differ, entries 6 and 7 keep their previous
			// values.
			if(n1 == n2){
				dmean = (calcs[0].Get(Analysis.Sum) - calcs[1].Get(Analysis.Sum)) / n1;
				dvar = 0.0;
				for(i = 0; i < n1; i++){
					diff = calcs[0].Data[i] - calcs[1].Data[i] - dmean;
					dvar += diff * diff;
				}
				dvar /= n1 - 1.0;
				calculations[6] = dmean / (Math.Sqrt(dvar) / Math.Sqrt(n1));
				calculations[7] = n1 - 1.0;
			}

			// The larger variance becomes the numerator so that the ratio is at least 1. With
			// equal variances, series 0 is the numerator.
			if(var2 > var1){
				first = 1;
				second = 0;
			}
			else{
				first = 0;
				second = 1;
			}
			calculations[8] = calcs[first].Get(Analysis.Variance) / calcs[second].Get(Analysis.Variance);
			calculations[9] = calcs[first].Get(Analysis.N) - 1.0;
			calculations[10] = calcs[second].Get(Analysis.N) - 1.0;
		}

		internal bool	SampleData {
			set {
				int	count = calcs.Length;
				for(int i = 0; i < count; i++)
					calcs[i].SampleData = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="Calculator"/> associated with one of the <see cref="ChartDataView"/>s.
		/// </summary>
		/// <param name="series">An int containing the zero-based series of the <see cref="ChartDataView"/> 
		/// whose <see cref="Calculator"/> you wish to return.</param>
		/// <returns>The <see cref="Calculator"/> associated with the specified series.</returns>
		public Calculator this[int series]{
			get{
				// An index past the end is clamped to the last slot instead of throwing. A
				// negative index still throws.
				return (calcs[Math.Min(series, calcs.Length - 1)]);
			}
		}

		/// <summary>
		/// Gets the result from a multi-series calculation.
		/// </summary>
		/// <param name="calculation">The calculation to retrieve.</param>
		/// <returns>A double containing the value of the calculation.</returns>
		public double	Get(AnalysisMulti calculation){
			return(calculations[(int)calculation]);
		}

		/// <summary>
		/// Performs one of the tests in TestMulti on the ChartDataViews.
		/// </summary>
		/// <param name="test">Any of the test values in TestMulti.</param>
		/// <returns>The result of the test is returned as a double.</returns>
		public double PerformTest(TestMulti test){
			// With fewer than two series, every test reports 0, so PerformTest(test, confidence)
			// fails for any positive confidence.
			if(numSeries < 2)
				return 0.0;
			switch(test){
				case TestMulti.TTestMeans:
					// The t-test first checks whether the variances can be treated as equal at a
					// confidence of 0.95, and then picks the pooled or the Welch form of the test.
					if(PerformTest(TestMulti.FTestEqual, 0.95))
						return PerformTest(TestMulti.TTestDifferentVariances);
					return PerformTest(TestMulti.TTestEqualVariances);
				case TestMulti.TTestEqualVariances:
					// When both samples have at least 30 points, the normal approximation is used.
					// 2Φ(z)-1 is the two-sided probability and is negative when z is negative.
					if(calcs[0].Get(Analysis.N) >= 30.0 && calcs[1].Get(Analysis.N) >= 30.0)
						return 2.0 * Distributions.CumulativeNormal(calculations[0]) - 1.0;
					return Distributions.CumulativeT(calculations[2], (int)calculations[3]);
				case TestMulti.TTestDifferentVariances:
					return Distributions.CumulativeT(calculations[4], (int)calculations[5]);
				case TestMulti.TTestMatched:
					return Distributions.CumulativeT(calculations[6], (int)calculations[7]);
				case TestMulti.FTestEqual:
					return Distributions.CumulativeF(calculations[8], (int)calculations[9], (int)calculations[10]);
				// FTestGreater is computed the same way as FTestEqual.
				case TestMulti.FTestGreater:
					return Distributions.CumulativeF(calculations[8], (int)calculations[9], (int)calculations[10]);
				case TestMulti.AnovaF:
					return Distributions.CumulativeF(calculations[19], (int)calculations[16], (int)calculations[17]);
				default:
					return double.NaN;
			}
		}

		/// <summary>
		/// Compares the result of a test between two ChartDataViews to a supplied confidence level (between 0.0 and 1.0),
		/// and returns whether the test succeeds at this confidence level.
		/// </summary>
		/// <param name="test">The test value to perform on two ChartDataViews, one of the constant values in 
		/// TestMulti.</param>
		/// <param name="confidence">A double containing the confidence limit (between 0.0 and 1.0) at which the test should
		/// succeed before it's reported as a success.</param>
		/// <returns>True if the test succeeds using the supplied confidence level, False otherwise.</returns>
		public bool		PerformTest(TestMulti test, double confidence){
			return (PerformTest(test) >= confidence);
		}

		/// <summary>
		/// Gets the number of series upon which this Calculator performs calculations.
		/// </summary>
		public int	Count{
			get{	return(numSeries);	}
		}

		internal int[]	IgnoredSeries{
			get{
				return (ignoredSeries);
			}
			set{
				ignoredSeries = value;
			}
		}

		private double [] Results
		{
			get
			{
				return this.calculations;
			}
		}

		private Calculator[] Calc
		{
			get
			{
				return this.calcs;
			}
		}

		#region PropertyManager

		#region cache

		private static class PropertyIndex
		{
			public const int
				IgnoredSeriesIndex	= 0,
				ResultsIndex		= 1,
				CalcIndex			= 2;
		}

		/// <summary>
		/// The indices passed here must match the positions in _propertyNames, because Load looks
		/// up each property by its PropertyIndex constant.
		/// </summary>
		private PropertyManager	property_manager = new PropertyManager(_propertyNames
			, new int[] {
				PropertyIndex.IgnoredSeriesIndex
				, PropertyIndex.ResultsIndex
				, PropertyIndex.CalcIndex
			}
			);

		#endregion

		private PropertyManager.ContainerCollection PropertyManagerContainers
		{
			get
			{
				// This class has no nested property managers.
				return null;
			}
		}

		[System.CLSCompliant(false)]
		virtual protected void	ResolveNestedProperties(
			BinaryWriter savedPropertyManagers
			, int level
			, int index
			, bool reverseOperations
			, out bool isAnyPropertySet
			, out bool isAnyPropertyDirty
			)
		{
			// The state is saved at the given level and index, and reverseOperations is not used.
			this.property_manager.SaveState(savedPropertyManagers, level, index);
			isAnyPropertySet = this.property_manager.IsAnySet;
			isAnyPropertyDirty = this.property_manager.IsAnyDirty;
		}

		void IPropertyManagerContainer.ResolveNestedProperties(
			BinaryWriter A_0
			, int A_1
			, int A_2
			, bool A_3
			, out bool A_4
			, out bool A_5
			)
		{
			this.ResolveNestedProperties(A_0, A_1, A_2, A_3, out A_4, out A_5);
		}

		[System.CLSCompliant(false)]
		virtual protected void	RestorePropertyManagers(
			BinaryReader savedPropertyManagers
			, int level
			, int index
			, bool reverseOperations
			)
		{
			this.property_manager.RestoreFromState(savedPropertyManagers, level, index);
		}

		void IPropertyManagerContainer.RestorePropertyManagers(
			BinaryReader A_0
			, int A_1
			, int A_2
			, bool A_3
			)
		{
			this.RestorePropertyManagers(A_0, A_1, A_2, A_3);
		}

		virtual protected void	ResetDirty()
		{
			this.property_manager.ResetDirty();
		}

		void IPropertyManagerContainer.ResetDirty()
		{
			this.ResetDirty();
		}

		virtual protected void	MakeSetDirty()
		{
			this.property_manager.MakeSetDirty();
		}

		void IPropertyManagerContainer.MakeSetDirty()
		{
			this.MakeSetDirty();
		}
		#endregion

		#region	IPersistable members
		void	IPersistable.Save(IPersistWriter writer)
		{
			this.Save(writer);
		}

		/// <exclude/>
		[System.CLSCompliant(false)]
		protected virtual void	Save(IPersistWriter writer)
		{
			this.property_manager.Save(writer);

			PersistStyle	style = writer.Style;
			writer.WriteArray("IgnoredSeries", ignoredSeries, typeof(int[]), null);
			writer.WriteArray("Results", calculations, typeof(double[]), null);
			writer.WriteArray("Calc", calcs, typeof(Calculator[]), typeof(Calculator));
		}

		void	IPersistable.Load(IPersistReader reader)
		{
			this.Load(reader);
		}

		/// <exclude/>
		[System.CLSCompliant(false)]
		protected virtual void	Load(IPersistReader reader)
		{
			// On a full load, rather than an Update, any property missing from the stream is reset
			// to null instead of keeping its current value.
			bool	first_load = (reader.Style & PersistStyle.Update) == 0;

			this.property_manager.Load(reader);

			PersistStyle	style = reader.Style;

			int[]	ignoredSeries_tmp;
			bool	ignoredSeries_used = false;
			if (this.property_manager.ShouldSerialize(reader, PropertyIndex.IgnoredSeriesIndex))
			{
				ignoredSeries_tmp = (int[])reader.ReadArray("IgnoredSeries", null, typeof(int[]), null, out ignoredSeries_used);
				if (ignoredSeries_used)
				{
					this.ignoredSeries = ignoredSeries_tmp;
				}
			}
			if (first_load && !ignoredSeries_used)
			{
				this.ignoredSeries = null;
			}

			double	[] results_tmp;
			bool	results_used = false;
			if (this.property_manager.ShouldSerialize(reader, PropertyIndex.ResultsIndex))
			{
				results_tmp = (double[])reader.ReadArray("Results", null, typeof(double[]), null, out results_used);
				if (results_used)
				{
					this.calculations = results_tmp;
				}
			}
			if (first_load && !results_used)
			{
				// A null results array makes Get and PerformCalculations throw until it is
				// reassigned, and the constructor is the only place in this class that allocates
				// it.
				this.calculations = null;
			}

			Calculator	[] calc_tmp;
			bool	calc_used = false;
			if (this.property_manager.ShouldSerialize(reader, PropertyIndex.CalcIndex))
			{
				calc_tmp = (Calculator[])reader.ReadArray("Calc", null, typeof(Calculator[]), typeof(Calculator), out calc_used);
				if (calc_used)
				{
					this.calcs = calc_tmp;
				}
			}
			if (first_load && !calc_used)
			{
				// A null calcs array is rebuilt by the next LoadSeries call, but until then the
				// SampleData setter and the indexer throw.
				this.calcs = null;
			}
		}
		#endregion
	}
}
