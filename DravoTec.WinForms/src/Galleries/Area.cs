#region Using directives

using System.Drawing;
using DravoTec.WinForms.Internal;

#endregion

namespace DravoTec.WinForms.Galleries
{
	public sealed class Area : IGalleryType
	{
		class PointState
		{
			public int		X;
			public int		Y;
			public int		Z;

			public bool		IsHidden;
			public bool		WasHidden;

			public double	Value;

			public bool		IsActive;
			public bool		IsFlagged;
		}

		PointState [] m_arr;

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int index)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int index)
		{
			return GalleryProp.Connected | GalleryProp.MustCluster | GalleryProp.Stacked | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.UseIniValues;
		}

		object IGalleryType.GetAttr(int index, GalleryAttribute attribute, object value, PaintMarkBase paintMark)
		{
			switch(attribute)
			{
				case GalleryAttribute.Highlight:
					return Chart.GetPointAttributes(Gallery.Lines, value);
			}
			return null;
		}

		private void SetLength(int Length)
		{
			m_arr = new PointState[Length];
			for(int i = 0 ; i < Length ; i++)
			{
				m_arr[i] = new PointState();
			}
		}

		void IGalleryType.Paint(int index, PaintMarkBase paintMark, out int seriesStep, out int pointStep)
		{
			PointState d;
			int x, y, zz;
			Face f, fInit, fFinal;
			bool bInterHidden;
			Stacked stacked = paintMark.m_attributesThis.stacked;

			// Stacked series keep one state per series, because the points are visited series by
			// series. Otherwise a single state is reused.
			if(stacked != 0 || paintMark.m_scaleInfo.m_multiStacked)
			{
				if(m_arr == null || m_arr.Length != paintMark.m_scaleInfo.m_seriesCount)
					SetLength(paintMark.m_scaleInfo.m_seriesCount);
				d = m_arr[paintMark.m_currentSeries];
			}
			else
			{
				if(m_arr == null || m_arr.Length != 1)
					SetLength(1);
				d = m_arr[0];
			}

			x = paintMark.m_p3DMarker.x;
			y = paintMark.m_p3DMarker.y;
			zz = paintMark.m_xyZero;

			if(paintMark.m_pointSign > 0)
			{
				fInit = Face.Left | Face.LeftBorder;
				fFinal = Face.Right | Face.RightBorder;
			}
			else
			{
				fInit = Face.Right | Face.RightBorder;
				fFinal = Face.Left | Face.LeftBorder;
			}

			// The first point of a run clears any state left over from the previous run, so no
			// segment joins back to it.
			if(paintMark.m_currentPoint == paintMark.m_firstPoint)
			{
				paintMark.m_bPaint = false;
				d.IsActive = d.IsFlagged = false;
				d.IsHidden = d.WasHidden = false;
			}

			bInterHidden = paintMark.m_scaleInfo.m_data.InterpolateHidden;
			if(d.IsHidden && !bInterHidden)
				paintMark.m_bPaint = false;

			// A pending point that was followed by hidden points gets its closing face painted
			// here. This happens before the state is overwritten.
			if(d.IsActive && (d.IsFlagged || (paintMark.m_hidden && paintMark.m_currentPoint == paintMark.m_lastPoint)))
			{
				if((!paintMark.m_hidden && !bInterHidden) || paintMark.m_currentPoint == paintMark.m_lastPoint)
					PaintSegment(paintMark, d.X, d.Y, d.X, d.Y, d.Z, d.Z, (Face)((int)fFinal | (int)paintMark.m_attributesThis.borderEffect));
			}

			if(d.IsActive && paintMark.m_bPaint && (x != d.X || y != d.Y || paintMark.IsFlag(AttributesFlags.Show3D)))
			{
				if(paintMark.m_currentPoint == paintMark.m_firstPoint)
				{
					if(paintMark.m_firstPoint == paintMark.m_lastPoint)
						PaintSegment(paintMark, x, y, x + 1, y, zz, zz, Face.All);
				}
				else
				{
					// 0x30000 is combined with the border effect as the base face set for a band
					// segment.
					f = (Face)(0x30000 | (int)paintMark.m_attributesThis.borderEffect);

					if(!paintMark.IsFlag(AttributesFlags.InternalBorder))
						f |= Face.NoSideBorders;
					else if(paintMark.m_dValue == double.MaxValue)
						f |= Face.NoSideBorders | Face.LeftBorder;
					else if(d.Value == double.MaxValue)
					{
						f |= Face.NoSideBorders;
						// Clears the bits this mask zeroes from the starting face when the
						// previous value was the double.MaxValue marker.
						fInit &= (Face)(-100663297);
					}

					// The band's start face is drawn only on the first segment, or right after a
					// hidden gap that is not interpolated.
					if(paintMark.m_currentPoint == paintMark.m_firstPoint + paintMark.m_pointSign || (d.WasHidden && !bInterHidden))
						f |= fInit;
					if(paintMark.m_currentPoint == paintMark.m_lastPoint)
						f |= fFinal;

					if(stacked == 0)
						f |= Face.Top | Face.Bottom;
					else if(!paintMark.m_bDetecting || paintMark.m_currentSeries == paintMark.m_lastSeries)
					{
						if(paintMark.m_currentSeries == paintMark.m_firstSeries)
							f |= Face.Top | Face.Bottom;
						else
							f = (Face)((int)f | (paintMark.m_dValue * paintMark.m_axisY.PixelsPerUnit >= 0d ? 0x100000 : 0x200000));
					}

					PaintSegment(paintMark, d.X, d.Y, x, y, d.Z, zz, f);
				}
			}

			// A hidden point keeps the last visible position, so interpolation can connect across
			// it. The point is only flagged.
			if(paintMark.m_hidden)
				d.IsFlagged = true;
			else
			{
				d.X = x;
				d.Y = y;
				d.Z = zz;
				d.Value = paintMark.m_dValue;
				d.IsActive = true;
				d.IsFlagged = false;
			}

			d.WasHidden = d.IsHidden;
			d.IsHidden = paintMark.m_hidden;

			// Stacked drawing advances by series instead of by point, and clears clipping for the
			// next series.
			if(stacked != 0 || paintMark.m_scaleInfo.m_multiStacked)
			{
				paintMark.m_clippedFlags = Outside.None;
				seriesStep = 1;
				pointStep = 0;
				return;
			}
			seriesStep = 0;
			pointStep = 1;
		}

		private static void PaintSegment(PaintMarkBase paintPoint, int x1, int y1, int x2, int y2, int zero1, int zero2, Face faceInit)
		{
			Point3D p1 = new Point3D(), p2 = new Point3D();

			// Drawing assumes left-to-right order, so the point pairs are swapped together when
			// the series runs in reverse.
			if(x1 > x2)
			{
				ChartHelpers.Swap(ref x1, ref x2);
				ChartHelpers.Swap(ref y1, ref y2);
				ChartHelpers.Swap(ref zero1, ref zero2);
			}

			p1.z = paintPoint.m_p3DMarker.z;
			p2.z = paintPoint.m_p3DMarker.z + paintPoint.m_zWidth;

			Brush AxisBrush = paintPoint.m_clippedFlags != 0 ? paintPoint.m_brushClipped : null;
			int AxisPos = paintPoint.m_axisY.ValueToPixel(paintPoint.m_scaleInfo, paintPoint.m_fZero);

			if
			(
				(paintPoint.m_axisY.Style & AxisStyles.BreakZero) != 0 &&
				paintPoint.m_minY <= 0 &&
				paintPoint.m_maxY >= 0 &&
				x2 != x1 &&
				!paintPoint.m_scaleInfo.m_data.YFrom.HasData &&
				(
					(
						y1 > AxisPos &&
						y2 < AxisPos
					) ||
					(
						y1 < AxisPos &&
						y2 > AxisPos
					)
				)
			)
			{
				int i;
				double a, b;

				if
				(
					(
						zero1 > AxisPos &&
						zero2 < AxisPos
					) ||
					(
						zero1 < AxisPos &&
						zero2 > AxisPos
					)
				)
				{
					// When the zero line itself crosses the axis, the crossing is taken from the
					// zero line rather than from the value line. The band is split at x = (AxisPos
					// - b) / a.
					a = (double)(zero2 - zero1) / (double)(x2 - x1);
					b = zero1 - a*x1;
				}
				else
				{
					a = (double)(y2 - y1) / (double)(x2 - x1);
					b = y1 - a*x1;
				}
				// Truncated to int. Example: y1=10, y2=30, x1=0, x2=20, AxisPos=20 gives a=1,
				// b=10, i=10.
				i = (int)((AxisPos-b) / a);

				p1.x = x1;
				p1.y = y1;
				p2.x = i;
				p2.y = AxisPos;
				// The first half runs from the start point to the axis crossing. Its depth
				// argument is clamped to zero when the start is at or below the axis.
				if(y1 >= AxisPos)
					paintPoint.m_engine3D.Trapezoid
						(paintPoint.m_gx, p1, p2, paintPoint.m_brushFill, paintPoint.m_penBorder, AxisBrush, faceInit, Flag3D.None, (zero1 > AxisPos ? zero1 - AxisPos : 0), AxisPos-y1);
				else
					paintPoint.m_engine3D.Trapezoid
						(paintPoint.m_gx, p1, p2, paintPoint.m_brushFill, paintPoint.m_penBorder, AxisBrush, faceInit, Flag3D.None, zero1 - AxisPos, AxisPos-y1);

				p1.x = i;
				p1.y = AxisPos;
				p2.x = x2;
				p2.y = y2;
				// The second half runs from the crossing to the end point, with the same clamping
				// mirrored for the far side.
				if(y2 <= AxisPos)
					paintPoint.m_engine3D.Trapezoid
						(paintPoint.m_gx, p1, p2, paintPoint.m_brushFill, paintPoint.m_penBorder, AxisBrush, faceInit, Flag3D.None, AxisPos - y2, zero2 - AxisPos);
				else
					paintPoint.m_engine3D.Trapezoid
						(paintPoint.m_gx, p1, p2, paintPoint.m_brushFill, paintPoint.m_penBorder, AxisBrush, faceInit, Flag3D.None, AxisPos - y2, (zero2 > AxisPos ? zero2 - AxisPos : 0));
			}
			else
			{
				p1.x = x1;
				p1.y = y1;
				p2.x = x2;
				p2.y = zero2;
				paintPoint.m_engine3D.Trapezoid
					(paintPoint.m_gx, p1, p2, paintPoint.m_brushFill, paintPoint.m_penBorder, AxisBrush, faceInit, Flag3D.CubeExactBorder, zero1 - zero2, y2 - y1);
			}

			Line.PaintPointMarker(paintPoint, x1, y1, x2, y2, false);
		}

		public override string ToString()
		{
			return "Area";
		}
	}

}
