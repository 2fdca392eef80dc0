/*
 * Supplies generated chart data in place of a real data source, shaped either by the caller's
 * field map, by supplied column descriptors or by the random-data style flags. TransformFieldMap
 * runs first: it records the field map and cross-tab prefix that GetItemProperties and
 * PostColumnItems later read to build RandomDescriptor objects. The chart then walks rows with
 * MoveNext and Current, and each descriptor's GetValue calls back into the provider for numbers,
 * labels or dates. Those calls read the shared position and currentUsage, and Y values can be
 * replaced in batches by the gallery design object. AxisRange keeps each axis's bounds and
 * produces random-walk values, and the X axis caches one sorted set for all points.
 */
namespace DravoTec.WinForms.DataProviders {
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using DravoTec.WinForms;
	using DravoTec.WinForms.Internal;
	using DravoTec.WinForms.Adornments;


	#region class  RandomDataProvider
	class RandomDataProvider : IDataProviderEx {
		#region Members
		const string CrossTabField = "CrossTabField";
		int	series = 0;
		int	points = 0;
		/// <summary>
		/// Starts before the first row so that the first MoveNext moves it to 0.
		/// </summary>
		int	position = -1;
		AxisRange	yrange;
		AxisRange	xrange;
		IGalleryDesign	design;
		FieldMapCollection		_dataFields;
		PropertyDescriptorCollection	columns;
		FieldUsage					currentUsage = FieldUsage.Default;
		/// <summary>
		/// Buffer of one row of Y values filled by the design object; doubleValuesIndex is the next
		/// slot to hand out.
		/// </summary>
		double[] doubleValues;
		int doubleValuesIndex;
		/// <summary>
		/// A non-empty prefix switches the provider into cross-tab mode (see HasNames).
		/// </summary>
		string columnHeadingPrefix = String.Empty;
		RandomDataStyles dataStyle;
		bool fromValues;
		bool		forceRandomData;
		#endregion

		#region [Public] RandomDataProvider(IAmbient Target, int Series, int Points, PropertyDescriptorCollection columnInfo)
		public RandomDataProvider(Internal.IAmbient Target, int Series, int Points, PropertyDescriptorCollection columnInfo) {
			series = Series;
			points = Points;
			columns = columnInfo;
			dataStyle = ((Chart)Target).RandomData.Style;
			// Can also be switched on later by TransformFieldMap when a field's usage is
			// FromValue.
			fromValues = ((this.dataStyle & RandomDataStyles.FromValues) != 0);
			AttributesBase		a = Target.GlobalAttributes;
			// Y values come from a free random walk, while X values are precomputed and sorted per
			// point (labels = true).
			yrange.Configure((Axis)a.axisY, Points, false, (this.dataStyle & RandomDataStyles.NegativeValues) != 0);
			xrange.Configure((Axis)a.axisX, Points, true, (this.dataStyle & RandomDataStyles.NegativeValues) != 0);
			design =  (IGalleryDesign)a.galleryType.GetAttr(a.galleryIndex, GalleryAttribute.DesignObject, 0, null);
			if (design != null) {
				int cs = design.DesiredSeries;
				if (cs == -1) {
					int nSeriesPerCluster = a.galleryType.GetNumSeries(a.galleryIndex);
					// Rounds the series count up to a whole number of clusters, e.g. 5 series with
					// 3 per cluster gives (5 + 2) / 3 * 3 = 6.
					series = (series + (nSeriesPerCluster - 1)) / nSeriesPerCluster * nSeriesPerCluster;
				}
				else
					this.series = cs;
				design.SetRange(yrange.GetMinimum(), yrange.GetMaximum());
				int cp = design.DesiredPoints;
				if (cp != -1)
					this.points = cp;
			}
			// Runs after the design object may have changed the point count, so that the cached X
			// values match the final count.
			xrange.SetPoints(this.points);
			position = -1;
		}
		#endregion

		bool HasNames {
			get {
				return !ChartHelpers.NullOrEmpty(columnHeadingPrefix);
			}
		}

