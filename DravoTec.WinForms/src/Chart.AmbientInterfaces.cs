/*
 * Implements the chart's side of the internal host interfaces, through which axes, data stores,
 * the frame, link handling and the legend query the chart and report changes back to it. Two data
 * references drive most members: dataValues holds the raw data and dataValues2 the shown data, and
 * they point at the same object until dual mode gives the shown data its own clone. The legend
 * item list is built once and cached in legendBoxItems until ReloadLegendBox clears it. Most
 * change notifications end by asking for a repaint with flags naming what must be recomputed.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Data.Common;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms
{
	public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartConfig
	{
		#region IAmbient Members

		void IAmbient.PrepareGraphics(IGraphicsEx g)
		{
			// A local copy is masked so the stored smoothFlags keep both bits and apply again once
			// high contrast is turned off.
			SmoothFlags flags = this.smoothFlags;
			if(ChartHelpers.IsHighContrast())
			{
				// In high-contrast mode, smoothing mode and text rendering hint are left out
				// of the flags applied to the graphics.
				flags &= ~(SmoothFlags.SmoothingMode | SmoothFlags.TextRenderingHint);
			}
			g.Smooth = flags;
		}

		DravoTec.WinForms.Internal.Highlight.IHighlightManager IAmbient.HighlightManager
		{
			get
			{
				return highlightAttributes;
			}
		}

        /// <summary>
        /// Internal use only
        /// </summary>
        ILegendItemCollection[] IAmbient.LegendBoxItems
        {
            get
            {
                // The array is built on the first read after the cache was cleared, in a fixed
                // order: Series, conditional attributes, AxisX, then per-axis custom grid lines
                // and sections, custom legend items, and the gallery type. Example: with no
                // conditional attributes, no axis grid lines or sections, no custom items and a
                // gallery type that is not a legend collection, the result holds just Series and
                // AxisX.
                if (legendBoxItems == null)
                {
                    ArrayList al = new ArrayList();

                    al.Add(this.Series);

                    // Conditional Attributes
                    if (conditionalAttributes != null)
                    {
                        al.Add(conditionalAttributes);
                    }

                    al.Add(this.AxisX);
                    Axis[] axes = GetAxes(true);
                    for (int ii = 0; ii < axes.Length; ++ii)
                    {
                        Axis ax = axes[ii];

                        // Axis collections are added only when their ShouldSerialize test returns
                        // true.
                        if (ax.ShouldSerializeCustomGridLines())
                        {
                            al.Add(ax.CustomGridLines);
                        }

                        if (ax.ShouldSerializeSections())
                        {
                            al.Add(ax.Sections);
                        }
                    }

                    if (legendBox != null && legendBox.ShouldSerializeCustomItems())
                    {
                        al.Add(legendBox.CustomItems);
                    }

                    ILegendItemCollection montage = null;

                    // The gallery type joins the list only when it also implements
                    // ILegendItemCollection.
                    if (globalAttributes.GalleryType != null && (montage = globalAttributes.GalleryType as ILegendItemCollection) != null)
                    {
                        al.Add(montage);
                    }

                    legendBoxItems = new ILegendItemCollection[al.Count];
                    al.CopyTo(legendBoxItems);
                }

                return legendBoxItems;
            }
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        void IAmbient.ReloadLegendBox()
        {
            // Nulling the cache makes the next LegendBoxItems read rebuild it, so call this after
            // any change that adds or removes the collections gathered there.
            legendBoxItems = null;
        }

		void IAmbient.UpdateScaleInfo(IGraphicsEx graphics, bool horizontal, Rectangle rc)
		{
			// The rectangle is used only for horizontal layouts with a non-empty rectangle.
			// Because rc arrives by value, any change ComputeChartBounds makes through ref stays
			// local.
			if(horizontal && !rc.IsEmpty)
			{
				this.ComputeChartBounds(graphics, horizontal, ref rc);
				return;
			}
			this.ComputeBounds(graphics, horizontal);
		}

		bool IAmbient.RightToLeft
		{
			get
			{
				return ChartHelpers.IsRightToLeft(this.Culture);
			}
		}

		void IAmbient.RemoveSeriesAttributes(int index)
		{
			// When no series attributes were ever created there is nothing to renumber, so the
			// call does nothing.
			if(this.seriesAttributes != null)
			{
				this.seriesAttributes.RemoveAtAndRenumber(index);
			}
		}

		void IAmbient.AfterUserChange()
		{
			this.RaiseChangedByUser();
		}

        /// <summary>
        /// internal use only
        /// </summary>
		bool IAmbient.HasEvent
		{
			get
			{
				return ((this.stateFlags & ChartState.g) != 0);
			}
		}

        /// <summary>
        /// Internal use only
        /// </summary>
		bool IAmbient.HasExtensions
		{
			get
			{
				return (this.extensions != null && this.extensions.Count > 0);
			}
		}
		#endregion

		#region IDataAmbient Members
		bool IDataAmbient.FitNewValue(Axis axis, int series, int point, double value)
		{
			// The result is the axis's ExtendRange result, while conditional attributes are
			// updated against the shown data either way.
			bool fit = axis.ExtendRange(value);
			if(this.conditionalAttributes != null)
			{
				this.conditionalAttributes.UpdatePoint(this.dataValues2, series, point);
			}
			return fit;
		}

		void IDataAmbient.DataSizeChanged(DravoTec.WinForms.Internal.IData data)
		{
			// The data argument is ignored, and series attributes are synced with the shown data,
			// not the raw data.
			if(this.seriesAttributes != null)
			{
				this.seriesAttributes.SyncWithData(this.dataValues2);
			}
			this.RepaintFor(RepaintFlags.DataMinMax | RepaintFlags.HitTestData);
		}

		void IDataAmbient.DataChanged(DravoTec.WinForms.Internal.IData data)
		{
			// Extension and gallery conversion only run for changes to the raw data, while the
			// stacked check below runs for any data.
			if (data == this.dataValues)
			{
				if (this.extensions != null)
				{
					this.extensions.InvokeExtensionMethod(ExtensionKind.e, IDataXMethod.DataChanged, new object[0]);
				}
				if (globalAttributes.GalleryTypeEx != null)
				{
					globalAttributes.GalleryTypeEx.ConvertData(globalAttributes.GalleryIndex);
				}
			}
			if ((int)this.globalAttributes.Attributes.stacked != 0 || this.globalAttributes.HasMultiFlag(MultiFlag.Stacked))
			{
				this.RepaintFor(RepaintFlags.RecalculateDataMax);
			}
		}

		void IDataAmbient.AdjustAxesScale()
		{
			Axis[] axes = this.GetAxes(true);
			for(int i = 0; i < axes.Length; i++)
			{
				Axis axis = axes[i];
				// Only auto-scaled axes are adjusted; ResetAxesScale below also skips axes styled
				// DoNotReset.
				if(axis.AutoScale)
				{
					axis.AdjustScale();
				}
			}
		}

		void IDataAmbient.ResetAxesScale()
		{
			Axis[] axes = this.GetAxes(true);
			for(int i = 0; i < axes.Length; i++)
			{
				Axis axis = axes[i];
				if(axis.AutoScale && (axis.Style & AxisStyles.DoNotReset) == 0)
				{
					axis.ResetScale();
				}
			}
		}

		SeriesAttributesCollection IDataAmbient.GetSeriesAttributes(IData data)
		{
			// The shown data always uses the live Series. Any other data uses the attributes saved
			// in dualModeState while dual mode is active.
			if(data == dataValues2)
			{
				return this.Series;
			}
			if(this.dualModeState == null)
			{
				return this.Series;
			}
			return this.dualModeState.SeriesAttributes;
		}

		ILabelCollection IDataAmbient.GetValuesLegend(IData data, bool horizontal)
		{
			// Non-shown data in dual mode reads the label collections swapped into dualModeState
			// when dual mode began; in every other case the live AxisX labels are returned,
			// KeyLabels for horizontal and Labels otherwise.
			if(data != dataValues2)
			{
				if(this.dualModeState == null)
				{
					if(horizontal)
					{
						return this.AxisX.KeyLabels;
					}
					return this.AxisX.Labels;
				}
				else
				{
					if(horizontal)
					{
						return this.dualModeState.SecondaryLabels;
					}
					return this.dualModeState.PrimaryLabels;
				}
			}
			else
			{
				if(horizontal)
				{
					return this.AxisX.KeyLabels;
				}
				return this.AxisX.Labels;
			}
		}

		void IDataAmbient.ReadFromDataProvider(IDataProvider provider)
		{
			// The new provider becomes DataSource first, and only then is the previous source
			// handed to DataSourceSettings.
			object prev = this.DataSource;
			this.DataSource = provider;
			this.DataSourceSettings.SetDataSource(prev);
		}

		void IDataAmbient.SetData(DataValues data)
		{
			// Only the shown data is replaced; dataValues is left alone, and scaleInfo is
			// refreshed so it reads from the new object.
			this.dataValues2 = data;
			this.scaleInfo.RefreshData();
		}

		ISite IDataAmbient.Site
		{
			get
			{
				return this.Site;
			}
		}

		void IDataAmbient.ChangeDataSourceAtDesignTime()
		{
			// Outside design mode nothing happens. In the designer the field map and the raw
			// data's series text are cleared before repainting.
			if(!IsDesignMode)
			{
				return;
			}
			FieldMapCollection fm = this.DataSourceSettings.Fields;
			if(fm != null)
			{
				fm.Clear();
			}
			IDataEx idataex = this.dataValues;
			if(idataex != null)
			{
				idataex.GetSeriesAttributes().ClearText();
			}
			this.RepaintFor(RepaintFlags.DrawingValues);
		}

		#endregion

		#region ILinkHost Members

		string ILinkHost.ExpandMacros(string text, IUIObject uiControl)
		{
			// YValue is read as the row and XValue as the series. Both unboxing casts need boxed
			// ints, and uiControl must also implement IHitTestElement, or the casts throw.
			int row = (int) uiControl.GetValue(UIValue.YValue);
			int ser = (int) uiControl.GetValue(UIValue.XValue);
			return this.GetInfoString(text, ((IHitTestElement) uiControl).HitType, row, ser, GetInfoStringFlag.Url);
		}

		bool ILinkHost.HasUrls
		{
			get
			{
				return ((this.stateFlags & ChartState.a) != 0);
			}
			// The setter keeps the stateFlags bit and highlightAttributes.Url in step.
			set
			{
				if(value)
				{
					this.stateFlags |= ChartState.a;
				}
				else
				{
					this.stateFlags &= ~ChartState.a;
				}
				this.highlightAttributes.Url = value;
			}
		}

		int ILinkHost.GetExtensionIndex(object ext)
		{
			if(this.extensions != null)
			{
				return this.extensions.IndexOf(ext);
			}
			// Without an extension list the index is -1.
			return -1;
		}

		#endregion

		#region IFrameClient Members

		void IFrameClient.GetAdornmentInfo(ref AdornmentInfo info)
		{
			info.clrBack = this.BackColor;
			info.adornmentBack = this.frame.Background;
			info.clrExternal = this.PageColor;
			info.host = this;
			// The chart reports no dock border to the frame.
			info.dockBorder = 0;
		}

		void IFrameClient.PaintClient(PaintBar paintBar, IGraphicsEx g, ref Rectangle clipRect)
		{
			g.Graphics.SetClip(clipRect);
			this.CreatePaintContext(paintBar, g);
			// ResetClip clears all clipping afterwards rather than restoring whatever clip the
			// graphics had before.
			g.Graphics.ResetClip();
		}

		#endregion

		#region IDualData Members
		IDataEx IDualData.Data
		{
			get
			{
				return this.dataValues2;
			}
		}

		IDataEx IDualData.RawData
		{
			get
			{
				return this.dataValues;
			}
		}

		bool IDualData.DualData
		{
			get
			{
				// Dual mode counts as on only when the shown data is neither the raw data nor its
				// compacted form, so shown data set to raw.CompactedData still reads as false.
				IDataEx ide = this.dataValues;
				return (ide != this.dataValues2 && ide.CompactedData != this.dataValues2);
			}
			set
			{
				IDualData dual = (IDualData) this;
				// Setting the current value again does nothing, so the state saved in
				// dualModeState is never overwritten.
				if(value == dual.DualData)
				{
					return;
				}
				// Entering dual mode saves the current multi-flags, series and point attributes,
				// and labels into dualModeState. It then gives the shown data its own copy of the raw
				// data, so the two can diverge.
				if(value)
				{
					this.dualModeState = new Chart.ChartCollections();
					this.dualModeState.Flags = this.globalAttributes.MultiMask;
					this.dualModeState.SeriesAttributes = this.Series;
					this.dualModeState.PointAttributes = this.Points;
					this.AxisX.SwapLabelCollections(ref this.dualModeState.PrimaryLabels, ref this.dualModeState.SecondaryLabels);
					// Nulling the attribute fields lets the Series and Points getters build fresh
					// collections for the cloned data. The originals stay in dualModeState.
					this.seriesAttributes = null;
					this.pointAttributes = null;
					this.globalAttributes.MultiMask = DravoTec.WinForms.Internal.MultiFlag.None;
					this.dataValues2 = this.dataValues.Clone();
				}
				else
				{
					// Leaving dual mode points the shown data back at the raw data before
					// restoring the saved state. When dualModeState is null, only the data reference
					// changes.
					this.dataValues2 = this.dataValues;
					if(this.dualModeState != null)
					{
						this.globalAttributes.MultiMask = this.dualModeState.Flags;
						this.seriesAttributes = this.dualModeState.SeriesAttributes;
						this.pointAttributes = this.dualModeState.PointAttributes;
						this.AxisX.SwapLabelCollections(ref this.dualModeState.PrimaryLabels, ref this.dualModeState.SecondaryLabels);
					}
					this.dualModeState = null;
				}
				// After either switch the scale info and conditional attributes read the new shown
				// data, conditional results are recalculated only when leaving, and the legend is
				// reloaded because the Series collection object has changed.
				this.scaleInfo.RefreshData();
				if(this.conditionalAttributes != null)
				{
					this.conditionalAttributes.ResetData();
					if(!value)
					{
						this.conditionalAttributes.Recalculate();
					}
				}
				((IAmbient)this).ReloadLegendBox();
                this.RepaintFor(RepaintFlags.LastBit | RepaintFlags.AxisMinMax | RepaintFlags.DataDesign | RepaintFlags.PlotGrid | RepaintFlags.AxesDesign | RepaintFlags.FullRepaint);
			}
		}

		bool IDualData.RecalculateScaleIfNeeded()
		{
			// Only when RecalculateDataMax is pending is the flag cleared through bundle and the
			// shown data's scale recalculated, and true reports that this happened.
			if((this.scaleInfo.m_pendingUpdates & RepaintFlags.RecalculateDataMax) != 0)
			{
				ChartScaleInfo bundle = this.scaleInfo;
				bundle.m_pendingUpdates &= ~RepaintFlags.RecalculateDataMax;
				this.dataValues2.RecalculateScale();
				return true;
			}
			return false;
		}
		void IDualData.PrepareRandomDataIfNeeded()
		{
			this.BindDataIfNeeded();
		}
		#endregion

		#region IContainerX Members

		Font IContainerX.DefaultFont()
		{
			return this.Font;
		}

		Color[] IContainerX.GetPaletteColors()
		{
			return this.palette.Colors;
		}

		bool IContainerX.SolveAttach(AttachOperation operation, ref int x, ref int y, ref double xValue, ref double yValue)
		{
			// Conversion happens only for galleries with the Axis property; any other gallery or
			// operation returns false and leaves the ref values untouched.
			if((this.scaleInfo.m_dwTypeProp & GalleryProp.Axis) != 0)
			{
				AttachOperation op = operation;
				switch(op)
				{
					case AttachOperation.LogicalToPhysical:
					{
						if(!this.scaleInfo.m_bHorizontal)
						{
							x = this.AxisX.ValueToPixel(xValue);
							y = this.AxisY.ValueToPixel(yValue);
						}
						else
						{
							// Horizontal charts swap roles, so the X axis maps to vertical pixels.
							// Example: xValue 3 gives y = AxisX.ValueToPixel(3).
							y = this.AxisX.ValueToPixel(xValue);
							x = this.AxisY.ValueToPixel(yValue);
						}
						return true;
					}
					case AttachOperation.PhysicalToLogical:
					{
						if(!this.scaleInfo.m_bHorizontal)
						{
							xValue = this.AxisX.PixelToValue(x);
							yValue = this.AxisY.PixelToValue(y);
						}
						else
						{
							xValue = this.AxisX.PixelToValue(y);
							yValue = this.AxisY.PixelToValue(x);
						}
						return true;
					}
				}
				return false;
			}
			return false;
		}

		void IContainerX.AddBar(IDockableBar bar, bool update)
		{
			// The update argument is ignored.
			this.AddDockableBar(bar);
		}

		void IContainerX.RemoveBar(IDockableBar bar)
		{
			if(bar != null)
			{
				this.frame.RemoveBar(bar);
			}
		}

		IFrame IContainerX.Frame
		{
			get
			{
				return this.frame;
			}
		}

		ContainerFlags IContainerX.Flags
		{
			get
			{
				// Designer is the only flag this ever sets.
				ContainerFlags containerFlags = 0;
				if(this.IsDesignMode)
				{
					containerFlags |= ContainerFlags.Designer;
				}
				return containerFlags;
			}
		}

		IPersistBase IContainerX.CreateBinaryReader(Stream input)
		{
			IPersistBase ipersistBase = new BinaryPersistenceReader(input);
			return ipersistBase;
		}

		IPersistBase IContainerX.CreateBinaryWriter(Stream output)
		{
			IPersistBase ipersistBase = new BinarySerializer(output);
			return ipersistBase;
		}

		ILicense IContainerX.License
		{
			get
			{
				return this.layoutManager;
			}
		}

		IGalleryType IContainerX.GetGalleryObj(Gallery type)
		{
			IGalleryType ret; IGalleryTypeEx reteEx;
			// The extended gallery interface resolved alongside is discarded.
			this.globalAttributes.ResolveGalleryType(type, out ret, out reteEx);
			return ret;
		}

		Rectangle IContainerX.PlotArea
		{
			get
			{
				// The plot rectangle grows by m_zDesp in width and height and moves up by the same
				// amount, so its bottom edge stays put. Example: m_rcChart (10,20,100,50) with
				// m_zDesp 8 gives (10,12,108,58), bottom still 70 and right moving from 110 to
				// 118.
				Rectangle rect = new Rectangle(this.scaleInfo.m_rcChart.left, this.scaleInfo.m_rcChart.top, this.scaleInfo.m_rcChart.Width, this.scaleInfo.m_rcChart.Height);
				rect.Width += this.scaleInfo.m_zDesp;
				rect.Height += this.scaleInfo.m_zDesp;
				rect.Y -= this.scaleInfo.m_zDesp;

				return rect;
			}
		}

		#endregion
	}
}
