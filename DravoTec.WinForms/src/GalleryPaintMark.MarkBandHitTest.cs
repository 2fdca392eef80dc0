/*
 * Works out the screen rectangle of the current point's marker band and either returns it or tests
 * a point against it. A band runs across the whole chart, or the whole control when re-detecting,
 * and is one step wide along the category axis. In 3D the eight corners of the band's box are
 * projected and their bounding rectangle is used. A second helper sets up a one-pixel bitmap for
 * hit detection by drawing.
 */
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	internal sealed partial class GalleryPaintMark : PaintMarkBase 
	{
		public bool HitTest (int x, int y, bool bOnlyLine, out Rectangle rc, bool forceReDetect)
		{
			RECT rect = new RECT ();
			RECT rcBounds;
			int width = m_scaleInfo.m_xyDist;
			int lineWidth;
			int xyPos;
			System.Drawing.Point point;
			Point3D [] p;
			int i;

			// Without uniform spacing, the axis supplies the step width at the current point
			// instead of the shared distance.
			if (!m_bUniformSpacing)
				width = m_axisX.GetDistance (width, m_currentPoint);

			// A connected band at the last visible mark is one pixel thick; every other band is
			// the step plus one, so a width of 10 gives 11.
			if ((m_currentPoint == m_scaleInfo.m_nScrollPos + m_scaleInfo.m_nNumMark - 1) && ((m_dwTypeProp & GalleryProp.Connected) != 0))
				lineWidth = 1;
			else
				lineWidth = width + 1;

			if ((m_dwTypeProp & GalleryProp.Connected) != 0)
			{
				// Negating the thickness makes the band extend to the other side of xyPos, and
				// detection uses the opposite side from painting.
				if ((m_pointSign < 0 && !m_bDetecting) || (m_pointSign > 0 && m_bDetecting))
					lineWidth = -lineWidth;
			}

			rcBounds = forceReDetect ? m_scaleInfo.m_rcControl : m_scaleInfo.m_rcChart;

			if (bOnlyLine)
			{
				// In line-only mode the marker position is recomputed and the box spans the full
				// depth from z = 0.
				m_xyIndex = GetMarkerPos (m_currentSeries, m_currentPoint, out m_dXValue);
				m_p3DMarker.z = 0;
				m_zWidth = m_scaleInfo.m_zMax;
			}

			xyPos = m_xyIndex;

			// Centred bands are shifted back half a step, so with xyPos 100, xSign 1 and width 10
			// the band starts at 95.
			if (((m_dwTypeProp & GalleryProp.Centered) != 0) && ((m_dwTypeProp & GalleryProp.Connected) == 0))
				xyPos -= m_scaleInfo.m_xSign * width / 2;

			if (IsFlag (AttributesFlags.Show3D))
			{
				p = new Point3D [8];

				// Inverted extremes, so the first projected corner sets both the minimum and the
				// maximum.
				rect.left = 20000;
				rect.top = 20000;
				rect.right = 0;
				rect.bottom = 0;

				if (m_scaleInfo.m_bHorizontal)
				{
					p [0].x = rcBounds.left;
					p [0].y = xyPos;
					p [0].z = m_p3DMarker.z;
					p [1].x = p [0].x;
					p [1].y = p [0].y - lineWidth;
					p [1].z = p [0].z;
					p [2].x = p [0].x;
					p [2].y = p[0].y;
					p [2].z = p [0].z + m_zWidth;
					p [3].x = p [1].x;
					p [3].y = p [1].y;
					p [3].z = p [2].z;
					p [4].x = rcBounds.right;
					p [4].y = p [0].y;
					p [4].z = p [0].z;
					p [5].x = rcBounds.right;
					p [5].y = p [1].y;
					p [5].z = p [1].z;
					p [6].x = rcBounds.right;
					p [6].y = p [2].y;
					p [6].z = p [2].z;
					p [7].x = rcBounds.right;
					p [7].y = p [3].y;
					p [7].z = p [3].z;		
				}
				else
				{
					p [0].x = xyPos;
					p [0].y = rcBounds.top;
					p [0].z = m_p3DMarker.z;
					p [1].x = p [0].x + lineWidth;
					p [1].y = p [0].y;
					p [1].z = p [0].z;
					p [2].x = p [0].x;
					p [2].y = p[0].y;
					p [2].z = p [0].z + m_zWidth;
					p [3].x = p [1].x;
					p [3].y = p [1].y;
					p [3].z = p [2].z;
					p [4].x = p [0].x;
					p [4].y = rcBounds.bottom;
					p [4].z = p [0].z;
					p [5].x = p [1].x;
					p [5].y = p [4].y;
					p [5].z = p [1].z;
					p [6].x = p [2].x;
					p [6].y = p [4].y;
					p [6].z = p [2].z;
					p [7].x = p [3].x;
					p [7].y = p [4].y;
					p [7].z = p [3].z;		
				}

				for (i = 0; i < 8; i++)
				{
					point = m_engine3D.Project (ref p [i]);
					
					if (point.X > rect.right)
						rect.right = point.X;
					if (point.X < rect.left)
						rect.left = point.X;
					if (point.Y > rect.bottom)
						rect.bottom = point.Y;
					if (point.Y < rect.top)
						rect.top = point.Y;
				}
			}
			else if (m_scaleInfo.m_bHorizontal)
			{
				rect.left = rcBounds.left;
				rect.right = rcBounds.right;
				// Horizontal bands grow from xyPos towards smaller y by lineWidth.
				rect.bottom = xyPos;
				rect.top = rect.bottom - lineWidth;
			}
			else
			{
				rect.left = xyPos;
				rect.right = xyPos + lineWidth;
				rect.top = rcBounds.top;
				rect.bottom = rcBounds.bottom;
			}

			// Line-only mode just reports the rectangle and never reports a hit.
			if (bOnlyLine)
			{
				rc = (Rectangle) rect;
				return false;
			}

			rc = Rectangle.Empty;

			return rect.Contains (x, y);
		}

		/// <summary>
		/// The transform moves the point (x, y) onto the bitmap's only pixel, which starts white,
		/// so drawing can be checked by reading that pixel.
		/// </summary>
		private IGraphicsEx PrepareDetectGraphics (int x, int y)
		{
			m_bitmapDetect = new Bitmap (1, 1);
			m_bitmapDetect.SetPixel (0, 0, Color.White);

			Graphics g = Graphics.FromImage (m_bitmapDetect);
			g.TranslateTransform (-x, -y);

			m_gx = m_gxUtil = new GraphicsEx (g);
			m_gx.Smooth = SmoothFlags.None;
			m_xDetect = x;
			m_yDetect = y;

			return m_gx;
		}
	}
}