		#region IDataProviderEx
		/// <summary>
		/// Has three outcomes: it rewrites a supplied field map, maps supplied columns by their
		/// types, or builds synthetic fields from the style flags; it returns null when none apply
		/// and the style is zero.
		/// </summary>
		FieldMapCollection IDataProviderEx.TransformFieldMap(FieldMapCollection fieldMap) {
			_dataFields	= fieldMap;
			if (!FieldMapCollection.IsNullOrEmpty(_dataFields)) {
				FieldMapCollection transformedFieldMap = new FieldMapCollection();
				foreach (FieldMap fieldOriginal in _dataFields) {
					FieldMap fieldMapMod = fieldOriginal;
					// A column heading becomes a Value field and supplies the cross-tab prefix; a
					// row heading becomes a Label, or an XValue when the matching column is a
					// DateTime.
					if (fieldOriginal.Usage == FieldUsage.ColumnHeading || fieldOriginal.Usage == FieldUsage.RowHeading) {
						fieldMapMod = new FieldMap();
						if (fieldOriginal.Usage == FieldUsage.ColumnHeading) {
							columnHeadingPrefix = fieldOriginal.DisplayName;
							fieldMapMod.Usage = FieldUsage.Value;
						}
						else if (columns == null)
							fieldMapMod.Usage = FieldUsage.Label;
						else {
							foreach (PropertyDescriptor col in columns) {
								if (col.Name == fieldOriginal.Name) {
									if (col.PropertyType == typeof(DateTime)) {
										fieldMapMod.Usage = FieldUsage.XValue;
										// Makes GetItemProperties type the row-heading field as
										// DateTime, so that GetValue returns shifted dates for it.
										forceRandomData = true;
									}
									else
										fieldMapMod.Usage = FieldUsage.Label;
									break;
								}
							}
						}
						fieldMapMod.DisplayName = fieldOriginal.DisplayName;
						fieldMapMod.Name = fieldOriginal.Name;
					}
					else if (fieldOriginal.Usage == FieldUsage.FromValue)
						fromValues = true;
					transformedFieldMap.Add(fieldMapMod);
				}
				if (this.HasNames) {
					columns = null;
					// Pads the map up to series + 1 entries, e.g. series 3 with 2 mapped fields
					// adds CrossTabField2 and CrossTabField3.
					while (transformedFieldMap.Count < this.series + 1)
						transformedFieldMap.Add(new FieldMap(string.Format(CultureInfo.CurrentCulture, "{0}{1}", CrossTabField, transformedFieldMap.Count), FieldUsage.Value));
				}
				return transformedFieldMap;
			}
			if (this.dataStyle == 0)
				return null;
			fieldMap = new FieldMapCollection();
			int seriesIndex = 0;
			if (columns != null) {
				foreach (PropertyDescriptor col in columns) {
					if (IsFloatingOrNumeric(col.PropertyType)) {
						// With FromValues, numeric columns alternate FromValue and Value by
						// numeric position, so numeric columns 0, 2, 4 become FromValue.
						if ((this.dataStyle & RandomDataStyles.FromValues) != 0 && seriesIndex % 2 == 0)
							fieldMap.Add(new FieldMap(col.Name, FieldUsage.FromValue));
						else
							fieldMap.Add(new FieldMap(col.Name, FieldUsage.Value));
						++seriesIndex;
					}
					else if (col.PropertyType == typeof(string)) {
						// With XValues set, string and DateTime columns are left out, because X
						// values are generated rather than read from columns.
						if ((this.dataStyle & RandomDataStyles.XValues) == 0)
							fieldMap.Add(new FieldMap(col.Name, FieldUsage.Label));
					}
					else if (col.PropertyType == typeof(DateTime)) {
						if ((this.dataStyle & RandomDataStyles.XValues) == 0)
							fieldMap.Add(new FieldMap(col.Name, FieldUsage.XValue));
					}
				}
				return fieldMap;
			}
			// Synthetic layout for XValues, Labels, FromValues and 2 series: Field 1 (X), Label,
			// Field 3 (From), Field 4 (Value), Field 5 (From), Field 6 (Value); names follow the
			// running index, so the Label slot uses up a number.
			if (((this.dataStyle & RandomDataStyles.XValues) != 0)) {
				fieldMap.Add(new FieldMap(MakeFieldName(seriesIndex++), FieldUsage.XValue));
			}
			if ((this.dataStyle & RandomDataStyles.Labels) != 0) {
				fieldMap.Add(new FieldMap("Label", FieldUsage.Label));
				++seriesIndex;
			}
			for (int i = 0; i < this.series; i ++) {
				if ((this.dataStyle & RandomDataStyles.FromValues) != 0)
					fieldMap.Add(new FieldMap(MakeFieldName(seriesIndex ++), FieldUsage.FromValue));
				fieldMap.Add(new FieldMap(MakeFieldName(seriesIndex ++), FieldUsage.Value));
			}
			return fieldMap;
		}

