/*
 * Draws a surface chart as horizontal color bands and lists the same bands as legend items. Paint
 * runs once per series and point. It keeps the most recent screen point of each series in
 * lastPoints and previousY. Once a point has a neighbour in the previous series and at the
 * previous point, PaintSegment fills the quad between those four grid points. The quad is cut into
 * value bands that are GetStep wide, and each band's color comes either from the Colors array or
 * from a ColorBlender. BeforeLoop and NextItem walk the same band indices to build legend labels.
 * SurfaceDesign supplies sample data.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms.Galleries {
	[DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4721.17387", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class Surface : IGalleryType, IRequiresAmbient, IPersistable, ILegendItemCollection {
		IAmbient ambient;
		/// <summary>
		/// Screen position of the latest point of each series, indexed by series and sized
		/// seriesCount+1; Y is -1 for points that were not painted.
		/// </summary>
		Point[] lastPoints;
		/// <summary>
		/// The Y that lastPoints held for the current series before being overwritten. The next
		/// call, for the adjacent series at the same point, uses it as the front edge's earlier Y.
		/// </summary>
		int previousY;
		ColorBlender colorBlender;
		/// <summary>
		/// Number of value bands, ceil(|maxY-minY|/step); for example, 0..100 with step 15 gives 7.
		/// </summary>
		int colorCount;
		Pen gridPen;
		string designString;
		/// <summary>
		/// A positive value is a user step. A value of zero or less means the step is worked out
		/// again by GetStep on every call.
		/// </summary>
		double stepValue;
		Color[] colors;
		bool showContourLines;
		bool showGridLines;

		public Surface() {
		}

		void IRequiresAmbient.SetAmbient( IAmbient ambient ) {
			this.ambient=ambient;
		}

		/// <summary>
		/// Only the two flags and the color array are read or written here.
		/// </summary>
		void IPersistable.Serialize( bool saving, IPersistBase persist ) {
			persist.Serialize("ShowContourLines", ref showContourLines, false );
			persist.Serialize("ShowGridLines", ref showGridLines, false );
			colors = (Color[] )persist.Serialize("Colors", colors, null, ObjFlags.ReadWrite );
		}

		/// <summary>
		/// Paint calls this after the last series and point, so the cloned grid pen lasts for one
		/// paint pass.
		/// </summary>
		void IGalleryType.Reset() {
			if(gridPen!=null) {
				gridPen.Dispose();
				gridPen=null;
			}
		}

		int IGalleryType.GetNumSeries( int index ) {
			return 1;
		}
		
		/// <summary>
		/// The set for index 10 is the same as the other set except that it lacks No3D.
		/// </summary>
		GalleryProp IGalleryType.GetProperties( int index ) {
			if( index == 10 )
				return GalleryProp.MustCluster | GalleryProp.NoDetect | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.NoMulti | GalleryProp.NoClip | GalleryProp.ConnectedZAxis | GalleryProp.CustomLegend;
			return GalleryProp.MustCluster | GalleryProp.NoDetect | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.No3D | GalleryProp.NoMulti | GalleryProp.NoClip | GalleryProp.ConnectedZAxis | GalleryProp.CustomLegend;
		}

		object IGalleryType.GetAttr( int index, GalleryAttribute attribute, object value, PaintMarkBase paintMark ) {
			switch( attribute ) {
			case GalleryAttribute.DesignObject:
				return new SurfaceDesign();
			case GalleryAttribute.DesignString:
				// Stored so that ToString can return it.
				designString=value as String;
				return null;
			default:
				return null;
			}
		}

		void IGalleryType.Paint( int index, PaintMarkBase paintMark, out int seriesStep, out int pointStep ) {
			int x, y;
			if( paintMark.m_bFirst ) {
				// Reallocated only when the series count changes; otherwise old points are reused
				// until overwritten.
				if( lastPoints==null || lastPoints.Length!=paintMark.m_scaleInfo.m_seriesCount+1 )
					lastPoints=new Point[paintMark.m_scaleInfo.m_seriesCount+1];
				double minY=paintMark.m_minY;
				double maxY=paintMark.m_maxY;
				double step=GetStep( paintMark.m_axisY, minY, maxY );
				colorCount=(int)Math.Abs(Math.Ceiling((maxY-minY)/step));
			}
			// Colors and the grid pen are prepared once, on the very first series and point of a
			// pass.
			if( paintMark.m_currentSeries==0 && paintMark.m_currentPoint==paintMark.m_firstPoint ) {
				InitColorBlender( paintMark.m_attributesThis.color, paintMark.m_attributesThis.alternateColor, colorCount );
				if( showGridLines || showContourLines )
					gridPen=(Pen)paintMark.m_penBorder.Clone();
				else
					gridPen=null;
			}
			x=paintMark.m_p3DMarker.x;
			if( paintMark.m_bPaint ) {
				y=paintMark.m_xyValue;
			} else {
				// -1 marks a point as not painted; PaintSegment skips any quad with a -1 corner.
				y=-1;
			}

			// The first series and the first point have no earlier neighbours, so only their
			// positions are recorded.
			if( paintMark.m_bPaint && paintMark.m_currentSeries!=paintMark.m_firstSeries && paintMark.m_currentPoint!=paintMark.m_firstPoint ) {
				int dir;
				// dir is the step from the previous series to this one, so currentSeries-dir
				// indexes the adjacent series, whose entry for this point is already updated.
				if( paintMark.m_lastSeries < paintMark.m_firstSeries ) {
					dir=-1;
				} else {
					dir=1;
				}
				PaintSegment( paintMark, x, lastPoints[paintMark.m_currentSeries].X, y, lastPoints[paintMark.m_currentSeries].Y, previousY, lastPoints[paintMark.m_currentSeries-dir].Y );
			}
			previousY=lastPoints[paintMark.m_currentSeries].Y;
			lastPoints[paintMark.m_currentSeries].X=x;
			lastPoints[paintMark.m_currentSeries].Y=y;
			// Asking for the next series rather than the next point keeps previousY tied to the
			// adjacent series at the same point.
			seriesStep=1;
			pointStep=0;
			if( paintMark.m_currentSeries == paintMark.m_lastSeries && paintMark.m_currentPoint==paintMark.m_lastPoint )
				((IGalleryType)this).Reset();
		}

		/// <summary>
		/// Fills one quad, corners 0 and 3 on the back edge (backZ) and 1 and 2 on the front edge
		/// (frontZ), band by band from minY upward.
		/// </summary>
		private void PaintSegment( PaintMarkBase paintMark, int x, int lastX, int y, int lastY, int frontLastY, int frontY ) {
			IEngine3D gl3D;
			Point3D[] P3marker;
			Point3D[] P8marker;
			int backZ;
			int frontZ;
			int dir;
			bool saddle;
			Axis axis;
			double minVal, maxVal;
			double increment;
			double val;
			int pix;
			int lastPix;
			int colorIndex;
			Color DrawColor;
			Brush curBrush;
			Pen fillPen;
			Pen DrawPen;
			int customCount;
			
			if( y == -1 || lastY == -1 || frontLastY == -1 || frontY == -1 ) 
				return;
			gl3D = paintMark.m_engine3D;
			P3marker = new Point3D[4];
			P8marker = new Point3D[8];
			dir = ( paintMark.m_lastSeries < paintMark.m_firstSeries ? (-1) : 1 );
			// Depth spreads the series across zDist; for example, zDist 100, 4 series and series 2
			// give +50, and frontZ is then 26 closer when dir is 1.
			backZ = paintMark.m_p3DMarker.z + ChartHelpers.MulDiv(paintMark.m_zDist, paintMark.m_currentSeries, paintMark.m_scaleInfo.m_seriesCount );
			frontZ = backZ - dir * ( paintMark.m_zDist/paintMark.m_scaleInfo.m_seriesCount + 1 );
			P3marker[0].x = lastX;
			P3marker[0].y = lastY;
			P3marker[0].z = backZ;
			P3marker[1].x = lastX;
			P3marker[1].y = frontLastY;
			P3marker[1].z = frontZ;
			P3marker[2].x = x;
			P3marker[2].y = frontY;
			P3marker[2].z = frontZ;
			P3marker[3].x = x;
			P3marker[3].y = y;
			P3marker[3].z = backZ;
			// A saddle has corners 0 and 2 both above, or both below, corners 1 and 3. A single
			// flat quad cannot follow that shape, so it is split along the 0-2 diagonal.
			saddle = ( P3marker[0].y > P3marker[1].y && P3marker[0].y > P3marker[3].y && P3marker[2].y > P3marker[1].y && P3marker[2].y > P3marker[3].y )
				|| ( P3marker[0].y < P3marker[1].y && P3marker[0].y < P3marker[3].y && P3marker[2].y < P3marker[1].y && P3marker[2].y < P3marker[3].y );
			axis = paintMark.m_axisY;
			minVal = paintMark.m_minY;
			maxVal = paintMark.m_maxY;
			increment = GetStep( axis, minVal, maxVal );
			pix = paintMark.m_minYPix;
			val = minVal;
			// Restarts the blender so that band 0 of every segment gets the same first color.
			StartBlending();
			colorIndex = 0;

			while( colorIndex < colorCount ) {
				DrawColor=GetColor( colorIndex );
				curBrush=new SolidBrush( DrawColor );
				if( showGridLines )
					fillPen=gridPen;
				else
					fillPen=new Pen( curBrush );
				if( showContourLines && !showGridLines )
					DrawPen=gridPen;
				else
					DrawPen=null;

				// Band top; the last band is clamped to maxVal, so a step that does not divide the
				// range leaves a thinner top band.
				val += increment;
				if( val > maxVal )
					val = maxVal;

				lastPix = pix;
				pix = axis.ValueToPixel( paintMark.m_scaleInfo, val );
				// The band starts one pixel past the previous band's top row.
				lastPix++;

				if( saddle ) {
					// Restores corner 1, because the second triangle of the previous band
					// overwrote it with corner 3's values.
					P3marker[1].x = lastX;
					P3marker[1].y = frontLastY;
					P3marker[1].z = frontZ;
					// Clips the triangle 0-1-2 to rows lastPix..pix into P8marker; a count of zero
					// means no part of it lies in the band.
					customCount = Renderer3D.ClipPolygon( P3marker, P8marker, pix, lastPix, 3 );
					if( customCount != 0 ) {
						gl3D.Polygon3D( paintMark.m_gx, P8marker, customCount, curBrush, fillPen );
						Draw3Doutline( paintMark.m_gx, gl3D, P8marker, customCount, lastPix, DrawPen );
					}
					// Turns the array into triangle 0-3-2, the other half of the quad.
					P3marker[1].x = x;
					P3marker[1].y = y;
					P3marker[1].z = backZ;
					customCount = Renderer3D.ClipPolygon( P3marker, P8marker, pix, lastPix, 3 );
					if( customCount != 0 ) {
						gl3D.Polygon3D( paintMark.m_gx, P8marker, customCount, curBrush, fillPen );
						Draw3Doutline( paintMark.m_gx, gl3D, P8marker, customCount, lastPix, DrawPen );
					}
				} else {
					customCount = Renderer3D.ClipPolygon( P3marker, P8marker, pix, lastPix, 4 );
					if( customCount != 0 ) {
						gl3D.Polygon3D( paintMark.m_gx, P8marker, customCount, curBrush, fillPen );
						Draw3Doutline( paintMark.m_gx, gl3D, P8marker, customCount, lastPix, DrawPen );
					}
				}

				curBrush.Dispose();
				// gridPen is shared for the whole pass, so only the pen made for this band is
				// disposed.
				if( !showGridLines )
					fillPen.Dispose();

				colorIndex++;
			}
		}

		/// <summary>
		/// Draws only the clipped edges that lie flat on clipY, the band's lower boundary, which
		/// yields contour lines. It stops early in the same cases in which PaintSegment passes a
		/// null pen.
		/// </summary>
		void Draw3Doutline( IGraphicsEx g, IEngine3D engine, Point3D[] points, int count, int clipY, Pen pen ) {
			int EndIndex;
			if( showContourLines==false || showGridLines )
				return;
			for(int i=0;i<count;i++) {
				EndIndex=(i+1)%count;
				if( points[EndIndex].y==points[i].y && points[i].y==clipY ) {
					engine.DrawLine( g, pen, points[EndIndex].x, points[EndIndex].y, points[EndIndex].z , points[i].x, points[i].y, points[i].z );
				}
			}
		}

		bool UseColorBlender {
			get {
				return colors==null||colors.Length==0;
			}
		}

		/// <summary>
		/// No blender is made when Colors has entries; an empty toColor is replaced by a variant of
		/// fromColor from ChartHelpers.Lighten.
		/// </summary>
		void InitColorBlender( Color fromColor, Color toColor, int count ) {
			if( UseColorBlender ) {
				if( toColor.IsEmpty )
					toColor=ChartHelpers.Lighten( fromColor, 0f );
				colorBlender=new ColorBlender( fromColor, toColor , count );
			}
		}

		void StartBlending() {
			if( UseColorBlender )
				colorBlender.StartBlending();
		}
		
		/// <summary>
		/// In blender mode the index is ignored and colors come out in call order. Otherwise colors
		/// repeat; with 3 colors, band 4 uses colors[1], and an empty entry takes the ambient
		/// default for that slot.
		/// </summary>
		Color GetColor( int index ) {
			if( UseColorBlender )
				return colorBlender.NextColor();
			if( colors[index%colors.Length].IsEmpty)
				return ambient.GetDefaultSeriesColor(index%colors.Length);
			return colors[index%colors.Length];
		}
		
		/// <summary>
		/// Uses the negated axis step when that step is positive, else a tenth of the range; for
		/// example, an axis step of 0 and a range of 0..50 give 5.
		/// </summary>
		double GetStep( Axis axis, double min, double max ) {
			if( stepValue <= 0.0 ) {
				stepValue=-axis.CurrentStep;
				if( stepValue >= 0.0 )
					stepValue=-Math.Abs((max-min)/10.0);
			}
			return Math.Abs(stepValue);
		}

		bool ILegendItemCollection.ShowInLegend {
			get {
				return ambient!=null && ambient.GlobalAttributes.galleryType==this;
			}
		}
		
		int ILegendItemCollection.CountVisible() {
			Axis axisY=ambient.GlobalAttributes.axisY;
			double minY, maxY;
			axisY.GetScaleRange( out minY, out maxY, true );
			double step=GetStep( axisY, minY, maxY );
			// Band count from the axis Max and Min; for example, 0..100 with step 20 gives 5
			// items.
			return (int)Math.Ceiling((axisY.Max-axisY.Min)/step);
		}

		bool ILegendItemCollection.HasKeyLegends {
			get {
				return false;
			}
		}
		
		bool ILegendItemCollection.DrawLine( PaintMarkBase p ) {
			return false;
		}
		
		void ILegendItemCollection.BeforeLoop( PaintMarkBase p, bool reverse, bool useSA, ref bool showall ) {
			int count;
			count=((ILegendItemCollection)this).CountVisible();
			showall=true;
			// Legend items walk band indices from count-1 down to 0, or upwards when reverse swaps the
			// bounds; the current index starts one step before the first so NextItem can advance
			// before use.
			p.m_firstSeries=count-1;
			p.m_lastSeries=0;
			if(reverse)
				ChartHelpers.Swap(ref p.m_firstSeries, ref p.m_lastSeries);
			int dir;
			if(reverse) dir=1;else dir=-1;
			p.m_seriesSign=dir;
			p.m_currentSeries=p.m_firstSeries-p.m_seriesSign;
			p.SelectSeries(0);
			// Blender order is swapped against the walk order: a descending walk starts at
			// alternateColor, so each legend item's color matches its band in the chart.
			if(reverse) {
				this.InitColorBlender( p.m_attributesThis.color, p.m_attributesThis.alternateColor, count );
			} else {
				this.InitColorBlender( p.m_attributesThis.alternateColor, p.m_attributesThis.color, count );
			}
		}
		
		void ILegendItemCollection.AfterLoop( PaintMarkBase p ) {
		}
		
		bool ILegendItemCollection.NextItem( PaintMarkBase p, bool showall, out String attr_compare, out String pointLabel, out ILegendBoxItem pointMarker, out int point_index ) {
			attr_compare=pointLabel=null;
			pointMarker=null;
			point_index=-1;
			// Walk ends after the item for m_lastSeries has been returned.
			if( p.m_currentSeries == p.m_lastSeries )
				return false;
			p.m_currentSeries+=p.m_seriesSign;
			point_index=p.m_currentSeries;
			Axis axisY=p.m_axisY;
			double step=GetStep( axisY, p.m_minY, p.m_maxY );
			ValueFormat vt=axisY.GetActiveValueFormat();
			System.Text.StringBuilder builder=new System.Text.StringBuilder();
			int maxLength=Math.Max( vt.FormatNumber(axisY.Max).Length, vt.FormatNumber(axisY.Min).Length );
			double val;
			String str;
			// Label is the band's low and high values; for example, Min 0, step 10 and item 2 give
			// "20 - 30". Each value is padded to the wider of the formatted Min and Max so that
			// the labels line up.
			val=axisY.Min+step*p.m_currentSeries;
			str=vt.FormatNumber(val);
			str=str.PadLeft( maxLength, ' ' );
			builder.Append( str );
			builder.Append( " - " );
			val=axisY.Min+step*(p.m_currentSeries+1);
			str=vt.FormatNumber(val);
			str=str.PadLeft( maxLength, ' ' );
			builder.Append( str );
			pointLabel=builder.ToString();
			p.m_attributesThis.markerShape=MarkerShape.None;
			p.m_attributesThis.color=this.GetColor( p.m_currentSeries );
			// Rebuilds the drawing objects from the attributes set just above.
			p.CreateGDIObjects( true );
			return true;
		}
		
		Size ILegendItemCollection.GetTextExtent( IGraphicsEx g, Font f, out bool useNumericText, out Size minSize ) {
			minSize=Size.Empty;
			Axis axisY=ambient.GlobalAttributes.axisY;
			ValueFormat vt=axisY.GetActiveValueFormat();
			int maxLength=Math.Max( vt.FormatNumber(axisY.Max).Length, vt.FormatNumber(axisY.Min).Length );
			// Width estimate is two numbers of all nines at the widest formatted length; for
			// example, a length of 3 gives "999999 - ".
			String str=String.Empty.PadLeft( maxLength*2, '9' );
			str+=" - ";
			useNumericText=true;
			return g.MeasureString( str, f ).ToSize();
		}

		bool ILegendItemCollection.GetHighlightArgs( Chart chart, int pointIdx, HighlightEventArgs args ) {
			return false;
		}

		DravoTec.WinForms.Internal.ILabelCollection ILegendItemCollection.Labels {
			get {
				return null;
			}
		}

		void RepaintAxes() {
			Repaint( RepaintFlags.AxesDirty );
		}

		void Repaint( RepaintFlags flags ) {
			// Invalidate is always added; with no ambient set, nothing is repainted.
			if(ambient!=null) ambient.Repaint( flags | RepaintFlags.InvalidateFlag );
		}

		public override string ToString() {
			if( designString != null ) return designString;
			return "Surface";
		}

		[EldevexDescription("Surface.ShowContourLines")]
		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool ShowContourLines {
			get {
				return showContourLines;
			}
			set {
				showContourLines=value;
				RepaintAxes();
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[EldevexDescription("Surface.ShowGridLines")]
		public bool ShowGridLines {
			get {
				return showGridLines;
			}
			set {
				showGridLines=value;
				RepaintAxes();
			}
		}
		
		[Browsable(false)]
		[DefaultValue(null)]
		public Color[] Colors {
			get {
				return colors;
			}
			set {
				if(value==null)
					colors=null;
				else {
					// Copies the array, so later edits to the caller's array do not change the
					// chart.
					colors=new Color[value.Length];
					value.CopyTo(colors,0);
				}
				Repaint( RepaintFlags.SeriesDirty|RepaintFlags.AxesDirty );
			}
		}

		[EldevexDescription("Surface.Step")]
		[NotifyParentProperty(true)]
		public double Step {
			get {
				// A worked-out (non-positive) step is reported as 0, so setting 0 returns to the
				// automatic step.
				if( stepValue >= 0.0 )
					return stepValue;
				return 0.0;
			}
			set {
				stepValue=value;
				Repaint( RepaintFlags.SeriesDirty|RepaintFlags.AxesDirty );
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeStep() {
			return stepValue > 0.0;
		}
	}

	sealed class SurfaceDesign : IGalleryDesign {
		double rangeMin, rangeMax;

		public SurfaceDesign() {
		}

		void IGalleryDesign.GetRandomData( double[] p, Random generator, int seriesI, int seriesCount, int pointI, int pointCount ) {
			int periodX=seriesCount;
			// Sample surface: a sine over the series index times a cosine over the point index,
			// mapped into rangeMin..rangeMax; the factor 1+sin*cos stays within 0..2, so the result stays
			// within the range.
			p[0]=rangeMin+(1+Math.Sin(seriesI*2*Math.PI/(periodX-1))*Math.Cos((pointI+5)*2*Math.PI/(periodX-1) ) ) * ( rangeMax-rangeMin )/2;
		}

		void IGalleryDesign.SetRange( double min, double max ) {
			// Stored for GetRandomData, which scales its sample values into this range.
			rangeMin=min;
			rangeMax=max;
		}

		int IGalleryDesign.DesiredSeries {
			get {
				return -1;
			}
		}

		int IGalleryDesign.DesiredPoints {
			get {
				return -1;
			}
		}

		String IGalleryDesign.GetLabel( int s ) {
			return null;
		}
	};
}
