/*
 * Paints chart decorations and performs hit testing. Decorations include the back wall and floor
 * for each pane through the 3D engine, the background margins around the plot area, depth labels
 * along the z axis, the real-time loop marker and a watermark with version text, plus hatch,
 * texture and gradient brushes for series fills. HitTest sets up detection graphics with black
 * pens and brushes, then hands off to the marker or series hit tests. DetectCheck reports a hit
 * when pixel (0,0) of the detection bitmap is no longer pure white, and ResetDetect sets it back
 * to white, so each check needs a reset before it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {

	/// <summary>
	/// This class paints the actual data, axis, chart styles, borders, markers etc.
	/// </summary>
	internal sealed partial class GalleryPaintMark : PaintMarkBase {

		/// <summary>
		/// Builds a wall quad at depth m_zWall spanning left to right, and a floor quad on the
		/// chart bottom running from z 0 to m_zMax, with corners 0 and 3 at left and 1 and 2 at
		/// right.
		/// </summary>
		void DrawBackWall(Brush brush, int left, int right) {
			Point3D[] wall = new Point3D[ 4 ];
			Point3D[] floor = new Point3D[ 4 ];
			wall[ 3 ].z = ( wall[ 2 ].z = ( wall[ 1 ].z = ( wall[ 0 ].z = m_scaleInfo.m_zWall ) ) );
			floor[ 3 ].y = ( floor[ 2 ].y = ( floor[ 1 ].y = ( floor[ 0 ].y = m_rcChart.Bottom ) ) );
			floor[ 0 ].z = ( floor[ 1 ].z = 0 );
			floor[ 2 ].z = ( floor[ 3 ].z = m_scaleInfo.m_zMax );
			floor[ 0 ].x = ( floor[ 3 ].x = ( wall[ 0 ].x = ( wall[ 3 ].x = left ) ) );
			floor[ 1 ].x = ( floor[ 2 ].x = ( wall[ 1 ].x = ( wall[ 2 ].x = right ) ) );
			Pen pen = new Pen( brush );
			try {
				// Horizontal charts pass no pane collection to the enumerator; vertical charts
				// draw one wall section for each pane rectangle it yields.
				PaneCollection panes = m_scaleInfo.m_bHorizontal ? null : m_chart.Panes;
				IEnumerator enumerator = new PaneEnumerator( panes, m_scaleInfo ).GetEnumerator();
				try {
					while ( enumerator.MoveNext() ) {
						Rectangle rcPane = ( Rectangle )enumerator.Current;
						// Each wall section is inset one pixel from the top and bottom of its
						// pane.
						wall[ 0 ].y = ( wall[ 1 ].y = rcPane.Top + 1 );
						wall[ 2 ].y = ( wall[ 3 ].y = rcPane.Bottom - 1 );
						m_engine3D.Polygon3D( m_gx, wall, 4, brush, pen );
						}
					} finally {
					// Disposing the enumerator in a finally block mirrors what foreach does, so
					// the enumerator is released even if drawing throws.
					IDisposable disposable = enumerator as IDisposable;
					if ( disposable != null ) disposable.Dispose();
					}
				} finally {
				pen.Dispose();
				}
			// The floor is drawn only in 3D when the scale reports a floor, and with no outline
			// pen.
			if ( IsFlag(AttributesFlags.Show3D) && m_scaleInfo.HasFloor )
				m_engine3D.Plane( m_gx, floor, 4, brush, null );
			}

		public override int GetReqSeries( int series ) {
			return m_chart.GetSeriesAttributes(series).RequiredSeries;
			}

		/// <summary>
		/// Inflate(-10, 10) narrows the control rectangle by 10 on each side and grows it
		/// vertically by 10, so 200x100 becomes 180x120; the text is word-wrapped and centered both
		/// ways.
		/// </summary>
		public void DrawCenteredText(Font font, string text) {
			Rectangle rc = ( Rectangle )m_scaleInfo.m_rcControl;
			rc.Inflate( -10, 10 );
			DrawText drawText = new DrawText( GetColorOrDefault(ElementColor.GridChart, m_attributesThis.pointLabels.textColor), StringAlignment.Center, StringAlignment.Center, DrawTextStyles.WordBreak );
			drawText.DrawString( m_gx, font, text, ref rc );
			drawText.Dispose();
			}

		public override Color PrimaryColor {
			get {
				// In monochrome style, both PrimaryColor and SecondaryColor return white instead
				// of the ambient colors.
				if ( !IsStyle(ChartStyles.Monochrome) ) {
					return ((IAmbientDisplay)m_ambient).GetElementColor(ElementColor.BackColor);
					}
				return  Color.White;
				}
			}

		public override Color SecondaryColor {
			get {
				if ( !IsStyle(ChartStyles.Monochrome) ) {
					return ((IAmbientDisplay)m_ambient).GetElementColor(ElementColor.BorderColor);
					}
				return  Color.White;
				}
			}

		public void PaintBarAdornment(PaintBar paintBar, IAdornment adornment, bool paintFrame, Point offset) {
			// A plain frame needs an axis gallery, a non-empty plot rectangle, no adornment and no
			// OnlyChart style.
			bool plainFrame = paintFrame && !IsStyle(ChartStyles.OnlyChart) && ( m_dwTypeProp & GalleryProp.Axis ) != 0 && !m_scaleInfo.m_rcChart.IsEmpty() && adornment == null;
			Color backColor = BackColor;
			if ( backColor != Color.Transparent ) {
				Rectangle rc = ( Rectangle )m_scaleInfo.m_rcControl;
				Color insideColor = InsideColor;
				// With a plain 2D frame, an opaque inside color and a different back color, only
				// the four margin strips around the plot area are filled. Otherwise the whole
				// control rectangle is painted through the adornment path.
				if ( plainFrame && !IsFlag(AttributesFlags.Show3D) && insideColor.A == 255 && backColor != insideColor ) {
					Brush brush = new SolidBrush(backColor);
					// The top strip runs from the control top to the chart top plus one pixel;
					// control top 0 and chart top 30 give height 31. The left strip gets the same
					// extra pixel.
					rc.Height = m_scaleInfo.m_rcChart.top-m_scaleInfo.m_rcControl.top+1;
					m_gx.FillRectangle(brush, rc);
					rc.Y = m_scaleInfo.m_rcChart.bottom;
					rc.Height = m_scaleInfo.m_rcControl.bottom-m_scaleInfo.m_rcChart.bottom;
					m_gx.FillRectangle(brush, rc);
					rc.Y = m_scaleInfo.m_rcControl.top;
					rc.Height = m_scaleInfo.m_rcControl.bottom-m_scaleInfo.m_rcControl.top;
					rc.X = m_scaleInfo.m_rcChart.right;
					rc.Width = m_scaleInfo.m_rcControl.right-m_scaleInfo.m_rcChart.right;
					m_gx.FillRectangle(brush, rc);
					rc.X = m_scaleInfo.m_rcControl.left;
					rc.Width = m_scaleInfo.m_rcChart.left-m_scaleInfo.m_rcControl.left+1;
					m_gx.FillRectangle(brush, rc);
					brush.Dispose();
					} else {
					PaintInfo paintInfo = new PaintInfo();
					paintInfo.gx = m_gx;
					paintInfo.adornmentInfo.ptOffset = offset;
					paintInfo.adornmentInfo.host = m_chart;
					paintInfo.paintBar = paintBar;
					ChartHelpers.PaintBackground( ref paintInfo, ref rc, adornment, backColor );
					}
				}
			// The 3D engine's background erase runs in every case, even when the back color is
			// transparent and nothing was filled above.
			m_engine3D.EraseBkgnd(m_gx, BackColor);
			}
		
		bool LegendVisible {
			get {
				// The legend counts as visible only when the legend box has been set up to
				// serialize and is itself visible.
				if ( m_chart.ShouldSerializeLegendBox() ) {
					return m_chart.LegendBox.Visible;
					}
				return  false;
				}
			}

		internal ILabelCollection GetDepthLabels() {
			// Depth labels need a clustered chart with more than one depth slot and z labels not
			// hidden.
			if ( !IsFlag(AttributesFlags.Cluster) || m_scaleInfo.m_nDepth <= 1 || IsStyle(ChartStyles.HideZLabels) ) return null;
			// Without a custom legend, a visible legend suppresses the depth labels.
			if ( (m_attribBase.typeProp & GalleryProp.CustomLegend) == 0 && LegendVisible ) return null;
			ILabelCollection labels = null;
			if ( m_chart.HasMultiFlags() ) labels = m_chart.Series;
			if ( labels == null || labels.Count == 0 ) return null;
			return  labels;
			}

		private void DrawDepthLabels() {
			ILabelCollection labels = GetDepthLabels();
			if ( labels == null ) return;
			int wallWidth = m_scaleInfo.LogicalToPhysical( m_scaleInfo.m_wallWidth );
			Point3D position;
			// Labels sit one wall width outside the plot, on the right or the left depending on
			// the sign of m_x3DSig.
			position.x = m_scaleInfo.m_x3DSig < 0 ? m_scaleInfo.m_rcChart.right + wallWidth : m_scaleInfo.m_rcChart.left - wallWidth;
			position.y = m_scaleInfo.m_rcChart.bottom;
			position.z = 0;
			bool connected = (m_dwTypeProp & GalleryProp.ConnectedZAxis) != 0;
			// Integer division: with m_zMax 100 and a depth of 4, each slot is 25 deep.
			int depthStep = m_scaleInfo.m_zMax / m_scaleInfo.m_nDepth;
			StringFormat format = new StringFormat();
			format.Alignment = m_rotatedView && m_scaleInfo.m_zSig == m_scaleInfo.m_x3DSig ? StringAlignment.Far : StringAlignment.Near;
			format.LineAlignment = connected && m_engine3D.AngleX == 90 ? StringAlignment.Center : StringAlignment.Near;
			Font font = m_axisX.Font;
			Brush brush = new SolidBrush( GetColorOrDefault(ElementColor.Axis, Color.Empty) );
			int seriesCount = m_scaleInfo.m_data.Series;
			for ( int series = 0; series < seriesCount; series++ ) {
				// Hidden series are skipped but keep their slot, because the z position comes from
				// the series index.
				if ( !m_chart.GetSeriesAttributes(series).Visible ) continue;
				string text = labels[series];
				// Connected z axes add a share of the slot that grows with the index: series 3 of
				// 4 gives 75 plus MulDiv(25, 3, 4). Otherwise the label sits mid-slot, at 75 + 12
				// = 87.
				if ( connected ) position.z = depthStep * series + ChartHelpers.MulDiv( depthStep, series, seriesCount );
				else position.z = depthStep * series + depthStep / 2;
				Point point = m_engine3D.Project( ref position );
				m_gx.DrawString( text, font, brush, point.X, point.Y, format );
				}
			brush.Dispose();
			format.Dispose();
			}

		void DrawLoopMarker() {
			// Nothing is drawn when printing or when the real-time mode is not Loop.
			if ( m_scaleInfo.IsPrinting || m_chart.RealTime.Mode != RealTimeMode.Loop ) return;
			int headPosition = m_scaleInfo.m_data.RealTimeHeadPosition;
			// The marker goes on the point just before the head. A head of 0 wraps to the last
			// point, so with 50 points it marks point 49.
			int point = headPosition != 0 ? headPosition - 1 : m_scaleInfo.m_pointCount - 1;
			// The marker is drawn only when that point falls inside the visible window
			// [m_nScrollPos, m_nScrollPos + m_nNumMark).
			if ( point < m_scaleInfo.m_nScrollPos || point - m_scaleInfo.m_nScrollPos >= m_scaleInfo.m_nNumMark ) return;
			// These shared fields are overwritten here because GetMarkerPos and the drawing that
			// follows work from the current point and series.
			m_currentPoint = point;
			m_currentSeries = 0;
			m_xyIndex = GetMarkerPos( m_currentSeries, m_currentPoint, out m_dXValue );
			// In non-centered galleries the line moves half the point spacing toward m_xSign, so
			// it falls between two points.
			if ( (m_scaleInfo.m_dwTypeProp & GalleryProp.Centered) == 0 )
				m_xyIndex += m_scaleInfo.m_xSign * m_scaleInfo.m_xyDist / 2;
			Pen pen = CreatePen( m_chart.RealTime.LoopMarker, ElementColor.LightAxis);
			if ( m_scaleInfo.m_bHorizontal ) DrawHorizontalWallLines(pen, m_xyIndex, false);
			else DrawVerticalWallLines(pen, m_xyIndex, false);
			pen.Dispose();
			}
		
		public static void DrawWatermark( IGraphicsEx gx, Chart chart, float opacity ) {
			// The image is cached in a static field after the first successful load. If the
			// resource is missing, the method returns and tries the load again on the next call.
			if ( watermarkImage == null ) watermarkImage = ( Image )Chart.GetResourceObject( "Watermark.png", true );
			Image image = watermarkImage;
			if ( image == null ) return;
			IAmbient ambient = chart;
			ScaleInfoBase scaleInfo = ambient.ScaleInfo;
			Rectangle rc = ( Rectangle )scaleInfo.m_rcChart;
			ChartHelpers.DrawFadedImage(gx, ref rc, image, ChartHelpers.ImagePlacement.e, chart.PlotAreaColor, opacity);
			Version version = ChartHelpers.GetAssemblyVersion();
			string productText = string.Format( ambient.Culture, "DravoTec {0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision );
			version = System.Environment.Version;
			string frameworkText = string.Format( ambient.Culture, "Framework {0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision );
			rc = ( Rectangle )scaleInfo.m_rcControl;
			// Text alpha scales with opacity, so 0.5 gives (int)127.5 = 127, clamped to a valid
			// color range.
			DrawText drawText = new DrawText( ChartHelpers.FromArgbClamped( ( int )( opacity * 255f ), 0, 0, 0 ), StringAlignment.Far, StringAlignment.Far );
			// The framework and product versions are drawn in the bottom-right corner of the
			// control, and the serial text in the top-right corner of the same rectangle.
			drawText.DrawString( gx, ((IAmbientDisplay)ambient).AmbientFont, frameworkText + " - " + productText, ref rc );
			drawText.Dispose();
			string serialText = ambient.GetStringFromTable( "Serial" );
			serialText = string.Format( ambient.Culture, serialText, chart.License.d() );
			drawText = new DrawText( ChartHelpers.FromArgbClamped( ( int )( opacity * 255f ), 0, 0, 0 ), StringAlignment.Far, StringAlignment.Near );
			drawText.DrawString( gx, ((IAmbientDisplay)ambient).AmbientFont, serialText, ref rc );
			drawText.Dispose();
			}

		public override bool DetectCheck() {
			Color pixel = m_bitmapDetect.GetPixel( 0, 0 );
			return  pixel.R != 255 || pixel.G != 255 || pixel.B != 255;
			}

		public override void ResetDetect() {
			m_bitmapDetect.SetPixel( 0, 0, Color.White );
			}

		Brush CreatePatternBrush( Color foreColor, Color backColor ) {
			Image image = m_attributesThis.image;
			if ( image != null ) return  new TextureBrush( image );
			int pattern;
			// A negative pattern falls back to the current series index, so each series gets a
			// different hatch.
			if ( (int)m_attributesThis.pattern < 0 ) pattern = this.m_currentSeries;
			else pattern = ( int )m_attributesThis.pattern;
			// Modulo 53 keeps the value within the HatchStyle range 0 to 52; a pattern of 55
			// becomes 2.
			int hatchStyle = pattern % 53;
			return  new HatchBrush((HatchStyle)hatchStyle, foreColor, backColor);
			}

		Brush CreateGradientBrush(Color fromColor, Color toColor, Rectangle rc, bool adjust) {
			if ( adjust ) {
				rc.Inflate( 1, 1 );
				// In an unrotated 3D view the gradient rectangle is shifted to the projected front
				// of the current cluster and widened and raised to cover the depth face. For
				// example, m_zWidth 40 adds 14 pixels.
				if ( IsFlag(AttributesFlags.Show3D) && !m_rotatedView ) {
					Point3D origin;
					origin.x = 0;
					origin.y = 0;
					origin.z = m_nCluster * m_zDist;
					Point projected = m_engine3D.Project( ref origin );
					rc.Offset( projected.X, projected.Y );
					int depth = ( int )( m_zWidth * 0.35355 );
					rc.Width += depth;
					rc.Y -= depth;
					rc.Height += depth;
					}
				}
			toColor = m_attributesThis.alternateColor;
			return  new LinearGradientBrush(rc, fromColor, toColor, m_scaleInfo.m_bHorizontal ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical );
			}

		public IUIObject HitTest( int x, int y, out HitType hitType ) {
			hitType = HitType.Chart;
			// Returns null, with hit type Chart, when HasValidationError returns false.
			if ( !HasValidationError() ) return null;
			// The plot rectangle is extended right and upward by m_zDesp so the 3D depth region
			// counts as inside.
			Rectangle rcPlot = new Rectangle( m_scaleInfo.m_rcChart.left, m_scaleInfo.m_rcChart.top, m_scaleInfo.m_rcChart.Width, m_scaleInfo.m_rcChart.Height );
			rcPlot.Width += m_scaleInfo.m_zDesp;
			rcPlot.Height += m_scaleInfo.m_zDesp;
			rcPlot.Y -= m_scaleInfo.m_zDesp;
			bool inside = rcPlot.Contains( x, y );
			PrepareDetectGraphics( x, y );
			if ( inside && ( m_scaleInfo.m_dwTypeProp & GalleryProp.Axis ) != 0 ) hitType = HitType.Between;
			// If initialization fails, resources are released before returning with no hit object.
			if ( !InitializePaint( true ) ) {
				ReleaseResources();
				return null;
				}
			// The border pen is at least 3 pixels wide, so a thin border is tested as a 3-pixel
			// band. Fills and markers use stock black brushes and pens.
			m_penBorder = ChartHelpers.CreatePen( Color.Black, ( float )Math.Max( 3, ( int )m_attribBase.border.width ) );
			m_brushFill = Brushes.Black;
			m_penMarker = Pens.Black;
			m_penMarkerLeft = Pens.Black;
			IUIObject hitObject;
			if ( ( m_dwTypeProp & GalleryProp.Axis ) != 0 ) hitObject = HitTestMarkers( inside, x, y );
			else hitObject = HitTestSeries( inside, x, y );
			// Only the border pen created here is disposed; the stock Brushes and Pens objects are
			// shared and not disposed.
			m_penBorder.Dispose();
			ReleaseResources();
			return  hitObject;
			}
		}
}