		/// <summary>
		/// Only in cross-tab mode: gives one descriptor per series, named prefix, space and
		/// zero-based index, with no property type.
		/// </summary>
		PropertyDescriptorCollection IDataProviderEx.PostColumnItems() {
			if (this.HasNames) {
				PropertyDescriptor[] pdc = new PropertyDescriptor[this.series];
				for (int i = 0; i < this.series; i ++)
					pdc[i] = new RandomDescriptor(String.Concat((string)this.columnHeadingPrefix, " ", i), null, i);
				return new PropertyDescriptorCollection(pdc);
			}
			else {
				return null;
			}
		}
		
		bool IDataProviderEx.DynamicSeriesIndex {
			get {
				return true;
			}
		}
		IDataProvider IDataProviderEx.DataProvider {
			get {
				return null;
			}
		}

		FieldUsage IDataProviderEx.CurrentFieldUsage {
			get { 
				return currentUsage;
			}
			set {
				currentUsage = value;
			}
		}
		#endregion

		#region IDataProviderEx Members

		bool DravoTec.WinForms.Internal.IDataProviderEx.ForceRandomData {
			get {
				return false;
			}
			set {
			}
		}

		#endregion

		#region IDataProviderEx Members

		object DravoTec.WinForms.Internal.IDataProviderEx.GetDataSource(Chart chart) {
			return null;
		}

		void DravoTec.WinForms.Internal.IDataProviderEx.SetDataSource(object source) {
		}

		#endregion

		/// <summary>
		/// Keeps the buffer when it is still large enough; otherwise drops it so that NextValue
		/// allocates one of the new size.
		/// </summary>
		int	 IDataProviderEx.Series {
			get {
				return series;
			}
			set {
				this.series = value;
				if (this.doubleValues == null || this.doubleValues.Length < this.series)
					this.doubleValues = null;
			}
		}
		int	 IDataProviderEx.Points {
			get {
				return points;
			}
			set {
				// Passing the count on to the X range clears its cached values when the count
				// changes.
				points = value;
				xrange.SetPoints(value);
			}
		}
		
		#region IDataProvider
		/// <summary>
		/// The descriptor count has to match the field layout that TransformFieldMap produced: the
		/// column count, series + 1 in cross-tab mode, the field-map size, or a count rebuilt from
		/// the style flags.
		/// </summary>
		PropertyDescriptorCollection IDataProvider.GetItemProperties() {
			int pdcLen;
			if (columns != null)
				pdcLen = columns.Count;
			else if (!FieldMapCollection.IsNullOrEmpty(_dataFields))
				pdcLen = this.HasNames ? this.series + 1 : _dataFields.Count;
			else {
				pdcLen = this.series;
				if ((this.dataStyle & RandomDataStyles.FromValues) != 0)
					pdcLen *= 2;
				if ((this.dataStyle & RandomDataStyles.XValues) != 0)
					++pdcLen;
				if ((this.dataStyle & RandomDataStyles.Labels) != 0)
					++pdcLen;
			}
			PropertyDescriptor[] seriesProps = new PropertyDescriptor[pdcLen];
			for (int seriesIndex = 0; seriesIndex < pdcLen; seriesIndex ++) {
				Type type;
				if (columns != null) {
					PropertyDescriptor col = columns[seriesIndex];
					seriesProps[seriesIndex] = new RandomDescriptor(col.Name, col.PropertyType, seriesIndex);
				}
				else if (!FieldMapCollection.IsNullOrEmpty(_dataFields) && seriesIndex < _dataFields.Count) {
					FieldMap f = _dataFields[seriesIndex];
					type = typeof(double);
					FieldUsage usage = f.Usage;
					if (usage == FieldUsage.Label || usage == FieldUsage.KeyLabel)
						type = typeof (string);
					else if (usage == FieldUsage.RowHeading)
						type = this.forceRandomData ? typeof(DateTime) : typeof(string);
					seriesProps[seriesIndex]	= new RandomDescriptor(f.Name, type, seriesIndex);
				}
				else if (!FieldMapCollection.IsNullOrEmpty(_dataFields) && this.HasNames) {
					seriesProps[seriesIndex]	= new RandomDescriptor(string.Format(CultureInfo.CurrentCulture, "{0}{1}", CrossTabField, seriesIndex), typeof(double), seriesIndex);
				}
				else if (seriesIndex == ((this.dataStyle & RandomDataStyles.XValues) != 0 ? 1 : 0) && (this.dataStyle & RandomDataStyles.Labels) != 0) {
					seriesProps[seriesIndex]	= new RandomDescriptor("Label", typeof(string), seriesIndex);
				}
				else {
					seriesProps[seriesIndex]	= new RandomDescriptor(MakeFieldName(seriesIndex), typeof(double), seriesIndex);
				}
			}
			return new PropertyDescriptorCollection(seriesProps);
		}

