/*
 * Draws a chart series as a smooth curve, or as a filled area under one, in two passes over the
 * series points. In the first pass Paint stores each point's pixel position in m_points and splits
 * the series into runs wherever a hidden point or a new pen or brush breaks it; CacheDetect
 * records each run as four integers. On the last point FinishPoints adds up to two neighbouring
 * data points at each end and pads the array. When the graphics object cannot draw curves itself,
 * it also solves for cubic spline coefficients. The second pass replays the points, draws each run
 * through DrawPoints and DrawPointsNow when its start is reached, and paints the markers; hit
 * testing goes through the same drawing code.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Galleries
{
	[
	DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4721.17387", "System.ComponentModel.Design.Serialization.CodeDomSerializer")
	]
	public sealed
	class Curve : IGalleryType, IPersistable, IRequiresAmbient
	{
		#region fields
		private IAmbient m_ambient;
		/// <summary>
		/// Pixel position of the previous marker in the drawing pass, used as the start of the line
		/// PaintPointMarker draws to the current marker.
		/// </summary>
		private int m_pixelX;
		private int m_pixelY;
		/// <summary>
		/// Next free slot in m_points; it starts at m_nFirstPoints so the slots below stay free for
		/// points that lie before the painted range.
		/// </summary>
		private int m_nPoints;
		private bool m_bDrawing;
		/// <summary>
		/// Pixel points of the curve, sized to the mark count plus 2 * m_nFirstPoints so there is
		/// room for up to two extra points at each end.
		/// </summary>
		private Point[] m_points;
		/// <summary>
		/// Scratch arrays for the tridiagonal solve in SplineInterpolation; m_beta keeps the
		/// resulting second derivatives that FindValueIndex reads.
		/// </summary>
		private double[] m_diagonal;
		private double[] m_rightSide;
		private double[] m_beta;
		/// <summary>
		/// Growing list of run records filled during the first pass, four integers per run;
		/// FinishPoints copies it into m_aiCacheDetect for the drawing pass.
		/// </summary>
		private ArrayList m_detectCache;
		private int[] m_aiCacheDetect;
		private int m_cacheStart;
		private int m_iCache;
		private int m_cacheIndex;
		/// <summary>
		/// Set when the graphics object draws curves itself, so the spline is neither solved nor
		/// evaluated here; SetupPoints clears it in 3D mode and when Native is false.
		/// </summary>
		private bool m_bNativeCurve;
		private bool m_bPathCurve;
		private int m_nFirstPoints;
		private int m_lastPoint;
		private float m_tension;
		private bool m_native;
		private string m_gallery_string;
		#endregion
		#region constructor
		public Curve()
		{
			// Number of slots kept at each end of m_points for the neighbouring points that
			// FinishPoints adds.
			m_nFirstPoints					= 2;
            m_native						= true;
            m_tension                       = 0.5f;
        }
		#endregion
		#region IPersistable implementation
		void IPersistable.Serialize(bool saving, IPersistBase p)
		{
			// The defaults passed here match the values the constructor sets.
			p.Serialize("Native", ref m_native, true);
            p.Serialize("Tension", ref m_tension, 0.5f);
        }
		#endregion
		#region IRequiresAmbient Members
		void IRequiresAmbient.SetAmbient(IAmbient ambient)
		{
			m_ambient						= ambient;
		}
		#endregion
		#region IGalleryType members
		void IGalleryType.Reset()
		{
			ResetState();
		}
		/// <summary>
		/// Depends on SetupPoints having created m_detectCache, which is why Paint calls
		/// SetupPoints first.
		/// </summary>
		internal void ResetState()
		{
			m_nPoints						= m_nFirstPoints;
			m_bDrawing						= false;
			m_cacheStart					= m_nFirstPoints;
			m_detectCache.Clear();
			m_aiCacheDetect					= null;
			m_cacheIndex					= 0;
		}
		int IGalleryType.GetNumSeries(int n)
		{
			return 1;
		}
		GalleryProp IGalleryType.GetProperties(int n)
		{
			// Gallery index 6 adds NeedPen and Marker and drops MustCluster; every other index
			// gets the same set.
			if(n == 6) {
				return GalleryProp.NeedPen
								| GalleryProp.Connected
								| GalleryProp.Marker
								| GalleryProp.XY
								| GalleryProp.Centered
								| GalleryProp.Axis
								| GalleryProp.NoClip;
			}
			return GalleryProp.Connected 
								| GalleryProp.MustCluster
								| GalleryProp.XY 
								| GalleryProp.Centered
								| GalleryProp.Axis
								| GalleryProp.NoClip;
		}
		object IGalleryType.GetAttr(int n, GalleryAttribute id, object prop, PaintMarkBase pmb)
		{
			switch(id)	{
				case GalleryAttribute.Highlight:
					return Chart.GetPointAttributes(Gallery.Lines, prop);
				case GalleryAttribute.DesignString:
					// Stored so ToString can return it in place of the default name.
					m_gallery_string				= prop as string;
					break;
			}
			return null;			
		}
		void IGalleryType.Paint(int nSerie, PaintMarkBase pmb, out int min, out int max)
		{
			int pixelX, pixelY;
			bool bValid, bStart;
			min = 0;
			max = 1;
			// At the first point of the series the arrays are sized and all run bookkeeping starts
			// over.
			if(pmb.m_bFirst) {
				SetupPoints(pmb);
				ResetState();
				m_iCache					= pmb.m_firstPoint;
			}
			pixelX							= pmb.m_p3DMarker.x;
			pixelY							= pmb.m_p3DMarker.y;
			// The drawing pass begins only after the last point of the collecting pass sets
			// m_bDrawing.
			if(m_bDrawing) {
				// second pass: draw the cached portions of the curve, then the markers
				if(m_cacheIndex < m_aiCacheDetect.Length && m_aiCacheDetect[m_cacheIndex + 1] == pmb.m_currentPoint - pmb.m_pointSign) {
					// Draws one run (one four-integer record) once the marker before its first
					// data point has been reached.
					DrawPoints(pmb, m_cacheIndex, m_cacheIndex + 4);
					m_cacheIndex			+= 4;
				}
				if(pmb.IsFlag(AttributesFlags.Show3D))
					Line.PaintPointMarker(pmb, m_pixelX, m_pixelY, pixelX, pixelY, false);
				else
					Line.PaintPointMarker(pmb, m_pixelX, m_pixelY, pixelX, pixelY, pmb.m_attributesThis.gallery == Gallery.Curve);
				// Only points with a value advance the slot counter, mirroring the collecting
				// pass, which skips double.MaxValue points.
				if(pmb.m_dValue != double.MaxValue)
					++m_nPoints;
				// After the last marker the state is cleared so the next series starts in
				// collecting mode.
				if(pmb.m_currentPoint == pmb.m_lastPoint)
					ResetState();
				m_pixelX					= pixelX;
				m_pixelY					= pixelY;
				return;
			}
			// first pass: collect the points of the curve
			if(pmb.m_dValue == double.MaxValue)
				return;
			bValid							= true;
			// With hidden points in the series, a hidden point closes the current run and is not
			// stored. If a run was recorded, or the point is visible, the run start moves to this
			// point and the current slot.
			if(pmb.m_hiddenCount != 0) {
				if(pmb.m_hidden) {
					bStart					= CacheDetect(pmb, true);
					bValid					= false;
				}
				else
					bStart					= true;
				if(bStart) {
					m_iCache				= pmb.m_currentPoint;
					m_cacheStart			= m_nPoints;
				}
			}
			// A new pen or brush ends the run, and the next run starts one slot back at the
			// previous point so the two pieces share an end point.
			if((pmb.m_flags & (PaintMarkFlags.NewBrush | PaintMarkFlags.NewPen)) != 0 && m_nPoints != m_nFirstPoints && bValid) {
				if(CacheDetect(pmb, false)) {
					m_iCache				= pmb.m_currentPoint - pmb.m_pointSign;
					m_cacheStart			= m_nPoints - 1;
				}
			}
			if(bValid) {
				m_points[m_nPoints].X		= pixelX;
				// X comes from the marker position and Y from the pixel value supplied by pmb.
				m_points[m_nPoints].Y		= pmb.m_xyValue;
				m_lastPoint					= m_nPoints;
				++m_nPoints;
			}
			++pmb.m_nValues;
			if(pmb.m_currentPoint != pmb.m_lastPoint) {
				m_cacheIndex				= 0;
				return;
			}
			// The last point closes the final run before the collecting pass switches over to
			// drawing.
			CacheDetect(pmb, true);
			m_bDrawing						= true;
			m_nPoints						= m_nFirstPoints;
			// Rewinds the current point to one step before the first point, so that the same
			// points are walked again in drawing mode.
			pmb.m_currentPoint				= pmb.m_firstPoint - pmb.m_pointSign;
			pmb.m_bHitMarker				= false;
			m_iCache						= pmb.m_firstPoint;
			FinishPoints(pmb);
			m_cacheIndex					= 0;
		}
		void SetupPoints(PaintMarkBase pmb)
		{
			int i							= pmb.m_scaleInfo.m_nNumMark;
			if(pmb.IsFlag(AttributesFlags.Show3D))
				m_bNativeCurve				= false;
			else {
				var caps						= pmb.m_gx.Capabilities;
				// Capability bit 1 selects native curve drawing and bit 2 drawing through a
				// GraphicsPath.
				m_bNativeCurve				= ((int)caps & 1) != 0;
				m_bPathCurve				= ((int)caps & 2) != 0;
			}
			if(!m_native)
				m_bNativeCurve				= false;
			if(m_detectCache == null)
				m_detectCache				= new ArrayList();
			i								+= 2 * m_nFirstPoints;
			// The arrays are reallocated only when the needed size changes, so repeated paints of
			// the same series reuse them.
			if(m_points == null || m_points.Length != i) {
				m_points					= new Point[i];
				m_diagonal							= new double[i];
				m_rightSide							= new double[i];
				m_beta						= new double[i];
			}
		}
		static void Swap(ref int a, ref int b)
		{
			int t							= a;
			a								= b;
			b								= t;
		}
		/// <summary>
		/// Walks from iData past the painted range in iDirection, skips hidden values and stops at
		/// the data bounds or after m_nFirstPoints points. It writes each point into the slot next
		/// to iPoint, so the curve has real neighbours at its ends.
		/// </summary>
		int ComputeLastPoint(PaintMarkBase pmb, int iData, int iPoint, int iDirection)
		{// add the valid points found beyond the painted range, returns how many were added
			int count						= 0;
			double value;
			while(count < m_nFirstPoints) {
				iData						+= iDirection * pmb.m_pointSign;
				if(iData < 0 || iData >= pmb.m_scaleInfo.m_pointCount)
					break;
				value						= pmb.m_scaleInfo.m_data.YValues[pmb.m_currentSeries, iData];
				if(DataValues.IsHiddenValue(value))
					continue;
				iPoint						+= iDirection;
				m_points[iPoint].Y			= pmb.m_axisY.ValueToPixel(pmb.m_scaleInfo, value);
				m_points[iPoint].X			= pmb.GetMarkerPos(pmb.m_currentSeries, iData, out value);
				++count;
			}
			return count;
		}
		bool CacheDetect(PaintMarkBase pmb, bool bLast)
		{
			// Runs that span one slot or less have no segment to draw and are not recorded.
			if(Math.Abs(m_nPoints - m_cacheStart) <= 1)
				return false;
			// Record layout: last-run flag, data index of the run start, first slot, and the slot
			// after the run.
			m_detectCache.Add(bLast ? 1 : 0);
			m_detectCache.Add(m_iCache);
			m_detectCache.Add(m_cacheStart);
			m_detectCache.Add(m_nPoints);
			return true;
		}
		void FinishPoints(PaintMarkBase pmb)
		{// calculate the new first point and last point
			int iNumNeg					= ComputeLastPoint(pmb, pmb.m_firstPoint, m_nFirstPoints, -1);
			// For example, with only one valid point before the range, iNumNeg is 1, so iFirst is
			// 1 and slot 0 gets a copy of slot 1.
			int iFirst					= m_nFirstPoints - iNumNeg;
			int i						= iFirst;
			Point fill					= m_points[i];
			--i;
			while(i >= 0) {
				m_points[i]				= fill;
				--i;
			}
			int iNumPos					= ComputeLastPoint(pmb, pmb.m_lastPoint, m_lastPoint, 1);
			int iLast					= m_lastPoint + iNumPos;
			i							= iLast;
			// Trailing slots beyond the last real point repeat it, so curve calls that read past
			// the data see a flat end and not zero points.
			if(i < m_points.Length) {
				fill					= m_points[i];
				++i;
				while(i < m_points.Length) {
					m_points[i]			= fill;
					++i;
				}
			}
			// Native drawing fits its own curve, so the spline is needed only when the curve is
			// drawn pixel by pixel here.
			if(!m_bNativeCurve)
				SplineInterpolation(iFirst, iLast);
			m_aiCacheDetect				= (int[])m_detectCache.ToArray(typeof(int));
		}
		void DrawPoints(PaintMarkBase pmb, int iStart, int iEnd)
		{
			// each cache entry holds a flag, the first data point, the first and the last point index
			if(pmb.m_regionClip != null)
				pmb.m_gx.Clip			= pmb.m_regionClip;
			// Clamps the end of the range, so a request for four integers past the last record
			// stops at the array end.
			iEnd						= Math.Min(m_aiCacheDetect.Length, iEnd);
			int i						= iStart;
			while(i < iEnd)	{
				// Skips the last-run flag, which is not used here.
				++i;
				int iDataPoint			= m_aiCacheDetect[i++];
				int iFirstPoint			= m_aiCacheDetect[i++];
				int iLastPoint			= m_aiCacheDetect[i++];
				// Segment count between the first slot and the slot before the run end; for slots
				// 2 to 6 the points are 2 to 5, giving 3 segments.
				int nCount				= Math.Abs(iLastPoint - iFirstPoint) - 1;
				if(nCount < 1)
					continue;
				if(!DrawPointsNow(pmb, iFirstPoint, nCount, iDataPoint))
					break;
			}
			if(pmb.m_regionClip != null)
				pmb.m_gx.Clip			= pmb.m_regionFull;
		}
		bool DrawPointsNow(PaintMarkBase pmb, int iPointIndex, int nCount, int iDataPoint)
		{// return false when a hit was detected
			int length					= m_points.Length;
			if(iPointIndex >= length)
				return true;
			// Limited so that iPointIndex + nSegments never goes past the last slot.
			int nSegments				= Math.Min(length - iPointIndex - 1, nCount);
			int i;
			// During hit testing without native curves, or with X data, each segment is drawn and
			// tested alone. This lets a hit name the exact data point, which is placed in
			// m_currentPoint.
			if(pmb.m_bDetecting && ((pmb.m_flags & PaintMarkFlags.UseXData) != 0 || !m_bNativeCurve) && nSegments > 1) {
				for(i = 0; i < nSegments; i++) {
					int next			= iDataPoint + pmb.m_pointSign;
					if(!DrawPointsNow(pmb, iPointIndex, 1, iDataPoint)) {
						pmb.m_currentPoint	= next;
						return false;
					}
					iPointIndex++;
					iDataPoint			= next;
				}
				return true;
			}
			if(!m_bNativeCurve) {
				for(i = 0; i < nSegments; i++) {
					DrawPointsNonCached(pmb, iPointIndex, i, nSegments, m_points[iPointIndex].X, m_points[iPointIndex].Y, m_points[iPointIndex + 1].X, m_points[iPointIndex + 1].Y);
					iPointIndex++;
				}
			}
			else {
				try {
					if(pmb.m_attributesThis.gallery == Gallery.CurveArea) {
						// The area is the curve followed by lines down to the baseline m_xyZero
						// and back to the first point, so the filled path is closed.
						Point[] area			= new Point[4];
						GraphicsPath path		= new GraphicsPath();
						if(nSegments > 1 || nSegments < m_points.Length)
							path.AddCurve(m_points, iPointIndex, nSegments, m_tension);
						else
							path.AddLine(m_points[iPointIndex], m_points[iPointIndex + nSegments]);
						area[0]					= m_points[iPointIndex + nSegments];
						area[1]					= new Point(m_points[iPointIndex + nSegments].X, pmb.m_xyZero);
						area[2]					= new Point(m_points[iPointIndex].X, pmb.m_xyZero);
						area[3]					= m_points[iPointIndex];
						path.AddLines(area);
						pmb.m_gx.FillPath(pmb.m_brushFill, path);
						pmb.m_gx.DrawPath(pmb.m_penBorder, path);
						path.Dispose();
						if(pmb.IsFlag(AttributesFlags.InternalBorder)) {
							// An internal border draws a vertical line from each point down to the
							// baseline.
							for(i = iPointIndex; i < iPointIndex + nSegments; i++)
								pmb.m_gx.DrawLine(pmb.m_penBorder, m_points[i].X, m_points[i].Y, m_points[i].X, pmb.m_xyZero);
						}
					}
					else if(m_bPathCurve) {
						GraphicsPath path		= new GraphicsPath();
						path.AddCurve(m_points, iPointIndex, nSegments, m_tension);
						pmb.m_gx.DrawPath(pmb.m_penBorder, path);
						path.Dispose();
					}
					else
						pmb.m_gx.DrawCurve(pmb.m_penBorder, m_points, iPointIndex, nSegments, m_tension);
				}
				catch(OutOfMemoryException) {
				}
			}
			if(!pmb.m_bDetecting || !pmb.DetectCheck())
				return true;
			// After a hit the current point is set to the run start, or to its end when data runs
			// backwards.
			int iLastData				= iDataPoint + nCount * pmb.m_pointSign;
			if(pmb.m_pointSign > 0)
				pmb.m_currentPoint		= iDataPoint;
			else
				pmb.m_currentPoint		= iLastData;
			if((pmb.m_flags & PaintMarkFlags.UseXData) != 0 || nSegments == 1)
				return false;
			// For a run of several segments, the point is estimated from the X pixel of the hit
			// and clamped to the run. For example, a run 3 to 7 with a hit that maps to 9.2 gives
			// 8, clamped to 7.
			pmb.m_currentPoint			= (int)pmb.m_axisX.PixelToValue(pmb.m_xDetect) - 1;
			if(iDataPoint > iLastData)
				Swap(ref iDataPoint, ref iLastData);
			pmb.m_currentPoint			= Math.Max(pmb.m_currentPoint, iDataPoint);
			pmb.m_currentPoint			= Math.Min(pmb.m_currentPoint, iLastData);
			return false;
		}
        /// <summary>
        /// Returns v³ − v, the weight that multiplies a second derivative in the cubic spline
        /// formula.
        /// </summary>
        static double Cube(double v) { return v * v * v - v; }
		double SegmentWidth(int index)
		{
			return m_points[index + 1].X - m_points[index].X;
		}
		int FindValueIndex(int x, int index)
		{// return the y value at x according to the cubic spline curve
			double h				= SegmentWidth(index);
			if(h == 0)
				h					= 1;
            double t				= (x - m_points[index].X) / h;
            double a				= (t * m_points[index + 1].Y) + ((1.0 - t) * m_points[index].Y);
            double b				= SegmentWidth(index) * SegmentWidth(index) * (Cube(t) * m_beta[index + 1] + Cube(1.0 - t) * m_beta[index]) / 6;
            return (int)(a + b);
		}
		void DrawPointsNonCached(PaintMarkBase pmb, int index, int iSegment, int nSegments, int x1, int y1, int x2, int y2)
        {
			int xSign					= pmb.m_scaleInfo.m_xSign;
			// Segments lying entirely left or right of the plot are skipped; xSign flips the
			// comparison for a reversed axis.
			if(x1 * xSign < pmb.m_minXPix * xSign && x2 * xSign < pmb.m_minXPix * xSign)
				return;
			if(x1 * xSign > pmb.m_maxXPix * xSign && x2 * xSign > pmb.m_maxXPix * xSign)
				return;
			IGraphicsEx gx				= pmb.m_gx;
			bool bArea					= pmb.m_attributesThis.gallery == Gallery.CurveArea;
			int x, y					= 0;
			if(pmb.IsFlag(AttributesFlags.Show3D)) {
				IEngine3D engine		= pmb.m_engine3D;
				Point3D p1				= new Point3D();
				Point3D p2				= new Point3D();
				Point3D ptVisible;
				int z1					= pmb.m_p3DMarker.z;
				int z2					= z1;
				// The visibility test on a point behind the plane decides which side of the depth
				// span is the front.
				if(engine.IsVisible(0, 0, -100, out ptVisible))
					z2					+= pmb.m_zWidth;
				else
					z1					+= pmb.m_zWidth;
				int xLimit				= pmb.m_bDetecting ? x1 : x2;
				Face faces, endFaces;
				if(x1 <= x2)
					endFaces			= pmb.m_bDetecting ? (Face)0x80000 : (Face)0x40000;
				else {
					Swap(ref x1, ref x2);
					Swap(ref y1, ref y2);
					endFaces			= pmb.m_bDetecting ? (Face)0x40000 : (Face)0x80000;
				}
				// End faces are drawn only on the last segment of the run.
				if(iSegment != nSegments - 1)
					endFaces			= 0;
				if(bArea)
					faces				= Face.Front | Face.Back | Face.Top | Face.Bottom | Face.NoSideBorders;
				else {
					faces				= Face.Top | Face.Bottom | Face.NoSideBorders;
					endFaces			= 0;
				}
				p1.z					= z1;
				p2.z					= z2;
				y						= y1;
				bool bOutside			= false;
				x						= x1;
				// The 3D curve is built from trapezoids 6 pixels wide, the last one cut short at
				// x2.
				while(x < x2) {
					p1.x				= x;
					p1.y				= y;
					x					+= 6;
					x					= Math.Min(x, x2);
					p2.x				= x;
					y					= FindValueIndex(x, index);
					if(bArea) {
						// Area heights are clamped to the plot, where minYPix is the lower pixel
						// limit and maxYPix the upper.
						y				= Math.Min(y, pmb.m_minYPix);
						y				= Math.Max(y, pmb.m_maxYPix);
						p1.y			= Math.Min(p1.y, pmb.m_minYPix);
						p1.y			= Math.Max(p1.y, pmb.m_maxYPix);
						p2.y			= pmb.m_xyZero;
						Face current	= faces;
						if(p1.x == xLimit || p2.x == xLimit)
							current		|= endFaces;
						engine.Trapezoid(gx, p1, p2, pmb.m_brushFill, pmb.m_penBorder, pmb.m_clippedFlags != 0 ? pmb.m_brushClipped : null, current, Flag3D.None, 0, y - p1.y);
						continue;
					}
					p2.y				= y;
					if(bOutside || y > pmb.m_minYPix || y < pmb.m_maxYPix) {
						// clip the segment at the plot area
						if(y == p1.y)
							continue;
						pmb.m_clippedFlags	= Outside.Up;
						// Finds where the segment crosses the lower plot edge. If the crossing
						// lies outside the segment, it tries the upper edge, and if neither lies
						// inside, the segment is skipped and marked as outside.
						int xCross		= (int)((double)((pmb.m_minYPix - p1.y) * (x - p1.x)) / (double)(y - p1.y) + p1.x);
						int yCross;
						if(xCross >= p1.x && xCross <= x)
							yCross		= pmb.m_minYPix;
						else {
							xCross		= (int)((double)((pmb.m_maxYPix - p1.y) * (x - p1.x)) / (double)(y - p1.y) + p1.x);
							if(xCross < p1.x || xCross > x) {
								bOutside	= true;
								continue;
							}
							yCross		= pmb.m_maxYPix;
						}
						if(!bOutside) {
							p2.x		= xCross;
							p2.y		= yCross;
						}
						else {
							p1.x		= xCross;
							p1.y		= yCross;
						}
						bOutside		= y > pmb.m_minYPix || y < pmb.m_maxYPix;
					}
					engine.Trapezoid(gx, p1, p2, pmb.m_brushFill, pmb.m_penBorder, null, faces, Flag3D.None, p1.y - p2.y, p2.y - p1.y);
				}
				if(!bArea)
					return;
				// The left side of the area is closed at the first run slot, or at every segment
				// when internal borders are on.
				if(pmb.IsFlag(AttributesFlags.InternalBorder) || index == m_nFirstPoints) {
					engine.MoveTo3D(gx, x1, pmb.m_xyZero, z1);
					engine.LineTo3D(gx, pmb.m_penBorder, x1, y1, z1);
					engine.LineTo3D(gx, pmb.m_penBorder, x1, y1, z2);
				}
				return;
			}
			if(x1 > x2)
				Swap(ref x1, ref x2);
			x1							= Math.Max(pmb.m_minXPix, x1);
			x2							= Math.Min(pmb.m_maxXPix, x2);
			bool bPreviousOutside		= true, bCurrentOutside = true;
			int previousX				= 0, previousY = 0;
			SmoothFlags oldSmooth		= gx.Smooth;
			// Smoothing is switched off while the curve is drawn one pixel column at a time, and
			// restored afterwards.
			gx.Smooth					= 0;
			// One column per pixel: the end columns use the known point values and the inner ones
			// the spline.
			for(x = x1; x <= x2; x++) {
				if(x == x1)
					y					= y1;
				else if(x == x2)
					y					= y2;
				else
					y					= FindValueIndex(x, index);
				// Values outside the plot are clamped and flagged, and a line is drawn only when
				// the previous or the current column lies inside the plot.
				if(y > pmb.m_minYPix || y < pmb.m_maxYPix) {
					y					= Math.Min(y, pmb.m_minYPix);
					y					= Math.Max(y, pmb.m_maxYPix);
					bCurrentOutside		= true;
					pmb.m_clippedFlags	= Outside.Up;
				}
				else
					bCurrentOutside		= false;
				if(x == x1) {
					previousX			= x;
					previousY			= y;
				}
				if(!bPreviousOutside || !bCurrentOutside) {
					gx.DrawLine(pmb.m_penBorder, previousX, previousY, x, y);
					previousX			= x;
					previousY			= y;
				}
				if(bArea)
					gx.FillRectangle(pmb.m_brushFill, x, y, 1, pmb.m_xyZero - y);
				bPreviousOutside		= bCurrentOutside;
			}
			gx.Smooth					= oldSmooth;	// restore original settings
			if(!bArea)
				return;
			gx.DrawLine(pmb.m_penBorder, x1, pmb.m_xyZero, x2, pmb.m_xyZero);
			// The left and right edges of the area are drawn only at the series ends, or at every
			// segment with internal borders.
			if(pmb.m_currentPoint == pmb.m_firstPoint + 1)
				gx.DrawLine(pmb.m_penBorder, x1, pmb.m_xyZero, x1, y1);
			if(pmb.m_currentPoint == pmb.m_lastPoint || pmb.IsFlag(AttributesFlags.InternalBorder))
				gx.DrawLine(pmb.m_penBorder, x - 1, pmb.m_xyZero, x - 1, y);
		}
		void SplineInterpolation(int iFirst, int iLast)
		{// compute the diagonal (for tri-diagonal inversion), beta
			int i;
			double dX1, dX2;
			for(i = iFirst + 1; i < iLast; i++) {
				m_diagonal[i]					= 2 * (m_points[i + 1].X - m_points[i - 1].X);
				// Points with equal X on both sides would give a zero pivot, so 1 is used in its
				// place.
				if(m_diagonal[i] == 0.0)
					m_diagonal[i]				= 1.0;
			}
			for(i = iFirst + 1; i < iLast; i++) {
				dX2						= SegmentWidth(i);
				if(dX2 == 0)
					dX2					= 1.0;
				dX1						= SegmentWidth(i - 1);
				if(dX1 == 0)
					dX1					= 1.0;
				// Six times the change in slope at point i, the right-hand side of the spline
				// equations.
				m_rightSide[i]					= 6.0 * ((m_points[i + 1].Y - m_points[i].Y) / dX2 - (m_points[i].Y - m_points[i - 1].Y) / dX1);
			}
			m_beta[iFirst]				= 0.0;
			m_beta[iLast]				= 0.0;
			for(i = iFirst + 1; i < iLast - 1; i++) {
				m_rightSide[i + 1]				-= m_rightSide[i] * SegmentWidth(i) / m_diagonal[i];
				m_diagonal[i + 1]				-= SegmentWidth(i) * SegmentWidth(i) / m_diagonal[i];
			}
			for(i = iLast - 1; i > iFirst; i--)
				m_beta[i]				= (m_rightSide[i] - SegmentWidth(i) * m_beta[i + 1]) / m_diagonal[i];
		}
		#endregion
		#region IGalleryProperties members
		public override string ToString()
		{
			if (m_gallery_string != null)
				return m_gallery_string;
			return "Curve";
		}
		void UpdateRepaint()
		{
			if(m_ambient != null)
				m_ambient.Repaint((RepaintFlags)0x1000020);
		}
		#endregion
		#region Tension and Native properties
		[
		EldevexDescriptionAttribute("Curve.Native"),
		DefaultValue(true),
		NotifyParentProperty(true)
		]
        public bool Native {
			get { return m_native; }
			set { m_native = value; UpdateRepaint(); }
		}
		[
		EldevexDescriptionAttribute("Curve.Tension"),
		DefaultValue(0.5f),
		NotifyParentProperty(true)
		]
        public float Tension {
			get { return m_tension; }
			set { m_tension = value; UpdateRepaint(); }
		}
		#endregion
	}
}
