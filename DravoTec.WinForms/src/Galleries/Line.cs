/*
 * Draws a line or step series one point at a time. Each Paint call takes the current point's
 * marker position, draws the segment back to the remembered previous point, then paints the
 * previous point's marker and label over that segment. The previous coordinates and hasPrevious
 * persist between calls and are reset at the series' first point, so points must arrive in order.
 * Pareto also reuses PaintSurface and PaintPointMarker for its cumulative line.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	public sealed class Line : IGalleryType
    {
		/// <summary>
		/// Marker position of the last non-hidden point; only meaningful while hasPrevious is true.
		/// </summary>
		private int previousX;
		private int previousY;
		/// <summary>
		/// Set through the DesignString attribute and returned by ToString in place of the default
		/// name.
		/// </summary>
		private string designTypeName;
		private bool hasPrevious;

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int series)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int series)
		{
			switch(series)
			{
				default:
					return GalleryProp.NeedPen | GalleryProp.Connected | GalleryProp.Horz |
						GalleryProp.Marker | GalleryProp.XY | GalleryProp.Centered |
						GalleryProp.Axis;

				// Series 8 alone also gets ClipStraight; every other series shares the default
				// set.
				case 8:
					return GalleryProp.NeedPen | GalleryProp.Connected | GalleryProp.Horz |
						GalleryProp.Marker | GalleryProp.XY | GalleryProp.Centered |
						GalleryProp.Axis | GalleryProp.ClipStraight;
			}
		}

		object IGalleryType.GetAttr(int series, GalleryAttribute attr, object obj, PaintMarkBase pm)
		{
			switch(attr)
			{
				case GalleryAttribute.DesignString:
					designTypeName = obj as string;
					return null;
				
				case GalleryAttribute.Highlight:
					return Chart.GetPointAttributes(Gallery.Lines, obj);
				
				case GalleryAttribute.NumSeriesPaint:
				default:
					return null;
			}
		}

		void IGalleryType.Paint(int series, PaintMarkBase pm, out int minXShift, out int maxYShift)
		{
			int nextMarkerX = pm.m_p3DMarker.x;
			int nextMarkerY = pm.m_p3DMarker.y;

			// A new pass over the series starts with no previous point, so no segment is drawn
			// into the first point.
			if (pm.m_currentPoint == pm.m_firstPoint)
				hasPrevious = false;

			if (pm.m_bPaint)
			{
				// The Lines gallery skips the segment when the current point is clipped; any other
				// gallery drawn here, such as Step, still draws it and relies on the per-leg clip
				// checks in DrawSegment.
				if (pm.m_clippedFlags == 0 || pm.m_attributesThis.gallery != Gallery.Lines)
					DrawSegment(pm, nextMarkerX, nextMarkerY, previousX, previousY);
			}

			PaintPointMarker(pm, previousX, previousY, nextMarkerX, nextMarkerY, !pm.IsFlag(AttributesFlags.Show3D));

			#region Remember Point
			// Hidden points are not remembered, so the next visible point connects back to the
			// last visible one.
			if (!pm.m_hidden)
			{
				previousX = nextMarkerX;
				previousY = nextMarkerY;
				hasPrevious = true;
			}

			minXShift = 0;
			maxYShift = 1;
			#endregion
		}

		private void DrawSegment(PaintMarkBase pm, int x, int y, int prevX, int prevY)
		{
			if (!hasPrevious)
				return;

			if (pm.m_attributesThis.gallery != Gallery.Step)
			{
				PaintSurface(pm, x, y, prevX, prevY);
				return;
			}

			// Moving right draws a horizontal leg at the old height, then a vertical leg at the
			// new x; moving left draws vertical at the old x, then horizontal at the new height.
			// For example, (10,50) to (30,20) draws (10,50)-(30,50), then (30,50)-(30,20).
			if (x >= prevX)
			{
				if (prevX != x && (pm.m_clippedFlagsLast & Outside.Vertical) == 0)
					PaintSurface(pm, x, prevY, prevX, prevY);

				if (prevY != y && (pm.m_clippedFlags & Outside.Right) == 0)
					PaintSurface(pm, x, y, x, prevY);
			}
			else
			{
				if (prevY != y && (pm.m_clippedFlagsLast & Outside.Right) == 0)
					PaintSurface(pm, prevX, y, prevX, prevY);

				if (prevX != x && (pm.m_clippedFlags & Outside.Vertical) == 0)
					PaintSurface(pm, x, y, prevX, y);
			}
		}

		internal static void PaintSurface(PaintMarkBase pm, int x1, int y1, int x2, int y2)
		{
			// In 2D a zero-length line is skipped; in 3D the segment is extruded into a quad
			// reaching from z to z plus zWidth.
			if (!pm.IsFlag(AttributesFlags.Show3D))
			{
				if (x1 != x2 || y1 != y2)
					pm.m_gx.DrawLine(pm.m_penBorder, x2, y2, x1, y1);
			}
			else
			{
				// Swapping leaves x2 as the left end, so the quad's corners are always listed
				// starting from the left.
				if (x2 > x1)
				{
					ChartHelpers.Swap(ref x2, ref x1);
					ChartHelpers.Swap(ref y2, ref y1);
				}

				IEngine3D engine3D = pm.m_engine3D;
				IGraphicsEx g = pm.m_gx;

				Point3D[] p = new Point3D[4];
				int z;
				p[0].z = p[3].z = z = pm.m_p3DMarker.z;
				p[1].z = p[2].z = z + pm.m_zWidth;
				p[2].x = p[3].x = x1;
				p[2].y = p[3].y = y1;
				p[0].x = p[1].x = x2;
				p[0].y = p[1].y = y2;
				engine3D.Plane(g, p, 4, pm.m_brushFill, !pm.m_bBorders ? null : pm.m_penMarker);
			}
		}

		internal static void PaintPointMarker(PaintMarkBase pm, int x1, int y1, int x2, int y2, bool showMarkers)
		{
			if (pm.m_bDetecting)
				return;

			// The previous point's marker and label are drawn only now, after the segment ending
			// at it, so they are painted on top of that line.
			if (pm.m_currentPoint != pm.m_firstPoint)
			{
				if ((pm.m_flags & (PaintMarkFlags.HighlightPoint | PaintMarkFlags.HighlightMarker)) != 0 &&
					pm.SelectPoint(pm.m_currentSeries, pm.m_previousPoint, false))
					pm.CreateGDIObjects(false);

				if (!pm.m_hiddenLast && pm.m_clippedFlagsLast == 0)
				{
					if (showMarkers && pm.m_nOriginalMarkerShape != 0)
						pm.DrawMarker(x1, y1, pm.m_p3DMarker.z);

					Point3D previous;
					previous.x = x1;
					previous.y = y1;
					previous.z = pm.m_p3DMarker.z;
					Point previousPoint = pm.m_engine3D.Project(ref previous);
					pm.PaintCurrentPointLabel(previousPoint, true);
				}
			}

			// Only the last point paints its own marker and label here, since no later call will
			// do it.
			if (pm.m_currentPoint != pm.m_lastPoint)
				return;

			// The original marker shape is restored before the last point's attributes are
			// selected.
			pm.m_attributesThis.markerShape = pm.m_nOriginalMarkerShape;
			if (pm.SelectPoint(pm.m_currentSeries, pm.m_currentPoint, false))
				pm.CreateGDIObjects(true);

			if (pm.m_hidden || pm.m_clippedFlags != 0)
				return;

			if (showMarkers && pm.m_attributesThis.markerShape != 0)
				pm.DrawMarker(x2, y2, pm.m_p3DMarker.z);

			Point currentPoint = pm.m_engine3D.Project(ref pm.m_p3DMarker);
			pm.PaintCurrentPointLabel(currentPoint, false);
		}

		public override string ToString()
		{
			if (designTypeName != null)
				return designTypeName;

			return "Line";
		}
	}
}