		object IDataProvider.Current {
			get {
				// Each row starts a fresh design batch; the provider itself is the component that
				// RandomDescriptor.GetValue casts back.
				doubleValuesIndex = 0;
				return this;
			}
		}
		int	 IDataProvider.Position {
			get {
				return position;
			}
			set {
				position = value;
			}
		}
		int	 IDataProvider.Count {
			get {
				return points;
			}
		}
		bool IDataProvider.MoveNext() {
			position++;
			// Callers set the usage again for each field they read on the new row.
			currentUsage = FieldUsage.Default;
			return position < points;
		}
		DataProviderFlags	IDataProvider.Flags {
			get {
				// Public properties are reported only when columns or a field map shape the data.
				return DataProviderFlags.DatasourceInInnerScope | (this.HasData ? DataProviderFlags.PublicProperties : 0);
			}
		}
		event DataChangedEventHandler	IDataProvider.DataChanged {
			add {
			}
			remove {
			}
		}
		#endregion

		static string MakeFieldName(int index) {
			return string.Format(CultureInfo.InvariantCulture, "Field {0}", index + 1);
		}

		public static bool IsFloatingOrNumeric(Type type) {
			return IsNumericType(type) || type.Equals(typeof(double)) || type.Equals(typeof(float));
		}

		public static bool IsNumericType(Type type) {
			return type.Equals(typeof(short)) || type.Equals(typeof(int)) || type.Equals(typeof(long))
				|| type.Equals(typeof(ushort)) || type.Equals(typeof(uint)) || type.Equals(typeof(ulong))
				|| type.Equals(typeof(byte)) || type.Equals(typeof(sbyte)) || type.Equals(typeof(float))
				|| type.Equals(typeof(decimal));
		}

		bool HasData {
			get {
				return this.columns != null || !FieldMapCollection.IsNullOrEmpty(this._dataFields);
			}
		}

		/// <summary>
		/// Example with a design object and 3 series: the first Value read seeds doubleValues[0]
		/// with a walk value, lets the design fill the row and returns slot 0; the next two reads
		/// return slots 1 and 2, and a fourth would refill.
		/// </summary>
		internal double NextValue(int i, double prevY, System.Random rnd) {
			double ret;
			if (currentUsage == FieldUsage.XValue)
				ret = xrange.NextSample(rnd, prevY, position, false, false);
			else
				ret = this.yrange.NextSample(rnd, prevY, position, fromValues, currentUsage == FieldUsage.FromValue);
			if (this.design == null || currentUsage != FieldUsage.Value)
				return ret;
			if (this.doubleValues == null)
				this.doubleValues = new double[this.series];
			if (this.doubleValuesIndex == 0 || this.doubleValuesIndex == this.doubleValues.Length) {
				this.doubleValues[0] = ret;
				this.design.GetRandomData(this.doubleValues, rnd, i, this.series, position, points);
				this.doubleValuesIndex = 0;
			}
			return this.doubleValues[this.doubleValuesIndex ++];
		}
		/// <summary>
		/// Falls back to the base name plus the one-based point number, e.g. "Field 1" at position
		/// 4 gives "Field 1 5".
		/// </summary>
		internal string GetPointLabel(string nameBase) {
			string name = String.Empty;
			if (this.design != null)
				name = this.design.GetLabel(position);
			if (String.IsNullOrEmpty(name))
				name = nameBase + " " + (position + 1).ToString(CultureInfo.CurrentCulture);
			return name;
		}
		/// <summary>
		/// Example with 10 points and a start of today: position 0 gives today minus 9, and each
		/// later call adds one day, so position 9 gives today.
		/// </summary>
		internal DateTime ShiftDate(DateTime name) {
			if (position == 0) {
				name = name.AddDays(-points);
			}
			return name.AddDays(1);
		}

