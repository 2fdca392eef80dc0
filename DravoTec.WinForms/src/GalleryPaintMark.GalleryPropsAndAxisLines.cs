/*
 * Turns gallery property flags into accumulation and marker settings, and draws axis lines and
 * filled axis bands across the chart's panes, either flat or through the 3D engine. DrawGridFront
 * picks, per axis, whether the zero line belongs to the current front or back pass. DrawAxisLine
 * turns a value into a pixel, rejects pixels outside the chart rectangle, and passes a dimmed pen
 * to the vertical or horizontal wall-line routine. FillAxisBand clamps a value range to the axis
 * scale, then fills it on the back wall or as wall polygons. All drawing shares m_gx, m_engine3D,
 * m_scaleInfo and the chart's panes.
 */
using System.Drawing;

namespace DravoTec.WinForms {
	internal sealed partial class GalleryPaintMark : DravoTec.WinForms.Internal.PaintMarkBase {
		/// <summary>
		/// Markers need both the Connected and Marker flags. Stacked or Percentage starts
		/// accumulation. Further flags are OR-ed on top: PerValue and ReplacePercentage for
		/// Stacked100 on this or the base attributes, Accumulate and PerSeries for AcumSeries, and
		/// PerValue for unstacked cone or pyramid bars. m_attributesThis may be null, but
		/// m_attribBase is read without a null check.
		/// </summary>
		void ApplyGalleryProps(DravoTec.WinForms.Internal.GalleryProp typeProp) {
			m_dwTypeProp = typeProp;
			m_bConnected = (m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Connected) != 0;
			this.m_bSupportsMarkers = m_bConnected && (m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Marker) != 0;
			m_nAccumulate = (m_dwTypeProp & (DravoTec.WinForms.Internal.GalleryProp.Stacked | DravoTec.WinForms.Internal.GalleryProp.Percentage)) != 0 ? DravoTec.WinForms.Internal.ACCUMFLAG.Accumulate : DravoTec.WinForms.Internal.ACCUMFLAG.Default;
			if ((m_attributesThis != null && m_attributesThis.stacked == Stacked.Stacked100) || m_attribBase.stacked == Stacked.Stacked100) {
				m_nAccumulate |= DravoTec.WinForms.Internal.ACCUMFLAG.PerValue | DravoTec.WinForms.Internal.ACCUMFLAG.ReplacePercentage;
			}
			if ((m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.AcumSeries) != 0) {
				m_nAccumulate |= DravoTec.WinForms.Internal.ACCUMFLAG.Accumulate | DravoTec.WinForms.Internal.ACCUMFLAG.PerSeries;
			}
			if (m_attributesThis != null && m_attributesThis.stacked == Stacked.Normal
				&& (m_attributesThis.barShape == BarShape.Cone || m_attributesThis.barShape == BarShape.Pyramid)) {
				m_nAccumulate |= DravoTec.WinForms.Internal.ACCUMFLAG.PerValue;
			}
			// The highlight object only receives the marker setting while a highlight mode is
			// active.
			if (m_modeHighlight != 0) {
				m_highlightItemCav.ConnectedMarkers = m_bSupportsMarkers;
			}
		}

		void DrawGridFront(bool bAll, bool bFront) {
			// Unless bAll is set, the line is drawn only when bFront differs from the axis's
			// GridFront style. For example, a Y axis with GridFront is drawn when bFront is false.
			if (bAll || bFront != ((this.m_axisY.Style & AxisStyles.GridFront) != 0)) {
				if (this.m_axisY.IsZeroBreakPositive()) {
					this.DrawAxisLine(bFront, 0, this.m_axisY, this.m_scaleInfo.m_bHorizontal, this.m_axisX.Line, true, HighlightState.Always);
				}
			}
			// The X axis zero line is only considered when the chart uses X data.
			if (m_scaleInfo.m_bUseXData && (bAll || bFront != ((this.m_axisX.Style & AxisStyles.GridFront) != 0))) {
				if (this.m_axisX.IsZeroBreakPositive()) {
					this.DrawAxisLine(bFront, 0, this.m_axisX, !this.m_scaleInfo.m_bHorizontal, this.m_axisY.Line, true, HighlightState.Always);
				}
			}
		}

		public int DrawAxisLine(bool bFront, double value, Axis axis, bool bVertical, Line line, bool bDraw, HighlightState highlight) {
			Pen pen = CreatePenWithDimming(line, highlight);
			// The return value is -1 when the pixel lies outside the chart rectangle in the
			// relevant direction. With bDraw false, the method only reports the position.
			int pos = axis.ValueToPixel(value);
			if (bVertical) {
				if (pos < m_scaleInfo.m_rcChart.left || pos > m_scaleInfo.m_rcChart.right) {
					pos = -1;
				} else if (bDraw) {
					DrawVerticalWallLines(pen, pos, bFront);
				}
			} else {
				if (pos < m_scaleInfo.m_rcChart.top || pos > m_scaleInfo.m_rcChart.bottom) {
					pos = -1;
				} else if (bDraw) {
					DrawHorizontalWallLines(pen, pos, bFront);
				}
			}
			pen.Dispose();
			return pos;
		}

