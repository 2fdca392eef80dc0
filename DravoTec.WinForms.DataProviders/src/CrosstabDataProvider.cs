/*
 * Turns a flat list of records into a crosstab for charting. Each record's column-heading field
 * picks a series, its row-heading field or fields pick a point, and its value field becomes that
 * point's value. The wrapped IDataProvider is detected from DataSource, and its change
 * notifications are raised again with this provider as sender. TransformFieldMap validates the
 * caller's field map, records the field types and returns a replacement map, which
 * GetItemProperties and UseXValues rely on. After that, a rewind through Position = -1 and
 * repeated MoveNext and Current calls fill the series and point tables, and PostColumnItems turns
 * the distinct series keys into column descriptors.
 */
namespace DravoTec.WinForms.DataProviders
{
    using DravoTec.WinForms.Internal;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// Acts as both the source-facing provider (wrapping dataProvider) and the chart-facing
    /// provider; Current returns this object itself, with the computed indices and values held in
    /// its internal fields.
    /// </summary>
    [TypeConverter(typeof(InstanceDescriptorConverter))]
    public class CrosstabDataProvider : IDataProviderEx
    {
        /// <summary>
        /// Fixed to en-US by default, so string values are parsed and row headings are formatted
        /// the same way whatever the thread culture is.
        /// </summary>
        private CultureInfo culture = new CultureInfo("en-US");
        private string dateFormat = null;
        private object dataSource;
        private RowHeadingSettings rowHeadingSettings = RowHeadingSettings.Auto;
        /// <summary>
        /// Wrapped provider for dataSource; null until detection succeeds, and detected again only
        /// after it is set back to null.
        /// </summary>
        private IDataProvider dataProvider = null;
        private FieldMapCollection fieldMap = null;
        private string separator = null;
        /// <summary>
        /// Despite its name, this holds the converted Value column of the current record;
        /// rangeValue holds the FromValue column.
        /// </summary>
        internal double fromValue = 0.0;
        internal double rangeValue = 0.0;
        internal object label = null;
        private string labelText = null;
        /// <summary>
        /// -1 means no current record yet; reset to -1 by a rewind.
        /// </summary>
        internal int points = -1;
        internal int series = -1;
        /// <summary>
        /// Maps each distinct column-heading key to its series index in order of first appearance;
        /// survives rewinds and is emptied by PostColumnItems.
        /// </summary>
        private Hashtable seriesKeys = new Hashtable();
        private Hashtable pointKeys = new Hashtable();
        /// <summary>
        /// Per-series running point counter, used only with RowHeadingSettings.CompressedXValues.
        /// </summary>
        private Hashtable pointCounters = new Hashtable();
        private string nullColumnHeading = ResourceStrings.GetString("Other");
        private TypeCode valueType;
        private TypeCode fromValueType;
        private bool concatenateRowHeadings = false;
        internal bool seriesLoaded = false;
        internal bool pointsLoaded = false;
        private bool hasFromValue = false;
        private Type rowHeadingType;
        private bool forceRandomData = false;
        /// <summary>
        /// One handler instance is kept so that DetachDataChanged removes exactly the delegate
        /// AttachDataChanged added.
        /// </summary>
        private DataChangedEventHandler dataChangedHandler;
        private DataChangedEventHandler dataChanged;

        public CrosstabDataProvider()
        {
            this.dataChangedHandler = new DataChangedEventHandler(this.OnDataChanged);
        }

        public CrosstabDataProvider(object dataSource) : this()
        {
            this.DataSource = dataSource;
        }

        internal void DetachDataChanged()
        {
            // Subscribes or unsubscribes only when the wrapped provider advertises NotifyChanges.
            if ((this.dataProvider != null) && ((this.dataProvider.Flags & DataProviderFlags.NotifyChanges) != 0))
            {
                this.dataProvider.DataChanged -= this.dataChangedHandler;
            }
        }

        internal void AttachDataChanged()
        {
            if ((this.dataProvider != null) && ((this.dataProvider.Flags & DataProviderFlags.NotifyChanges) != 0))
            {
                this.dataProvider.DataChanged += this.dataChangedHandler;
            }
        }

        private void UpdateDataProvider(object source)
        {
            this.UpdateDataProvider(source, null);
        }

