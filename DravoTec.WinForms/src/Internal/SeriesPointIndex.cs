namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Contains information about series and point coordinates.
	/// </summary>
	public sealed class SeriesPointIndex
	{
		/// <summary>
		/// Series coordinate. Check enum InternalEnum for special values.
		/// </summary>
		public int series;
		/// <summary>
		/// Point coordinate.
		/// </summary>
		public int point;
		/// <summary>
		/// Whether the index is related to the point area or between them.
		/// </summary>
		public bool inBetween;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="seriesIndex">Series coordinate.</param>
		/// <param name="pointIndex">Point coordinate.</param>
		public SeriesPointIndex(int seriesIndex, int pointIndex)
		{
			series = seriesIndex;
			point = pointIndex;
		}

		/// <summary>
		/// Comparison operator.
		/// </summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns>True if obj is a SeriesPointIndex with the same series and point.</returns>
		public override bool Equals(object obj)
		{
			// inBetween is ignored, so two indexes that differ only in that flag compare equal and
			// hash the same.
			SeriesPointIndex spi = obj as SeriesPointIndex;
			if (spi == null)
				return false;
			if (spi.series != series)
				return false;
			return spi.point == point;
		}

		/// <summary>
		/// Gets the hashcode for the object.
		/// </summary>
		/// <returns>Hashcode.</returns>
		public override int GetHashCode()
		{
			// Series is weighted by 0xFFFF so that indexes such as (1,0) and (0,1) hash
			// differently; large values simply wrap around in unchecked arithmetic.
			return this.series * 0x0000ffff + this.point;
		}

		/// <summary>
		/// Special values for the series coordinate.
		/// </summary>
		public enum InternalEnum
		{
			/// <summary>
			/// All series.
			/// </summary>
			All = 0
		}

		/// <summary>
		/// Used to generate special values for the public series parameter. Use when series index is undefined or useless.
		/// </summary>
		public object SeriesInternal
		{
			// A negative series maps to InternalEnum.All, and series 0 is returned boxed as the
			// integer 0, so callers must check the type to tell the two apart.
			get {return series >= 0 ? (object)series : InternalEnum.All;}
		}
	}
}
