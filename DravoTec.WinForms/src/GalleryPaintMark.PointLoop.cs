/*
 * Paints a chart gallery one data point at a time. PaintAll runs BeginLoop, CreateGDIObjects,
 * ProcessPoints and EndLoop in turn until m_nValues reaches zero. ProcessPoints tests the current
 * value against the axis ranges and clips the segment from the previous point. It may paint extra
 * clipped pieces before the point itself is painted through the gallery type. EndLoop then moves
 * m_currentSeries and m_currentPoint on, guided by the scaleY and index that painting returned,
 * and ComputeSeriesOffsets updates stacking totals and cluster and side slots. All state is passed
 * through fields, so the call order matters.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	internal sealed partial class GalleryPaintMark : PaintMarkBase
	{
		public override void EndLoop(int scaleY, int index)
		{
			// The position just painted is saved before advancing, so the next pass can still see
			// where the previous one was.
			m_previousSeries = m_currentSeries;
			m_previousPoint = m_currentPoint;
			// A nonzero scaleY means series-major order. Series step by m_seriesSign up to
			// m_lastSeries, then wrap to m_firstSeries while the point steps by m_pointSign.
			if (scaleY != 0)
			{
				bool wrapped = false;
				int cluster = m_nCluster;
				bool done;
				do
				{
					int series = m_currentSeries;
					bool advanced = false;
					if (m_currentSeries != m_lastSeries)
					{
						advanced = true;
						m_currentSeries += m_seriesSign;
					}
					else
					{
						m_currentSeries = m_firstSeries;
						if (m_currentPoint != m_lastPoint)
						{
							wrapped = true;
							ComputeSeriesOffsets(series);
							m_nCluster = (m_seriesSign > 0) ? 0 : (m_nDepth - 1);
							m_nSide = (m_seriesSign > 0) ? 0 : (m_nSideBySide - 1);
							m_currentPoint += m_pointSign;
							m_nThisCluster = GetReqSeries(m_currentSeries);
						}
					}
					SeriesAttributes seriesAttributes = m_chart.GetSeriesAttributes(m_currentSeries);
					// An invisible series is skipped only when the Visible multi flag is set or
					// panes are in use; otherwise it is still visited.
					if (!seriesAttributes.Visible && (IsMulti(MultiFlag.Visible) || paneOffsets != null))
					{
						done = false;
					}
					else
					{
						if (advanced)
						{
							ComputeSeriesOffsets(series);
						}
						if (!IsMulti(MultiFlag.Gallery))
						{
							done = true;
						}
						else if (m_attributesThis.gallery != seriesAttributes.Gallery)
						{
							done = false;
						}
						else
						{
							// With mixed galleries, the walk continues until the cluster index
							// returns to its value on entry, which is only reached after a full
							// round of clusters.
							done = cluster == m_nCluster;
						}
						// This exit stops the loop at the last point when no wrap happened,
						// resetting the point to m_firstPoint instead of looping forever.
						if (!done && !wrapped && m_currentPoint == m_lastPoint)
						{
							m_currentPoint = m_firstPoint;
							done = true;
						}
					}
				}
				while (!done);
			}
			// A nonzero index means point-major order. The point advances, and only after
			// m_lastPoint does the walk move to the next series, skipping invisible ones under the
			// same rule as above.
			if (index != 0)
			{
				if (m_currentPoint != m_lastPoint)
				{
					m_currentPoint += m_pointSign;
				}
				else if (m_currentSeries != m_lastSeries)
				{
					m_currentPoint = m_firstPoint;
					int series = m_currentSeries;
					bool visible;
					do
					{
						m_currentSeries += m_seriesSign;
						visible = m_ambient.IsSeriesVisible(m_currentSeries);
					}
					while (m_currentSeries != m_lastSeries && (IsMulti(MultiFlag.Visible) || paneOffsets != null) && !visible);
					ComputeSeriesOffsets(series);
				}
			}
			// This decrement is what ends the while loop in PaintAll.
			m_nValues--;
			// The marker shape is restored because the gallery paint may have changed it for this
			// point.
			m_attributesThis.markerShape = m_nOriginalMarkerShape;
			m_gx.CurrentObject = null;
		}

		private void ComputeSeriesOffsets(int series)
		{
			// The work below runs only once per group of series. With RequiredSeries 2, every
			// second call gets past this test.
			if (--m_nThisCluster != 0)
			{
				return;
			}
			SeriesAttributes seriesAttributes = m_chart.GetSeriesAttributes(series);
			Gallery gallery = seriesAttributes.Gallery;
			GalleryProp typeProp = seriesAttributes.TypeProp;
			SeriesAttributes seriesAttributes2 = m_chart.GetSeriesAttributes(m_currentSeries);
			Gallery gallery2 = seriesAttributes2.Gallery;
			GalleryProp typeProp2 = seriesAttributes2.TypeProp;
			bool newGroup;
			// A new group resets the accumulated totals. Under multi-stacking, the stacked check
			// is made on whichever of the two series comes first in the traversal direction, and a
			// change of gallery also starts a group.
			if (!m_scaleInfo.m_multiStacked)
			{
				newGroup = m_attributesThis.stacked == Stacked.No;
			}
			else if (m_seriesSign < 0)
			{
				bool previousStacked = m_chart.GetSeriesAttributes(series).Stacked && (typeProp & GalleryProp.Stacked) != 0;
				newGroup = !previousStacked || (typeProp2 & GalleryProp.Stacked) == 0 || gallery != gallery2;
			}
			else
			{
				bool currentStacked = m_chart.GetSeriesAttributes(m_currentSeries).Stacked && (typeProp2 & GalleryProp.Stacked) != 0;
				newGroup = !currentStacked || (typeProp & GalleryProp.Stacked) == 0 || gallery != gallery2;
			}
			if (newGroup)
			{
				m_dAcumMax = m_dAcumMin = 0.0;
			}
			m_nThisCluster = seriesAttributes2.RequiredSeries;
			if (!newGroup)
			{
				return;
			}
			if (IsFlag(AttributesFlags.Cluster))
			{
				// The cluster slot cycles and wraps. For example, with m_nDepth 3 and sign +1 it
				// goes 0, 1, 2, 0, and with sign -1 it goes 2, 1, 0, 2.
				m_nCluster += m_seriesSign;
				bool wrap;
				if (m_seriesSign > 0)
				{
					wrap = m_nCluster >= m_nDepth;
				}
				else
				{
					wrap = m_seriesSign < 0 && m_nCluster < 0;
				}
				if (wrap)
				{
					m_nCluster = (m_seriesSign > 0) ? 0 : (m_nDepth - 1);
				}
				return;
			}
			// With mixed galleries, a gallery without the SideBySide property does not take a
			// side-by-side slot.
			if (IsMulti(MultiFlag.Gallery) && (typeProp & GalleryProp.SideBySide) == 0)
			{
				return;
			}
			m_nSide += m_seriesSign;
			bool wrapSide;
			if (m_seriesSign > 0)
			{
				wrapSide = m_nSide >= m_nSideBySide;
			}
			else
			{
				wrapSide = m_seriesSign < 0 && m_nSide < 0;
			}
			if (wrapSide)
			{
				m_nSide = (m_seriesSign > 0) ? 0 : (m_nSideBySide - 1);
			}
		}

		private void SetClipRegion(Rectangle rect)
		{
			// The rectangle grows by the depth offset and moves up by it, so depth-shifted drawing
			// stays inside. For example, (10,20,100,50) with m_zDesp 8 becomes (10,12,108,58).
			rect.Width += m_scaleInfo.m_zDesp;
			rect.Height += m_scaleInfo.m_zDesp;
			rect.Y -= m_scaleInfo.m_zDesp;
			if (m_regionClip != null)
			{
				m_regionClip.Dispose();
			}
			m_regionClip = m_gx.CreateRegion(rect);
		}

		public void PaintAll()
		{
			m_bDetecting = false;
			if (!m_fullPaint)
			{
				m_regionFull = m_gx.Clip;
				SetClipRegion(new Rectangle(m_rcChart.X, m_rcChart.Y, m_rcChart.Width, m_rcChart.Height));
			}
			// The flag passed to CreateGDIObjects is true only when no highlight mode is active.
			bool highlight = m_modeHighlight == DravoTec.WinForms.Internal.Highlight.HighlightModes.None;
			while (m_nValues != 0)
			{
				BeginLoop();
				CreateGDIObjects(highlight);
				int scaleY;
				int index;
				ProcessPoints(out scaleY, out index);
				EndLoop(scaleY, index);
			}
			if (m_pointLabelOrganizer != null)
			{
				m_pointLabelOrganizer.Draw(m_gx, m_bConnected);
			}
			// The clip saved before the loop is put back and both regions are released, leaving
			// the fields null for the next paint.
			if (!m_fullPaint)
			{
				m_gx.Clip = m_regionFull;
				if (m_regionFull != null)
				{
					m_regionFull.Dispose();
				}
				m_regionClip.Dispose();
				m_regionClip = null;
				m_regionFull = null;
			}
			m_gx.CurrentObject = null;
		}

		public void ProcessPoints(out int scaleY, out int index)
		{
			Outside clipped = Outside.None;
			int clippedCount = 0;
			Point[] pointsClipped = new Point[3];
			if (!m_hidden)
			{
				// With ReplacePercentage, a tolerance of 0.0001 stops values that sit exactly on
				// the axis limits from being clipped by rounding.
				double tolerance = ((m_nAccumulate & ACCUMFLAG.ReplacePercentage) != 0) ? 0.0001 : 0.0;
				if (m_dValue + tolerance < m_minY)
				{
					// The side reported depends on the axis direction: a negative PixelsPerUnit
					// means values below the minimum lie above the plot.
					clipped |= (m_axisY.PixelsPerUnit < 0.0) ? Outside.Up : Outside.Down;
				}
				if (m_dValue > m_maxY + tolerance)
				{
					clipped |= (m_axisY.PixelsPerUnit < 0.0) ? Outside.Down : Outside.Up;
				}
				if (m_scaleInfo.m_bUseXData)
				{
					double x = m_scaleInfo.m_data.X[m_currentSeries, m_currentPoint];
					if (x < m_minX)
					{
						clipped |= (m_axisX.PixelsPerUnit < 0.0) ? Outside.Right : Outside.Left;
					}
					if (x > m_maxX)
					{
						clipped |= (m_axisX.PixelsPerUnit < 0.0) ? Outside.Left : Outside.Right;
					}
				}
				if ((m_dwTypeProp & GalleryProp.NoClip) == 0)
				{
					RECT rcClip = new RECT(m_minXPix, m_minYPix, m_maxXPix, m_maxYPix);
					RECT rcSegment = new RECT(m_xyLastIndex, m_xyLastValue, m_xyIndex, m_xyValue);
					// The segment is clipped as a connected line only for unstacked series with no
					// ClipStraight property, when this is not the first point and the previous
					// point was not hidden.
					bool connected = m_bConnected && m_currentPoint != m_firstPoint && m_attributesThis.stacked == Stacked.No && (m_dwTypeProp & GalleryProp.ClipStraight) == 0 && !m_hiddenLast;
					ClipSegmentToRect(ref rcClip, ref rcSegment, (int)m_scaleInfo.m_xSign, (int)m_scaleInfo.m_ySign, connected, m_scaleInfo.m_bUseXData, clipped, m_clippedFlags, ref pointsClipped, ref clippedCount);
				}
			}
			m_xyLastValue = m_xyValue;
			m_xyLastIndex = m_xyIndex;
			m_clippedFlagsLast = m_clippedFlags;
			int firstPoint = m_firstPoint;
			// When clipping produced more than one point, the extra pieces are painted first.
			// During this, m_dValue is set to MaxValue and m_lastPoint is extended by one step,
			// and both are restored afterwards.
			if (clippedCount > 1)
			{
				double dValue = m_dValue;
				m_dValue = double.MaxValue;
				int lastPoint = m_lastPoint;
				m_lastPoint += ((m_lastPoint > m_firstPoint) ? 1 : -1);
				bool bPaint = m_bPaint;
				// A piece that left the plot horizontally is not painted.
				m_bPaint = (m_bPaint && (m_clippedFlags & Outside.Horizontal) == 0);
				m_xyIndex = pointsClipped[0].X;
				m_xyValue = pointsClipped[0].Y;
				GetPointPos();
				int _;
				int _2;
				PaintGallery(out _, out _2);
				m_firstPoint += ((m_lastPoint > m_firstPoint) ? -1 : 1);
				m_bPaint = bPaint;
				m_clippedFlagsLast = Outside.Up;
				m_hiddenLast = m_hidden;
				if (clippedCount > 2)
				{
					m_clippedFlags = Outside.None;
					m_xyIndex = pointsClipped[1].X;
					m_xyValue = pointsClipped[1].Y;
					GetPointPos();
					PaintGallery(out _, out _2);
				}
				m_dValue = dValue;
				m_lastPoint = lastPoint;
			}
			// The current point is drawn at the last clipped position; a clipped point with no
			// clipped position is not painted at all.
			if (clippedCount != 0)
			{
				m_xyIndex = pointsClipped[clippedCount - 1].X;
				m_xyValue = pointsClipped[clippedCount - 1].Y;
			}
			else if (clipped != Outside.None && (m_dwTypeProp & GalleryProp.NoClip) == 0)
			{
				m_bPaint = false;
			}
			m_clippedFlags = clipped;
			bool paintMarker = IsStyle(ChartStyles.PaintMarker) && !m_bDetecting && !m_hidden;
			GetPointPos();
			if (paintMarker)
			{
				Point markerPt = m_engine3D.Project(ref m_p3DMarker);
				PaintMarkerEventArgs ev = new PaintMarkerEventArgs(m_gx.Graphics, m_currentSeries, m_currentPoint, markerPt);
				m_chart.OnPrePaintMarker(ev);
				// A handler that marks the pre-paint event as handled suppresses the gallery's own
				// painting of this point.
				if (ev.Handled)
				{
					m_bPaint = false;
				}
			}
			PaintGallery(out scaleY, out index);
			m_firstPoint = firstPoint;
			m_hiddenLast = m_hidden;
			// The unclipped pixel position saved before clipping is restored, so the next segment
			// starts from the true location.
			m_xyIndex = m_xyLastIndex;
			m_xyValue = m_xyLastValue;
			Point midPt = m_engine3D.Project(ref m_p3DMarker);
			// Connected galleries draw their labels later through the point label organizer, so
			// per-point labels appear here only for unconnected ones.
			if (!m_bConnected && !m_hidden && m_bPaint)
			{
				PaintCurrentPointLabel(midPt, false);
			}
			if (paintMarker)
			{
				m_chart.OnPaintMarker(new PaintMarkerEventArgs(m_gx.Graphics, m_currentSeries, m_currentPoint, midPt));
			}
		}

		private void PaintGallery(out int scaleY, out int index)
		{
			m_attributesThis.galleryType.Paint(m_attributesThis.galleryIndex, this, out scaleY, out index);
			// Clearing m_bFirst after any paint tells later gallery calls that a point has already
			// been drawn.
			m_bFirst = false;
		}

		/// <summary>
		/// Swaps Near and Far, and leaves Center unchanged.
		/// </summary>
		private static StringAlignment FlipAlignment(StringAlignment alignment)
		{
			if (alignment == StringAlignment.Near)
			{
				alignment = StringAlignment.Far;
			}
			else if (alignment == StringAlignment.Far)
			{
				alignment = StringAlignment.Near;
			}
			return alignment;
		}
	}
}