        private void UpdateDataProvider(object source, Chart chart)
        {
            // A provider is detected only once per DataSource. Setting a different DataSource
            // clears the existing provider so that it is detected again.
            if ((source != null) && (this.dataProvider == null))
            {
                this.DetachDataChanged();
                // Detach runs before the provider is replaced; it finds nothing here because the
                // field is null, but the attach after detection wires up the new provider.
                this.dataProvider = DataSourceSettings.DetectDataProvider(source, chart);
                this.AttachDataChanged();
            }
        }

        /// <summary>
        /// Gives each distinct row-heading key a stable point index: keys "Jan", "Feb", "Jan" give
        /// points 0, 1, 0. A repeated key reuses its index, so records for different series line up
        /// on the same point.
        /// </summary>
        private void SetPoint(object key)
        {
            if (this.pointKeys.ContainsKey(key))
            {
                this.points = (int)this.pointKeys[key];
            }
            else
            {
                this.points = this.pointKeys.Count;
                this.pointKeys.Add(key, this.points);
            }
            this.labelText = key.ToString();
            this.label = key;
        }

        /// <summary>
        /// Ignores the row key for indexing and numbers points per series instead: three rows of
        /// series A give 0, 1, 2 and two rows of series B give 0, 1. The key still becomes the
        /// label.
        /// </summary>
        private void SetCompressedPoint(object key, object seriesKey)
        {
            if (this.pointCounters.ContainsKey(seriesKey))
            {
                int num = (int)this.pointCounters[seriesKey];
                num = num + 1;
                this.points = num;
                this.pointCounters[seriesKey] = num;
            }
            else
            {
                this.pointCounters.Add(seriesKey, 0);
                this.points = 0;
            }
            this.labelText = key.ToString();
            this.label = key;
        }

        /// <summary>
        /// Same first-seen numbering as SetPoint, applied to column headings: "East", "West",
        /// "East" give series 0, 1, 0.
        /// </summary>
        private void SetSeries(object key)
        {
            if (this.seriesKeys.ContainsKey(key))
            {
                this.series = (int)this.seriesKeys[key];
            }
            else
            {
                this.series = this.seriesKeys.Count;
                this.seriesKeys.Add(key, this.series);
            }
        }

        /// <summary>
        /// Requires at least one RowHeading, one ColumnHeading and one Value mapping, and throws a
        /// localized Exception naming the first missing one. Several RowHeading entries are
        /// allowed.
        /// </summary>
        private void ValidateFieldMap()
        {
            bool rowFound = false;
            bool columnFound = false;
            bool valueFound = false;
            this.hasFromValue = false;
            foreach (FieldMap current in this.fieldMap)
            {
                if (current.Usage == FieldUsage.RowHeading)
                {
                    rowFound = true;
                }
                else if (current.Usage == FieldUsage.ColumnHeading)
                {
                    columnFound = true;
                }
                else if (current.Usage == FieldUsage.Value)
                {
                    valueFound = true;
                }
                else if (current.Usage == FieldUsage.FromValue)
                {
                    // hasFromValue is cleared before each validation, so a later map without
                    // FromValue drops the extra column.
                    this.hasFromValue = true;
                }
            }
            if (!rowFound)
            {
                throw new Exception(ResourceStrings.GetString("RowHeadingNotFound"));
            }
            if (!columnFound)
            {
                throw new Exception(ResourceStrings.GetString("ColumnHeadingNotFound"));
            }
            if (!valueFound)
            {
                throw new Exception(ResourceStrings.GetString("ValueHeadingNotFound"));
            }
        }

