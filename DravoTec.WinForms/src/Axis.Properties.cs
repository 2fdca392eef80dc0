namespace DravoTec.WinForms
{
	using System;
	using global::System.Drawing;
	using DravoTec.WinForms.Internal;
	using DravoTec.WinForms.Internal.Highlight;
	using global::System.Globalization;
	using global::System.ComponentModel;
	using global::System.Text;
	using System.Drawing.Drawing2D;
	/// <summary>
	/// Represents a single axis within a chart
	/// </summary>
	public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
	{
		bool ILegendItemCollection.ShowInLegend
		{
			get
			{
				// A gallery that draws its own legend never lists axis items. One-series galleries
				// and per-bar coloring always list them; otherwise key labels must exist.
				if ((Ambient.ScaleInfo.m_dwTypeProp & GalleryProp.CustomLegend) != 0)
					return false;
				if ((Ambient.ScaleInfo.m_dwTypeProp & GalleryProp.OneSeries) != 0 || Ambient.ScaleInfo.IsFlag(AttributesFlags.EachBar))
					return true;
				return this.keyLabelCollection != null && this.keyLabelCollection.Count > 0;
			}
		}
		int ILegendItemCollection.CountVisible()
		{
			// Custom labels switch the legend to label mode only when at least one label is empty;
			// if every label is filled, the count falls through to the number of visible marks.
			bool showlegend = this.customLabels != null && this.customLabels.CountNotEmpty != this.customLabels.Count;
			// When scrolling shows fewer marks than there are points, only the window from the
			// scroll position is counted, and each empty label in it is subtracted. The loop runs
			// to m_nNumMark exclusive, so it checks as many slots as the starting count: with 5
			// marks, indexes minLabelSpan..minLabelSpan+4 are read.
			if (showlegend && Ambient.ScaleInfo.m_nNumMark != Ambient.ScaleInfo.m_pointCount)
			{
				int c = Ambient.ScaleInfo.m_nNumMark;
				for (int i = 0; i < Ambient.ScaleInfo.m_nNumMark; ++i)
					if (this.customLabels[this.minLabelSpan + i].Length == 0)
						--c;
				return c;
			}
			if (showlegend)
				return this.customLabels.CountNotEmpty;
			else
				return Ambient.ScaleInfo.m_nNumMark;
		}
		bool ILegendItemCollection.HasKeyLegends
		{
			get { return HasKeyLegends; }
		}
		private bool HasLegends
		{
			get
			{
				return customLabels != null && customLabels.Count != 0;
			}
		}
		private bool HasKeyLegends
		{
			get { return (this.keyLabelCollection == null || this.keyLabelCollection.Count == 0 ? 0 : 1) != 0; }
		}
		private static bool HasSharedXData(ScaleInfoBase scaleInfo)
		{
			return scaleInfo.m_data.X.HasData && scaleInfo.m_data.X.Shared;
		}
		bool ILegendItemCollection.DrawLine(PaintMarkBase p)
		{
			return (p.m_dwTypeProp & GalleryProp.NeedPen) != 0 && !p.IsFlag(AttributesFlags.Show3D);
		}
		void ILegendItemCollection.BeforeLoop(PaintMarkBase p, bool reverse, bool useSA, ref bool showall)
		{
			// p_temp refers to the same object as p, so setting m_currentPoint through it changes
			// p.
			PaintMarkBase p_temp;
			p_temp = p;
			if (useSA)
			{
				// With useSA only the scrolled window is walked. For scroll position 10 and 5
				// marks, the points are 10..14.
				p.m_firstPoint = p.m_scaleInfo.m_nScrollPos;
				p.m_lastPoint = p.m_firstPoint + p.m_scaleInfo.m_nNumMark - 1;
			}
			else
			{
				p.m_firstPoint = 0;
				p.m_lastPoint = p.m_scaleInfo.m_pointCount - 1;
			}
			if (reverse)
			{
				// In reverse order the walk starts at the last point and steps by -1.
				ChartHelpers.Swap(ref p.m_firstPoint, ref p.m_lastPoint);
			}
			p.m_pointSign = (reverse ? -1 : 1);
			// The cursor starts one step before the first point, because NextItem advances it
			// before it reads the point.
			p_temp.m_currentPoint = p.m_firstPoint - p.m_pointSign;
		}
		void ILegendItemCollection.AfterLoop(PaintMarkBase p)
		{
		}
		bool ILegendItemCollection.NextItem(PaintMarkBase p, bool showall, out string attr_compare, out string pointLabel, out ILegendBoxItem pointMarker, out int point_index)
		{
			attr_compare = pointLabel = null;
			pointMarker = null;
			point_index = -1;
			// The walk ends once the cursor has reached m_lastPoint. The first call moves it from
			// one step before the start onto m_firstPoint.
			if (p.m_currentPoint != p.m_lastPoint)
			{
				p.m_currentPoint += p.m_pointSign;
				point_index = p.m_currentPoint;
				p.SelectPoint(-1, p.m_currentPoint, false);
				p.CreateGDIObjects(false);
				// Galleries without markers, and 3D galleries other than Scatter, get a rectangle
				// as their legend symbol.
				if ((p.m_dwTypeProp & GalleryProp.Marker) == 0 ||
					(p.IsFlag(AttributesFlags.Show3D) && p.m_attributesThis.gallery != Gallery.Scatter))
				{
					p.m_attributesThis.markerShape = MarkerShape.Rect;
				}
				// The label comes from the first source that has one: custom labels, then shared X
				// values formatted with the active value format, then the key label, and last the
				// numbered mask from the string table.
				if (HasLegends)
				{
					pointLabel = this.customLabels[p.m_currentPoint];
				}
				else if (HasSharedXData(p.m_scaleInfo))
				{
					pointLabel = GetActiveValueFormat().FormatNumber(p.m_scaleInfo.m_data.X[p.m_currentPoint]);
				}
				if (HasKeyLegends)
				{
					attr_compare = this.keyLabelCollection[p.m_currentPoint];
				}
				if (pointLabel == null)
					pointLabel = attr_compare;
				// Legend numbering is 1-based, so point 0 is shown as 1.
				if (pointLabel == null)
				{
					CultureInfo culture = Ambient.Culture;
					pointLabel = string.Format(culture, Ambient.GetStringFromTable("LegMask.Values"), p.m_currentPoint + 1);
					// If there is no key label, the 1-based point number is used as the comparison
					// key so that each item stays distinct.
					if (attr_compare == null)
						attr_compare = (p.m_currentPoint + 1).ToString(culture);
				}
				return true;
			}
			return false;
		}
		System.Drawing.Size ILegendItemCollection.GetTextExtent(IGraphicsEx g, Font f, out bool useNumericText, out Size minSize)
		{
			// minSize comes from key labels when they exist. With custom labels or shared X data
			// it is empty. Otherwise it is the width of the integer part of rangeMax.
			if (HasKeyLegends)
			{
				minSize = this.keyLabelCollection.GetTextExtent(g, f, true, out useNumericText);
			}
			else if (HasLegends || HasSharedXData(Ambient.ScaleInfo))
			{
				minSize = Size.Empty;
			}
			else
			{
				useNumericText = true;
				string str = ((int)rangeMax).ToString(Ambient.Culture);
				SizeF sz = g.MeasureString(str, f);
				minSize = sz.ToSize();
			}
			// The returned size follows the same label order as NextItem: custom labels, then
			// shared X data, then the numbered mask. For the numbered mask it is measured with
			// (int)rangeMax as the widest number.
			if (HasLegends)
			{
				return this.customLabels.GetTextExtent(g, f, true, out useNumericText);
			}
			if (HasSharedXData(Ambient.ScaleInfo))
			{
				useNumericText = false;
				return MeasureLabelSize(g, f, true);
			}
			useNumericText = true;
			string text = string.Format(Ambient.Culture, Ambient.GetStringFromTable("LegMask.Values"), (int)rangeMax);
			return g.MeasureString(text, f).ToSize();
		}
		bool ILegendItemCollection.GetHighlightArgs(Chart chart, int pointIdx, DravoTec.WinForms.Internal.Highlight.HighlightEventArgs args)
		{
			args.Resolver = new DravoTec.WinForms.Internal.Highlight.SeriesPointResolver(chart, -1, pointIdx);
			args.Mode |= DravoTec.WinForms.Internal.Highlight.HighlightModes.Immediate;
			return true;
		}
		ILabelCollection ILegendItemCollection.Labels
		{
			get
			{
				// Custom labels are preferred over key labels. If neither exists, reading Labels
				// creates an empty custom label collection.
				ILabelCollection labels = this.customLabels != null ? this.customLabels : this.keyLabelCollection;
				if (labels == null)
					labels = Labels;
				return labels;
			}
		}
		///	<summary>
		/// <para>Represents the characteristics applied to the axis data.</para>
		///	</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ValueFormat DataFormat
		{
			get
			{
				// Created on first access and reused after that.
				if (altValueFormat == null)
					altValueFormat = new ValueFormat(Ambient);
				return altValueFormat;
			}
		}
		/// <summary> 
		/// Describes how a value in table units should be scaled in chart units:
		/// SU = ScaleUnit*table units
		/// </summary>
		[DefaultValue(1d), NotifyParentProperty(true), EldevexDescription("Axis.ScaleUnit")]
			public double ScaleUnit
		{
			get
			{
				return baseLine;
			}
			set
			{
				// Zero is stored as 1, so the scale factor never collapses the axis to zero.
				baseLine = value == 0 ? 1 : value;
				Repaint(this.repaintFlags | RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects);
			}
		}
		/// <summary>
		/// <para>Specifies where to place the labels for the <see cref='Axis'/> object.</para>
		/// </summary>
		[DefaultValue(0d), NotifyParentProperty(true), EldevexDescription("Axis.Step")]
			public double Step
		{
			get
			{
				// An automatic step reads as 0 in design mode, so the computed value is not
				// persisted.
				return (IsAutoStep && Ambient != null && Ambient.DesignMode ? 0 : labelOffset);
			}
			set
			{
				this.labelOffset = value;
				// Negative values are stored but do not trigger a repaint.
				if (value >= 0)
					Repaint(RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects);
			}
		}
		/// <summary> 
		///		Intervals between minor ticks in data units
		/// </summary>
		[DefaultValue(0d), NotifyParentProperty(true), EldevexDescription("Axis.MinorStep")]
			public double MinorStep
		{
			get
			{
				// In design mode a non-positive minor step reads as 0.
				return minorStep <= 0 && Ambient != null && Ambient.DesignMode ? 0 : minorStep;
			}
			set
			{
				minorStep = value;
				Repaint(RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects);
			}
		}
		/// <summary>
		/// Enables or disables log scale and specifies log base to use
		/// for log scale data presentation (default base is e).
		/// </summary>
		[DefaultValue(0d), EldevexDescription("Axis.LogBase"), NotifyParentProperty(true)]
			public double LogBase
		{
			get
			{
				return logBase;
			}
			set
			{
				logBase = value;
				Repaint(this.repaintFlags | RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects | RepaintFlags.RepaintScaleInfo);
			}
		}
		/// <summary>
		///	<para>Represents the font used to display text within an axis.</para>
		/// </summary>
		[EldevexDescription("Axis.Font"), NotifyParentProperty(true)]
		public Font Font
		{
			get
			{
				return this.ambientFont.Get(Ambient);
			}
			set
			{
				this.ambientFont.Set(value);
				Repaint(this.repaintFlags | RepaintFlags.RepaintObjects);
			}
		}

		/// <summary>
		/// <para>Sets/Gets the characteristics associated with an axis.</para>
		///	</summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisStyles Style
		{
			get
			{
				return this.axisStyles;
			}
			set
			{
				this.axisStyles = value;
				Repaint(this.repaintFlags | RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects | RepaintFlags.RepaintLabels);
			}
		}
		/// <summary>
		/// Gets sets the pixels per unit on this axis
		/// valid only when the auto scrolling scheme
		/// is active
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double PixelsPerUnit
		{
			get
			{
				return this.pixelsPerUnit;
			}
			// The value goes into autoScrollExtent, while the getter returns pixelsPerUnit, so a
			// value that is set may not read back until it is recomputed.
			set
			{
				this.autoScrollExtent = value;
				Repaint(RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects);
			}
		}

		/// <summary>
		/// <para>Enables auto scrolling of this chart axis.</para>
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true), EldevexDescription("Axis.AutoScroll")]
			public bool AutoScroll
		{
			// revised to be a shortcut for 
			// setting PixelsPerUnit
			get
			{
				// Auto scrolling is on whenever the extent is nonzero.
				return !(this.autoScrollExtent == 0);
			}
			set
			{
				// Turning it on keeps an existing extent and only sets 40 when none is set.
				// Turning it off clears the extent.
				if (value && this.autoScrollExtent == 0)
					this.autoScrollExtent = 40;
				else if (!value)
					this.autoScrollExtent = 0;
				Repaint(this.repaintFlags | RepaintFlags.RepaintObjects);
			}
		}
		/// <summary> 
		///		Specifies by how many table units should be multiplied the
		///		value put next to the tickmark (not to the current data)
		/// </summary>
		[DefaultValue(1d), NotifyParentProperty(true), EldevexDescription("Axis.LabelValue")]
			public double LabelValue
		{
			get
			{
				return this.labelValue;
			}
			set
			{
				// Zero is stored as 1, the same as for ScaleUnit.
				labelValue = value == 0 ? 1 : value;
				Repaint(this.repaintFlags | RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects);
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LabelCollection Labels
		{
			get
			{
				if (this.customLabels == null)
					this.customLabels = this.CreateLabelCollection();
				return (LabelCollection)this.customLabels;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LabelCollection KeyLabels
		{
			get
			{
				if (this.keyLabelCollection == null)
					this.keyLabelCollection = this.CreateLabelCollection();
				return (LabelCollection)this.keyLabelCollection;
			}
		}
		[NotifyParentProperty(true), EldevexDescription("Axis.LabelAngle")]
		public short LabelAngle
		{
			get { return labelAngle; }
			set
			{
				labelAngle = value;
				// The angle is normalized before it is stored, and setting it explicitly turns off
				// automatic rotation.
				GeometryHelper.NormalizeAngle(ref labelAngle);
				axisStyles &= ~AxisStyles.AutoRotate;
				Repaint(this.repaintFlags | RepaintFlags.RepaintObjects | RepaintFlags.RepaintLabels);
			}
		}
		/// <summary>
		/// <para>Specifies whether the axis to automatically compute its minimum and maximum limits, which represents the extents of the scale.</para>
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoScale
		{
			get
			{
				return HasStyle(AxisStyles.AutoScale);
			}
			set
			{
				SetStyle(AxisStyles.AutoScale, value);
			}
		}
		/// <summary>
		/// <para>Enables the control to fire built in events.</para>
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true), EldevexDescription("Axis.Notify")]
			public bool Notify
		{
			get
			{
				return HasStyle(AxisStyles.Notify);
			}
			set
			{
				SetStyle(AxisStyles.Notify, value);
				Repaint();
			}
		}
		[NotifyParentProperty(true), DefaultValue(0), EldevexDescription("Axis.FirstLabel")]
		public int FirstLabel
		{
			get
			{
				return firstLabel;
			}
			set
			{
				firstLabel = value;
				Repaint(RepaintFlags.RepaintObjects);
			}
		}
		/// <summary>
		/// <para>Indicates whether the axis should use a two level line (an engineering 
		/// format) for labels. When enabled, the axis shows more labels. If there are lots of tick 
		/// marks on an axis, you may want to show labels on every other tick mark
		/// (every odd labels, every even label, then back to every odd label).</para>
		/// </summary>
		[EldevexDescription("Axis.Staggered"), NotifyParentProperty(true)]
		public bool Staggered
		{
			get
			{
				return HasStyle(AxisStyles.Show2Levels);
			}
			set
			{
				SetStyle(AxisStyles.Show2Levels, value);
				// Staggered labels and automatic rotation are exclusive, so enabling or disabling
				// staggering clears AutoRotate.
				axisStyles &= ~AxisStyles.AutoRotate;
				Repaint(this.repaintFlags | RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects | RepaintFlags.RepaintLabels);
			}
		}
		/// <summary>
		/// <para>Specifies whether an axis should be inverted.</para>
		/// </summary>
		[DefaultValue(false), NotifyParentProperty(true), EldevexDescription("Axis.Inverted")]
			public bool Inverted
		{
			get
			{
				return HasStyle(AxisStyles.Inverted);
			}
			set
			{
				// dataMin equal to double.MaxValue means no data range has been set. The ranges
				// are normalized only when their current order disagrees with the new direction.
				if (this.dataMin != double.MaxValue &&
					(value && this.dataMin < dataMax ||
					!value && this.dataMin > dataMax))
				{
					NormalizeRanges();
				}
				SetStyle(AxisStyles.Inverted, value);
				Repaint(RepaintFlags.RepaintAll);
			}
		}
		/// <summary>
		/// Manipulate values of spacing between label ticks and intervals.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Separation
		{
			get { return this.separation; }
			set
			{
				this.separation = value;
				Repaint(this.repaintFlags | RepaintFlags.RepaintObjects);
			}
		}
		[NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), EldevexDescription("Axis.Line")]
		public Line Line
		{
			get { return this.axisLine; }
		}
		
		// used for ScrollBar
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollPosition
		{
			get { return this.minLabelSpan; }
			set
			{
				// Negative positions are clamped to 0.
				if (value < 0)
					value = 0;
				if (value != this.minLabelSpan)
				{
					this.minLabelSpan = value;
					// While repainting is disabled only the position is stored, and the scale info
					// is not updated.
					if (RepaintDisable == 0)
					{
						this.UpdateScrollPosition(Ambient.ScaleInfo);
						this.Repaint(RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects);
					}
				}
			}
		}
		// used for ScrollBar
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ScrollSize
		{
			get
			{
				// The scale info is updated before scrollSize is read so that the value is
				// current.
				this.Ambient.UpdateScaleInfo(null, false, Rectangle.Empty);
				return this.scrollSize;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Horizontal
		{
			// Without an ambient, the orientation is inferred from whether this is a Y axis.
			get { return Ambient != null ? IsHorizontal(Ambient.ScaleInfo) : !this.isYAxis; }
		}
	}
}
