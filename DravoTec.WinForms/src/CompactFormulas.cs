using System;

namespace DravoTec.WinForms
{
	/// <summary>
	/// A class that stores pre-defined aggregated types.
	/// </summary>
	public sealed class CompactFormulas
	{
		#region Constructors

		/// <summary>
		/// Prevents instantiation of the <see cref="CompactFormulas"/> class.
		/// </summary>
		private CompactFormulas()
		{
		}

		#endregion Constructors

		#region Functions

		/// <summary>
		/// Gets a minimum function to be applied on each row when compacting.
		/// </summary>
		/// <see cref="CompactFormulas"/>
		public static CompactFormulaHandler Min
		{
			get { return new CompactFormulaHandler(ComputeMin); }
		}

		/// <summary>
		/// Gets a maximum function to be applied on each row when compacting.
		/// </summary>
		/// <see cref="CompactFormulas"/>
		public static CompactFormulaHandler Max
		{
			get { return new CompactFormulaHandler(ComputeMax); }
		}

		/// <summary>
		/// Gets an average function to be applied on each row when compacting.
		/// </summary>
		/// <see cref="CompactFormulas"/>
		public static CompactFormulaHandler Average
		{
			get { return new CompactFormulaHandler(ComputeAverage); }
		}

		/// <summary>
		/// Gets a function that returns the first item in each row to be applied when compacting.
		/// </summary>
		/// <see cref="CompactFormulas"/>
		public static CompactFormulaHandler First
		{
			get { return new CompactFormulaHandler(ComputeFirst); }
		}

		/// <summary>
		/// Gets a function that returns the last item in each row to be applied when compacting.
		/// </summary>
		/// <see cref="CompactFormulas"/>
		public static CompactFormulaHandler Last
		{
			get { return new CompactFormulaHandler(ComputeLast); }
		}

		/// <summary>
		/// Gets a Hi/Low/Close function to be applied on each row when compacting.
		/// </summary>
		/// <see cref="CompactFormulas"/>
		public static CompactFormulaHandler HiLowClose
		{
			get { return new CompactFormulaHandler(ComputeHiLowClose); }
		}

		/// <summary>
		/// Gets an Open/Hi/Low/Close function to be applied on each row when compacting.
		/// </summary>
		/// <see cref="CompactFormulas"/>
		public static CompactFormulaHandler OpenHiLowClose
		{
			get { return new CompactFormulaHandler(ComputeOpenHiLowClose); }
		}

		#endregion Functions

		#region Methods
		/// <summary>
		/// Returns positive infinity when first &gt; last, since the loop never runs. NaN values
		/// never replace the running minimum because any comparison with NaN is false.
		/// </summary>
		private static double ComputeMin(IDataArray data, int series, int first, int last)
		{
			double min = Double.PositiveInfinity;
			
			for (int index = first; index <= last; index++)
			{
				double value = data[series, index];
				if (value < min) min = value;
			}

			return min;
		}
		/// <summary>
		/// Returns negative infinity on an empty range. NaN values are skipped by the comparison in
		/// the same way as in ComputeMin.
		/// </summary>
		private static double ComputeMax(IDataArray data, int series, int first, int last)
		{
			double max = Double.NegativeInfinity;

			for (int index = first; index <= last; index++)
			{
				double value = data[series, index];
				if (value > max) max = value;
			}

			return max;
		}

		/// <summary>
		/// Divides by the inclusive count, so indexes 4..7 sum four values and divide by 4. When
		/// first &gt; last the count is zero or negative, giving NaN or a wrong sign.
		/// </summary>
		private static double ComputeAverage(IDataArray data, int series, int first, int last)
		{
			double average = 0d;

			for (int index = first; index <= last; index++)
				average += data[series, index];

			return average / (last - first + 1);
		}

		/// <summary>
		/// Assumes first is a valid index; an empty range is not checked.
		/// </summary>
		private static double ComputeFirst(IDataArray data, int series, int first, int last)
		{
			return data[series, first];
		}

		private static double ComputeLast(IDataArray data, int series, int first, int last)
		{
			return data[series, last];
		}

		/// <summary>
		/// Picks the formula by series position: series 0 takes the minimum, series 2 the maximum,
		/// and every other series, including 1, takes the last value.
		/// </summary>
		private static double ComputeHiLowClose(IDataArray data, int series, int first, int last)
		{
			switch (series)
			{
				case 0:
					return ComputeMin(data, series, first, last);
				case 2:
					return ComputeMax(data, series, first, last);
				default:
					return ComputeLast(data, series, first, last);
			}
		}

		/// <summary>
		/// Series 0 takes the minimum, series 1 the first value (open), series 3 the maximum, and
		/// all others the last value.
		/// </summary>
		private static double ComputeOpenHiLowClose(IDataArray data, int series, int first, int last)
		{
			switch (series)
			{
				case 0:
					return ComputeMin(data, series, first, last);
				case 1:
					return ComputeFirst(data, series, first, last);
				case 3:
					return ComputeMax(data, series, first, last);
				default:
					return ComputeLast(data, series, first, last);
			}
		}
		#endregion Methods
	}
}
