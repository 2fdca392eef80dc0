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
		Point[] lastPoints;
		int previousY;
		ColorBlender colorBlender;
		int colorCount;
		Pen gridPen;
		string designString;
		double stepValue;
		Color[] colors;
		bool showContourLines;
		bool showGridLines;

		public Surface() {
		}

		void IRequiresAmbient.SetAmbient( IAmbient A_0 ) {
			ambient=A_0;
		}

		void IPersistable.Serialize( bool A_0, IPersistBase A_1 ) {
			A_1.Serialize("ShowContourLines", ref showContourLines, false );
			A_1.Serialize("ShowGridLines", ref showGridLines, false );
			colors = (Color[] )A_1.Serialize("Colors", colors, null, ObjFlags.ReadWrite );
		}

		void IGalleryType.Reset() {
			if(gridPen!=null) {
				gridPen.Dispose();
				gridPen=null;
			}
		}

		int IGalleryType.GetNumSeries( int A_0 ) {
			return 1;
		}
		
		GalleryProp IGalleryType.GetProperties( int A_0 ) {
			if( A_0 == 10 )
				return GalleryProp.MustCluster | GalleryProp.NoDetect | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.NoMulti | GalleryProp.NoClip | GalleryProp.ConnectedZAxis | GalleryProp.CustomLegend;
			return GalleryProp.MustCluster | GalleryProp.NoDetect | GalleryProp.XY | GalleryProp.Centered | GalleryProp.Axis | GalleryProp.No3D | GalleryProp.NoMulti | GalleryProp.NoClip | GalleryProp.ConnectedZAxis | GalleryProp.CustomLegend;
		}

		object IGalleryType.GetAttr( int A_0, GalleryAttribute A_1, object A_2, PaintMarkBase A_3 ) {
			switch( A_1 ) {
			case GalleryAttribute.DesignObject:
				return new SurfaceDesign();
			case GalleryAttribute.DesignString:
				designString=A_2 as String;
				return null;
			default:
				return null;
			}
		}

		void IGalleryType.Paint( int A_0, PaintMarkBase A_1, out int A_2, out int A_3 ) {
			int l, m;
			if( A_1.m_bFirst ) {
				// One slot per series plus one, holding the last painted pixel X/Y of each series;
				// reallocated only when the series count changes.
				if( lastPoints==null || lastPoints.Length!=A_1.m_scaleInfo.m_seriesCount+1 )
					lastPoints=new Point[A_1.m_scaleInfo.m_seriesCount+1];
				double minY=A_1.m_minY;
				double maxY=A_1.m_maxY;
				double step=GetStep( A_1.m_axisY, minY, maxY );
				// Number of colour bands, e.g. range 0..50 with step 5 gives 10; a partial last
				// band is rounded up.
				colorCount=(int)Math.Abs(Math.Ceiling((maxY-minY)/step));
			}
			if( A_1.m_currentSeries==0 && A_1.m_currentPoint==A_1.m_firstPoint ) {
				InitColorBlender( A_1.m_attributesThis.color, A_1.m_attributesThis.alternateColor, colorCount );
				if( showGridLines || showContourLines )
					gridPen=(Pen)A_1.m_penBorder.Clone();
				else
					gridPen=null;
			}
			l=A_1.m_p3DMarker.x;
			if( A_1.m_bPaint ) {
				m=A_1.m_xyValue;
			} else {
				// -1 marks a point that is not painted; PaintSegment skips any quad with a -1
				// corner.
				m=-1;
			}

			// The first series and the first point have no neighbour yet, so they only record
			// their position.
			if( A_1.m_bPaint && A_1.m_currentSeries!=A_1.m_firstSeries && A_1.m_currentPoint!=A_1.m_firstPoint ) {
				int dir;
				// Series may be walked in either direction; dir points back towards the series
				// already painted.
				if( A_1.m_lastSeries < A_1.m_firstSeries ) {
					dir=-1;
				} else {
					dir=1;
				}
				// Each quad joins this point and the previous point of this series (back edge)
				// with the same two points of the neighbouring series one step towards the first
				// series (front edge); previousY holds the earlier point of the neighbour, so the
				// paint order must be series-inner within each point.
				PaintSegment( A_1, l, lastPoints[A_1.m_currentSeries].X, m, lastPoints[A_1.m_currentSeries].Y, previousY, lastPoints[A_1.m_currentSeries-dir].Y );
			}
			previousY=lastPoints[A_1.m_currentSeries].Y;
			lastPoints[A_1.m_currentSeries].X=l;
			lastPoints[A_1.m_currentSeries].Y=m;
			A_2=1;
			A_3=0;
			// After the last point of the last series the cloned grid pen is released.
			if( A_1.m_currentSeries == A_1.m_lastSeries && A_1.m_currentPoint==A_1.m_lastPoint )
				((IGalleryType)this).Reset();
		}

		private void PaintSegment( PaintMarkBase A_0, int A_1, int A_2, int A_3, int A_4, int A_5, int A_6 ) {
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
			
			if( A_3 == -1 || A_4 == -1 || A_5 == -1 || A_6 == -1 ) 
				return;
			gl3D = A_0.m_engine3D;
			P3marker = new Point3D[4];
			P8marker = new Point3D[8];
			dir = ( A_0.m_lastSeries < A_0.m_firstSeries ? (-1) : 1 );
			backZ = A_0.m_p3DMarker.z + ChartHelpers.MulDiv(A_0.m_zDist, A_0.m_currentSeries, A_0.m_scaleInfo.m_seriesCount );
			// The front edge sits one series depth (plus a pixel of overlap) in front of the back
			// edge, so adjacent strips touch without gaps.
			frontZ = backZ - dir * ( A_0.m_zDist/A_0.m_scaleInfo.m_seriesCount + 1 );
			P3marker[0].x = A_2;
			P3marker[0].y = A_4;
			P3marker[0].z = backZ;
			P3marker[1].x = A_2;
			P3marker[1].y = A_5;
			P3marker[1].z = frontZ;
			P3marker[2].x = A_1;
			P3marker[2].y = A_6;
			P3marker[2].z = frontZ;
			P3marker[3].x = A_1;
			P3marker[3].y = A_3;
			P3marker[3].z = backZ;
			// A saddle has both diagonal corners above (or both below) the other two, so the quad
			// is split into two triangles along the 0-2 diagonal instead of one flat polygon.
			saddle = ( P3marker[0].y > P3marker[1].y && P3marker[0].y > P3marker[3].y && P3marker[2].y > P3marker[1].y && P3marker[2].y > P3marker[3].y )
				|| ( P3marker[0].y < P3marker[1].y && P3marker[0].y < P3marker[3].y && P3marker[2].y < P3marker[1].y && P3marker[2].y < P3marker[3].y );
			axis = A_0.m_axisY;
			minVal = A_0.m_minY;
			maxVal = A_0.m_maxY;
			increment = GetStep( axis, minVal, maxVal );
			pix = A_0.m_minYPix;
			val = minVal;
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

				// Band upper value is clamped to maxVal so the last band, possibly partial, stops
				// at the top of the range.
				val += increment;
				if( val > maxVal )
					val = maxVal;

				lastPix = pix;
				pix = axis.ValueToPixel( A_0.m_scaleInfo, val );
				// The lower clip line starts one pixel past the previous band's edge so
				// neighbouring bands do not overdraw each other.
				lastPix++;

				if( saddle ) {
					// First triangle uses corners 0, 1 and 2; the second reuses the array with
					// corner 1 replaced by corner 3.
					P3marker[1].x = A_2;
					P3marker[1].y = A_5;
					P3marker[1].z = frontZ;
					customCount = Renderer3D.ClipPolygon( P3marker, P8marker, pix, lastPix, 3 );
					if( customCount != 0 ) {
						gl3D.Polygon3D( A_0.m_gx, P8marker, customCount, curBrush, fillPen );
						Draw3Doutline( A_0.m_gx, gl3D, P8marker, customCount, lastPix, DrawPen );
					}
					P3marker[1].x = A_1;
					P3marker[1].y = A_3;
					P3marker[1].z = backZ;
					customCount = Renderer3D.ClipPolygon( P3marker, P8marker, pix, lastPix, 3 );
					if( customCount != 0 ) {
						gl3D.Polygon3D( A_0.m_gx, P8marker, customCount, curBrush, fillPen );
						Draw3Doutline( A_0.m_gx, gl3D, P8marker, customCount, lastPix, DrawPen );
					}
				} else {
					customCount = Renderer3D.ClipPolygon( P3marker, P8marker, pix, lastPix, 4 );
					if( customCount != 0 ) {
						gl3D.Polygon3D( A_0.m_gx, P8marker, customCount, curBrush, fillPen );
						Draw3Doutline( A_0.m_gx, gl3D, P8marker, customCount, lastPix, DrawPen );
					}
				}

				curBrush.Dispose();
				// gridPen is shared and disposed in Reset; only the per-band pen created above is
				// disposed here.
				if( !showGridLines )
					fillPen.Dispose();

				colorIndex++;
			}
		}

		void Draw3Doutline( IGraphicsEx A_0, IEngine3D A_1, Point3D[] A_2, int A_3, int A_4, Pen A_5 ) {
			int EndIndex;
			if( showContourLines==false || showGridLines )
				return;
			for(int i=0;i<A_3;i++) {
				EndIndex=(i+1)%A_3;
				// Only edges lying exactly on the band's lower clip line are drawn, which yields
				// the contour at that level.
				if( A_2[EndIndex].y==A_2[i].y && A_2[i].y==A_4 ) {
					A_1.DrawLine( A_0, A_5, A_2[EndIndex].x, A_2[EndIndex].y, A_2[EndIndex].z , A_2[i].x, A_2[i].y, A_2[i].z );
				}
			}
		}

		bool UseColorBlender {
			get {
				return colors==null||colors.Length==0;
			}
		}

		void InitColorBlender( Color A_0, Color A_1, int A_2 ) {
			if( UseColorBlender ) {
				if( A_1.IsEmpty )
					A_1=ChartHelpers.Lighten( A_0, 0f );
				colorBlender=new ColorBlender( A_0, A_1 , A_2 );
			}
		}

		void StartBlending() {
			if( UseColorBlender )
				colorBlender.StartBlending();
		}
		
		Color GetColor( int A_0 ) {
			if( UseColorBlender )
				return colorBlender.NextColor();
			// Custom colours cycle when there are more bands than colours; an empty entry falls
			// back to the ambient default series colour.
			if( colors[A_0%colors.Length].IsEmpty)
				return ambient.GetDefaultSeriesColor(A_0%colors.Length);
			return colors[A_0%colors.Length];
		}
		
		double GetStep( Axis A_0, double A_1, double A_2 ) {
			// A non-positive stepValue means no user step; the derived value is cached as a
			// negative number so Step still reports 0 and ShouldSerializeStep stays false.
			if( stepValue <= 0.0 ) {
				stepValue=-A_0.CurrentStep;
				if( stepValue >= 0.0 )
					stepValue=-Math.Abs((A_2-A_1)/10.0);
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
			// Uses the axis Min/Max, matching the legend labels built in NextItem rather than the
			// painted data range.
			return (int)Math.Ceiling((axisY.Max-axisY.Min)/step);
		}

		bool ILegendItemCollection.HasKeyLegends {
			get {
				return false;
			}
		}
		
		bool ILegendItemCollection.DrawLine( PaintMarkBase A_0 ) {
			return false;
		}
		
		void ILegendItemCollection.BeforeLoop( PaintMarkBase A_0, bool A_1, bool A_2, ref bool A_3 ) {
			int count;
			count=((ILegendItemCollection)this).CountVisible();
			A_3=true;
			// Legend items walk band indices from count-1 down to 0, or upwards when A_1 swaps the
			// bounds; the current index starts one step before the first so NextItem can advance
			// before use.
			A_0.m_firstSeries=count-1;
			A_0.m_lastSeries=0;
			if(A_1)
				ChartHelpers.Swap(ref A_0.m_firstSeries, ref A_0.m_lastSeries);
			PaintMarkBase tmp=A_0;
			int dir;
			if(A_1) dir=1;else dir=-1;
			tmp.m_seriesSign=dir;
			A_0.m_currentSeries=A_0.m_firstSeries-A_0.m_seriesSign;
			A_0.SelectSeries(0);
			if(A_1) {
				this.InitColorBlender( A_0.m_attributesThis.color, A_0.m_attributesThis.alternateColor, count );
			} else {
				// Colours are swapped when walking downwards so each legend entry gets the same
				// blended colour as its band.
				this.InitColorBlender( A_0.m_attributesThis.alternateColor, A_0.m_attributesThis.color, count );
			}
		}
		
		void ILegendItemCollection.AfterLoop( PaintMarkBase A_0 ) {
		}
		
		bool ILegendItemCollection.NextItem( PaintMarkBase A_0, bool A_1, out String A_2, out String A_3, out ILegendBoxItem A_4, out int A_5 ) {
			A_2=A_3=null;
			A_4=null;
			A_5=-1;
			if( A_0.m_currentSeries == A_0.m_lastSeries )
				return false;
			A_0.m_currentSeries+=A_0.m_seriesSign;
			A_5=A_0.m_currentSeries;
			Axis axisY=A_0.m_axisY;
			double step=GetStep( axisY, A_0.m_minY, A_0.m_maxY );
			ValueFormat vt=axisY.GetActiveValueFormat();
			System.Text.StringBuilder builder=new System.Text.StringBuilder();
			// Both range ends are padded to the wider of the formatted axis Min and Max so the
			// dashes line up.
			int maxLength=Math.Max( vt.FormatNumber(axisY.Max).Length, vt.FormatNumber(axisY.Min).Length );
			double val;
			String str;
			// Band n covers Min + n*step to Min + (n+1)*step, e.g. Min 0, step 5, n 2 gives "10 -
			// 15".
			val=axisY.Min+step*A_0.m_currentSeries;
			str=vt.FormatNumber(val);
			str=str.PadLeft( maxLength, ' ' );
			builder.Append( str );
			builder.Append( " - " );
			val=axisY.Min+step*(A_0.m_currentSeries+1);
			str=vt.FormatNumber(val);
			str=str.PadLeft( maxLength, ' ' );
			builder.Append( str );
			A_3=builder.ToString();
			A_0.m_attributesThis.markerShape=MarkerShape.None;
			A_0.m_attributesThis.color=this.GetColor( A_0.m_currentSeries );
			A_0.CreateGDIObjects( true );
			return true;
		}
		
		Size ILegendItemCollection.GetTextExtent( IGraphicsEx A_0, Font A_1, out bool A_2, out Size A_3 ) {
			A_3=Size.Empty;
			Axis axisY=ambient.GlobalAttributes.axisY;
			ValueFormat vt=axisY.GetActiveValueFormat();
			int maxLength=Math.Max( vt.FormatNumber(axisY.Max).Length, vt.FormatNumber(axisY.Min).Length );
			// Measures a worst-case label of nines at twice the padded width plus the separator.
			String str=String.Empty.PadLeft( maxLength*2, '9' );
			str+=" - ";
			A_2=true;
			return A_0.MeasureString( str, A_1 ).ToSize();
		}

		bool ILegendItemCollection.GetHighlightArgs( Chart A_0, int A_1, HighlightEventArgs A_2 ) {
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

		void Repaint( RepaintFlags A_0 ) {
			if(ambient!=null) ambient.Repaint( A_0 | RepaintFlags.InvalidateFlag );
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
				if( stepValue >= 0.0 )
					return stepValue;
				return 0.0;
			}
			set {
				stepValue=value;
				// Setting 0 or a negative value reverts to the derived step on the next paint.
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

		void IGalleryDesign.GetRandomData( double[] A_0, Random A_1, int A_2, int A_3, int A_4, int A_5 ) {
			int periodX=A_3;
			// Sample surface: a sine over the point index times a cosine over the series index,
			// mapped into rangeMin..rangeMax; the factor 1+sin*cos stays within 0..2, so the result stays
			// within the range.
			A_0[0]=rangeMin+(1+Math.Sin(A_2*2*Math.PI/(periodX-1))*Math.Cos((A_4+5)*2*Math.PI/(periodX-1) ) ) * ( rangeMax-rangeMin )/2;
		}

		void IGalleryDesign.SetRange( double A_0, double A_1 ) {
			rangeMin=A_0;
			rangeMax=A_1;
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

		String IGalleryDesign.GetLabel( int A_0 ) {
			return null;
		}
	};
}
