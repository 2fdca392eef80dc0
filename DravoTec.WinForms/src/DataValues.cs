using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// The chart's data: Y values by series and point, with optional X values and from values.
	/// Writing past the current size grows the data; new cells hold <see cref="Chart.Hidden"/>.
	/// Changes are gathered and committed before the chart paints, which then refits the axes.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class DataValues : IDataEx, IPersistable, IRequiresAmbient
	{
		#region Fields
		private IDataAmbient ambient;
		private int series;
		private int points;
		private readonly DataArray yValues;
		private readonly DataArray xValues;
		private readonly DataArray fromValues;
		private int updateCount;
		private bool dirty;
		private bool sizeDirty;
		private bool scaleReset;
		private bool randomPending;
		private string randomDataFile;
		private double compactedBy;
		private CompactFormulaHandler compactFormula;
		private DataValues compacted;
		private RealTimeSettings realTime;
		private bool interpolateHidden;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an empty data store; the chart attaches itself through SetAmbient.
		/// </summary>
		public DataValues()
		{
			yValues = new DataArray(this, true);
			xValues = new DataArray(this, false);
			fromValues = new DataArray(this, false);
		}

		/// <summary>
		/// The chart's own store starts with 3 series of 10 points of sample data (the defaults of
		/// <see cref="RandomData"/>), generated when the chart first binds its data. Any data the
		/// program writes first replaces the request.
		/// </summary>
		internal DataValues(Chart chart) : this()
		{
			ambient = chart;
			Resize(3, 10);
			sizeDirty = true;
			randomPending = true;
		}
		#endregion

		#region Hidden values
		/// <summary>
		/// Tells whether a value marks a hidden point: <see cref="Chart.Hidden"/> or NaN.
		/// </summary>
		public static bool IsHiddenValue(double value)
		{
			return value == Chart.Hidden || double.IsNaN(value);
		}

		/// <summary>
		/// Gives 0 for a hidden value and the value itself otherwise.
		/// </summary>
		public static double HiddenToZero(double value)
		{
			return IsHiddenValue(value) ? 0d : value;
		}
		#endregion

		#region Public data access
		/// <summary>
		/// Gets or sets the Y value of a point; the same as <see cref="Y"/>.
		/// </summary>
		public double this[int series, int point]
		{
			get { return yValues[series, point]; }
			set { yValues[series, point] = value; }
		}

		/// <summary>
		/// The Y values.
		/// </summary>
		[Browsable(false)]
		public IDataArray Y
		{
			get { return yValues; }
		}

		/// <summary>
		/// The X values. Until one is set, the points are placed by their index.
		/// </summary>
		[Browsable(false)]
		public IDataArray X
		{
			get { return xValues; }
		}

		/// <summary>
		/// The values the Y values start from (floating bars, areas between two values).
		/// </summary>
		[Browsable(false)]
		public IDataArray YFrom
		{
			get { return fromValues; }
		}

		/// <summary>
		/// The number of series. Setting it keeps the values of the remaining series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Series
		{
			get { return series; }
			set
			{
				randomPending = false;
				if (value == series)
					return;
				Resize(value, points);
				sizeDirty = true;
				Changed();
			}
		}

		/// <summary>
		/// The number of points in each series. Setting it keeps the values of the remaining points.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Points
		{
			get { return points; }
			set
			{
				randomPending = false;
				if (value == points)
					return;
				Resize(series, value);
				sizeDirty = true;
				Changed();
			}
		}

		/// <summary>
		/// Specifies whether lines and areas are drawn across hidden points.
		/// </summary>
		[DefaultValue(false)]
		public bool InterpolateHidden
		{
			get { return interpolateHidden; }
			set
			{
				interpolateHidden = value;
				Repaint(RepaintFlags.Data);
			}
		}

		/// <summary>
		/// Removes all values; the axes are scaled again from the data written next.
		/// </summary>
		public void Clear()
		{
			ClearValues();
			scaleReset = true;
			Changed();
		}

		/// <summary>
		/// Suspends change processing, for example while many values are written.
		/// </summary>
		public void SuspendUpdate()
		{
			updateCount++;
		}

		/// <summary>
		/// Resumes change processing; the last call of a nesting repaints the chart when data changed.
		/// </summary>
		public void ResumeUpdate()
		{
			if (updateCount == 0)
				return;
			updateCount--;
			if (updateCount == 0 && (dirty || sizeDirty))
				Changed();
		}

		/// <summary>
		/// Recalculates the scale of the auto-scaled axes from all values.
		/// </summary>
		public void RecalculateScale()
		{
			if (ambient == null)
				return;
			ambient.ResetAxesScale();
			FitValues();
			ambient.AdjustAxesScale();
		}

		/// <summary>
		/// Copies the values, counts and settings into a new store attached to the same chart.
		/// </summary>
		public DataValues Clone()
		{
			DataValues copy = new DataValues();
			copy.ambient = ambient;
			copy.series = series;
			copy.points = points;
			copy.interpolateHidden = interpolateHidden;
			yValues.CopyTo(copy.yValues);
			xValues.CopyTo(copy.xValues);
			fromValues.CopyTo(copy.fromValues);
			copy.sizeDirty = copy.dirty = true;
			return copy;
		}

		/// <summary>
		/// Writes the values as tab separated text: a heading line with the series names, then one
		/// line per point starting with its label. Hidden values are left empty, so the text reads
		/// back through <see cref="TextProvider"/>.
		/// </summary>
		public void ExportText(Stream stream, Encoding encoding, bool exportX)
		{
			CultureInfo culture = CultureInfo.InvariantCulture;
			bool withX = exportX && xValues.HasData;
			ILabelCollection labels = GetValuesLegend(false);
			ILabelCollection names = GetSeriesAttributes();
			StreamWriter writer = new StreamWriter(stream, encoding);
			StringBuilder line = new StringBuilder();

			// The heading starts with the separator that marks a first column of labels.
			if (withX && xValues.Shared)
				line.Append("\tX");
			for (int s = 0; s < series; s++)
			{
				if (withX && !xValues.Shared)
					line.Append("\tX");
				line.Append('\t');
				if (names != null && s < names.Count)
					line.Append(names[s]);
			}
			writer.WriteLine(line.ToString());

			for (int p = 0; p < points; p++)
			{
				line.Length = 0;
				if (labels != null && p < labels.Count)
					line.Append(labels[p]);
				if (withX && xValues.Shared)
					AppendValue(line, xValues[0, p], culture);
				for (int s = 0; s < series; s++)
				{
					if (withX && !xValues.Shared)
						AppendValue(line, xValues[s, p], culture);
					AppendValue(line, yValues[s, p], culture);
				}
				writer.WriteLine(line.ToString());
			}
			// The stream belongs to the caller, so the writer is flushed and not closed.
			writer.Flush();
		}

		static void AppendValue(StringBuilder line, double value, CultureInfo culture)
		{
			line.Append('\t');
			if (!IsHiddenValue(value))
				line.Append(value.ToString("R", culture));
		}
		#endregion

		#region Compacting
		/// <summary>
		/// The step the shown data is compacted by (0: not compacted). With X values the step is a
		/// distance on the X axis (days for dates), otherwise a number of points.
		/// </summary>
		[DefaultValue(0d)]
		public double CompactedBy
		{
			get { return compactedBy; }
			set
			{
				if (value == 0d)
					UndoCompact();
				else
					Compact(value);
			}
		}

		/// <summary>
		/// Shows the data compacted by the given step, each group of points giving its average.
		/// </summary>
		public void Compact(double by)
		{
			Compact(compactFormula ?? CompactFormulas.Average, by);
		}

		/// <summary>
		/// Shows the data compacted by the given step, each group of points giving the value the
		/// formula computes (see <see cref="CompactFormulas"/>). The values themselves are kept.
		/// </summary>
		public void Compact(CompactFormulaHandler formula, double by)
		{
			if (by <= 0d)
			{
				UndoCompact();
				return;
			}
			compactFormula = formula;
			compactedBy = by;
			if (compacted == null)
			{
				compacted = new DataValues();
				compacted.ambient = ambient;
			}
			FillCompacted();
			if (ambient != null)
				ambient.SetData(compacted);
			compacted.CommitChanges();
			Repaint(RepaintFlags.Data);
		}

		/// <summary>
		/// Shows the values again as they are.
		/// </summary>
		public void UndoCompact()
		{
			compactedBy = 0d;
			if (compacted == null)
				return;
			compacted = null;
			if (ambient != null)
				ambient.SetData(this);
			sizeDirty = true;
			Changed();
		}

		/// <summary>
		/// Splits the points into groups, by X distance from the first point of a group when there
		/// are X values, otherwise by count, and stores one point per group in the compacted data.
		/// </summary>
		private void FillCompacted()
		{
			List<int> firsts = new List<int>();
			if (points > 0)
				firsts.Add(0);
			if (xValues.HasData)
			{
				double start = xValues[0, 0];
				for (int p = 1; p < points; p++)
				{
					double x = xValues[0, p];
					if (x - start >= compactedBy)
					{
						firsts.Add(p);
						start = x;
					}
				}
			}
			else
			{
				int step = Math.Max(1, (int)compactedBy);
				for (int p = step; p < points; p += step)
					firsts.Add(p);
			}

			DataValues c = compacted;
			c.ClearValues();
			c.Resize(series, firsts.Count);
			c.xValues.Shared = xValues.Shared;
			for (int g = 0; g < firsts.Count; g++)
			{
				int first = firsts[g];
				int last = (g + 1 < firsts.Count) ? firsts[g + 1] - 1 : points - 1;
				for (int s = 0; s < series; s++)
				{
					c.yValues.Store(s, g, compactFormula(yValues, s, first, last));
					if (fromValues.HasData)
						c.fromValues.Store(s, g, compactFormula(fromValues, s, first, last));
					if (xValues.HasData && (s == 0 || !xValues.Shared))
						c.xValues.Store(s, g, xValues[s, first]);
				}
			}
			c.sizeDirty = c.dirty = true;
		}
		#endregion

		#region Random data
		/// <summary>
		/// A text file sample data is read from instead of generated.
		/// </summary>
		internal string RandomDataFile
		{
			get { return randomDataFile; }
			set { randomDataFile = value; }
		}

		/// <summary>
		/// Asks for sample data of the given size (0 keeps a count), generated when the chart next
		/// binds its data.
		/// </summary>
		internal void QueueRandomRange(int series, int points, RandomFlags flags)
		{
			int s = (series != 0) ? series : this.series;
			int p = (points != 0) ? points : this.points;
			if (s != this.series || p != this.points)
			{
				Resize(s, p);
				sizeDirty = true;
			}
			randomPending = true;
			if ((flags & RandomFlags.Invalidate) != 0)
				Repaint(RepaintFlags.Data);
		}

		void IDataEx.RandomIfNeeded(RandomFlags flags)
		{
			if (!randomPending || ambient == null)
				return;
			randomPending = false;
			IDataProvider provider;
			if (!string.IsNullOrEmpty(randomDataFile) && File.Exists(randomDataFile))
				provider = new TextProvider(randomDataFile);
			else
				provider = new RandomDataProvider(ambient, series, points, ambient.CurrentDataSourceColumns);
			ambient.ReadFromDataProvider(provider);
			if ((flags & RandomFlags.Invalidate) != 0)
				Repaint(RepaintFlags.Data);
		}
		#endregion

		#region Real time
		/// <summary>
		/// How the data behaves as a buffer when points are added in real time.
		/// </summary>
		internal RealTimeSettings RealTime
		{
			get
			{
				if (realTime == null)
					realTime = new RealTimeSettings(this);
				return realTime;
			}
		}

		/// <summary>
		/// Maps a point index as shown to the index the value is stored at. While points are added
		/// the index counts the added points; a full scrolling buffer starts at its head.
		/// </summary>
		private int ToStorage(int point)
		{
			if (realTime == null)
				return point;
			if (realTime.AddingValues)
				return realTime.MapPointIndex(point);
			return ((IData)this).GetPointIndex(point);
		}

		int IData.GetPointIndex(int point)
		{
			if (realTime != null && realTime.BufferSize != 0 && realTime.IsBufferFull && realTime.Mode == RealTimeMode.Scroll)
				return realTime.ToBufferIndex(point, false);
			return point;
		}

		int IData.RealTimeDataOffset
		{
			get { return realTime == null ? 0 : realTime.DataOffset; }
		}

		int IData.RealTimeLabelOffset
		{
			get { return realTime == null ? 0 : realTime.LabelOffset; }
		}

		int IData.RealTimeHeadPosition
		{
			get { return realTime == null ? 0 : realTime.BufferHead; }
		}

		/// <summary>
		/// Drops count points from the start (a negative count inserts hidden points there).
		/// </summary>
		void IDataEx.ShiftData(int count)
		{
			if (count == 0)
				return;
			yValues.Shift(count);
			xValues.Shift(count);
			fromValues.Shift(count);
			int newPoints = Math.Max(0, points - count);
			Resize(series, newPoints);
			sizeDirty = true;
			Changed();
		}
		#endregion

		#region IData, IDataEx
		IDataArray IData.XValues
		{
			get { return xValues; }
		}

		IDataArray IData.YValues
		{
			get { return yValues; }
		}

		bool IData.IsHidden(int series, int point)
		{
			return IsHiddenValue(yValues[series, point]);
		}

		/// <summary>
		/// The labels of the points (horizontal: the second row of labels).
		/// </summary>
		internal ILabelCollection GetValuesLegend(bool horizontal)
		{
			return ambient == null ? null : ambient.GetValuesLegend(this, horizontal);
		}

		ILabelCollection IData.GetValuesLegend(bool horizontal)
		{
			return GetValuesLegend(horizontal);
		}

		/// <summary>
		/// The series attributes, whose texts name the series.
		/// </summary>
		internal SeriesAttributesCollection GetSeriesAttributes()
		{
			return ambient == null ? null : ambient.GetSeriesAttributes(this);
		}

		SeriesAttributesCollection IData.GetSeriesAttributes()
		{
			return GetSeriesAttributes();
		}

		/// <summary>
		/// Sums the values of a series, hidden ones counting 0; min and max skip hidden values.
		/// </summary>
		double IData.GetSeriesTotal(int series, out double min, out double max)
		{
			double total = 0d;
			min = double.MaxValue;
			max = double.MinValue;
			for (int p = 0; p < points; p++)
				Accumulate(yValues[series, p], ref total, ref min, ref max);
			return total;
		}

		/// <summary>
		/// Sums the values of a point across the series, as GetSeriesTotal does.
		/// </summary>
		double IData.GetPointTotal(int point, out double min, out double max)
		{
			double total = 0d;
			min = double.MaxValue;
			max = double.MinValue;
			for (int s = 0; s < series; s++)
				Accumulate(yValues[s, point], ref total, ref min, ref max);
			return total;
		}

		static void Accumulate(double value, ref double total, ref double min, ref double max)
		{
			if (IsHiddenValue(value))
				return;
			total += value;
			if (value < min)
				min = value;
			if (value > max)
				max = value;
		}

		/// <summary>
		/// Clears the values for a reader that scales the axes itself (binding, galleries that
		/// compute their own data, the real-time buffer).
		/// </summary>
		void IDataEx.Clear()
		{
			ClearValues();
			Changed();
		}

		/// <summary>
		/// Reports the changes made since the last commit to the chart: the size, then the axis
		/// ranges of the shown data, then the values. Returns whether there was anything to commit.
		/// </summary>
		public bool CommitChanges()
		{
			if (!dirty && !sizeDirty)
				return false;
			bool size = sizeDirty;
			bool reset = scaleReset;
			dirty = sizeDirty = false;
			if (ambient != null)
			{
				if (size)
					ambient.DataSizeChanged(this);
				if (IsShown)
				{
					if (reset)
						ambient.ResetAxesScale();
					FitValues();
					ambient.AdjustAxesScale();
				}
				ambient.DataChanged(this);
			}
			scaleReset = false;
			if (compacted != null)
			{
				// The compacted data is what the chart shows, so it scales the axes in place of
				// the values.
				FillCompacted();
				compacted.scaleReset = reset;
				compacted.CommitChanges();
			}
			return true;
		}

		DataValues IDataEx.CompactedData
		{
			get { return compacted; }
		}

		/// <summary>
		/// Puts the series in a new order: order[i] is the series that becomes series i.
		/// </summary>
		void IDataEx.ReorderSeries(int[] order)
		{
			yValues.Reorder(order);
			if (!xValues.Shared)
				xValues.Reorder(order);
			fromValues.Reorder(order);
			dirty = true;
			Changed();
		}
		#endregion

		#region Ambient
		/// <summary>
		/// The chart the data belongs to.
		/// </summary>
		internal IDataAmbient Ambient
		{
			get { return ambient; }
		}

		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			this.ambient = ambient as IDataAmbient;
			if (compacted != null)
				compacted.ambient = this.ambient;
			if (realTime != null)
				realTime.Attach(this);
		}

		/// <summary>
		/// Whether this is the data the chart shows (and scales its axes for), rather than the raw
		/// data behind computed or compacted data.
		/// </summary>
		private bool IsShown
		{
			get
			{
				IDualData dual = ambient as IDualData;
				return dual == null || dual.Data == this;
			}
		}

		private void Repaint(RepaintFlags flags)
		{
			if (ambient != null)
				ambient.Repaint(flags);
		}

		/// <summary>
		/// A value or the size changed: the chart is asked to repaint, unless updates are suspended.
		/// </summary>
		private void Changed()
		{
			if (updateCount == 0)
				Repaint(RepaintFlags.Data);
		}

		/// <summary>
		/// Lets the auto-scaled axes of each series take in its values.
		/// </summary>
		private void FitValues()
		{
			bool withX = xValues.HasData;
			bool withFrom = fromValues.HasData;
			for (int s = 0; s < series; s++)
			{
				AxisX axisX;
				AxisY axisY;
				ambient.GetSeriesAxes(s, out axisX, out axisY);
				for (int p = 0; p < points; p++)
				{
					ambient.FitNewValue(axisY, s, p, yValues.Get(s, p));
					if (withFrom)
						ambient.FitNewValue(axisY, s, p, fromValues.Get(s, p));
					if (withX)
						ambient.FitNewValue(axisX, s, p, xValues.Get(s, p));
				}
			}
		}
		#endregion

		#region Storage
		private void ClearValues()
		{
			randomPending = false;
			if (realTime != null)
				realTime.ShiftBuffer();
			series = points = 0;
			yValues.Reset();
			xValues.Reset();
			fromValues.Reset();
			sizeDirty = true;
		}

		/// <summary>
		/// Sets the counts; cells outside the new size are hidden again, so growing later shows
		/// them hidden.
		/// </summary>
		private void Resize(int newSeries, int newPoints)
		{
			if (newSeries < 0)
				throw new ArgumentOutOfRangeException("Series");
			if (newPoints < 0)
				throw new ArgumentOutOfRangeException("Points");
			yValues.Resize(newSeries, newPoints);
			xValues.Resize(newSeries, newPoints);
			fromValues.Resize(newSeries, newPoints);
			series = newSeries;
			points = newPoints;
		}

		/// <summary>
		/// Stores a value written through an array, growing the data to reach the cell.
		/// </summary>
		private void Write(DataArray array, int series, int point, double value)
		{
			point = ToStorage(point);
			randomPending = false;
			if (series >= this.series || point >= this.points)
			{
				Resize(Math.Max(series + 1, this.series), Math.Max(point + 1, this.points));
				sizeDirty = true;
			}
			array.Store(series, point, value);
			dirty = true;
			Changed();
		}

		private double Read(DataArray array, int series, int point)
		{
			return array.Get(series, ToStorage(point));
		}

		/// <summary>
		/// One set of values (Y, X or from values), stored as one row per series. A shared array
		/// (X values common to all series) uses row 0 for every series.
		/// </summary>
		private sealed class DataArray : IDataArray
		{
			private readonly DataValues owner;
			private readonly bool always;
			private double[][] rows;
			private bool shared;
			private bool used;

			public DataArray(DataValues owner, bool always)
			{
				this.owner = owner;
				this.always = always;
				rows = new double[0][];
			}

			public bool HasData
			{
				get { return owner.series > 0 && owner.points > 0 && (always || used); }
			}

			public bool Shared
			{
				get { return shared; }
				set
				{
					if (shared == value)
						return;
					shared = value;
					owner.dirty = true;
				}
			}

			public double this[int series, int point]
			{
				get { return owner.Read(this, series, point); }
				set { owner.Write(this, series, point, value); }
			}

			/// <summary>
			/// A point of the first series, which for shared X values is the X of every series.
			/// </summary>
			public double this[int index]
			{
				get { return this[0, index]; }
				set { this[0, index] = value; }
			}

			private int Row(int series)
			{
				return shared ? 0 : series;
			}

			public double Get(int series, int point)
			{
				int row = Row(series);
				if (row >= rows.Length || point >= owner.points)
					return Chart.Hidden;
				return rows[row][point];
			}

			public void Store(int series, int point, double value)
			{
				rows[Row(series)][point] = value;
				used = true;
			}

			public void Reset()
			{
				rows = new double[0][];
				used = false;
				shared = false;
			}

			public void Resize(int newSeries, int newPoints)
			{
				int oldPoints = owner.points;
				if (rows.Length != newSeries)
				{
					double[][] newRows = new double[newSeries][];
					Array.Copy(rows, newRows, Math.Min(rows.Length, newSeries));
					rows = newRows;
				}
				for (int s = 0; s < rows.Length; s++)
				{
					double[] row = rows[s];
					if (row == null)
					{
						row = NewRow(newPoints, 0);
					}
					else if (row.Length < newPoints)
					{
						double[] grown = NewRow(Math.Max(newPoints, row.Length * 2), row.Length);
						Array.Copy(row, grown, row.Length);
						row = grown;
					}
					// Points dropped by a smaller size read as hidden if the size grows again.
					for (int p = newPoints; p < Math.Min(oldPoints, row.Length); p++)
						row[p] = Chart.Hidden;
					rows[s] = row;
				}
			}

			static double[] NewRow(int length, int from)
			{
				double[] row = new double[length];
				for (int p = from; p < length; p++)
					row[p] = Chart.Hidden;
				return row;
			}

			/// <summary>
			/// Moves the points count places towards the start (a negative count moves them
			/// towards the end), hiding the points left behind.
			/// </summary>
			public void Shift(int count)
			{
				int n = owner.points;
				foreach (double[] row in rows)
				{
					if (count > 0)
					{
						int keep = Math.Max(0, n - count);
						Array.Copy(row, Math.Min(count, n), row, 0, keep);
						for (int p = keep; p < n; p++)
							row[p] = Chart.Hidden;
					}
					else
					{
						int by = Math.Min(-count, n);
						Array.Copy(row, 0, row, by, n - by);
						for (int p = 0; p < by; p++)
							row[p] = Chart.Hidden;
					}
				}
			}

			public void Reorder(int[] order)
			{
				double[][] old = rows;
				double[][] reordered = new double[old.Length][];
				for (int i = 0; i < reordered.Length; i++)
					reordered[i] = (i < order.Length && order[i] < old.Length) ? old[order[i]] : old[i];
				rows = reordered;
			}

			public void CopyTo(DataArray target)
			{
				target.rows = new double[rows.Length][];
				for (int s = 0; s < rows.Length; s++)
					target.rows[s] = (double[])rows[s].Clone();
				target.shared = shared;
				target.used = used;
			}

			/// <summary>
			/// The values as one array, series after series (one row when shared).
			/// </summary>
			public double[] ToFlat()
			{
				int n = owner.points;
				int count = shared ? Math.Min(1, rows.Length) : rows.Length;
				double[] flat = new double[count * n];
				for (int s = 0; s < count; s++)
					Array.Copy(rows[s], 0, flat, s * n, n);
				return flat;
			}

			public void FromFlat(double[] flat)
			{
				int n = owner.points;
				int count = shared ? Math.Min(1, rows.Length) : rows.Length;
				used = flat != null && flat.Length > 0;
				if (!used)
					return;
				for (int s = 0; s < count; s++)
				{
					int length = Math.Max(0, Math.Min(n, flat.Length - s * n));
					if (length > 0)
						Array.Copy(flat, s * n, rows[s], 0, length);
				}
			}
		}
		#endregion

		#region IPersistable Members
		/// <summary>
		/// Stores the counts, then each set of values as one array. Arrays are written with the
		/// flags each writer needs (Indexed for XML, WriteType for binary) and read with Array.
		/// </summary>
		void IPersistable.Serialize(bool saving, IPersistBase persist)
		{
			const ObjFlags arrayFlags = ObjFlags.Array | ObjFlags.Indexed | ObjFlags.WriteType;
			int newSeries = series;
			int newPoints = points;
			bool xShared = xValues.Shared;
			persist.Serialize("Series", ref newSeries, 0);
			persist.Serialize("Points", ref newPoints, 0);
			persist.Serialize("XShared", ref xShared, false);
			persist.Serialize("InterpolateHidden", ref interpolateHidden, false);
			persist.Serialize("CompactedBy", ref compactedBy, 0d);
			persist.Serialize("RandomDataFile", ref randomDataFile);

			double[] y = saving ? yValues.ToFlat() : new double[0];
			double[] x = saving ? (xValues.HasData ? xValues.ToFlat() : null) : new double[0];
			double[] from = saving ? (fromValues.HasData ? fromValues.ToFlat() : null) : new double[0];
			y = (double[])persist.Serialize("YValues", y, null, arrayFlags);
			x = (double[])persist.Serialize("XValues", x, null, arrayFlags);
			from = (double[])persist.Serialize("FromValues", from, null, arrayFlags);
			realTime = (RealTimeSettings)persist.Serialize("RealTime", realTime, "RealTimeSettings", ObjFlags.Nullable);

			if (!saving)
			{
				series = points = 0;
				yValues.Reset();
				xValues.Reset();
				fromValues.Reset();
				Resize(newSeries, newPoints);
				xValues.Shared = xShared;
				yValues.FromFlat(y);
				xValues.FromFlat(x);
				fromValues.FromFlat(from);
				if (realTime != null)
					realTime.Attach(this);
				dirty = sizeDirty = scaleReset = true;
			}
		}
		#endregion
	}
}