		/// <summary>
		/// Held as mutable struct fields, so calls made through those fields update the stored
		/// ranges in place.
		/// </summary>
		private struct AxisRange {
			double minimumValue;
			double maximumValue;
			double range;
			bool labels;
			int pointIndex;
			double[] pointValues;
			public void Configure(Axis axis, int points, bool labels, bool negative) {
				double min = axis.Min;
				double max = axis.Max;
				// Auto-scaled or unbounded axes fall back to 0..100, or to -100..100 when negative
				// values are allowed.
				if (axis.AutoScale || max == double.MaxValue || min == double.MaxValue || max == Double.MinValue || min == Double.MinValue) {
					max = 100;
					min = negative ? -100 : 0;
				}
				if (max < min)
					ChartHelpers.SortMinMax(ref min, ref max);
				range = max - min;
				maximumValue = max;
				minimumValue = min;
				// Despite its name, this holds the number of points and sizes the cached X values.
				this.pointIndex = points;
				this.labels = labels;
			}
			public double NextSample(System.Random random, double prevY, int index, bool linear, bool fromValues) {
				if (labels) {
					if (pointValues == null) {
						int i;
						pointValues = new double[pointIndex];
						for (i = 0; i < pointIndex; i ++) {
							prevY = NextWalkValue(random, prevY, linear, fromValues);
							pointValues[i] = prevY;
						}
						// Pins the first value 1% above the minimum and, unless fromValues is set,
						// the last 1% below the maximum; for 0..100 these are 1 and 99.
						pointValues[0] = minimumValue + range / 100;
						if (!fromValues)
							pointValues[pointIndex - 1] = maximumValue - range / 100;
						// Sorting makes x values ascend with the point index no matter how the
						// walk moved; index must stay below the configured point count.
						Array.Sort<double>(pointValues);
					}
					return pointValues[index];
				}
				return NextWalkValue(random, prevY, linear, fromValues);
			}
			/// <summary>
			/// In linear mode the band is a third of the range: the upper third for plain values
			/// and the lowest third for FromValue, which keeps from-values below values. NaN starts
			/// uniformly in the band; otherwise each step adds and subtracts up to range / 5 at
			/// random. Example: range 0..100, prevY 95, up 18, down 5 gives 108, which is above the
			/// maximum, so it becomes 103.
			/// </summary>
			public double NextWalkValue(Random random, double prevY, bool linear, bool fromValues) {
				double newY;
				double sign;
				double decr;
				double smallRange = range;
				double baseValue = minimumValue;
				if (linear) {
					smallRange /= 3;
					if (!fromValues)
						baseValue = minimumValue + smallRange * 2;
				}
				if (double.IsNaN(prevY))
					return random.NextDouble() * smallRange + baseValue;
				sign = this.range / 5 * random.NextDouble();
				decr = this.range / 5 * random.NextDouble();
				newY = prevY + sign - decr;
				if (newY < minimumValue) {
					newY += decr;
				}
				else if (newY > maximumValue) {
					newY -= decr; 
				}
				return newY;
			}
			/// <summary>
			/// Clears the cache only on a real change, so that repeated calls keep the same X
			/// values.
			/// </summary>
			public void SetPoints(int points) {
				if (points != this.pointIndex) {
					this.pointIndex = points;
					this.pointValues = null;
				}
			}
			public double GetMinimum() { return minimumValue; }
			public double GetMaximum() { return maximumValue; }
		}
		/// <summary>
		/// Holds per-series walk state; seeding Random with the series index makes new descriptors
		/// produce the same sequence again.
		/// </summary>
		private class RandomDescriptor : DravoTec.WinForms.Internal.TypedDescriptor {
			int serie;
			double prevY;
			DateTime prevX;
			Random rnd;
			TypeCode typeCode;
			public RandomDescriptor(string name, Type type, int seriesIndex) : base(name, type) {
				serie = seriesIndex;
				prevY = Double.NaN;
				prevX = DateTime.Today;
				rnd = new Random(seriesIndex);
				typeCode = Type.GetTypeCode(PropertyType);
			}
			public override object GetValue(object component) {
				RandomDataProvider rdc = (RandomDataProvider)component;
				TypeCode type = typeCode;
				// Under Label usage any non-date field is returned as a point label string.
				if (rdc.currentUsage == FieldUsage.Label && type != TypeCode.DateTime)
					type = TypeCode.String;
				// Only numeric reads advance prevY, which chains successive rows into one walk per
				// series.
				if (type != TypeCode.String && type != TypeCode.DateTime)
					prevY = rdc.NextValue(serie, prevY, rnd);
				switch (type) {
					// The casts truncate the double walk value toward zero for the column's
					// numeric type.
					case TypeCode.SByte: return (sbyte)prevY;
					case TypeCode.Byte:	return (byte)prevY;
					case TypeCode.DateTime:
						prevX = rdc.ShiftDate(prevX);
						return prevX;
					case TypeCode.String:
						return rdc.GetPointLabel(Name);
					case TypeCode.Int16: return (short)prevY;
					case TypeCode.UInt16: return (ushort)prevY;
					case TypeCode.Int32: return (int)prevY;
					case TypeCode.UInt32: return (uint)prevY;
					case TypeCode.Int64: return (long)prevY;
					case TypeCode.UInt64: return (ulong)prevY;
					case TypeCode.Decimal: return (decimal)prevY;
					case TypeCode.Single: return (float)prevY;
					case TypeCode.Double: return (double)prevY;
				}
				return null;
			}
		}
	}
	#endregion
}
