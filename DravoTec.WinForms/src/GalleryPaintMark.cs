/*
 * Sets up and runs one painting pass of a chart gallery onto an IGraphicsEx surface. The
 * constructors copy scale, 3D, highlight and attribute state from the chart into the mark's
 * fields, then adjust flags, clustering, stacking and the 3D renderer to suit the gallery's
 * properties. PaintGallery checks first that the chart can be drawn, then paints axes and panes
 * before the data, the data or labels, and axes after the data. It wraps this in the chart's pre-
 * and post-paint events and ends with overlay text and an optional watermark. Apply3DLayout
 * resizes the control and chart rectangles through the 3D engine and runs only when 3D is shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms {
	sealed internal partial class GalleryPaintMark : PaintMarkBase {
		public GalleryPaintMark(IGraphicsEx gx) {
			m_gx = gx;
			m_wPaintBar = PaintBar.Background;
			m_highlightState = HighlightState.Normal;
		}
		public GalleryPaintMark(Chart chart, IGraphicsEx gx) : this(chart, false, true) {
			m_gx = gx;
		}
		/// <summary>
		/// bDetecting builds a mark for hit detection rather than display: it turns off
		/// highlighting, shadows and multi-cluster, and forces monochrome. bFull decides whether
		/// the 3D layout is applied at the end.
		/// </summary>
		public GalleryPaintMark(Chart chart, bool bDetecting, bool bFull) {
			m_chart = chart;
			m_ambient = chart;
			m_culture = m_ambient.Culture;
			m_scaleInfo = m_ambient.ScaleInfo;
			m_engine3D = m_scaleInfo.m_engine3D;
			m_wPaintBar = PaintBar.Background;
			m_bDetecting = bDetecting;
			if (m_scaleInfo.m_bUseXData)
				m_flags |= PaintMarkFlags.UseXData;
			m_nDepth = m_scaleInfo.m_nDepth;
			m_nSideBySide = m_scaleInfo.m_nSideBySide;
			m_highlightManager = chart.Highlight;
			m_highlightState = HighlightState.Normal;
			if (!bDetecting) {
				m_modeHighlight = m_highlightManager.Mode;
				if ((m_modeHighlight & HighlightModes.On) != HighlightModes.None) {
					// The same SeriesPointInfo is passed to all three resolver queries. Each
					// answer other than No sets its own flag, so a series, a point and a marker
					// can all be highlighted together.
					IHighlightResolver resolver = m_highlightManager.Resolver;
					m_highlightItemCav = new SeriesPointInfo();
					if (resolver.CanHighlight(HighlightType.Series, m_highlightItemCav) != Highlightable.No) {
						m_flags |= PaintMarkFlags.HighlightSeries;
						m_highlightedSeries = m_highlightItemCav.Series;
					}
					if (resolver.CanHighlight(HighlightType.Point, m_highlightItemCav) != Highlightable.No)
						m_flags |= PaintMarkFlags.HighlightPoint;
					if (resolver.CanHighlight(HighlightType.SeriesPoint, m_highlightItemCav) != Highlightable.No)
						m_flags |= PaintMarkFlags.HighlightMarker;
				}
				else
					m_modeHighlight = HighlightModes.None;
			}
			else
				m_modeHighlight = HighlightModes.None;
			// The rest of the setup runs only while the counter, after this increment, is at most
			// 1.
			m_nValidated++;
			if (m_nValidated > 1)
				return;
			m_attribBase = m_ambient.GlobalAttributes.Clone();
			m_attributesOriginal = m_attributesThis = m_attribBase;
			m_attributesThis.markerSize = (short) m_scaleInfo.LogicalToPhysical(m_attributesThis.markerSize);
			m_attributesThis.pointLabels.textColor = GetColorOrDefault(ElementColor.Palette, m_attribBase.pointLabels.textColor);
			m_nDepthVal = m_chart.View3D.Depth;
			m_rotatedView = m_chart.View3D.Rotated;
			m_dwTypeExVal = m_chart.ExtraStyle;
			dwMultiMask = m_ambient.GlobalAttributes.multiMask;
			m_dwMultiMask = dwMultiMask;
			this.ApplyGalleryProps(m_attribBase.typeProp);
			// Pane data is kept only when panes are serialized and the gallery has axes. paneMarks
			// then gets one slot per pane.
			paneOffsets = (m_chart.ShouldSerializePanes() && (m_dwTypeProp & GalleryProp.Axis) != 0) ? m_chart.Panes : null;
			if (paneOffsets != null)
				paneMarks = new PaneMarkInfo[paneOffsets.Count];
			if ((m_dwTypeProp & GalleryProp.Horz) == 0)
				m_attribBase.flags &= ~AttributesFlags.Horizontal;
			if ((m_dwTypeProp & GalleryProp.No3D) != 0)
				m_attribBase.flags &= ~AttributesFlags.Bright;
			Attributes3D a3d = m_chart.View3D;
			// A gallery that does not allow a rotated 3D view gets a fresh, enabled, unrotated
			// renderer instead of the chart's own view.
			if ((m_dwTypeProp & GalleryProp.No3DView) != 0 && m_rotatedView) {
				a3d = new Attributes3D(null);
				a3d.Enabled = true;
				m_engine3D = new Renderer3D(a3d);
				m_rotatedView = false;
			}
			bool multiGallery = IsMulti(MultiFlag.Gallery);
			// Clustering is removed for axis galleries shown without 3D, or when the gallery
			// forbids it. It is forced on only for must-cluster galleries that are unstacked and
			// not multi-stacked, and either not in a multi gallery or without axes.
			if ((!IsFlag(AttributesFlags.Show3D) && (m_dwTypeProp & GalleryProp.Axis) != 0) || (m_dwTypeProp & GalleryProp.NoCluster) != 0)
				m_attribBase.flags &= ~AttributesFlags.Cluster;
			else if ((m_dwTypeProp & GalleryProp.MustCluster) != 0 && (!multiGallery || (m_dwTypeProp & GalleryProp.Axis) == 0)) {
				if ((int) m_attribBase.stacked == 0 && !m_scaleInfo.m_multiStacked)
					m_attribBase.flags |= AttributesFlags.Cluster;
			}
			if (!multiGallery) {
				if ((m_dwTypeProp & GalleryProp.Stacked) == 0)
					m_attribBase.stacked = Stacked.No;
				if ((m_dwTypeProp & GalleryProp.AlwaysHorz) != 0)
					m_attribBase.flags |= AttributesFlags.Horizontal;
				// Contour is drawn as a view from straight above (AngleX 90, no perspective).
				// Depth comes from the control's aspect ratio, so a 400 by 200 control passes 100,
				// 400 and 200 to MulDiv. The height check keeps that call from dividing by zero.
				if (m_attribBase.gallery == Gallery.Contour) {
					a3d = new Attributes3D(null);
					a3d.Enabled = true;
					a3d.AngleX = 90;
					a3d.AngleY = 0;
					a3d.Perspective = 0;
					a3d.Rotated = m_rotatedView = true;
					m_engine3D = new Renderer3D(a3d);
					m_attribBase.flags |= AttributesFlags.Show3D | AttributesFlags.Cluster;
					if (m_scaleInfo.m_rcControl.Height != 0)
						m_nDepthVal = ChartHelpers.MulDiv(100, m_scaleInfo.m_rcControl.Width, m_scaleInfo.m_rcControl.Height);
					m_topDownView = true;
				}
			}
			// With 3D off, any renderer chosen above is replaced by the default one and rotation
			// is cleared.
			if ((m_attribBase.flags & AttributesFlags.Show3D) == 0) {
				m_rotatedView = false;
				m_engine3D = Renderer3D.CreateDefault();
			}
			if (bDetecting) {
				// Shadows are dropped only in detection mode, by copying the current 3D attributes
				// with Shadow set to None.
				if (m_engine3D.Shadow != Shadow.None) {
					Attributes3D noShadow = a3d.CopyWithoutAmbient();
					noShadow.Shadow = Shadow.None;
					noShadow.Enabled = a3d.Enabled;
					m_engine3D = new Renderer3D(noShadow);
				}
				m_dwMultiMask &= ~MultiFlag.Cluster;
				m_dwTypeExVal |= ChartStyles.Monochrome;
			}
			if (bFull)
				this.Apply3DLayout();
			m_axesStyle = chart.AxesStyle;
			m_axisX = m_attribBase.axisX;
			m_axisY = m_attribBase.axisY;
			// Spacing counts as uniform unless the X axis is marked non-linear.
			m_bUniformSpacing = (m_axisX.Flags & AxisFlags.NonLinear) == 0;
			m_hasAxisAttributes = (m_axisX.Flags & AxisFlags.PointAttr) != 0;
		}
		/// <summary>
		/// Checks run in this order: license error, then no data (or serializing, or zero series or
		/// points), then an inconsistent gallery. The first one that fails returns false. A_1 gets
		/// a message from the string table only when A_0 is true, so callers that only need the
		/// result skip the lookups.
		/// </summary>
		bool TryGetValidationError(bool A_0, out string A_1) {
			A_1 = null;
			if (m_chart.HasLicenseError) {
				if (A_0) {
					string bstr;
					string key = m_chart.GetLicenseStatus(out bstr);
					A_1 = m_ambient.GetStringFromTable(key);
					if (bstr != null)
						A_1 = String.Format(m_culture, A_1, bstr);
				}
				return false;
			}
			if (m_chart.IsSerializing || m_scaleInfo.m_seriesCount == 0 || m_scaleInfo.m_pointCount == 0) {
				if (A_0)
					A_1 = m_ambient.GetStringFromTable("NoData");
				return false;
			}
			if ((m_scaleInfo.m_flags & ScaleFlags.InvalidGallery) != 0) {
				if (A_0)
					A_1 = m_ambient.GetStringFromTable("GalleryInconsistency");
				return false;
			}
			return true;
		}
		bool HasValidationError() {
			string strError;
			return TryGetValidationError(false, out strError);
		}
		/// <summary>
		/// needMark is true only when validation passed. It decides whether data is painted or the
		/// error text is centered instead.
		/// </summary>
		internal void PaintGallery(IFrame frame, PaintBar wPaintBar, out int nNumMark) {
			string strError;
			nNumMark = 0;
			bool needMark = TryGetValidationError(true, out strError);
			// If neither data labels nor grid is requested, both are turned on.
			if ((wPaintBar & (PaintBar.PaintDataLabels | PaintBar.PaintGrid)) == 0)
				wPaintBar = PaintBar.PaintDataLabels | PaintBar.PaintGrid;
			if ((m_wPaintBar & PaintBar.PaintChart) != 0)
				this.PaintBarAdornment(m_wPaintBar, frame.Background, needMark, frame.Origin);
			if (IsStyle(ChartStyles.PaintNoChart))
				return;
			// Painting stops when the chart rectangle has zero or negative width or height.
			if ((m_scaleInfo.m_rcChart.right <= m_scaleInfo.m_rcChart.left) || (m_scaleInfo.m_rcChart.bottom <= m_scaleInfo.m_rcChart.top))
				return;
			m_ambient.PrepareGraphics(m_gx);
			if ((wPaintBar & PaintBar.PaintUpdateRect) != 0) {
				m_gx.Smooth = SmoothFlags.Default;
			}
			AxisPaint axisPaintFlag = AxisPaint.None;
			bool plotArea = ((m_scaleInfo.m_dwTypeProp & GalleryProp.Axis) != 0);
			bool isBright = IsFlag(AttributesFlags.Show3D);
			bool axesPainted = false;
			// Resources are initialized only for a valid chart, and released at the end only if
			// they were initialized.
			bool initialized = needMark ? this.InitializePaint(plotArea) : false;
			string licenseText = m_chart.License.o();
			CustomPaintEventArgs preArgs = new CustomPaintEventArgs(m_gx.Graphics, m_scaleInfo.m_rcControl.Width, m_scaleInfo.m_rcControl.Height);
			m_chart.OnPrePaint(preArgs);
			// A pre-paint handler that sets Handled skips all axis, data and error drawing. The
			// post-paint event and the overlay text still run.
			if (!preArgs.Handled) {
				if (needMark) {
					axisPaintFlag = PaintAxesBefore(isBright, plotArea, wPaintBar);
					axesPainted = true;
					if (plotArea) {
						if ((wPaintBar & PaintBar.PaintDataLabels) != 0)
							this.PaintAll();
						// The mark count returned is the scale's mark count plus the scroll
						// position.
						nNumMark = m_scaleInfo.m_nNumMark + m_scaleInfo.m_nScrollPos;
					}
					else
						this.PaintLabels();
				}
				else if (m_chart.CanDrawGraphics(m_gx) && !m_chart.License.b()) {
					this.DrawCenteredText(m_chart.Font, strError);
					// Once the error text has been drawn, clearing licenseText stops the bottom
					// strip from also being drawn.
					licenseText = null;
				}
			}
			// PaintAxesAfter runs only when PaintAxesBefore ran, so the After flags it receives
			// are always ones that PaintAxesBefore produced.
			if (axesPainted)
				this.PaintAxesAfter(isBright, plotArea, axisPaintFlag);
			if (initialized)
				this.ReleaseResources();
			m_chart.OnPostPaint(preArgs);
			if (licenseText != null && !m_chart.License.b()) {
				Font font = ((IAmbientDisplay) m_ambient).AmbientFont;
				using (Brush brush = new SolidBrush(((IAmbientDisplay) m_ambient).GetElementColor(ElementColor.BorderLine)))
				{
					// The text goes in a strip one font height tall at the bottom of the control.
					// With a bottom of 300 and a font height of 15, the strip covers Y 285 to 300.
					Rectangle rc = (Rectangle) m_scaleInfo.m_rcControl;
					int height = font.Height;
					rc.Y = rc.Bottom - height;
					rc.Height = height;
					StringFormat format = new StringFormat();
					format.Alignment = StringAlignment.Center;
					// The current object is cleared while the string is drawn and restored
					// afterwards, so the text is not tied to the chart element being drawn.
					object oCurrentObject = m_gx.CurrentObject;
					m_gx.CurrentObject = null;
					m_gx.DrawString(licenseText, font, brush, rc, format);
					m_gx.CurrentObject = oCurrentObject;
				}
			}
			if ((m_chart.License.f() & LicenseFlags.z) != 0)
				DrawWatermark(m_gx, m_chart, 0f);
		}
		/// <summary>
		/// Panes use one flag set and the X axes another. Without the grid, panes drop labels and
		/// the axes switch to full paint. Without data labels, both drop axis lines and grid and
		/// add NoBorder, and the axes also drop labels. A top-down view keeps only Before for
		/// panes. The combined result tells PaintAxesAfter what is still left to draw.
		/// </summary>
		AxisPaint PaintAxesBefore(bool is3D, bool plotArea, PaintBar wPaintBar) {
			AxisPaint axisPaintFlag;
			System.Drawing.Rectangle[] marginsArray = m_scaleInfo.GetMarginsArray();
			if (!plotArea || IsStyle(ChartStyles.OnlyChart)) {
				axisPaintFlag = AxisPaint.None;
			}
			else
			{
				m_chart.Panes.Display(this, m_chart.PlotAreaBackground, !m_topDownView);
				m_chart.AxesX.ApplyScaleInfo(this);
				AxisPaint axisPaintFlag_0 = (m_topDownView ? AxisPaint.Before : (AxisPaint.Axis | AxisPaint.Grid | AxisPaint.Labels | AxisPaint.Title | AxisPaint.CustomGrid | AxisPaint.Before));
				AxisPaint axisPaintFlag_1 = (AxisPaint.Axis | AxisPaint.Grid | AxisPaint.Labels | AxisPaint.Title | AxisPaint.CustomGrid | AxisPaint.Before);
				if ((wPaintBar & PaintBar.PaintGrid) == 0)
				{
					axisPaintFlag_0 &= ~AxisPaint.Labels;
					axisPaintFlag_1 |= AxisPaint.FullPaint;
				}
				if ((wPaintBar & PaintBar.PaintDataLabels) == 0)
				{
					axisPaintFlag_0 &= ~(AxisPaint.Axis | AxisPaint.Grid);
					axisPaintFlag_0 |= AxisPaint.NoBorder;
					axisPaintFlag_1 &= ~(AxisPaint.Axis | AxisPaint.Grid);
					axisPaintFlag_1 |= AxisPaint.NoBorder;
					axisPaintFlag_1 &= ~AxisPaint.Labels;
				}
				axisPaintFlag = m_chart.Panes.ResolveAxisPaint(this, marginsArray, axisPaintFlag_0);
				axisPaintFlag |= m_chart.AxesX.GetAxisPaint(this, marginsArray, axisPaintFlag_1);
				// Depth labels are drawn only for clustered 3D charts.
				if (is3D && IsFlag(AttributesFlags.Cluster))
					this.DrawDepthLabels();
				this.DrawGridFront(is3D, true);
			}
			if (m_chart.ShouldSerializeTitles()) {
				m_chart.Titles.PaintTitles(this, marginsArray);
			}
			if (m_chart.ShouldSerializeExtensions()) {
				m_chart.Extensions.InvokeExtensionMethod((ExtensionKind) 1, IPaintXMethod.PaintBefore, new object[] { m_gx, (Rectangle) m_scaleInfo.m_rcControl, m_scaleInfo.IsPrinting, m_scaleInfo.m_nLogX, m_scaleInfo.m_nLogY });
			}

			return axisPaintFlag;
		}
		void PaintAxesAfter(bool is3D, bool plotArea, AxisPaint axisPaintFlag) {
			if (plotArea) {
				this.DrawGridFront(is3D, false);
				if ((axisPaintFlag & AxisPaint.After) != 0) {
					System.Drawing.Rectangle[] marginsArray;
					marginsArray = m_scaleInfo.GetMarginsArray();
					m_chart.AxesX.GetAxisPaint(this, marginsArray, axisPaintFlag);
					// In a top-down view the panes get None, so only the axes finish their After
					// work.
					m_chart.Panes.ResolveAxisPaint(this, marginsArray, (m_topDownView) ? AxisPaint.None : axisPaintFlag);
				}
				this.DrawLoopMarker();
			}
			if (m_chart.ShouldSerializeExtensions()) {
				m_chart.Extensions.InvokeExtensionMethod((ExtensionKind) 1, IPaintXMethod.PaintAfter, new object[] { m_gx, (Rectangle) m_scaleInfo.m_rcControl, m_scaleInfo.IsPrinting, m_scaleInfo.m_nLogX, m_scaleInfo.m_nLogY });
			}
		}
		internal Color GetColorOrDefault(ElementColor element, Color color) {
			// An empty color falls back to the ambient color for that element.
			return (color.IsEmpty) ? ((IAmbientDisplay) m_ambient).GetElementColor(element) : color;
		}
		public void Apply3DLayout() {
			if (!IsFlag(AttributesFlags.Show3D))
				return;
			// The wall width is converted to physical units and pushes the depth range out by that
			// amount on both ends. The chart rectangle grows by the same amount at the bottom when
			// there is a floor. It also grows on the right when m_x3DSig is zero or more, and on
			// the left otherwise. For example, a right edge of 500 with an extra of 8 becomes 508.
			int rExtra = m_scaleInfo.LogicalToPhysical(m_scaleInfo.m_wallWidth);
			m_engine3D.Resize(ref m_scaleInfo.m_rcControl, -rExtra, m_scaleInfo.m_zMax + rExtra, 1);
			DravoTec.WinForms.Internal.RECT rcChart = m_scaleInfo.m_rcChart;
			if (m_scaleInfo.HasFloor)
				rcChart.bottom += rExtra;
			if (m_scaleInfo.m_x3DSig >= 0)
				rcChart.right += rExtra;
			else
				rcChart.left -= rExtra;
			m_engine3D.SelectView(ref m_scaleInfo.m_rcControl, ref rcChart, -rExtra, m_scaleInfo.m_zMax + rExtra);
		}
	}
}
