/*
 * Binds a chart to an external data source and copies its records into the chart's data store.
 * Setting DataSource picks an IDataProvider for the value, subscribes to its change event when the
 * provider offers one, and then binds now, fills random data, or only repaints. RefreshChart wraps
 * BindData in the chart's BeginUpdate/EndUpdate and the Updating flag, so change events raised
 * while reading cause no extra repaint. BindData positions the provider, counts field usages,
 * sizes the data store, copies each record into value, X, from-value and label arrays, and then
 * writes series legends. The Transpose style swaps roles, so that each record becomes a series
 * instead of a point.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// The converter lets a property grid expand the settings in place.
	/// </summary>
	[ TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class DataSourceSettings : IPersistable, IAssignDataProvider
	{
		/// <summary>
		/// The handler is created once so that UnhookDataChanged removes the same delegate instance
		/// that HookDataChanged added.
		/// </summary>
		public DataSourceSettings()
		{
			dataChangedHandler = new DravoTec.WinForms.Internal.DataChangedEventHandler(Invalidate);
			style = DataSourceStyles.RewindBeforeReading;
		}

		internal DataSourceSettings(Chart chart) : this()
		{
			this.chart = chart;
		}

		#region IPersistable Members
		/// <summary>
		/// Flags falls back to RewindBeforeReading, which matches the constructor default, and the
		/// field maps go through the persister with the CollectionClone flag.
		/// </summary>
		void DravoTec.WinForms.Internal.IPersistable.Serialize( Boolean bSerialize, DravoTec.WinForms.Internal.IPersistBase persist )
		{
			persist.Serialize( "LabelSeparator", ref labelSeparator );
			style = (DataSourceStyles)persist.Serialize( "Flags", style, DataSourceStyles.RewindBeforeReading );

			fieldMaps = (FieldMapCollection)persist.Serialize( "Fields", fieldMaps, "FieldMapCollection", ObjFlags.CollectionClone );
		}
		#endregion

		internal void SetChart( Chart chart ) { this.chart = chart; }

		#region IAssignDataProvider Members
		/// <summary>
		/// Stores the provider as given, without hooking its change event and without detecting one
		/// from the data source.
		/// </summary>
		DravoTec.WinForms.Internal.IDataProvider DravoTec.WinForms.Internal.IAssignDataProvider.DataProvider
		{
			set
			{
				dataProvider = value;
			}
		}
		#endregion

		internal DravoTec.WinForms.Internal.IDataProvider DataProvider
		{
			get 
			{ 
				return dataProvider;
			}
		}

		/// <summary>
		/// Falls back to detecting a provider from the current data source but does not cache it;
		/// an extended provider that exposes an inner provider yields that inner one.
		/// </summary>
		internal DravoTec.WinForms.Internal.IDataProvider GetDataProvider()
		{
			IDataProvider provider = dataProvider;
			if (dataProvider == null)
				provider = DetectDataProvider(dataSource, chart);

			IDataProviderEx ex = provider as IDataProviderEx;
			if (ex != null && ex.DataProvider != null)
				return ex.DataProvider;
			
			return provider;
		}

		/// <summary>
		/// Unhooking before replacing stops the old provider from invalidating this chart, and the
		/// new provider is hooked only if it raises change events.
		/// </summary>
		internal void RefreshDataProvider()
		{
			UnhookDataChanged();
			dataProvider = DetectDataProvider(dataSource, chart);
			HookDataChanged();
		}

		/// <summary>
		/// Tries, in order: a source that is already a provider, a data reader, a binding manager
		/// from the chart's BindingContext, then DataTable, DataView and DataSet. Because the
		/// binding manager step comes first, tables and views reach the table providers only when
		/// there is no chart or the lookup yields no manager.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static IDataProvider DetectDataProvider( Object dataSource, Chart chart )
		{
			if ( dataSource == null )
				return null;
			
			IDataProvider dp = dataSource as IDataProvider;
			if (dp != null)
			{
				IDataProviderEx ex = dp as IDataProviderEx;
				if (ex != null && chart != null)
				{
					// The binding manager for the underlying source is looked up in the chart's
					// context but not kept; the source itself is returned as the provider.
					Object data=ex.GetDataSource( chart );
					_getBindingManager( data, chart );
				}
				return dp;
			}

			System.Data.IDataReader dr = dataSource as System.Data.IDataReader;
			if (dr != null)
				return new DataReaderProvider(dr);

			if (chart != null)
			{
				BindingManagerBase bm = _getBindingManager(dataSource, chart);
				if (bm != null)
					return new BindingManagerDataProvider( bm, dataSource );
			}

			DataTable dt = dataSource as System.Data.DataTable;
			if (dt != null)
				return new DataTableProvider(dt);

			DataView dv = dataSource as System.Data.DataView;
			if (dv != null)
				return new DataViewProvider(dv);

			DataSet ds = dataSource as System.Data.DataSet;
			// A DataSet is bound through its first table only.
			if (ds != null)
				return new DataTableProvider(ds.Tables[0]);
	
			return null;
		}

		/// <summary>
		/// Returns null when the control has no BindingContext or the source is null.
		/// </summary>
		private static BindingManagerBase _getBindingManager(Object mds, System.Windows.Forms.Control chart)
		{
			BindingManagerBase cm = null;
			BindingContext bc = chart.BindingContext;
			if ((bc != null) && (mds != null))
				cm = bc[mds];
			return cm;
		}

		/// <summary>
		/// Converts a field value to double by unboxing it as the type the code names. Booleans
		/// give 1 or 0, for example true becomes 1. Dates become OLE Automation dates. Strings are
		/// parsed with the chart's culture. Any other type code, such as Object, gives 0.
		/// </summary>
		private double _xy_from_dataitem( System.TypeCode typeCode, Object i )
		{
			switch ( typeCode ) 
			{ 
				case TypeCode.Boolean: 
					return (bool)i ? 1 : 0; 
				case TypeCode.Byte: 
					return (byte)i; 
				case TypeCode.Char: 
					return (char)i; 
				case TypeCode.Decimal: 
					return decimal.ToDouble((decimal)i); 
				case TypeCode.Double: 
					return (double)i; 
				case TypeCode.Int16: 
					return (short)i; 
				case TypeCode.Int32: 
					return (int)i; 
				case TypeCode.Int64: 
					return (long)i; 
				case TypeCode.SByte: 
					return (sbyte)i; 
				case TypeCode.Single: 
					return (float)i; 
				case TypeCode.String: 
					return Double.Parse((string)i, chart.Culture); 
				case TypeCode.DateTime: 
					return ((DateTime)i).ToOADate();
				case TypeCode.UInt16: 
					return (ushort)i; 
				case TypeCode.UInt32: 
					return (uint)i;
				case TypeCode.UInt64: 
					return (ulong)i;
			} 
			return 0; 
		}

		/// <summary>
		/// Produces label text. A DateTime uses the short date string when the X axis format value
		/// is below 5, and the axis format with its culture otherwise. Other types use ToString.
		/// </summary>
		private static string _xy_from_dataitem( System.TypeCode typeCode, Object i, Axis axisX)
		{
			switch ( typeCode ) 
			{ 
				case TypeCode.DateTime: 
					DateTime dt = (DateTime)i;
					ValueFormat oXFormat = axisX.LabelsFormat;
					if ((int)oXFormat.Format < 5)
						return dt.ToShortDateString();
					else
						return oXFormat.FormatDateTime( dt, oXFormat.Culture );
				case TypeCode.String: 
					return (string)i; 
			} 
			return i.ToString();
		}

		/// <summary>
		/// Change events that arrive while RefreshChart is reading are ignored, so one bind does
		/// not trigger repaints for its own reads.
		/// </summary>
		private void Invalidate( Object sender, DravoTec.WinForms.Internal.DataChangedEventArgs e )
		{
			if ((state & SettingsState.Updating) == 0)
				chart.RepaintFor( RepaintFlags.RecalcLabels | RepaintFlags.RecalcLimits );
		}

		internal void UnhookDataChanged()
		{
			if (dataProvider != null && ((dataProvider.Flags & DataProviderFlags.ChangedEvent) != 0))
				dataProvider.DataChanged -= dataChangedHandler;
		}

		/// <summary>
		/// Calls must be paired with UnhookDataChanged, because hooking twice would subscribe the
		/// handler twice.
		/// </summary>
		internal void HookDataChanged()
		{
			if (dataProvider != null && ((dataProvider.Flags & DataProviderFlags.ChangedEvent) != 0))
				dataProvider.DataChanged += dataChangedHandler;
		}

		/// <summary>
		/// The finally block clears Updating and calls EndUpdate even when binding throws, so the
		/// chart never stays in update mode.
		/// </summary>
		internal void RefreshChart()
		{
			chart.BeginUpdate();

			state |= SettingsState.Updating;
			try
			{
				BindData();
			}
			finally
			{
				state &= ~SettingsState.Updating;

				chart.EndUpdate();
			}
		}

		private void BindData()
		{
			IDataEx data;
			if (dataProvider == null)
				return;

			// Records are written into the raw data store; the derived Data store is cleared
			// alongside it only when it is a different object.
			data = ((IDualData)chart).RawData;

			FieldMapCollection fields;
			PropertyDescriptorCollection properties;
			int position;
			if (!PreBind( out fields, out properties, out position ))
			{
				data.Clear();
				IDataEx refData = ((IDualData)chart).Data;
				if (data != refData)
					refData.Clear();

				IDataProviderEx ex = dataProvider as IDataProviderEx;
				// When there is nothing to read, design mode or a provider that asks for it shows
				// random data instead of an empty chart.
				if (chart.IsDesignMode || (ex != null && ex.ForceRandomData))
					chart.RandomData.Update();
				return;
			}

			FieldCounts counts = new FieldCounts(fields, properties);

			// Unless KeepScale is set, the axes scale is reset so that it fits the new values.
			if ((style & DataSourceStyles.KeepScale) == 0)
				((IDataAmbient)chart).ResetAxesScale();

			_updateLabelsFormat(counts);

			// Conditional attributes are suspended while values are written and then recalculated
			// once after the commit.
			if (chart.ShouldSerializeConditionalAttributes())
				chart.ConditionalAttributes.SuspendUpdate();
			
			bool transposed;
			_resolvePointsAndSeries(data, counts, out transposed);

			bindingData( data, fields, properties, counts, transposed);
			bindingSeries( data, fields, properties, transposed);
			
			data.CommitChanges();

			if (chart.ShouldSerializeConditionalAttributes())
			{
				chart.ConditionalAttributes.ResumeUpdate();	
				chart.ConditionalAttributes.Recalculate();
			}

			// Restores the position recorded by PreBind: -1 when rewinding, otherwise the position
			// the provider had before reading.
			dataProvider.Position = position;
		}

		/// <summary>
		/// Leaves the provider on the first record and returns false when there is none. Field maps
		/// may be transformed by an extended provider. When no maps exist, maps are generated from
		/// the item's property descriptors.
		/// </summary>
		private bool PreBind( out FieldMapCollection transformedFields , out PropertyDescriptorCollection properties, out int position)
		{
			transformedFields = fieldMaps; 
			properties = null;
			IDataProviderEx provEx = dataProvider as IDataProviderEx;

			if ( provEx != null )
				transformedFields = provEx.TransformFieldMap( fieldMaps );

			position = -1;
			if ((style & DataSourceStyles.RewindBeforeReading) != 0)
				dataProvider.Position = -1;
			else
				position = dataProvider.Position;

			if (!dataProvider.MoveNext())
				return false;

			properties = dataProvider.GetItemProperties();
			
			if (transformedFields == null || transformedFields.Count == 0)
			{
				transformedFields = new FieldMapCollection(this);
				transformedFields.LoadFromDescriptors(properties);
			}

			return true;
		}

		private void _resolvePointsAndSeries(IDataEx data, FieldCounts counts, out bool transposed)
		{
			// Exactly one X field with several value fields forces a non-transposed layout even
			// when Transpose is set.
			transposed = ((style & DataSourceStyles.Transpose) != 0);
			if (counts.XValueCount == 1 && counts.ValueCount > 1)
				transposed = false;

			int count = dataProvider.Count;
			int s,p;
			// Example with 3 value fields and a provider Count of 10: transposed gives 10 series
			// of 3 points, non-transposed gives 3 series of 10 points. A Count of -1 gives 1
			// series when transposed, and 0 points otherwise.
			if ( transposed )
			{
				s = (count == -1) ? 1 : count;
				p = counts.ValueCount;
			}
			else
			{
				s = counts.ValueCount;
				if (count != -1)
					p = dataProvider.Count;
				else
					p = 0;
			}

			IDataProviderEx ex = dataProvider as IDataProviderEx;
			if (ex != null && (dataProvider.Flags & DataProviderFlags.RequiredDataSize) != 0)
			{
				ex.Series = s;
				ex.Points = p;
			}

			data.Clear();
			data.Series = s;
			data.Points = p;
		}

		/// <summary>
		/// If any X or label field holds DateTime, the X axis switches to a date format. Otherwise
		/// an existing date format is reset to None.
		/// </summary>
		private void _updateLabelsFormat(FieldCounts counts)
		{
			Axis axisX = chart.AllSeries.AxisX;
			if (counts.HasDateTime)
			{
				if (!axisX.LabelsFormat.IsDateTime)
					axisX.LabelsFormat.Format = AxisFormat.Date;
			}
			else if (axisX.LabelsFormat.IsDateTime)
				axisX.LabelsFormat.Format = AxisFormat.None;
		}

		/// <summary>
		/// Fills the series legend, or the values legend when transposed. Nothing is written when
		/// KeepSeriesLegend is set or the provider lacks the ColumnNames flag.
		/// </summary>
		private void bindingSeries(IDataEx data, FieldMapCollection feed, PropertyDescriptorCollection props, Boolean transposed)
		{
			DataProviderFlags flags = dataProvider.Flags;
			if (( style & DataSourceStyles.KeepSeriesLegend) != 0)
				return;
			if ((flags & DataProviderFlags.ColumnNames) == 0)
				return;

			IDataProviderEx provEx = dataProvider as IDataProviderEx;
			_extractAttributeInfo((IData)data);

			ILabelCollection labelArray;
			if ( transposed )
				labelArray = data.GetValuesLegend(false);
			else
				labelArray = data.GetSeriesAttributes();

			labelArray.Clear();

			if (provEx == null)
				props = null;
			else
			{
				// Column items supplied by an extended provider name the legend slots in order,
				// and the field maps are then skipped.
				props = provEx.PostColumnItems();
				if (props != null)
				{
					int iseries = 0;
					IEnumerator ienum = props.GetEnumerator();
					try
					{
						while (ienum.MoveNext())
						{
							PropertyDescriptor pd = (PropertyDescriptor) ienum.Current;
							labelArray[iseries++] = pd.DisplayName;
						}
					}
					finally
					{
						IDisposable pVar = ienum as IDisposable;
						if (pVar != null)
							pVar.Dispose();
					}
					feed = null;
				}
			}

			if (feed == null)
				return;

			int seriesIndex = 0;
			IEnumerator fieldEnum = ((IEnumerable)feed).GetEnumerator();
			try
			{
				// Otherwise each Value field, in map order, takes the next legend slot with its
				// map's display name.
				while (fieldEnum.MoveNext())
				{
					FieldMap fm = (FieldMap) fieldEnum.Current;
					if (fm.Usage != FieldUsage.Value)
						continue;

					string displayName = fm.DisplayName;
					if (props != null)
					{
						PropertyDescriptor pd = props.Find( fm.Name, true );
						if (pd != null)
							displayName = pd.DisplayName;
					}

					labelArray[seriesIndex++] = displayName;
				}
			}
			finally
			{
				IDisposable pVar = fieldEnum as IDisposable;
				if (pVar != null)
					pVar.Dispose();
			}
		}
		
		/// <summary>
		/// Copies every record into the chart arrays. It uses a do-while because PreBind has
		/// already moved to the first record. Non-transposed example with fields X, V1, V2: record
		/// r writes x[0,r], y[0,r] and y[1,r]. When transposed, record r becomes series r and its
		/// value fields fill points 0 and 1.
		/// </summary>
		private void bindingData(IDataEx data, FieldMapCollection feed, PropertyDescriptorCollection props, FieldCounts counts, Boolean transposed)
		{
			Axis axisX = chart.AllSeries.AxisX;

			IDataProviderEx provEx = dataProvider as IDataProviderEx;
			bool advance;
			// When an extended provider reports no dynamic series index, value and X fields do not
			// advance the indices; only heading fields and the per-record step move them.
			if (provEx != null)
				advance = provEx.DynamicSeriesIndex;
			else
				advance = true;

			TypeCode dbnull = System.Type.GetTypeCode(DBNull.Value.GetType());
			IDataArray xArray, fromArray, yArray;
			ILabelCollection labelArray, fromLArray;
			this._getXY(data, counts, transposed, out yArray, out xArray, out fromArray, out labelArray, out fromLArray );
			
			System.Text.StringBuilder lb = new System.Text.StringBuilder(512);
			System.Text.StringBuilder flb = new System.Text.StringBuilder(512);

			int seri=0, pointIndex=0;
			int xSeri=0, xPointIndex=0;
			int labelIndex=0;

			do
			{
				object current = dataProvider.Current;
				IEnumerator ienum = ((IEnumerable)feed).GetEnumerator();
				try
				{
					while (ienum.MoveNext())
					{
						FieldMap fm = (FieldMap)ienum.Current;
						// Fields missing from the item's properties are skipped and do not advance
						// any index.
						PropertyDescriptor pd = props.Find(fm.Name,true);
						if (pd == null)
							continue;

						TypeCode curTypeCode = System.Type.GetTypeCode( pd.PropertyType );

						if (provEx != null)
							provEx.CurrentFieldUsage = fm.Usage;

						// A null or DBNull value counts as a domain error.
						Object val = pd.GetValue( current );

						bool domainError;
						if (val!=null)
							domainError = ( System.Type.GetTypeCode( val.GetType()) == dbnull );
						else
							domainError = true;

						switch ( fm.Usage ) 
						{ 
							case FieldUsage.Value: 
								// A null or DBNull field is never converted; the point gets Chart.Hidden
								// instead, while a FromValue field in the same case gets 0.
								yArray[seri,pointIndex] = domainError? Chart.Hidden : _xy_from_dataitem( curTypeCode, val );
								if (advance)
								{
									if (transposed)
										pointIndex++;
									else
										seri++;
								}
								break;
							case FieldUsage.XValue: 
								xArray[xSeri,xPointIndex] = domainError? Chart.Hidden : _xy_from_dataitem( curTypeCode, val );
								if (advance)
								{
									if (transposed)
										xPointIndex++;
									else
										xSeri++;
								}
								break;
							// From-values take the current indices without advancing them, so with
							// fields V1, From, V2 the from-value lands on the slot V2 fills.
							case FieldUsage.FromValue:
								fromArray[seri,pointIndex] = domainError? 0 : _xy_from_dataitem( curTypeCode, val );
								break;
							case FieldUsage.Label: 
								if (!domainError && labelArray != null)
								{
									string t  = _xy_from_dataitem( curTypeCode, val, axisX);
									// A single label field in the non-transposed layout writes
									// directly. Otherwise texts are joined with LabelSeparator,
									// for example North and Q1 become "North - Q1", and the result
									// is stored after the record.
									if (counts.LabelCount == 1 && !transposed)
										labelArray[labelIndex] = t;
									else
									{
										if ( lb.Length != 0 )
											lb.Append(LabelSeparator);
										lb.Append(t);
									}
								}
								break; 
							case FieldUsage.KeyLabel:
								if (!domainError && fromLArray != null)
								{
									String t  = _xy_from_dataitem( curTypeCode, val, axisX);
									if (counts.KeyLabelCount == 1 && !transposed)
										fromLArray[labelIndex] = t;
									else
									{
										if (flb.Length != 0)
											flb.Append(LabelSeparator);
										flb.Append(t);
									}
								}
								break;
							// A column heading sets the series index from the field's numeric
							// value, truncated to int.
							case FieldUsage.ColumnHeading:
								seri = xSeri = (int)this._xy_from_dataitem( curTypeCode, val );
								break;
							// A row heading sets the point and label index for the rest of the
							// record.
							case FieldUsage.RowHeading:
								int p = (int)this._xy_from_dataitem( curTypeCode, val );
								xPointIndex = p;
								pointIndex = p;
								labelIndex = p;
								break;
						}
					}
				}
				finally
				{
					// Dispose plug for data that contains inner enumerators
					IDisposable pVar=ienum as IDisposable;
					if(pVar != null)
						pVar.Dispose();
				}

				// When transposed, each record adds a series, so the series attributes are synced
				// with the data every record.
				if (transposed)
					_extractAttributeInfo((IData)data);

				if (labelArray != null && (counts.LabelCount > 1 || (counts.LabelCount == 1 && transposed)))
				{
					labelArray[labelIndex] = lb.ToString();
					lb.Length = 0;
				}

				if (fromLArray != null && (counts.KeyLabelCount > 1 || (counts.KeyLabelCount == 1 && transposed)))
				{
					fromLArray[labelIndex] = flb.ToString();
					flb.Length = 0;
				}

				// Moves to the next series when transposed, or the next point otherwise, and
				// resets the other index to 0.
				if ( transposed )
				{
					seri ++; 
					xSeri ++; 
					pointIndex = xPointIndex = 0;
				}
				else
				{
					pointIndex++; 
					xPointIndex++; 
					xSeri = seri = 0; 
				}
				labelIndex++;
			}
			while (dataProvider.MoveNext());
		}

		/// <summary>
		/// X and from-value arrays are null when no field of that usage exists. The X array is
		/// marked Shared when there is exactly one X field. With KeepLabels both label collections
		/// stay null, so label fields are skipped. When transposed, both label collections refer to
		/// the series attributes.
		/// </summary>
		private void _getXY(IDataEx data, FieldCounts counts, 
			bool transposed, out IDataArray yArray, out IDataArray xArray, out IDataArray fromArray, out ILabelCollection labelArray, out ILabelCollection fromLArray)
		{
			yArray = data.Y;
			if (counts.XValueCount > 0)
			{
				xArray = data.X;
				xArray.Shared = ( counts.XValueCount == 1 );
			}
			else
			{
				xArray = null;
			}

			if (counts.FromValueCount > 0)
			{
				fromArray = data.YFrom;
			}
			else
			{
				fromArray = null;
			}

			labelArray = fromLArray = null;
			if ((style & DataSourceStyles.KeepLabels) == 0)
			{
				labelArray = transposed? data.GetSeriesAttributes() : data.GetValuesLegend(false);
				labelArray.Clear();
				
				fromLArray = transposed? data.GetSeriesAttributes() : data.GetValuesLegend(true);
				fromLArray.Clear();
			}
		}

		/// <summary>
		/// Brings the series attributes in line with the current series count of the data.
		/// </summary>
		private static void _extractAttributeInfo(IData data)
		{
			data.GetSeriesAttributes().SyncWithData(data);
		}

		/// <summary>
		/// Finds a DataTable behind a table or a BindingSource: first the table of its DataView
		/// list, otherwise the DataSet table named by DataMember, or the first table when
		/// DataMember is empty.
		/// </summary>
		private static DataTable _transformData(Object dataSource)
		{
			System.Data.DataTable dt = dataSource as System.Data.DataTable;
			if (dt != null)
				return dt;

			System.Windows.Forms.BindingSource ds = dataSource as System.Windows.Forms.BindingSource;
			if (ds == null)
				return null;

			System.Data.DataView dv = ds.List as System.Data.DataView;
			if (dv != null)
				return dv.Table;

			System.Data.DataSet data = ds.DataSource as System.Data.DataSet;
			if (data == null)
				return null;
			if (!string.IsNullOrEmpty(ds.DataMember))
				return data.Tables[ds.DataMember];
			return data.Tables[0];
		}
		
		/// <summary>
		/// Rereads through the current provider without detecting a new one.
		/// </summary>
		public void ReloadData()
		{
			RefreshChart();
		}

		[ DesignerSerializationVisibility (DesignerSerializationVisibility.Content), 
		Browsable(false) ]
		public FieldMapCollection Fields
		{
			// The collection is created on first read, so the getter never returns null.
			get
			{
				if (fieldMaps == null)
					fieldMaps = new FieldMapCollection(this);
				return fieldMaps; 
			}
		}

		[ DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden), 
		Browsable(false) ]
		public DataSourceStyles Style
		{
			get { return style; }
			set { style = value; }
		}
	
		/// <summary>
		/// Replaces the provider without hooking change events and without refreshing the chart.
		/// </summary>
		internal void SetDataSource(Object source)
		{
			dataSource = source;
			dataProvider = DetectDataProvider( dataSource, chart );
		}

		[ Browsable(false) ]
		[ DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden) ]
		public Object DataSource
		{
			get
			{
				return dataSource;
			}
			// Binding happens at once when a table with rows can be found, or when the provider is
			// not a BindingManagerDataProvider, or when it lacks DelayReadToBind. So only a
			// delayed binding-manager provider without table rows waits.
			set
			{
				Object old = dataSource;
				state &= ~SettingsState.Pending;
				bool bind = false;
				DataTable dt = null;

				dt = _transformData(value);
				if (dt == null)
				{
					DataView dv = value as DataView;
					if (dv != null)
						dt = dv.Table;
					else
						dt = value as DataTable;
				}

				if (dt != null && dt.Rows.Count != 0)
					bind = true;

				dataSource = value;
				RefreshDataProvider();

				if (dataProvider != null)
				{
					if (!(dataProvider is BindingManagerDataProvider))
						bind = true;
					if ((dataProvider.Flags & DataProviderFlags.DelayReadToBind) == 0)
						bind = true;
				}

				// Marker table names from the wizard are handled first: one only fills random
				// data, the other replaces the source with the table's "Data" extended property
				// and binds it.
				string tableName = (dt != null) ? dt.TableName : "";
				if (tableName == "DravoTec.Wizard.DataTable")
				{
					chart.RandomData.Update();
					return;
				}

				if (tableName == "DravoTec.Wizard.DesignData")
				{
					dataSource = dt.ExtendedProperties["Data"];
					RefreshDataProvider();
					RefreshChart();
					return;
				}

				if (bind)
				{
					RefreshChart();
					return;
				}

				// In design mode with nothing to bind, the chart is told when an earlier source is
				// being replaced, and random data is shown.
				if (chart.IsDesignMode)
				{
					if (old != null)
						((IDataAmbient)chart).ChangeDataSourceAtDesignTime();
					chart.RandomData.Update();
					return;
				}

				chart.RepaintFor( RepaintFlags.RecalcLabels | RepaintFlags.RecalcLimits );
			}
		}

		[ DefaultValue( DataSourceSettings.DefaultLabelSeparator ) ]
		public string LabelSeparator
		{
			// A null separator falls back to " - ", so setting null restores the default.
			get { return labelSeparator ?? DefaultLabelSeparator; } 
			set { labelSeparator = value; } 
		}

		/// <summary>
		/// Counts field usages for sizing and label handling. HasDateTime is set by the first X or
		/// Label field whose property type is DateTime, and the descriptor lookup stops once one is
		/// found.
		/// </summary>
		private class FieldCounts
		{
			public readonly int ValueCount;
			public readonly int XValueCount;
			public readonly bool HasDateTime;
			public readonly int FromValueCount;
			public readonly int LabelCount;
			public readonly int KeyLabelCount;

			public FieldCounts(FieldMapCollection fields, PropertyDescriptorCollection props)
			{
				foreach (FieldMap fm in fields)
				{
					bool checkDate = false;
					switch ( fm.Usage )
					{
						case( FieldUsage.Value ): ValueCount ++; break;
						case( FieldUsage.KeyLabel ): KeyLabelCount ++; break;
						case ( FieldUsage.XValue ): XValueCount ++; checkDate = true; break;
						case ( FieldUsage.FromValue ): FromValueCount ++; break;
						case ( FieldUsage.Label ): LabelCount ++; checkDate = true; break;
					}

					if (!checkDate || HasDateTime)
						continue;

					PropertyDescriptor pd = props.Find(fm.Name, true);
					if (( pd != null ) && ( Type.GetTypeCode(pd.PropertyType) == TypeCode.DateTime ))
						HasDateTime = true;
				}
			}
		}

		private Chart chart;

		private Object dataSource;
		private DravoTec.WinForms.Internal.IDataProvider dataProvider;

		private DravoTec.WinForms.Internal.DataChangedEventHandler dataChangedHandler;
		private SettingsState state;

		private FieldMapCollection fieldMaps;

		/// <summary>
		/// Bit flags combined in state; Updating is set only for the duration of RefreshChart.
		/// </summary>
		private enum SettingsState
		{
			Updating = 1,
			Pending = 2,
		}

		private DataSourceStyles style;
		
		private string labelSeparator;
		private const string DefaultLabelSeparator = " - ";
	}
	
}
