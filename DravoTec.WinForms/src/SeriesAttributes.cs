namespace DravoTec.WinForms
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Globalization;
	using DravoTec.WinForms.Internal;

	/// <summary>
	/// Represents column series of data points for a <see cref="Chart"/> object.
	/// </summary>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class SeriesAttributes : PointAttributes, IRequiresIndex, IRequiresAmbient, ICollectionOwner, IDisposable, ILegendBoxItem, IPersistable
	{		
		private AttributeCollection container;
		private IGalleryType cgallerySeriesDyn;
		private IGalleryTypeEx cgallerySeriesEx;
		private int galleryIndex;
		private int orgPos;

		/// <summary>
		/// Creates a new SeriesAttributes instance with default properties.
		/// </summary>
		public SeriesAttributes()
		{
			this.galleryIndex = -1;
			this.orgPos = -1;
		}

		/// <summary>
		/// Creates a new SeriesAttributes instance with default properties.
		/// </summary>
		protected internal SeriesAttributes(
			IAmbient    ambient, 
			int			index) 
			: base(ambient)
		{
			this.galleryIndex = -1;
			this.Series = index;
			this.orgPos = index;
		}

		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			base.SetAmbient(ambient);

			// The gallery is read with no fallback, so only a gallery set on this series is
			// re-resolved against the new ambient. The same boxed value is passed both as the enum
			// and as its integer index.
			object gallery = this.GetAttribute(AttributeCode.Gallery, false);
			if (gallery != null)
				this.ApplyGalleryState((Gallery)gallery, (int)gallery, null, null);

			Chart chart = ambient as Chart;

			object axisY = this.GetAttribute(AttributeCode.AxisY, false);
			if (axisY is Point)
			{
				Point oldAxisY = (Point)axisY;
				// An AxisY stored as a Point is a placeholder (X = pane index, Y = axis index
				// within that pane), swapped for the real axis once a chart is known. If the
				// ambient is not a Chart, chart is null and this line throws.
				this.SetAttribute(AttributeCode.AxisY, chart.Panes[oldAxisY.X].Axes[oldAxisY.Y]);
			}

			object axisX = this.GetAttribute(AttributeCode.AxisX, false);
			if (axisX is Point)
			{
				Point oldAxisX = (Point)axisX;
				// For AxisX only the Point's Y is used, as an index into the chart's AxesX; X is
				// ignored.
				this.SetAttribute(AttributeCode.AxisX, chart.AxesX[oldAxisX.Y]);
			}
		}

		void IRequiresIndex.SetIndex(int index)
		{
			// -1 marks "not yet assigned"; an index given by the constructor or by deserialization
			// is never overwritten here.
			if (this.orgPos == -1)
				this.orgPos = index;
			if (this.Series == -1)
				this.Series = index;
		}

		// internal methods
		void ICollectionOwner.SetCollection(AttributeCollection collection) 
		{
			this.container = collection;
		}

		/// <summary>
		/// Releases resources used by this object.
		/// </summary>
		protected override void Dispose()
		{
			try
			{
				ChartHelpers.DisposeObj(this.cgallerySeriesDyn);
				this.cgallerySeriesDyn = null;
				this.cgallerySeriesEx = null;
			}
			finally
			{
				base.Dispose();
			}
		}

		void IDisposable.Dispose()
		{
			this.Dispose();
		}

		void IPersistable.Serialize(bool saving, IPersistBase persist)
		{
			// OriginalPosition is persisted against Series as its default, so it is written only
			// when the two differ.
			persist.Serialize("OriginalPosition", ref this.orgPos, this.Series);
			this.SerializeAttributes(saving, persist);
		}

		// properties
		internal IGalleryType GalleryType
		{
			get
			{
				return this.cgallerySeriesDyn != null ? this.cgallerySeriesDyn : FallBackAttributes.galleryType;
			}
		}

		internal IGalleryTypeEx GalleryTypeEx
		{
			get
			{
				// Both getters test cgallerySeriesDyn, not cgallerySeriesEx, so the pair switches
				// to the fallback together even when the Ex value is null.
				return this.cgallerySeriesDyn != null ? this.cgallerySeriesEx : FallBackAttributes.galleryTypeEx;
			}
		}

		///<exclude/>
		internal GalleryProp TypeProp
		{
			get
			{
				return this.GalleryType.GetProperties(this.GalleryIndex);
			}
		}

		///<exclude/>
		internal int RequiredSeries
		{
			get
			{
				return this.GalleryType.GetNumSeries(this.GalleryIndex);
			}
		}

		///<exclude/>
		internal int GetPaintSeriesCount()
		{
			// Gallery types that paint a different number of series than they need return an int
			// here; any other result falls back to RequiredSeries.
			object numSeriesPaint = this.GalleryType.GetAttr(this.GalleryIndex, GalleryAttribute.NumSeriesPaint, null, null);
			if (numSeriesPaint is int)
				return (int)numSeriesPaint;

			return this.RequiredSeries;
		}

		///<exclude/>
		internal int GalleryIndex
		{
			get
			{
				// galleryIndex is used only while this series has its own gallery type; otherwise
				// the index comes from the fallback, matching GalleryType.
				return this.cgallerySeriesDyn != null ? this.galleryIndex : FallBackAttributes.galleryIndex;
			}
		}

		///<exclude/>
		internal void ApplyGalleryState(Gallery gallery, int nGallery, IGalleryType galleryType, IGalleryTypeEx galleryTypeEx)
		{
			GlobalAttributes global = (GlobalAttributes)FallBackAttributes.source;

			// When no type is supplied, both type objects are resolved from the gallery, so
			// callers pass either both or neither.
			if (galleryType == null)
				global.ResolveGalleryType(gallery, out galleryType, out galleryTypeEx);

			// The cached type, Ex type and index change only when SetAttribute reports the gallery
			// was applied, so they stay consistent with the stored attribute.
			if (this.SetAttribute(AttributeCode.Gallery, gallery))
			{
				this.cgallerySeriesEx = galleryTypeEx;
				this.cgallerySeriesDyn = galleryType;
				this.galleryIndex = nGallery;
			}

		}

		///<exclude/>
		internal bool ValidateGallery
		{
			get
			{
				IContainerX iscgallery = this.Ambient as IContainerX;	
				// Validation runs only in design mode; the cast assumes any ambient reaching this
				// point implements IContainerX.
				return this.Ambient.DesignMode && iscgallery.ValidateSeriesGallery;
			}
		}

		internal protected override bool SetAttribute(AttributeCode attributeCode, object attributeValue) 
		{
			// The legend caption in the owning collection is updated before the attribute itself,
			// keyed by Series; the value must be a string or the cast throws.
			if (this.container != null && attributeCode == AttributeCode.Text)
				this.container.UpdateText(this.Series, (string)attributeValue);

			return base.SetAttribute(attributeCode, attributeValue);
		}

		internal protected override bool RemoveAttribute(AttributeCode attributeCode) 
		{
			if (this.container != null && attributeCode == AttributeCode.Text)
				this.container.UpdateText(this.Series, String.Empty);

			// Removing the gallery clears the cached types so GalleryType and GalleryIndex revert
			// to the fallback values.
			if (attributeCode == AttributeCode.Gallery)
			{
				this.cgallerySeriesEx = null;
				this.cgallerySeriesDyn = null;
				this.galleryIndex = -1;	
			}

			return base.RemoveAttribute(attributeCode);
		}

		/// <summary>
		/// Applies attributes to this object.
		/// </summary>
		/// <param name="attributes">The attributes that contains the values to apply</param>
		/// <returns>True if the object is set, else false if nothing applied</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Apply(AttributesBase attributes)
		{
			Gallery newGallery = attributes.gallery;
			bool newApplied = base.Apply(attributes);
			// The base Apply can change attributes.gallery; only then are the resolved gallery
			// type, properties and index copied, so the target does not resolve them again. The
			// private galleryIndex is copied, which is -1 when no gallery type is set here.
			if (newApplied && newGallery != attributes.gallery)
			{
				attributes.galleryTypeEx = this.GalleryTypeEx;
				attributes.galleryType   = this.GalleryType;
				attributes.typeProp      = this.TypeProp;
				attributes.galleryIndex  = this.galleryIndex;
			}
			return newApplied;
		}

		/// <summary>
		/// Converts this SeriesAttributes object into its string representation.
		/// </summary>
		/// <returns>The string representation of this SeriesAttributes object</returns>
		public override string ToString() 
		{
			if (this.Series == -1)
				return "New Series";

			string text = this.Text;
			if (!String.IsNullOrEmpty(text))
				return text;

			CultureInfo culture = null;
			string format = "Series #{0}";
			if (this.Ambient != null) 
			{
				culture = this.Ambient.Culture;
				format = this.Ambient.GetStringFromTable("LegMask.Series");
			}

			// Series numbers shown to users are one-based, so orgPos 0 appears as "Series #1" with
			// the default mask.
			return String.Format(culture, format, this.orgPos + 1);
		}

		/// <summary>
		/// Gets or sets the gallery type used for this series.
		/// </summary>
		[NotifyParentProperty(true)]
		public Gallery Gallery
		{
			get
			{
				return (Gallery)this.GetAttribute(AttributeCode.Gallery, true);
			}
			set
			{
				// With an ambient, the change goes through the global attributes so the gallery
				// type is resolved and validated; without one, only the raw value is stored.
				if (this.Ambient != null)
				{
					GlobalAttributes global = (GlobalAttributes)FallBackAttributes.source;
					global.ApplyGalleryChange(this, value, this.ValidateGallery);
				}
				else
				{
					this.SetAttribute(AttributeCode.Gallery, value);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ShouldSerializeGallery()
		{
			return this.GetAttribute(AttributeCode.Gallery, false) != null;
		}
		
		/// <summary>
		/// Gets or sets the X axis associated with this series.
		/// </summary>
		/// <returns>the X axis this series is associated with</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisX AxisX
		{
			get
			{
				return (AxisX)this.GetAttribute(AttributeCode.AxisX, true);
			}
			set
			{
				this.SetAttribute(AttributeCode.AxisX, value);
				this.Repaint(RepaintFlags.Conforming | RepaintFlags.AxesScales);
			}
		}

		/// <summary>
		/// Gets or sets the Y axis associated with this series.
		/// </summary>
		/// <returns>the Y axis this series is associated with</returns>
		[TypeConverter(typeof(AxisSelectionConverter))]
		[NotifyParentProperty(true)]
		public AxisY AxisY
		{
			get
			{
				return (AxisY)this.GetAttribute(AttributeCode.AxisY, true);
			}
			set
			{
				this.SetAttribute(AttributeCode.AxisY, value);
				this.Repaint(RepaintFlags.Conforming | RepaintFlags.AllAxes);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ShouldSerializeAxisY()
		{
			// Axis 0 is treated as the default; this throws if the resolved AxisY is null.
			return this.AxisY.Index != 0;
		}
		
		/// <summary>
		/// Gets or sets the Pane associated with this series.
		/// </summary>
		/// <remarks>
		/// This property is a shortcut for AxisY.Pane.
		/// </remarks>
		/// <returns>the Pane this series is associated with</returns>
		[TypeConverter(typeof(PanesSelectionConverter))]
		[NotifyParentProperty(true)]
		public Pane Pane
		{
			get
			{
				AxisY attribAxisY = (AxisY)this.GetAttribute(AttributeCode.AxisY, true);
				return (attribAxisY.Pane);
			}
			set
			{
				if (value != null)
				{
					AxisY attribAxisY = (AxisY)this.GetAttribute(AttributeCode.AxisY, false);
					// A pane switch picks that pane's first axis; setting the pane the current
					// axis already belongs to keeps the axis and skips the repaint.
					if (attribAxisY == null || attribAxisY.Pane != value)
					{
						attribAxisY = value.Axes[0];
						this.SetAttribute(AttributeCode.AxisY, attribAxisY);
						this.Repaint(RepaintFlags.Conforming | RepaintFlags.AllAxes);
					}
				}
				else
				{
					// A null pane removes the AxisY override, so the series returns to the
					// inherited axis and pane.
					this.RemoveAttribute(AttributeCode.AxisY);
					this.Repaint(RepaintFlags.Conforming | RepaintFlags.AllAxes);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ShouldSerializePane()
		{
			return this.Pane.Index != 0;
		}

		/// <summary>
		/// Gets or sets whether this series is Stacked or not.
		/// </summary>
		[NotifyParentProperty(true)]
		public bool Stacked
		{
			get
			{
				Stacked attrib = (Stacked)this.GetAttribute(AttributeCode.Stacked, true);
				return attrib != DravoTec.WinForms.Stacked.No;
			}
			set
			{
				this.SetAttribute(AttributeCode.Stacked, value ? DravoTec.WinForms.Stacked.Yes : DravoTec.WinForms.Stacked.No);
				this.Repaint(RepaintFlags.DataLabels | RepaintFlags.Series);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStacked()
		{
			return this.GetAttribute(AttributeCode.Stacked, false) != null;
		}

		/// <summary>
		/// Gets or sets the gap between the consecutive markers. Marker at every N-th point is drawn only.
		/// </summary>
		/// <remarks>
		/// Setting the property to '1' causes drawing marker on each point.
		/// </remarks>
		[NotifyParentProperty(true)]
		public short MarkerStep
		{
			get
			{
				return (short)this.GetAttribute(AttributeCode.MarkerStep, true);
			}
			set
			{
				this.SetAttribute(AttributeCode.MarkerStep, value);
				this.Repaint(RepaintFlags.Series);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool ShouldSerializeMarkerStep() 
		{
			return this.GetAttribute(AttributeCode.MarkerStep, false) != null;
		}

		/// <summary>
		/// Determines whether a series, value or point is visible or not.
		/// </summary>
		/// <returns>True if visible, False otherwise</returns>
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Visible 
		{
			get
			{
				bool isVisible = (bool)this.GetAttribute(AttributeCode.Visible, true);

				Pane pane = this.Pane;
				if (pane != null)
					isVisible = pane.Visible ? isVisible : false;

				return isVisible;
			}
			set 
			{
				this.SetAttribute(AttributeCode.Visible, value);
				this.Repaint(RepaintFlags.AllElements);
			}
		}

		/// <summary>
		/// Gets or sets the series color.
		/// </summary>
		/// <remarks>
		/// The property allows getting/setting default series color. Each point within the
		/// series may be colorized individually using the PointAttributes.Color property.
		/// </remarks>
		[NotifyParentProperty(true)]
		public override Color Color
		{
			get
			{
				return (Color)this.GetAttribute(AttributeCode.Color, true);
			}
			set
			{
				// An empty color removes the override so the inherited color is used.
				this.SetAttribute(AttributeCode.Color, value.IsEmpty ? null : (object)value);
				this.Repaint(RepaintFlags.LegendBox |RepaintFlags.Series);
			}
		}

		/// <summary>
		/// Gets or sets the font used for markers.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Font MarkerFont
		{
			get 
			{
				return (Font)this.GetAttribute(AttributeCode.MarkerFont, true);
			}

			set
			{
				this.SetAttribute(AttributeCode.MarkerFont, value);
				this.Repaint(RepaintFlags.Series);
			}
		}

		/// <summary>
		/// Brings a Series to Front (translate to the topmost Z-order)
		/// </summary>
		public void BringToFront()
		{
			SeriesAttributesCollection col = this.container as SeriesAttributesCollection;
			if (col == null)
				throw new InvalidOperationException(Chart.GetResourceString("ErrInvalidSeries"));
			// Removing and then inserting at index 0 makes this series the first one drawn among
			// its siblings. Throws when the series belongs to no SeriesAttributesCollection.
			col.Remove(this);
			col.Insert(0, this);
		}


		/// <summary>
		/// Sends a Series to Back (translate to the bottommost Z-order)
		/// </summary>
		public void SendToBack()
		{
			SeriesAttributesCollection col = this.container as SeriesAttributesCollection;
			if (col == null)
				throw new InvalidOperationException(Chart.GetResourceString("ErrInvalidSeries"));
			// Adding after the remove places this series at the end of the collection.
			col.Remove(this);
			col.Add(this);
		}


		/// <summary>Gets or sets the original position of the series in the gallery palette</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int OriginalPosition
		{
			get 
			{
				return this.orgPos;
			}
			set 
			{
				this.orgPos = value;
				this.Repaint(RepaintFlags.Conforming);
			}
		}

		/// <summary>
		/// item -1 draws the marker with series-level attributes; any other value selects that
		/// point's attributes first. The radius is also used as the marker size, so it must fit in
		/// a short.
		/// </summary>
		public void DrawMarker(Graphics g, Point pt, int item, int radius, bool drawLine) 
		{
			Chart chart = this.Ambient as Chart;
			GalleryPaintMark paintMark = new GalleryPaintMark(chart,  false, true);
			paintMark.m_gx = new GraphicsEx(g);
			paintMark.InitializePaint(false);
			paintMark.m_currentSeries = this.Series;
			paintMark.SelectSeries(paintMark.m_currentSeries);

			if (item != -1) 
			{
				// switch to the point 'item'
				paintMark.m_currentPoint = item;
				paintMark.SelectPoint(paintMark.m_currentSeries, item, true);
			}

			paintMark.m_attributesThis.markerSize = (short)radius;
			paintMark.CreateGDIObjects(false);
			paintMark.DrawCurrentMarker(pt.X, pt.Y, radius, 0, drawLine);
			// The painter's GDI objects are released after each call; the Graphics g is only
			// wrapped and belongs to the caller.
			paintMark.ReleaseResources();
		}
	}
}