        /// <summary>
        /// Must run before Current, UseXValues and GetItemProperties, since those read the types
        /// and flags set here. Mappings whose name matches no property, compared
        /// case-insensitively, are skipped entirely.
        /// </summary>
        private void LoadFieldTypes()
        {
            this.ValidateFieldMap();
            bool rowHeadingFound = false;
            PropertyDescriptorCollection itemProperties = this.dataProvider.GetItemProperties();
            foreach (FieldMap current in this.fieldMap)
            {
                PropertyDescriptor descriptor = itemProperties.Find(current.Name, true);
                if (descriptor == null)
                {
                    continue;
                }
                TypeCode typeCode = Type.GetTypeCode(descriptor.PropertyType);
                FieldUsage usage = current.Usage;
                if (usage == FieldUsage.Value)
                {
                    this.valueType = typeCode;
                    continue;
                }
                switch (usage)
                {
                    case FieldUsage.FromValue:
                        this.fromValueType = typeCode;
                        break;

                    case FieldUsage.RowHeading:
                        // The first matched row heading sets the label type. Any further matched
                        // row heading switches to building string labels by concatenation.
                        if (!rowHeadingFound)
                        {
                            this.rowHeadingType = descriptor.PropertyType;
                            rowHeadingFound = true;
                        }
                        else
                        {
                            this.concatenateRowHeadings = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Converts a field value to double by its declared TypeCode, so the object must really
        /// hold that type or the unboxing cast fails. Example: true gives 1, a DateTime gives its
        /// OLE Automation date, and "1,234.5" parsed with en-US gives 1234.5. Unlisted codes give
        /// 0.
        /// </summary>
        private double ToDouble(TypeCode typeCode, object value)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    return ((bool)value) ? 1 : 0;

                case TypeCode.Char:
                    return (char)value;

                case TypeCode.SByte:
                    return (sbyte)value;

                case TypeCode.Byte:
                    return (byte)value;

                case TypeCode.Int16:
                    return (short)value;

                case TypeCode.UInt16:
                    return (ushort)value;

                case TypeCode.Int32:
                    return (int)value;

                case TypeCode.UInt32:
                    return (uint)value;

                case TypeCode.Int64:
                    return (long)value;

                case TypeCode.UInt64:
                    return (ulong)value;

                case TypeCode.Single:
                    return (float)value;

                case TypeCode.Double:
                    return (double)value;

                case TypeCode.Decimal:
                    return decimal.ToDouble((decimal)value);

                case TypeCode.DateTime:
                    return ((DateTime)value).ToOADate();

                case TypeCode.String:
                    return double.Parse((string)value, this.culture);
            }
            return 0.0;
        }

        /// <summary>
        /// Formats one row-heading part for concatenation in the configured culture. DateTime uses
        /// DateFormat, and a null format falls back to the general date pattern. Unlisted types use
        /// their plain ToString.
        /// </summary>
        private string FormatValue(object value, TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean:
                    return ((bool)value).ToString(this.culture);

                case TypeCode.Byte:
                    return ((byte)value).ToString(this.culture);

                case TypeCode.Int16:
                    return ((short)value).ToString(this.culture);

                case TypeCode.Int32:
                    return ((int)value).ToString(this.culture);

                case TypeCode.Single:
                    return ((float)value).ToString(this.culture);

                case TypeCode.Double:
                    return ((double)value).ToString(this.culture);

                case TypeCode.DateTime:
                    return ((DateTime)value).ToString(this.dateFormat, this.culture);
            }
            return value.ToString();
        }

        object IDataProvider.Current
        {
            get
            {
                if (this.dataProvider == null)
                {
                    return null;
                }
                // Collects the concatenated row heading when several row-heading fields are
                // mapped.
                StringBuilder builder = new StringBuilder(0x100);
                object rowHeading = null;
                object fromData = null;
                object valueData = null;
                object columnHeading = null;
                // These flags are cleared for each record and raised below when the value or the
                // required FromValue is null or DBNull.
                this.seriesLoaded = false;
                this.pointsLoaded = false;
                object item = this.dataProvider.Current;
                PropertyDescriptorCollection itemProperties = this.dataProvider.GetItemProperties();
                foreach (FieldMap current in this.fieldMap)
                {
                    PropertyDescriptor descriptor = itemProperties.Find(current.Name, true);
                    if (descriptor == null)
                    {
                        continue;
                    }
                    TypeCode typeCode = Type.GetTypeCode(descriptor.PropertyType);
                    // If a usage is mapped more than once, the last matching field's value wins.
                    object fieldValue = descriptor.GetValue(item);
                    switch (current.Usage)
                    {
                        case FieldUsage.Value:
                            valueData = fieldValue;
                            break;

                        case FieldUsage.FromValue:
                            fromData = fieldValue;
                            break;

                        case FieldUsage.ColumnHeading:
                            // A null column heading becomes DBNull.Value so it can still be a
                            // series key; PostColumnItems names that series with
                            // NullColumnHeading.
                            columnHeading = (fieldValue != null) ? fieldValue : DBNull.Value;
                            break;

                        case FieldUsage.RowHeading:
                            if (!this.concatenateRowHeadings)
                            {
                                rowHeading = fieldValue;
                            }
                            else if (fieldValue != null)
                            {
                                // Null parts are skipped and the separator goes only between
                                // non-empty parts. Example: "North" and 3 with separator " / "
                                // give "North / 3"; with no separator they give "North3".
                                if ((builder.Length != 0) && (this.separator != null) && (this.separator != ""))
                                {
                                    builder.Append(this.separator);
                                }
                                builder.Append(this.FormatValue(fieldValue, typeCode));
                            }
                            break;
                    }
                }

                // An empty builder means either no concatenation, or concatenation where every
                // part was null; in the second case rowHeading is still null and the record is
                // rejected.
                if (builder.Length == 0)
                {
                    if (rowHeading == null)
                    {
                        throw new Exception(ResourceStrings.GetString("RowHeadingRequired"));
                    }
                    if (rowHeading == DBNull.Value)
                    {
                        throw new Exception(ResourceStrings.GetString("NoNullValues"));
                    }
                }

                // Concatenated labels always use SetPoint, even under CompressedXValues.
                if (this.concatenateRowHeadings)
                {
                    this.SetPoint(builder.ToString());
                }
                else if (this.rowHeadingSettings != RowHeadingSettings.CompressedXValues)
                {
                    this.SetPoint(rowHeading);
                }
                else
                {
                    this.SetCompressedPoint(rowHeading, columnHeading);
                }

                this.SetSeries(columnHeading);

                // A null value leaves fromValue at its previous value and only raises
                // seriesLoaded.
                if ((valueData != null) && (valueData != DBNull.Value))
                {
                    this.fromValue = this.ToDouble(this.valueType, valueData);
                }
                else
                {
                    this.seriesLoaded = true;
                }

                // The conversion is skipped only when a FromValue column is mapped and the
                // record's value is missing; then pointsLoaded is raised instead.
                if (!this.hasFromValue || ((fromData != null) && (fromData != DBNull.Value)))
                {
                    this.rangeValue = this.ToDouble(this.fromValueType, fromData);
                }
                else
                {
                    this.pointsLoaded = true;
                }
                // The chart reads the current record through this object's descriptors rather than
                // through the source item.
                return this;
            }
        }

        FieldUsage IDataProviderEx.CurrentFieldUsage
        {
            get
            {
                // Fixed to NotUsed; the setter discards its value.
                return FieldUsage.NotUsed;
            }
            set
            {
            }
        }

        IDataProvider IDataProviderEx.DataProvider
        {
            get
            {
                return this.dataProvider;
            }
        }

        bool IDataProviderEx.ForceRandomData
        {
            get
            {
                return this.forceRandomData;
            }
            set
            {
                this.forceRandomData = value;
            }
        }

        object IDataProviderEx.GetDataSource(Chart chart)
        {
            // Detection here receives the chart, unlike the DataSource getter, which passes none.
            this.UpdateDataProvider(this.dataSource, chart);
            return this.dataSource;
        }

        void IDataProviderEx.SetDataSource(object source)
        {
            this.DataSource = source;
        }

        PropertyDescriptorCollection IDataProvider.GetItemProperties()
        {
            // Fixed order: Series, Point, Value, Label or XValue, and optionally FromValue at
            // index 4. It must match the map returned by TransformFieldMap.
            PropertyDescriptor[] properties = new PropertyDescriptor[this.hasFromValue ? 5 : 4];
            properties[0] = new CrosstabDescriptor("Series", typeof(int));
            properties[1] = new CrosstabDescriptor("Point", typeof(int));
            properties[2] = new CrosstabDescriptor("Value", typeof(double));
            // Concatenated headings are strings; otherwise the column keeps the first row-heading
            // field's type recorded by LoadFieldTypes.
            properties[3] = new CrosstabDescriptor((this.UseXValues ? "XValue" : "Label"), this.concatenateRowHeadings ? typeof(string) : this.rowHeadingType);
            if (this.hasFromValue)
            {
                properties[4] = new CrosstabDescriptor("FromValue", typeof(double));
            }
            return new PropertyDescriptorCollection(properties);
        }

        int IDataProvider.Position
        {
            get
            {
                // Reads always report -1, and only a write of -1 has any effect, acting as a
                // rewind of both this provider and the wrapped one.
                return -1;
            }
            set
            {
                if ((value != -1) || (this.dataProvider == null))
                {
                    return;
                }
                this.dataProvider.Position = -1;
                this.fromValue = 0.0;
                this.rangeValue = 0.0;
                this.label = null;
                this.labelText = null;
                this.points = -1;
                this.series = -1;
                // A rewind clears the point keys and pointCounters but not seriesKeys. That is
                // cleared elsewhere.
                this.pointKeys = new Hashtable();
                this.pointCounters = new Hashtable();
                this.seriesLoaded = false;
                this.pointsLoaded = false;
            }
        }

        int IDataProvider.Count
        {
            get
            {
                // -1 reports that the record count is not known in advance.
                return -1;
            }
        }

        bool IDataProvider.MoveNext()
        {
            if (this.dataProvider != null)
            {
                // Any exception from the wrapped provider ends iteration as if there were no more
                // records.
                try
                {
                    return this.dataProvider.MoveNext();
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        DataProviderFlags IDataProvider.Flags
        {
            get
            {
                // A constant set of capabilities; RequiredDataSize is what the Series and Points
                // setters below refer to.
                return (DataProviderFlags.RandomAccess | DataProviderFlags.RequiredDataSize | DataProviderFlags.NotifyChanges);
            }
        }

        private event DataChangedEventHandler DataChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.dataChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.dataChanged -= value;
            }
        }

        /// <summary>
        /// Re-raises the wrapped provider's change notification with this provider as sender, so
        /// chart subscribers see the crosstab and not the source.
        /// </summary>
        protected void OnDataChanged(object sender, DataChangedEventArgs e)
        {
            if (this.dataChanged != null)
            {
                this.dataChanged(this, e);
            }
        }

        event DataChangedEventHandler IDataProvider.DataChanged
        {
            add
            {
                this.dataChanged += value;
            }
            remove
            {
                this.dataChanged -= value;
            }
        }

        /// <summary>
        /// Decides between an XValue and a Label column. Concatenated headings always give labels;
        /// XValues and CompressedXValues always give x-values; otherwise only a DateTime row
        /// heading gives x-values, unless DatesAsLabels is set. Example: Auto with a DateTime
        /// heading gives XValue, and Auto with a string heading gives Label.
        /// </summary>
        private bool UseXValues
        {
            get
            {
                if (this.concatenateRowHeadings)
                {
                    return false;
                }
                if ((this.rowHeadingSettings == RowHeadingSettings.XValues) || (this.rowHeadingSettings == RowHeadingSettings.CompressedXValues))
                {
                    return true;
                }
                if (this.rowHeadingType != typeof(DateTime))
                {
                    return false;
                }
                return (this.rowHeadingSettings != RowHeadingSettings.DatesAsLabels);
            }
        }

        FieldMapCollection IDataProviderEx.TransformFieldMap(FieldMapCollection fields)
        {
            // The map is stored before the checks, so a later Current uses it even when null is
            // returned here.
            this.fieldMap = fields;
            // Without fields, a detected provider or a data source there is nothing to transform,
            // and null is returned without validation.
            if (FieldMapCollection.IsNullOrEmpty(this.fieldMap) || (this.dataProvider == null) || (this.dataSource == null))
            {
                return null;
            }
            // Validates the map and loads field types first; validation failures propagate as
            // exceptions to the caller.
            this.LoadFieldTypes();
            FieldMapCollection maps = new FieldMapCollection();
            maps.Add(new FieldMap("Series", FieldUsage.ColumnHeading));
            maps.Add(new FieldMap("Point", FieldUsage.RowHeading));
            maps.Add(new FieldMap("Value", FieldUsage.Value));
            if (!this.UseXValues)
            {
                maps.Add(new FieldMap("Label", FieldUsage.Label));
            }
            else
            {
                maps.Add(new FieldMap("XValue", FieldUsage.XValue));
            }
            if (this.hasFromValue)
            {
                maps.Add(new FieldMap("FromValue", FieldUsage.FromValue));
            }
            return maps;
        }

        PropertyDescriptorCollection IDataProviderEx.PostColumnItems()
        {
            // Array slots follow the series indices from SetSeries, so the column order matches
            // the order in which each series first appeared.
            PropertyDescriptor[] descriptorArray = new PropertyDescriptor[this.seriesKeys.Count];
            foreach (object key in this.seriesKeys.Keys)
            {
                int index = (int)this.seriesKeys[key];
                descriptorArray[index] = new CrosstabDescriptor((key != DBNull.Value) ? key.ToString() : this.nullColumnHeading, typeof(string));
            }
            // Emptying the table here is what lets the next pass renumber series from 0.
            this.seriesKeys = new Hashtable();
            return new PropertyDescriptorCollection(descriptorArray);
        }

        bool IDataProviderEx.DynamicSeriesIndex
        {
            get
            {
                // Series indices are fixed by first appearance, not assigned on the fly.
                return false;
            }
        }

        int IDataProviderEx.Series
        {
            get
            {
                return this.series;
            }
            set
            {
                // Indices come only from Current; setting them is rejected.
                throw new NotSupportedException("Needs DataProviderFlags.RequiredDataSize in IDataProvider.Flags");
            }
        }

        int IDataProviderEx.Points
        {
            get
            {
                return this.points;
            }
            set
            {
                throw new NotSupportedException("Needs DataProviderFlags.RequiredDataSize in IDataProvider.Flags");
            }
        }

        /// <summary>
        /// The getter detects a provider lazily when none exists yet. The setter compares by
        /// reference; only a different object drops the old provider and its subscription before
        /// detection runs again. A null source leaves no provider.
        /// </summary>
        public object DataSource
        {
            get
            {
                this.UpdateDataProvider(this.dataSource);
                return this.dataSource;
            }
            set
            {
                if (value != this.dataSource)
                {
                    this.DetachDataChanged();
                    this.dataProvider = null;
                }
                this.dataSource = value;
                this.UpdateDataProvider(this.dataSource);
            }
        }

        /// <summary>
        /// Null by default, which formats DateTime row headings with the culture's general pattern
        /// during concatenation.
        /// </summary>
        [DefaultValue((string) null)]
        public string DateFormat
        {
            get
            {
                return this.dateFormat;
            }
            set
            {
                this.dateFormat = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return this.culture;
            }
            set
            {
                this.culture = value;
            }
        }

        [DefaultValue(RowHeadingSettings.Auto)]
        public RowHeadingSettings RowHeadingSettings
        {
            get
            {
                return this.rowHeadingSettings;
            }
            set
            {
                this.rowHeadingSettings = value;
            }
        }

        /// <summary>
        /// Column name given to the series whose heading was null; defaults to the localized
        /// "Other" resource.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string NullColumnHeading
        {
            get
            {
                return this.nullColumnHeading;
            }
            set
            {
                this.nullColumnHeading = value;
            }
        }

        /// <summary>
        /// Inserted between concatenated row-heading parts; null or empty means the parts are
        /// joined directly.
        /// </summary>
        [DefaultValue((string) null)]
        public string Separator
        {
            get
            {
                return this.separator;
            }
            set
            {
                this.separator = value;
            }
        }

        /// <summary>
        /// Lets designer serialization describe an instance as a call to the parameterless
        /// constructor, and exposes the instance's properties for editing in a property grid.
        /// </summary>
        public class CrossTabConverter : TypeConverter
        {
            public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
            {
                if (destinationType == typeof(InstanceDescriptor))
                {
                    return true;
                }
                return base.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
            {
                if (destinationType == typeof(InstanceDescriptor))
                {
                    // No arguments are captured, and false marks the description as incomplete, so
                    // property values are serialized separately.
                    ConstructorInfo constructor = typeof(CrosstabDataProvider).GetConstructor(new Type[0]);
                    object[] arguments = new object[0];
                    return new InstanceDescriptor(constructor, arguments, false);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }

            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
            {
                // Returns the properties of the provider instance itself, filtered by the given
                // attributes.
                return TypeDescriptor.GetProperties(value, attributes);
            }

            public override bool GetPropertiesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
        }
    }
}
