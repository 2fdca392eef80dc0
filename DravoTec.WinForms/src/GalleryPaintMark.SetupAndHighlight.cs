/*
 * Prepares and drives the per-paint state of a gallery mark painter. InitializePaint clones the
 * base attributes, works out which series and points to visit and in which direction, and resets
 * per-paint fields. BeginLoop is then called for each series/point step to select attributes, set
 * stacking flags, decide marker visibility and compute pixel positions. The highlight members turn
 * a series/point pair into a highlight state and recolor the cloned attributes to match.
 * ReleaseResources ends the 3D paint begun in InitializePaint and disposes the GDI objects created
 * along the way.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	internal sealed partial class GalleryPaintMark : PaintMarkBase
	{
		/// <summary>
		/// Returns whether there is anything to paint; with bAxis false the whole range is taken in
		/// forward order and true is returned without checking any counts.
		/// </summary>
		public bool InitializePaint(bool bAxis)
		{
			if (m_engine3D != null)
				m_engine3D.BeginPaint();

			AttributesBase attrFill;
			// clone the ATTRIBUTES structure to get our own copy
			m_attributesThis = attrFill = m_attribBase.Clone();
			// Highlighting and dimming later change m_attributesThis, so m_attribBase stays
			// untouched and GetAttributes keeps returning the base values.
			m_currentAttrib = attrFill;

			if (m_modeHighlight != HighlightModes.None)
				dwMultiMask |= MultiFlag.Color; //we're always interested in the color

			ApplyGalleryProps(m_attribBase.typeProp);

			m_bAxis = bAxis;
			m_rcChart = (Rectangle)m_scaleInfo.m_rcChart;
			m_rcThisPane = m_rcChart;
			m_bFirst = true;
			m_previousPoint = m_previousSeries = -1;

			if (!bAxis)
			{
				m_firstSeries = m_scaleInfo.m_firstSeries;
				m_lastSeries = m_scaleInfo.m_lastSeries;
				m_firstPoint = 0;
				m_lastPoint = m_scaleInfo.m_nNumMark -1;
				m_pointSign = 1;
				m_seriesSign = 1;
				return true;
			}

			if (m_scaleInfo.m_nNumMark == 0) //nothing to draw?
				return false;

			if (m_scaleInfo.m_visibleSeriesCount == 0) //all the series are hidden?
				return false;

			// Limits the point count to what remains after scrolling, e.g. 20 points, scroll 5, 10
			// marks: not inverted gives min(10, 15) = 10, inverted gives min(10, 25) = 10.
			int nPointCount = Math.Min(m_scaleInfo.m_nNumMark, m_chart.AxisX.Inverted == true ? 
					m_scaleInfo.m_pointCount + m_scaleInfo.m_nScrollPos : 
					m_scaleInfo.m_pointCount - m_scaleInfo.m_nScrollPos);

			m_firstSeries = m_scaleInfo.m_firstSeries;
			m_lastSeries = m_scaleInfo.m_lastSeries;
			// Clamps the scale's point window to the count and shifts it by the scroll, e.g. first
			// 0, last 12, count 10, scroll 5 gives 5..14.
			m_firstPoint = Math.Min(m_scaleInfo.m_firstPoint, nPointCount - 1) + m_scaleInfo.m_nScrollPos;
			m_lastPoint = Math.Min(m_scaleInfo.m_lastPoint, nPointCount - 1) + m_scaleInfo.m_nScrollPos;
			// A full paint covers every point; the inverted shift below then adds pointCount -
			// nPointCount = 0.
			if (m_fullPaint)
			{
				nPointCount = m_scaleInfo.m_pointCount;
				m_firstPoint = 0;
				m_lastPoint = nPointCount-1;
			}
			if(m_chart.AxisX.Inverted)
			{
				m_firstPoint += m_scaleInfo.m_pointCount - nPointCount;
				m_lastPoint += m_scaleInfo.m_pointCount - nPointCount;
			}
			m_pointSign = m_scaleInfo.m_pointSign;
			m_seriesSign = m_scaleInfo.m_seriesSign;

			if(m_bDetecting)
			{
				ChartHelpers.Swap(ref m_firstPoint, ref m_lastPoint); //order from foreground to background
				m_pointSign = -m_pointSign;
				// Stacked series keep their order while detecting, since only the points are
				// reversed for them.
				if (m_attributesThis.stacked == Stacked.No && !m_scaleInfo.m_multiStacked)
				{
					m_seriesSign = -m_seriesSign;
					ChartHelpers.Swap(ref m_firstSeries, ref m_lastSeries);
				}
			}

			// When series are walked backwards, the cluster and side counters start at the last
			// slot, both globally and per pane.
			m_nCluster = m_seriesSign > 0 ? 0 : m_nDepth - 1;
			m_nSide = m_seriesSign > 0 ? 0 : m_nSideBySide - 1;
			m_nThisCluster = GetReqSeries(m_firstSeries);

			if (paneMarks != null)
			{
				for (int pane=0; pane < paneMarks.Length; pane++)
				{
					paneMarks[pane].nCluster = m_seriesSign > 0 ? 0 : m_scaleInfo.m_paneInfo[pane].depth - 1;
					paneMarks[pane].nSide = m_seriesSign > 0 ? 0 : m_scaleInfo.m_paneInfo[pane].sideBySide - 1;
				}
			}

			m_currentSeries = m_firstSeries;
			m_currentPoint = m_firstPoint;
			m_xyIndex = m_xyValue = -1;
			m_brushClipped = new SolidBrush(Color.Gray);
			// Points times visible series; the method's result is whether this is positive.
			m_nValues = nPointCount * m_scaleInfo.m_visibleSeriesCount;
			m_minYPix = m_scaleInfo.m_minYPix;
			m_maxYPix = m_scaleInfo.m_maxYPix;
			m_minXPix = m_scaleInfo.m_minXPix;
			m_maxXPix = m_scaleInfo.m_maxXPix;

			if (m_chart.AllSeries.PointLabels.Visible == true)
			{
				// The organizer is kept only when enabled and is reset to drop items from an
				// earlier paint; otherwise the field is cleared so ReleaseResources skips it.
				m_pointLabelOrganizer = m_chart.AllSeries.PointLabelOrganizer;
				if (m_pointLabelOrganizer.Enabled)
					m_pointLabelOrganizer.Reset();
				else
					m_pointLabelOrganizer = null;
			}

            line = new LineInfo();
            clrFill = clrBorder = Color.Empty;
            nHatchStyle = HatchStyle.Horizontal;
            
            return m_nValues > 0;
		}

		/// <summary>
		/// Brushes, fonts, pens and label objects are disposed only outside detection; the other
		/// resources are disposed in every case. Each field is nulled so a second call does nothing
		/// to it.
		/// </summary>
		public void ReleaseResources()
		{
			if (m_brushClipped != null)
			{
				m_brushClipped.Dispose();
				m_brushClipped = null;
			}
			if (!m_bDetecting)
			{
				if (m_brushFill != null)
				{
					m_brushFill.Dispose();
					m_brushFill = null;
				}
				if (m_markerFont != null)
				{
					m_markerFont.Dispose();
					m_markerFont = null;
				}
				if (m_penBorder != null)
				{
					m_penBorder.Dispose();
					m_penBorder = null;
				}
				if (m_penMarker != null)
				{
					m_penMarker.Dispose();
					m_penMarker = null;
				}
				if (m_udtLabels != null)
				{
					m_udtLabels.Dispose();
					m_udtLabels = null;
				}
				if (m_udtLabelsInvert != null)
				{
					m_udtLabelsInvert.Dispose();
					m_udtLabelsInvert = null;
				}
			}
			// The detect bitmap and its graphics wrapper are created on demand by DimmedColor.
			if (m_bitmapDetect != null)
			{
				m_bitmapDetect.Dispose();
				m_bitmapDetect = null;
			}
			if (m_gxUtil != null)
			{
				((IDisposable)m_gxUtil).Dispose();
				m_gxUtil = null;
			}
			if (m_engine3D != null)
				m_engine3D.EndPaint();
            if (m_hookLabels != null)
            {
                m_hookLabels.Dispose();
                m_hookLabels = null;
            }
            if (m_hookLabelsInvert != null)
            {
                m_hookLabelsInvert.Dispose();
                m_hookLabelsInvert = null;
            }
            if (m_pointLabelOrganizer != null)
            {
                // The organizer comes from the chart, so only its items are disposed and the
                // reference is dropped.
                m_pointLabelOrganizer.DisposeItems();
                m_pointLabelOrganizer = null;
            }
		}

		public bool HasHighlightMode
		{
			get
			{
				return m_modeHighlight != HighlightModes.None;
			}
		}

		/// <summary>
		/// Records the state; Highlighted applies the manager's highlight unless NoHighlightAttr is
		/// set, Dimmed recolors only when dimmed mode is on, and other states change nothing else.
		/// </summary>
		public override void ApplyHighlight(HighlightState state)
		{
			m_highlightState = state;
			switch (state)
			{
				case HighlightState.Highlighted:
					if ((m_flags & PaintMarkFlags.NoHighlightAttr) == 0)
						m_highlightManager.ApplyHighlight(m_attributesThis);
					break;
				case HighlightState.Dimmed:
					if ((m_modeHighlight & HighlightModes.Dimmed) == 0)
						break;
                    m_attributesThis.color = DimmedColor(m_attributesThis.color);
					m_attributesThis.alternateColor = DimmedColor(m_attributesThis.alternateColor);
                    m_attributesThis.pointLabels.textColor = DimmedColor(m_attributesThis.pointLabels.textColor);
                    m_attributesThis.pointLabels.backColor = DimmedColor(m_attributesThis.pointLabels.backColor);
                    m_attributesThis.pointLabels.borderColor = DimmedColor(m_attributesThis.pointLabels.borderColor);
					m_attributesThis.multiMask |= MultiFlag.BorderColor | MultiFlag.Color | MultiFlag.PointLabelTextColor | MultiFlag.PointLabelBackColor | MultiFlag.PointLabelBorderColor;
					break;
			}
		}

		public override bool DimOrHighlight(int iSeries, int iPoint, bool bInBetween)
		{
			HighlightState state = ResolveHighlightState(iSeries, iPoint, bInBetween);
			ApplyHighlight(state);
			return (state != HighlightState.Normal);
		}

		/// <summary>
		/// Series -3 means normal, -2 highlighted, -1 a point across all series; a negative point
		/// with a real series means the whole series. Only the fields used by each case are written
		/// into the reused item.
		/// </summary>
		private HighlightState ResolveHighlightState(int iSeries, int iPoint, bool bInBetween)
		{
			HighlightType highlightItem;
			if (iSeries == -3)
				return HighlightState.Normal;
			else if (iSeries == -2)
				return HighlightState.Highlighted;
			else if (iSeries == -1)
			{
				highlightItem = HighlightType.Point;
				m_highlightItemCav.Point = iPoint;
			}
			else if (iPoint >= 0)
			{
				highlightItem = HighlightType.SeriesPoint;
				m_highlightItemCav.Series = iSeries;
				m_highlightItemCav.Point = iPoint;
				m_highlightItemCav.InBetween = bInBetween;
			}
			else
			{
				highlightItem = HighlightType.Series;
				m_highlightItemCav.Series = iSeries;
			}
			return m_highlightManager.GetState(highlightItem, m_highlightItemCav);
		}

		public Color ResolveColor(Color color, HighlightState state)
		{
			// Never is dimmed the same way as Dimmed.
			if ((m_modeHighlight & HighlightModes.Dimmed) != 0 && (state == HighlightState.Dimmed || state == HighlightState.Never))
				color = DimmedColor(color);
			return color;
		}

		/// <summary>
		/// Empty colors pass through. The alpha is 96 for one-series galleries and 32 otherwise, so
		/// a red in a one-series gallery becomes red at alpha 96.
		/// </summary>
		public override Color DimmedColor(Color color)
		{
			if (color.IsEmpty)
				return color;
			GalleryProp prop = m_attribBase.typeProp;
			const int nDimming = 96;
			int nAlpha = ((prop & GalleryProp.OneSeries) != 0)?nDimming:32;
			color = ChartHelpers.FromArgbClamped(nAlpha, color);
			// Without transparency the translucent color is blended over white on a one-pixel
			// bitmap and the opaque result is read back; the pixel is reset to white before every
			// blend.
			if ((prop & GalleryProp.NoTransparency) != 0)
			{
				if (m_bitmapDetect == null)
				{
					m_bitmapDetect = new Bitmap(1, 1);
					Graphics gr = Graphics.FromImage(m_bitmapDetect);
					m_gxUtil = new GraphicsEx(gr);
				}
				m_bitmapDetect.SetPixel(0, 0, Color.White);
				Brush br2 = new SolidBrush(color);
				m_gxUtil.FillRectangle(br2, 0, 0, 4, 4);
				br2.Dispose();
				color = m_bitmapDetect.GetPixel(0, 0);
			}
			return color;
		}

		public override AttributesBase GetAttributes()
		{
			return m_attribBase;
		}
		
		public override void BeginLoop()
		{
			m_dwMultiMask = dwMultiMask;
			dwMultiMaskApplied = 0;
			int nIndexSerieReal = m_currentSeries;
			// Per-series setup runs only when the series differs from the previous one.
			if(m_currentSeries != m_previousSeries)
			{
				m_clippedFlags = m_clippedFlagsLast = Outside.None;
				m_hiddenCount = 0;

				int nCurrentPane = m_axisY.Pane.Index;

				nIndexSerieReal = SelectSeries(m_currentSeries);
				LoadPaneInfo(nCurrentPane);

				m_flags &= ~(PaintMarkFlags.FirstStack | PaintMarkFlags.LastStack | PaintMarkFlags.MiddleStack);
				// With a single series, first equals last, so both FirstStack and LastStack are
				// set.
				if (IsMulti(MultiFlag.Stacked|MultiFlag.Gallery))
					m_flags |= (PaintMarkFlags)m_scaleInfo.axes[m_currentSeries];
				else if (m_attributesThis.stacked != Stacked.No)
				{
					if (m_currentSeries == m_firstSeries)
						m_flags |= PaintMarkFlags.FirstStack;
					if (m_currentSeries == m_lastSeries)
						m_flags |= PaintMarkFlags.LastStack;
					if (m_currentSeries != m_firstSeries && m_currentSeries != m_lastSeries)
						m_flags |= PaintMarkFlags.MiddleStack;
				}
			}

			// Connected galleries select the point before the current one when walking forward,
			// and at the first point select only when highlighting is on.
			if(m_bConnected && m_currentPoint == m_firstPoint)
			{
				if ((m_modeHighlight & HighlightModes.On) != 0)
					SelectPoint(nIndexSerieReal, m_currentPoint, true);
			}
			else
				SelectPoint(nIndexSerieReal, m_bConnected && m_pointSign>0?m_currentPoint-1:m_currentPoint, true);
			// Saved before the marker may be hidden below.
			m_nOriginalMarkerShape = m_attributesThis.markerShape;

			int nRealPoint = m_currentPoint;
			int iPointStep;
			// A negative step counts from the other end: step -3 at point 0 gives nRealPoint 2 and
			// iPointStep 3.
			if(m_attributesThis.markerStep < 0)
			{
				iPointStep = -m_attributesThis.markerStep;
                nRealPoint += iPointStep - 1;
			}
			else
				iPointStep = Math.Max(m_attributesThis.markerStep, (short)1);
			
			// With step 3, connected marks keep markers at points 0, 3, 6 and unconnected ones at
			// 2, 5, 8; connected clipped points lose their marker too.
			if (m_bConnected ? (m_clippedFlags != Outside.None || nRealPoint % iPointStep != 0) : (nRealPoint + 1) % iPointStep != 0)
				m_attributesThis.markerShape = MarkerShape.None;
			m_bPaint = true;
			
			// Without an axis only marker values are computed, no pixel positions.
			if(!m_bAxis)
			{
				ComputeMarkerValues();
				return;
			}

			m_xyDist = m_scaleInfo.m_xyDist;
			if (!m_bUniformSpacing)
				m_xyDist = m_axisX.GetDistance(m_xyDist, m_currentPoint);
			else if(m_scaleInfo.m_nRemainder != 0 && (int)(m_currentPoint * m_chart.AxisX.PixelsPerUnit) + m_xyDist != (int)((m_currentPoint + 1) * m_chart.AxisX.PixelsPerUnit + 0.5))
				m_xyDist++;
			// Volume is a percentage of the slot distance.
			m_xyWidth = m_xyDist*m_attributesThis.volume/100;

			if(m_currentPoint != m_previousPoint)
			{
				m_dAcumMin = m_dAcumMax = 0;
				if((m_nAccumulate & ACCUMFLAG.PerValue) != 0)
				{
					m_dTotalValue = m_scaleInfo.m_data.GetPointTotal(m_currentPoint, out m_dTotalValueP, out m_dTotalValueN);
					// Totals are scaled down by 100 when percentages replace values but the axis
					// labels are not in percent format.
					if((m_nAccumulate& ACCUMFLAG.ReplacePercentage) != 0 && !m_attribBase.axisY.LabelsFormat.IsPercentage)
						m_dTotalValue /= 100.0;
				}
			}
			ComputeMarkerValues();
			m_xyZero = m_axisY.ValueToPixel(m_scaleInfo, m_iniValue);
			m_xyIndex = GetMarkerPos(m_currentSeries, m_currentPoint, out m_dXValue);

			// After a connected hidden point the count suppresses painting: without interpolation
			// it is 2, so point k and k+1 are skipped and k+2 paints; with interpolation only k is
			// skipped.
			if(m_hiddenCount != 0)
				m_hiddenCount--;
			if(m_scaleInfo.m_data.IsHidden(m_currentSeries, m_currentPoint))
			{
				m_hidden = true;
				m_xyValue = m_minYPix;
				if(m_bConnected && m_hiddenCount == 0)
					m_hiddenCount = m_scaleInfo.m_data.InterpolateHidden?1:2;
				else
					m_hiddenCount++;
			}
			else
			{
				m_xyValue = m_axisY.ValueToPixel(m_scaleInfo, m_dValue);
				m_hidden = false;
			}
			
			m_bPaint = m_bPaint && m_hiddenCount==0;
			// Centers the mark's depth inside its cluster slot: cluster 2, zDist 10, zWidth 6
			// gives 20 + 2 = 22.
			m_p3DMarker.z = m_nCluster * m_zDist + (m_zDist - m_zWidth) / 2;
		}
	}
}
