/*
 * Sets up per-series and per-point drawing state for gallery marks. SelectSeries prepares a
 * series, may switch to a dynamic series named by the gallery attributes, then recomputes axis
 * ranges, the zero baseline and depth spacing, and resets accumulators. SelectPoint is called for
 * each point afterwards. It picks the attribute set to paint with (the original, a clone with
 * per-point colors, point-specific attributes, or axis-supplied attributes) and records changed
 * aspects in m_changedMask. SetupPointLabels and CreateGDIObjects read that mask to rebuild fonts,
 * brushes and pens only when they are missing or affected.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace DravoTec.WinForms
{
	using DravoTec.WinForms.Adornments;
	using DravoTec.WinForms.Internal;
	internal sealed partial class GalleryPaintMark : PaintMarkBase
	{
		/// <summary>
		/// Recomputes per-series layout values from the axes, the gallery properties and the depth
		/// count; SelectSeries runs it after the final series is prepared.
		/// </summary>
		private void ComputeDepthLayout()
		{
			if( m_bAxis )
			{
				m_axisY.GetScaleRange( out m_minY, out m_maxY, true );
				m_axisX.GetScaleRange( out m_minX, out m_maxX, true );
				double minValue = m_axisY.Min, maxValue = m_axisY.Max;
				if( minValue > maxValue )
					ChartHelpers.FixValues( ref minValue, ref maxValue );
				// Baseline for bars and areas: without BreakZero it is the scale minimum; with it,
				// zero when the range spans zero, otherwise the end nearest zero. For example, a
				// 5..20 range gives 5 and a -10..-2 range gives -2.
				if( ( m_axisY.Style & AxisStyles.BreakZero ) == 0 )
					m_fZero = m_minY;
				else if( m_minY <= 0 && m_maxY >= 0 )
					m_fZero = 0;
				else if( m_maxY < 0 )
					m_fZero = m_maxY;
				else m_fZero = m_minY;
			}

			if( ( m_dwTypeProp & GalleryProp.Marker ) == 0 )
				m_attributesThis.markerShape = MarkerShape.None;
			else if( !IsMulti( MultiFlag.MarkerShape ) )
				m_attributesThis.markerShape = m_attribBase.markerShape;

			if( IsMulti( MultiFlag.Gallery ) )
				m_bFirst = true;

			// Each series gets an equal slice of the z extent, and volume is a percentage of that
			// slice. For example, m_zMax 60 and depth 3 give a distance of 20; volume 50 then
			// gives a width of 10.
			m_zDist = m_scaleInfo.m_zMax / m_nDepth;
			if( m_nDepth > 1 )
				m_zWidth = m_zDist * m_attributesThis.volume / 100;
			else m_zWidth = m_zDist;

			// With no per-point attributes, labels are set up once here per series; otherwise
			// SelectPoint sets them up for each point.
			if( !m_chart.ShouldSerializePoint() )
				this.SetupPointLabels( false );
		}

		/// <summary>
		/// Call this once per series, it will oly set up the series
		/// </summary>
		public override int SelectSeries( int series )
		{
			this.PrepareSeries( series );

			// The redirect is only checked when a current point is set. The main gallery's
			// fallback attribute is consulted only when both the gallery type and the index differ
			// from the base.
			if( m_currentPoint != -1 )
			{
				object temp = m_attributesThis.galleryType.GetAttr( m_attributesThis.galleryIndex, GalleryAttribute.DynamicSeries, 0, this );
				if( temp == null && m_attributesThis.galleryType != m_attribBase.galleryType && m_attributesThis.galleryIndex != m_attribBase.galleryIndex )
					temp = m_attribBase.galleryType.GetAttr( m_attribBase.galleryIndex, GalleryAttribute.DynamicSeriesOnMainGallery, 0, this );
				if( temp != null && (int)temp != series )
				{
					series = (int)temp;
					this.PrepareSeries( series );
				}
			}
			// Layout and accumulators must follow the final PrepareSeries, so they reflect the
			// series that is returned.
			this.ComputeDepthLayout();
			this.ResetAccumulators();
			
			return series;
		}

		/// <summary>
		/// Call this for each element in the series, it will evaluate which element is going to be painted using which attributes
		/// </summary>
		public override bool SelectPoint( int series, int internalPoint, bool paint )
		{
			// Captured before m_attributesThis is replaced, so the aspects the previous point
			// changed are also marked in m_changedMask and reset for this point.
			MultiFlag multiMask = 0;
			if( m_attributesThis != m_attributesOriginal )
				multiMask = m_attributesThis.multiMask;
			int point = internalPoint;
			// point keeps the caller's index for DimOrHighlight, while internalPoint becomes the
			// data index used for attributes and colors.
			internalPoint = m_scaleInfo.m_data.GetPointIndex( internalPoint );
			bool oneSeries;
			if( ( m_dwTypeProp & GalleryProp.OneSeries ) != 0 )
				oneSeries = true;
			else
				oneSeries = IsFlag( AttributesFlags.EachBar );
			// Drops attributes returned by the axis for the previous point, so they don't carry
			// over.
			if( m_axisAttributesApplied )
				m_attributesThis = m_attributesOriginal;
			if( oneSeries )
			{
				// Cloned so per-point colors never alter the shared original attributes.
				m_attributesThis = m_attributesOriginal.Clone();
				ApplySeriesColors( m_attributesThis, internalPoint );
			}
			bool repaintsHighlight = false;
			bool labelsChanged = false;
			bool highlight = false;
			if( m_chart.ShouldSerializePoint() )
			{
				if( !oneSeries )
					m_attributesThis = m_attributesOriginal.Clone();
				// ChangedAttr records whether this point has attributes of its own.
				if( m_chart.Points.ApplyAttributesAt( series, internalPoint, m_attributesThis ) )
					m_flags |= PaintMarkFlags.ChangedAttr;
				else
					m_flags &= ~PaintMarkFlags.ChangedAttr;
				labelsChanged = true;
				if( m_modeHighlight != 0 )
					highlight = true;
				repaintsHighlight = true;
			}
			else
			{
				if( m_modeHighlight != 0 )
					highlight = ( m_flags & ( PaintMarkFlags.HighlightPoint | PaintMarkFlags.HighlightMarker ) ) != 0 || oneSeries;
				if( highlight )
				{
					if( !oneSeries )
						m_attributesThis = m_attributesOriginal.Clone();
					labelsChanged = true;
				}
			}
			m_attributesThis.pointIndex = internalPoint;
			m_axisAttributesApplied = false;
			if( m_hasAxisAttributes )
			{
				// The X axis returns a separate attribute object for this point, or null when none
				// applies.
				AttributesBase m_attributesThis2 = m_axisX.ApplyAttributes( m_attributesThis );
				if( m_attributesThis2 != null )
				{
					m_axisAttributesApplied = true;
					m_attributesThis = m_attributesThis2;
					labelsChanged = true;
				}
			}
			if( highlight )
				repaintsHighlight |= DimOrHighlight( series, point, paint );
			// Runs after highlighting so monochrome colors override any highlight colors.
			ApplyMonochromeStyle( m_attributesThis );
			if( m_attributesThis != m_attributesOriginal )
				m_changedMask |= multiMask | m_attributesThis.multiMask;
			if( labelsChanged )
				this.SetupPointLabels( false );

			return repaintsHighlight;
		}

		private void SetupPointLabels( bool force )
		{
			// Skipped during hit detection unless forced.
			if( m_bDetecting && !force )
				return;
			if( !force && !m_attributesThis.pointLabels.visible && ( m_dwTypeProp & GalleryProp.ForcePointLabel ) == 0 )
				return;

			// Font, alignment and offsets are rebuilt when no font exists yet or when any label
			// layout or axis aspect changed.
			if( m_labelFont == null || ( m_changedMask & ( MultiFlag.PointLabelAlignment | MultiFlag.PointLabelAngle | MultiFlag.AxisY | MultiFlag.PointLabelTextColor | MultiFlag.PointLabelFont ) ) != 0 )
			{
				Font font = m_attributesThis.pointLabels.font;
				if( font == null )
					font = ( (IAmbientDisplay)m_chart ).AmbientFont;
				m_labelFont = font;
				m_labelsAlignment = m_attributesThis.pointLabels.alignment;
				m_labelsLineAlignment = m_attributesThis.pointLabels.lineAlignment;
				if( m_axisY.Inverted )
				{
					m_labelsAlignment = FlipAlignment( m_labelsAlignment );
					m_labelsLineAlignment = FlipAlignment( m_labelsLineAlignment );
				}
				m_cyLabel = (int)m_gx.GetFontHeight( m_labelFont );
				// For stacked charts the line alignment is flipped and the label height is made
				// negative.
				if( m_attribBase.stacked != 0 )
				{
					m_labelsLineAlignment = FlipAlignment( m_labelsLineAlignment );
					m_cyLabel = -m_cyLabel;
				}
				// Horizontal charts swap the two alignments and rotate the offset. For example, an
				// offset of (3,5) becomes (5,-3); vertical charts give (3,-5).
				if( m_scaleInfo.m_bHorizontal )
				{
					StringAlignment alignment = m_labelsAlignment;
					m_labelsAlignment = FlipAlignment( m_labelsLineAlignment );
					m_labelsLineAlignment = FlipAlignment( alignment );
					m_labelOffsetUser.X = m_attributesThis.pointLabels.offset.Y;
					m_labelOffsetUser.Y = -m_attributesThis.pointLabels.offset.X;
				}
				else
				{
					m_labelOffsetUser.X = m_attributesThis.pointLabels.offset.X;
					m_labelOffsetUser.Y = -m_attributesThis.pointLabels.offset.Y;
				}
				// The cached label objects depend on the settings just changed, so they are
				// discarded.
				if( m_udtLabels != null )
				{
					m_udtLabels.Dispose();
					m_udtLabels = null;
				}
				if( m_udtLabelsInvert != null )
				{
					m_udtLabelsInvert.Dispose();
					m_udtLabelsInvert = null;
				}
			}

			if( ( m_labelBackBrush == null && !m_attributesThis.pointLabels.backColor.IsEmpty ) || ( m_changedMask & MultiFlag.PointLabelBackColor ) != 0 )
			{
				// Shared label objects belong elsewhere and are not disposed here.
				if( m_labelBackBrush != null && m_sharedLabelObjects == null )
				{
					m_labelBackBrush.Dispose();
					m_labelBackBrush = null;
				}
				if( !m_attributesThis.pointLabels.backColor.IsEmpty )
					m_labelBackBrush = new SolidBrush( m_attributesThis.pointLabels.backColor );
			}

			if( ( m_labelBorderPen == null && !m_attributesThis.pointLabels.borderColor.IsEmpty ) || ( m_changedMask & ( MultiFlag.PointLabelBorderColor | MultiFlag.PointLabelBorderWidth ) ) != 0 )
			{
				if( m_labelBorderPen != null && m_sharedLabelObjects == null )
				{
					m_labelBorderPen.Dispose();
					m_labelBorderPen = null;
				}
				if( !m_attributesThis.pointLabels.borderColor.IsEmpty )
					m_labelBorderPen = ChartHelpers.CreatePen( m_attributesThis.pointLabels.borderColor, (float)m_attributesThis.pointLabels.borderWidth );
			}
		}

		private void ApplySeriesColors( AttributesBase attributesThis, int point )
		{
			m_dwMultiMask |= MultiFlag.BorderColor | MultiFlag.Color | MultiFlag.Pattern;
			attributesThis.multiMask |= MultiFlag.BorderColor | MultiFlag.Color | MultiFlag.Pattern;
			// A pattern of -1 means one pattern per point. For example, point 3 gets HatchStyle 3.
			attributesThis.pattern = m_attribBase.pattern == (HatchStyle)(-1) ? (HatchStyle)point : m_attribBase.pattern;
			// Empty base colors fall back to the point's default series color, and the alternate
			// color is derived from the chosen color.
			attributesThis.color = m_attribBase.color.IsEmpty ? m_chart.GetDefaultSeriesColor( point ) : m_attribBase.color;
			attributesThis.alternateColor = m_attribBase.alternateColor.IsEmpty ? ChartHelpers.GetEffectColor( BorderEffect.Opposite, attributesThis.color ) : m_attribBase.alternateColor;
		}

		public void ApplyMonochromeStyle( AttributesBase attributesThis )
		{
			if( IsStyle( ChartStyles.Monochrome ) )
			{
				attributesThis.fillMode = FillMode.Monochrome;
				attributesThis.pointLabels.textColor = Color.Black;
				attributesThis.color = Color.Black;
				attributesThis.alternateColor = Color.White;
			}
		}

		public override void CreateGDIObjects( bool updateOnly )
		{
			if( m_bDetecting )
				return;

			// Clears the pattern and pen flags before the brushes and pens are rebuilt.
			m_flags &= ~( PaintMarkFlags.Patterns | PaintMarkFlags.Pens );

			MultiFlag fillMask = MultiFlag.Picture | MultiFlag.FillMode | MultiFlag.Color | MultiFlag.BkColor | MultiFlag.Pattern;
			// A full build always creates the fill brush. An update only recreates it when a
			// fill-related aspect changed, sized to the Y axis pane when pane info exists.
			if( !updateOnly || ( m_changedMask & fillMask ) != 0 )
			{
				Rectangle rc;
				if( m_scaleInfo.m_paneInfo != null )
					rc = m_scaleInfo.m_paneInfo[m_axisY.Pane.Index].bounds;
				else
					rc = m_rcChart;
				this.UpdateFillBrush( ref rc, true );
			}

			MultiFlag borderMask = MultiFlag.BorderWidth | MultiFlag.BorderStyle | MultiFlag.BorderColor | MultiFlag.BorderEffect | MultiFlag.Color | MultiFlag.LineCap;
			if( !updateOnly || ( m_changedMask & borderMask ) != 0 )
				this.UpdatePens();

			bool markerChanged = ( m_changedMask & ( MultiFlag.MarkerSize | MultiFlag.MarkerFont ) ) != 0;
			// An update leaves the marker font alone when the gallery has no markers, or when the
			// font exists and neither size nor font changed.
			if( updateOnly && ( ( m_dwTypeProp & GalleryProp.Marker ) == 0 || ( !markerChanged && m_markerFont != null ) ) )
			{
                return;
			}
            #region Marker Size Dependent
            RecreateMarkerFont();
            #endregion
        }

        public void RecreateMarkerFont()
        {
            string fontFamilyName;
            FontStyle fontStyle;
            int fontSize;
            // Only negative marker shapes use a font, sized as markerSize * 2 + 1; for example,
            // size 4 gives 9. The previous font is disposed before it is replaced.
            if ((int)m_attributesThis.markerShape < 0)
            {
                fontFamilyName = m_attributesThis.markerFont.Name;
                fontStyle = m_attributesThis.markerFont.Style;
                fontSize = m_attributesThis.markerSize * 2 + 1;
                if (m_markerFont != null)
                    m_markerFont.Dispose();
                m_markerFont = new Font(fontFamilyName, fontSize, fontStyle);
            }
        }
	}
}