		public void DrawHorizontalWallLines(Pen pen, int y, bool bFront) {
			// In 3D, the depth segment goes on the right edge when bFront agrees with a
			// non-negative m_x3DSig, otherwise on the left.
			bool bRight = m_scaleInfo.m_x3DSig >= 0 ? bFront : !bFront;
			// Panes are only passed when the chart is horizontal; otherwise the enumerator
			// receives null.
			PaneCollection panes = m_scaleInfo.m_bHorizontal ? m_chart.Panes : null;
			foreach (Rectangle rc in new PaneEnumerator(panes, m_scaleInfo)) {
				if (!IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D)) {
					m_gx.DrawLine(pen, rc.Left, y, rc.Right, y);
					continue;
				}
				int z;
				// The front pass uses m_zWall. The back pass uses 0 when m_zWall is nonzero and
				// m_zMax otherwise, so the line sits at the opposite depth.
				if (bFront) {
					z = m_scaleInfo.m_zWall;
				} else if (m_scaleInfo.m_zWall != 0) {
					z = 0;
				} else {
					z = m_scaleInfo.m_zMax;
				}
				m_engine3D.DrawLine(m_gx, pen, rc.Left, y, z, rc.Right - 1, y, z);
				int x = bRight ? rc.Right - 1 : rc.Left;
				// The second segment runs along the depth axis, from 0 to m_zMax, at the chosen
				// edge.
				m_engine3D.DrawLine(m_gx, pen, x, y, 0, x, y, m_scaleInfo.m_zMax);
			}
		}

		public void DrawVerticalWallLines(Pen pen, int x, bool bFront) {
			PaneCollection panes = m_scaleInfo.m_bHorizontal ? null : m_chart.Panes;
			foreach (Rectangle rc in new PaneEnumerator(panes, m_scaleInfo)) {
				if (!IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D)) {
					m_gx.DrawLine(pen, x, rc.Top, x, rc.Bottom);
					continue;
				}
				int z;
				if (bFront) {
					z = m_scaleInfo.m_zWall;
				} else if (m_scaleInfo.m_zWall != 0) {
					z = 0;
				} else {
					z = m_scaleInfo.m_zMax;
				}
				m_engine3D.DrawLine(m_gx, pen, x, rc.Bottom, z, x, rc.Top, z);
				// With a floor, the front pass draws the depth segment at the bottom edge;
				// otherwise it uses the top edge.
				bool bBottom = m_scaleInfo.HasFloor ? bFront : !bFront;
				int y = bBottom ? rc.Bottom : rc.Top;
				m_engine3D.DrawLine(m_gx, pen, x, y, 0, x, y, m_scaleInfo.m_zMax);
			}
		}

		public void FillAxisBand(Brush brush, Color color, double from, double to, Axis axis) {
			double min, max;
			axis.GetScaleRange(out min, out max, true);
			from = ChartHelpers.ClampValue(from, min, max);
			to = ChartHelpers.ClampValue(to, min, max);
			// Both ends clamp into the scale, so a range wholly outside it collapses and draws
			// nothing. For example, with scale 0 to 100, the range -20 to -5 clamps to 0 and 0.
			if (from == to) {
				return;
			}
			m_engine3D.SelectColor(m_gx, brush, color, BorderEffect.None);
			// The to value maps to pixelFrom, and from maps to pixelTo minus one pixel.
			int pixelFrom = axis.ValueToPixel(to);
			int pixelTo = axis.ValueToPixel(from) - 1;
			if (axis.IsHorizontal(m_scaleInfo)) {
				DrawBackWall(brush, pixelFrom, pixelTo);
			} else {
				DrawWallPolygons(brush, pixelFrom, pixelTo);
			}
		}

		void DrawWallPolygons(Brush brush, int y1, int y2) {
			DravoTec.WinForms.Internal.Point3D[] back = new DravoTec.WinForms.Internal.Point3D[4];
			DravoTec.WinForms.Internal.Point3D[] side = new DravoTec.WinForms.Internal.Point3D[4];
			// The back quad lies at depth m_zWall and spans each pane's width, inset by one pixel.
			// The side quad lies at x m_xWall, from depth 0 to m_zMax, and is drawn once after the
			// panes, only in 3D.
			back[0].z = back[1].z = back[2].z = back[3].z = m_scaleInfo.m_zWall;
			side[0].x = side[1].x = side[2].x = side[3].x = m_scaleInfo.m_xWall;
			side[1].z = side[2].z = 0;
			side[0].z = side[3].z = m_scaleInfo.m_zMax;
			side[0].y = side[1].y = back[0].y = back[1].y = y1;
			side[2].y = side[3].y = back[2].y = back[3].y = y2;
			Pen pen = new Pen(brush);
			try {
				PaneCollection panes = m_scaleInfo.m_bHorizontal ? m_chart.Panes : null;
				foreach (Rectangle rc in new PaneEnumerator(panes, m_scaleInfo)) {
					back[0].x = back[3].x = rc.Left + 1;
					back[1].x = back[2].x = rc.Right - 1;
					m_engine3D.Polygon3D(m_gx, back, 4, brush, pen);
				}
			} finally {
				pen.Dispose();
			}
			if (IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D)) {
				m_engine3D.Plane(m_gx, side, 4, brush, null);
			}
		}
	}
}
