/*
 * Paints a Pareto chart: each point draws a bar, and from the second point on it also draws one
 * segment of a running-total line scaled against the series total. break_i holds the sum of
 * earlier values and next_x holds the x where the previous segment ended. Both carry across Paint
 * calls, so points must be painted in order, and break_i is zeroed at the first point.
 */
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	public sealed class Pareto : IGalleryType
    {
		private int next_x;
		private double break_i;

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int series)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int series)
		{
			return GalleryProp.NeedPen | GalleryProp.MustCluster |
				GalleryProp.Marker | GalleryProp.Axis |
				GalleryProp.No3DView |
				GalleryProp.Percentage | GalleryProp.AcumScale | GalleryProp.AcumSeries |
				GalleryProp.NoCrossTab;
		}

		object IGalleryType.GetAttr(int series, GalleryAttribute attr, object obj, PaintMarkBase pm)
		{
			return null;
		}

		void IGalleryType.Paint(int series, PaintMarkBase pm, out int minXShift, out int maxYShift)
		{
			// Centres the bar in its slot: the slot index plus half the gap between the slot width
			// and the bar width.
			int	nextMarkerX = pm.m_xyIndex + (pm.m_xyDist - pm.m_xyWidth) / 2, nextMarkerY = pm.m_xyValue;

			if (pm.m_currentPoint == pm.m_firstPoint)
				break_i = 0;

			if (pm.m_bPaint)
			{
				#region Bars
				Bar.DrawBar(pm, nextMarkerX, nextMarkerY, pm.m_xyWidth, pm.m_minYPix, pm.m_p3DMarker.z, pm.m_zWidth, Face.All);

				// In 2D the cumulative line joins the bars' right edges.
				if (!pm.IsFlag(AttributesFlags.Show3D))
					nextMarkerX += pm.m_xyWidth;
				#endregion

				#region Previous Point
				if (!pm.m_bDetecting && pm.m_currentPoint != pm.m_firstPoint && pm.m_dTotalSeries > 0.0)
				{
					#region Connected
					{
						// Maps the cumulative totals before and after this point onto the pixel
						// range. For example, minYPix 400, maxYPix 0, total 100, break_i 30 and
						// value 20 give y values of 280 and 200.
						int next_y = (pm.m_minYPix - (int) (break_i * (pm.m_minYPix - pm.m_maxYPix) / pm.m_dTotalSeries));
						int next_bar_y = (pm.m_minYPix - (int) ((break_i + pm.m_dMarkerValue) * (pm.m_minYPix - pm.m_maxYPix) / pm.m_dTotalSeries));
						Line.PaintSurface(pm, nextMarkerX, next_bar_y, next_x, next_y);
						Line.PaintPointMarker(pm, next_x, next_y, nextMarkerX, next_bar_y, !pm.IsFlag(AttributesFlags.Show3D));
					}
					#endregion
				}
				#endregion
			}

			#region Next Point
			// The total is accumulated even when not painting, so the running total stays correct.
			break_i += pm.m_dMarkerValue;

			next_x = nextMarkerX;
			// Advances the x index by half a slot in the scale's direction before GetPointPos is
			// called.
			pm.m_xyIndex += pm.m_scaleInfo.m_xSign * pm.m_xyDist / 2;
			pm.GetPointPos();

			minXShift = 0;
			maxYShift = 1;
			#endregion
		}

		public override string ToString()
		{
			return "Pareto";
		}
	}
}
