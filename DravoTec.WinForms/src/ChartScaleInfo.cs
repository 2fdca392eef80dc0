/*
 * Works out where a chart's plot area sits and how data values map to pixels before the chart is
 * drawn. Pending work is kept as RepaintFlags bits in m_pendingUpdates, and each step clears its
 * own bit once done, so Render only redoes the layout while the Size bit is set. Recalculate
 * drives the pass. It reads the chart's settings, sets view signs from the 3D angles and measures
 * margins to get the plot rectangle. It then groups series into depth rows and side-by-side slots,
 * sizes marks and 3D depth, lays out axes and panes, and fixes pixel ranges and draw order.
 * RefreshAll is a separate data pass that commits data, reorders series, loads saved settings and
 * applies design changes.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace DravoTec.WinForms
{
	internal sealed class ChartScaleInfo : DravoTec.WinForms.Internal.ScaleInfoBase
	{
		/// <summary>
		/// These are the four margin bits. If any one of them is pending, ComputePlotRect and
		/// GetChartMargins measure the margins again.
		/// </summary>
		private const DravoTec.WinForms.Internal.RepaintFlags MarginFlags = DravoTec.WinForms.Internal.RepaintFlags.MarginLeft | DravoTec.WinForms.Internal.RepaintFlags.MarginTop | DravoTec.WinForms.Internal.RepaintFlags.MarginRight | DravoTec.WinForms.Internal.RepaintFlags.MarginBottom;
		private Chart m_chart;
		private DravoTec.WinForms.Internal.RECT m_plotMargins; // plot-area margins: left, top, right, bottom

		internal ChartScaleInfo(Chart chart)
		{
			m_chart = chart;
			m_nLogY = 0;
			m_nLogX = 0;
			m_nScrollPos = 0;
			m_xyDist = 0;
			m_zMax = 0;
			m_nRemainder = 0;
			// Every margin bit plus Size and Data starts out pending, so the first Render does a
			// full layout.
			m_pendingUpdates = MarginFlags | DravoTec.WinForms.Internal.RepaintFlags.Size | DravoTec.WinForms.Internal.RepaintFlags.Data;
			m_engine3D = new Renderer3D(m_chart.View3D);
		}

		/// <summary>
		/// Recalculate clears the Size bit as it starts, so the second check only runs another pass
		/// when something in the first pass set Size pending again.
		/// </summary>
		internal void Render(IGraphicsEx gx, bool printing, ref System.Drawing.Rectangle bounds)
		{
			if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Size) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				this.Recalculate(gx, ref bounds, printing);
			}
			if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Size) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				this.Recalculate(gx, ref bounds, printing);
			}
		}

		/// <summary>
		/// The steps must run in this order. ComputeViewSigns sets m_x3DSig before CalculateMargins
		/// reads it. The plot rectangle exists before series layout and mark sizing. The 3D depth
		/// is taken off the plot rectangle before axes and panes are laid out. The loop only
		/// repeats when the gallery's ScaleResize asks for another pass.
		/// </summary>
		private bool Recalculate(IGraphicsEx gx, ref System.Drawing.Rectangle bounds, bool printing)
		{
			m_pendingUpdates &= ~DravoTec.WinForms.Internal.RepaintFlags.Size;
			GlobalAttributes allSeries = m_chart.AllSeries;
			m_dwTypeProp = allSeries.TypeProp;
			m_attributesFlags = allSeries.Attributes.flags;
			m_bUseXData = UseXData;
			m_chartAllowChanges = m_chart.AllowChanges;
			m_wallWidth = m_chart.View3D.BoxThickness;
			m_seriesCount = m_data.Series;
			m_pointCount = m_data.Points;
			this.UpdateAttributes();
			this.PrepareScale();
			m_flags &= ~DravoTec.WinForms.Internal.ScaleFlags.WorkAround;
			this.CalculateControlRect(gx, ref bounds, printing);
			// Pane data is only built for axis galleries whose chart has panes set; otherwise
			// m_paneInfo stays null and ComputeSeriesLayout counts for the chart as a whole.
			PaneCollection panes = null;
			if ((m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Axis) != 0 && m_chart.ShouldSerializePanes())
			{
				panes = m_chart.Panes;
			}
			while (true)
			{
				// The pane counts are made anew on each pass, so a redone layout does not add to
				// the counts of the pass before.
				if (panes == null)
				{
					m_paneInfo = null;
				}
				else
				{
					m_paneInfo = new DravoTec.WinForms.Internal.PaneScaleInfo[panes.Count];
				}
				if (printing)
				{
					m_flags |= DravoTec.WinForms.Internal.ScaleFlags.Print;
				}
				else
				{
					m_flags &= ~DravoTec.WinForms.Internal.ScaleFlags.Print;
				}
				m_rcControl = new DravoTec.WinForms.Internal.RECT(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
				bool ownsGraphics = false;
				m_nNumMark = m_pointCount;
				m_visibleSeriesCount = m_seriesCount;
				GalleryPaintMark paint = new GalleryPaintMark(m_chart, false, false);
				paint.m_gx = gx;
				paint.InitializePaint(false);
				m_rotatedView = paint.m_rotatedView;
				this.ComputeViewSigns(paint);
				this.ComputePlotRect(paint);
				this.ComputeSeriesLayout(paint);
				// ComputeSeriesLayout leaves the Gallery bit set when the series groups do not fit
				// the gallery, so the layout stops here when there are points. In that case the
				// paint resources have already been released.
				if (m_pointCount != 0 && (m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Gallery) != (DravoTec.WinForms.Internal.RepaintFlags)0)
				{
					return false;
				}
				// Without Y data, or for galleries without axes, only the axis ranges, one slot
				// width per point and the 3D engine size are set, and the rest of the pass is
				// skipped.
				if (!m_data.Y.HasData || (m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Axis) == 0)
				{
					m_chart.AxisX.ApplyScaleBounds(this);
					m_chart.AxisX.Recalculate(this, 0, true);
					m_chart.AxisY.ApplyScaleBounds(this);
					m_chart.AxisY.Recalculate(this, 0, true);
					if (m_pointCount != 0)
					{
						m_xyDist = ChartHelpers.AtLeastOnePixel(m_rcChart.Width / m_pointCount);
					}
					m_engine3D.Resize(ref m_rcControl, 0, ChartHelpers.MulDiv(m_rcChart.Width, paint.m_nDepthVal, 100), m_nDepth);
					paint.ReleaseResources();
					return false;
				}
				if ((m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.OneSeries) != 0)
				{
					m_visibleSeriesCount = 1;
				}
				// depthShift is how many mark widths the 3D depth takes along X. For example, a
				// depth value of 50 gives depthRatio 0.5, and with m_nDepth 2 and no rotation
				// depthShift is 0.5 × 0.35355 × 2 = 0.35355.
				double depthShift = 0.0;
				double depthRatio = 1.0;
				if (paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D))
				{
					depthRatio = paint.m_nDepthVal / 100.0;
					if (m_nDepth == 1)
					{
						// With a single depth row, the ratio is divided by the side-by-side count
						// times 100 / (volume + 1).
						depthRatio /= m_nSideBySide * (100.0 / (allSeries.Attributes.volume + 1));
					}
					if (!paint.m_rotatedView)
					{
						depthShift = depthRatio * (0.35355 * m_nDepth);
					}
				}
				int width = m_rcChart.Width;
				int height = m_rcChart.Height;
				// On horizontal charts the X axis runs along the height, so the two lengths swap
				// and the rest of the pass can work in X/Y terms.
				if (m_bHorizontal)
				{
					ChartHelpers.Swap(ref width, ref height);
				}
				bool autoScroll = m_chart.AxisX.AutoScroll;
				// The mark count comes from the X axis's scroll view when it asks for that, or
				// else from how many points fit at PixelsPerUnit. For example, width 800, 20
				// pixels per unit after conversion and no depth give 40 marks. It is then kept
				// between 1 and the point count, which gives 0 when there are no points.
				if (m_chart.AxisX.CalculateScrollFromMinMax && !m_bUseXData)
				{
					double scrollMin;
					double scrollMax;
					m_chart.AxisX.GetScrollView(out scrollMin, out scrollMax);
					m_nNumMark = Math.Abs((int)(scrollMax - scrollMin));
				}
				else if (autoScroll && !m_bUseXData)
				{
					double pixelsPerUnit = LogicalToPhysical(m_chart.AxisX.PixelsPerUnit);
					m_nNumMark = (int)(width / pixelsPerUnit - depthShift);
				}
				m_nNumMark = Math.Max(m_nNumMark, 1);
				m_nNumMark = Math.Min(m_nNumMark, m_pointCount);
				int markSize;
				// markSize splits the width among the marks plus the depth share. For example,
				// width 800, 10 marks and depthShift 0.35355 give (int)(800 / 10.35355) = 77, and
				// then depthPixels is (int)(77 × 0.35355) = 27.
				if (m_bUseXData)
				{
					markSize = LogicalToPhysical(40);
				}
				else
				{
					markSize = (int)(width / (m_nNumMark + depthShift));
				}
				int depthPixels = (int)(markSize * depthShift);
				int maxDepth = 9 * height / 10;
				// Depth is held to 9/10 of the height. Solving back through the same formula gives
				// a mark size whose depth lands at about that limit.
				if (depthPixels != 0 && depthPixels > maxDepth)
				{
					int limitedWidth = (int)(maxDepth * (m_nNumMark + depthShift) / depthShift);
					markSize = (int)(limitedWidth / (m_nNumMark + depthShift));
					depthPixels = (int)(markSize * depthShift);
				}
				// The depth takes depthPixels off the top and right of the plot rectangle, and the
				// working lengths shrink by the same amount.
				m_rcChart.top += depthPixels;
				m_rcChart.right -= depthPixels;
				m_zDesp = depthPixels;
				height -= depthPixels;
				width -= depthPixels;
				this.ComputeWalls(paint, depthRatio, markSize);
				// Axis and pane layout need a graphics object. One made here is marked as owned so
				// that it is disposed when the pass ends.
				if (gx == null)
				{
					ownsGraphics = true;
					gx = ChartHelpers.CreateGraphics(m_chart);
					paint.m_gx = gx;
				}
				paint.Apply3DLayout();
				m_chart.AxesX.LayoutAll(this, gx, width - 1, height - 1);
				m_chart.Panes.LayoutPanes(this, gx, width - 1, height - 1);
				this.UpdatePaneBounds();
				// With auto-scroll, the mark count is taken again from the axis range that the
				// layout just settled.
				if (!m_bUseXData && autoScroll)
				{
					double viewMin;
					double viewMax;
					m_chart.AxisX.GetScaleRange(out viewMin, out viewMax, true);
					m_nNumMark = Math.Abs((int)(viewMax - viewMin));
				}
				// This gives the pixel width per mark and the leftover pixels; for example, width
				// 800 and 30 marks give 26 with 20 left over.
				if (m_nNumMark != 0)
				{
					m_xyDist = ChartHelpers.AtLeastOnePixel(width / m_nNumMark);
					m_nRemainder = (short)(width % m_nNumMark);
				}
				this.ComputeSpacing(width);
				this.UpdatePixelMapping();
				// Draw order is only set when the plot has room left. The gallery's ScaleResize
				// may then ask for the whole pass to run again with bounds it may have changed.
				if (height > 0 && width > 0)
				{
					this.ComputeDrawOrder(paint, m_firstSeries, m_lastSeries);
					if (allSeries.GalleryTypeEx != null && allSeries.GalleryTypeEx.ScaleResize(allSeries.GalleryIndex, gx, ref bounds, printing))
					{
						paint.ReleaseResources();
						continue;
					}
				}
				if (ownsGraphics)
				{
					((IDisposable)gx).Dispose();
				}
				paint.ReleaseResources();
				return false;
			}
		}

		/// <summary>
		/// CommitData runs first so the series and point counts are current before
		/// UpdateSeriesOrder sizes its array from m_seriesCount.
		/// </summary>
		internal void RefreshAll()
		{
			this.CommitData();
			this.UpdateSeriesOrder();
			this.LoadPersonalization();
			this.ApplyDesignChanges();
		}

		/// <summary>
		/// Sets m_nDepth (the number of depth rows), m_nSideBySide (slots per mark), the first and
		/// last visible series, and the stack marks in base.axes. Series are walked in groups of
		/// each series' RequiredSeries. While the Gallery bit is pending, each group is checked to
		/// fit within the series count and to share one gallery.
		/// </summary>
		private void ComputeSeriesLayout(GalleryPaintMark paint)
		{
			GlobalAttributes allSeries = m_chart.AllSeries;
			m_multiStacked = paint.IsMulti(DravoTec.WinForms.Internal.MultiFlag.Stacked);
			m_bHorizontal = allSeries.ComputeHorizontal();
			int firstVisible = 0;
			int lastVisible = m_seriesCount - 1;
			bool valid = true;
			// Mixed galleries, multi-stacked or per-series visibility, or panes need the
			// per-series walk. A single gallery for all series uses the counting branch further
			// down.
			if (m_multiStacked || paint.IsMulti(DravoTec.WinForms.Internal.MultiFlag.Gallery | DravoTec.WinForms.Internal.MultiFlag.Visible) || m_paneInfo != null)
			{
				if (base.axes == null || base.axes.Length != m_seriesCount)
				{
					base.axes = new DravoTec.WinForms.Internal.Axis2[m_seriesCount];
				}
				// The axes entries are cleared so that stack marks from an earlier pass do not
				// remain.
				for (int i = 0; i < base.axes.Length; i++)
				{
					base.axes[i] = 0;
				}
				int depth = 0;
				int sideBySide = 0;
				Gallery previousGallery = Gallery.None;
				m_multiStacked = m_multiStacked || paint.IsMulti(DravoTec.WinForms.Internal.MultiFlag.Gallery) && paint.m_attributesThis.stacked != Stacked.No;
				firstVisible = -1;
				int previousSeries = -1;
				int requiredSeries = 0;
				bool inStack = false;
				for (int series = 0; series < m_seriesCount; series += requiredSeries)
				{
					SeriesAttributes attributes = m_chart.GetSeriesAttributes(series);
					Gallery gallery = attributes.Gallery;
					DravoTec.WinForms.Internal.GalleryProp typeProp = attributes.TypeProp;
					requiredSeries = attributes.RequiredSeries;
					if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Gallery) != (DravoTec.WinForms.Internal.RepaintFlags)0)
					{
						int end = series + requiredSeries;
						if (end > m_seriesCount)
						{
							valid = false;
							break;
						}
						for (int other = series + 1; other < end; other++)
						{
							if (m_chart.GetSeriesAttributes(other).Gallery != gallery)
							{
								valid = false;
								break;
							}
						}
					}
					// A hidden group takes its whole size off the visible count and adds no depth
					// row or slot.
					if (!attributes.Visible)
					{
						m_visibleSeriesCount -= requiredSeries;
						continue;
					}
					if (firstVisible == -1)
					{
						firstVisible = series;
					}
					lastVisible = series + requiredSeries - 1;
					bool stacked = m_chart.GetSeriesAttributes(series).Stacked && (typeProp & DravoTec.WinForms.Internal.GalleryProp.Stacked) != 0;
					// A series that is not stacked on one of the same gallery may open a new depth
					// row (when clustered) or a new side-by-side slot.
					if (!stacked || gallery != previousGallery)
					{
						if (paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Cluster))
						{
							depth++;
						}
						if (paint.IsStyle(ChartStyles.SideBySide) || (!paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Cluster) && (typeProp & DravoTec.WinForms.Internal.GalleryProp.SideBySide) != 0))
						{
							sideBySide++;
						}
					}
					// When a series stacks on the one before, that earlier series is marked
					// StackStart if it opens the stack and StackContinue after that. When the
					// stack ends, the last series in it gets the c bit. For example, three stacked
					// series of one gallery followed by an unstacked one mark series 0 StackStart
					// and series 1 StackContinue, and series 2 gets c.
					if (stacked && gallery == previousGallery)
					{
						if (previousSeries != -1)
						{
							base.axes[previousSeries] = inStack ? DravoTec.WinForms.Internal.Axis2.StackContinue : DravoTec.WinForms.Internal.Axis2.StackStart;
							inStack = true;
						}
					}
					else if (inStack)
					{
						base.axes[previousSeries] |= DravoTec.WinForms.Internal.Axis2.c;
						inStack = false;
					}
					previousGallery = gallery;
					previousSeries = series;
					// With panes, the rows and slots counted since the last visible series go to
					// that series' pane and the counters restart, so each pane sums only its own.
					if (m_paneInfo != null)
					{
						AxisY axisY = m_chart.GetSeriesAttributes(series).AxisY;
						int paneIndex = axisY.Pane.Index;
						m_paneInfo[paneIndex].seriesCount++;
						m_paneInfo[paneIndex].depth += depth;
						m_paneInfo[paneIndex].sideBySide += sideBySide;
						depth = 0;
						sideBySide = 0;
					}
				}
				if (inStack && previousSeries != -1)
				{
					base.axes[previousSeries] |= DravoTec.WinForms.Internal.Axis2.c;
				}
				lastVisible = Math.Min(lastVisible, m_seriesCount - 1);
				// The chart takes the largest depth and slot count of any pane, each at least 1.
				if (m_paneInfo != null)
				{
					m_nSideBySide = 1;
					m_nDepth = 1;
					for (int pane = 0; pane < m_paneInfo.Length; pane++)
					{
						m_paneInfo[pane].depth = Math.Max(m_paneInfo[pane].depth, 1);
						m_nDepth = Math.Max(m_nDepth, m_paneInfo[pane].depth);
						m_nSideBySide = Math.Max(m_nSideBySide, m_paneInfo[pane].sideBySide);
					}
				}
				else
				{
					m_nDepth = Math.Max(depth, 1);
					m_nSideBySide = Math.Max(sideBySide, 1);
				}
			}
			else
			{
				int requiredSeries = allSeries.RequiredSeries;
				if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Gallery) != (DravoTec.WinForms.Internal.RepaintFlags)0)
				{
					if (requiredSeries > m_seriesCount || m_seriesCount % requiredSeries != 0)
					{
						valid = false;
					}
				}
				// Turns the series count into a number of groups, rounding up. For example, 5
				// series with 2 required give 3 groups, and while the Gallery bit is pending this
				// case was marked invalid above because 5 is not a multiple of 2.
				requiredSeries = (m_seriesCount + requiredSeries - 1) / requiredSeries;
				// On clustered, unstacked charts each group gets its own depth row. Otherwise
				// groups sit side by side only for unstacked side-by-side galleries.
				if (paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Cluster) && paint.m_attributesThis.stacked == Stacked.No)
				{
					m_nDepth = requiredSeries;
					m_nSideBySide = 1;
				}
				else
				{
					m_nDepth = 1;
					m_nSideBySide = ((paint.m_attributesThis.stacked != Stacked.No || (m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.SideBySide) == (DravoTec.WinForms.Internal.GalleryProp)0) ? 1 : requiredSeries);
				}
			}
			m_firstSeries = firstVisible;
			m_lastSeries = lastVisible;
			m_seriesSign = 1;
			// With no points the Gallery bit stays pending, so the check is made again once data
			// arrives. An invalid layout releases the paint resources, sets InvalidGallery and
			// keeps the bit, which makes Recalculate stop.
			if (m_pointCount != 0)
			{
				if (!valid)
				{
					paint.ReleaseResources();
					m_flags |= DravoTec.WinForms.Internal.ScaleFlags.InvalidGallery;
					return;
				}
				m_pendingUpdates &= ~DravoTec.WinForms.Internal.RepaintFlags.Gallery;
			}
		}

		/// <summary>
		/// Stores each pane's inner bounds after the panes are laid out, indexed the same way as
		/// the chart's pane collection.
		/// </summary>
		private void UpdatePaneBounds()
		{
			if (m_paneInfo == null)
			{
				return;
			}
			for (int i = 0; i < m_paneInfo.Length; i++)
			{
				m_paneInfo[i].bounds = m_chart.Panes[i].GetInnerBounds(this);
			}
		}

		/// <summary>
		/// m_zSig is -1 when a rotated view's Y angle lies strictly between 90 and 270. m_x3DSig is
		/// 1 when that angle is above 180, which makes ComputeWalls put the X wall on the right.
		/// Views without 3D keep 1 and -1. The Floor flag is dropped only when a rotated view's X
		/// angle is above 180.
		/// </summary>
		private void ComputeViewSigns(GalleryPaintMark paint)
		{
			if (paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D))
			{
				int angleY = m_engine3D.AngleY;
				if (paint.m_rotatedView && angleY > 90 && angleY < 270)
				{
					m_zSig = -1;
				}
				else
				{
					m_zSig = 1;
				}
				if (paint.m_rotatedView && angleY > 180)
				{
					m_x3DSig = 1;
				}
				else
				{
					m_x3DSig = -1;
				}
			}
			else
			{
				m_zSig = 1;
				m_x3DSig = -1;
			}
			int angleX = m_engine3D.AngleX;
			if (paint.m_rotatedView && angleX > 180)
			{
				m_flags &= ~DravoTec.WinForms.Internal.ScaleFlags.Floor;
				return;
			}
			m_flags |= DravoTec.WinForms.Internal.ScaleFlags.Floor;
		}

		/// <summary>
		/// m_zMax is the total depth in pixels: a mark size of 77, depthRatio 0.5 and two depth
		/// rows give 77. The Z wall is at 0 when the Z sign is negative and at the full depth
		/// otherwise. The X wall goes on the left or right edge as m_x3DSig says.
		/// </summary>
		private void ComputeWalls(GalleryPaintMark paint, double depthRatio, int markSize)
		{
			if (!paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D))
			{
				m_zMax = 0;
				m_xWall = ChartHelpers.AtLeastOnePixel(m_rcChart.left);
				m_zWall = 1;
				return;
			}
			m_zMax = ChartHelpers.AtLeastOnePixel((int)(markSize * depthRatio * m_nDepth));
			if (m_zSig < 0)
			{
				m_zWall = 0;
			}
			else
			{
				m_zWall = ChartHelpers.AtLeastOnePixel(Math.Max(m_zMax, 1));
			}
			if (m_x3DSig < 0)
			{
				m_xWall = ChartHelpers.AtLeastOnePixel(m_rcChart.left);
				return;
			}
			m_xWall = ChartHelpers.AtLeastOnePixel(m_rcChart.right);
		}

		/// <summary>
		/// Sets the pixel range each axis maps onto. In a vertical chart, Y values grow upward, so
		/// the Y minimum maps to the bottom edge with sign -1. A horizontal chart swaps the roles,
		/// with X running from bottom to top.
		/// </summary>
		internal void UpdatePixelMapping()
		{
			if (m_bHorizontal)
			{
				m_ySign = 1;
				m_xSign = -1;
				m_minYPix = ChartHelpers.AtLeastOnePixel(m_rcChart.left);
				m_maxYPix = ChartHelpers.AtLeastOnePixel(m_rcChart.right);
				m_minXPix = ChartHelpers.AtLeastOnePixel(m_rcChart.bottom);
				m_maxXPix = ChartHelpers.AtLeastOnePixel(m_rcChart.top);
				return;
			}
			m_ySign = -1;
			m_xSign = 1;
			m_minYPix = ChartHelpers.AtLeastOnePixel(m_rcChart.bottom);
			m_maxYPix = ChartHelpers.AtLeastOnePixel(m_rcChart.top);
			m_minXPix = ChartHelpers.AtLeastOnePixel(m_rcChart.left);
			m_maxXPix = ChartHelpers.AtLeastOnePixel(m_rcChart.right);
		}

		/// <summary>
		/// Fast scroll turns on even spacing. Each mark then gets (width - 1) / marks pixels, and
		/// the plot rectangle is cut to exactly that many marks, anchored at the far end when the X
		/// axis is inverted. For example, width 800 and 30 marks give 26 pixels and a rectangle 780
		/// wide, so no remainder is left.
		/// </summary>
		private void ComputeSpacing(int width)
		{
			if (m_chart.RealTime.FastScroll)
			{
				m_flags |= DravoTec.WinForms.Internal.ScaleFlags.EvenSpacing;
			}
			else
			{
				m_flags &= ~DravoTec.WinForms.Internal.ScaleFlags.EvenSpacing;
			}
			if ((m_flags & DravoTec.WinForms.Internal.ScaleFlags.EvenSpacing) == (DravoTec.WinForms.Internal.ScaleFlags)0 || m_nNumMark == 0)
			{
				return;
			}
			m_xyDist = ChartHelpers.AtLeastOnePixel((width - 1) / m_nNumMark);
			m_chart.AxisX.NormalizeStep();
			if (m_bHorizontal)
			{
				if (m_chart.AxisX.Inverted)
				{
					m_rcChart.top = m_rcChart.bottom - m_nNumMark * m_xyDist;
				}
				else
				{
					m_rcChart.bottom = m_rcChart.top + m_nNumMark * m_xyDist;
				}
			}
			else if (m_chart.AxisX.Inverted)
			{
				m_rcChart.left = m_rcChart.right - m_nNumMark * m_xyDist;
			}
			else
			{
				m_rcChart.right = m_rcChart.left + m_nNumMark * m_xyDist;
			}
			m_nRemainder = 0;
		}

		/// <summary>
		/// Refreshes both data views from the chart and returns the raw one.
		/// </summary>
		internal DravoTec.WinForms.Internal.IDataEx RefreshData()
		{
			DravoTec.WinForms.Internal.IDualData dualData = m_chart;
			DravoTec.WinForms.Internal.IDataEx rawData = dualData.RawData;
			m_dataRaw = rawData;
			m_data = dualData.Data;
			return rawData;
		}

		/// <summary>
		/// Margins are only measured while a margin bit is pending. The Z wall and depth get
		/// provisional values here, and ComputeWalls sets the final ones later.
		/// </summary>
		private void ComputePlotRect(GalleryPaintMark paint)
		{
			int angleY = m_engine3D.AngleY;
			if ((m_pendingUpdates & MarginFlags) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				if (!paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D))
				{
					m_zWall = 1;
					m_zMax = 0;
				}
				else
				{
					m_zMax = 1;
					if (!paint.m_rotatedView || angleY <= 90 || angleY >= 270)
					{
						m_zWall = 1;
					}
					else
					{
						m_zWall = 0;
					}
				}
				// The Print flag is cleared while margins are measured, so CalculateMargins uses
				// the paint's own graphics object when it has one. The flag is put back
				// afterwards.
				bool isPrinting = IsPrinting;
				m_flags &= ~DravoTec.WinForms.Internal.ScaleFlags.Print;
				this.CalculateMargins(paint);
				if (isPrinting)
				{
					m_flags |= DravoTec.WinForms.Internal.ScaleFlags.Print;
				}
			}
			// The plot rectangle is the control rectangle inset by the stored margins, converted
			// from logical units to physical pixels.
			m_rcChart.left = m_rcControl.left + LogicalToPhysical(m_plotMargins.left);
			m_rcChart.top = m_rcControl.top + LogicalToPhysical(m_plotMargins.top);
			m_rcChart.right = m_rcControl.right - LogicalToPhysical(m_plotMargins.right);
			m_rcChart.bottom = m_rcControl.bottom - LogicalToPhysical(m_plotMargins.bottom);
		}

		private void PrepareScale()
		{
		}

		/// <summary>
		/// With the Internal bit pending, the data source refreshes the chart; otherwise pending
		/// edits are committed. Either way the series collection is synced with the data and the
		/// counts are read again.
		/// </summary>
		private bool CommitData()
		{
			bool result;
			DravoTec.WinForms.Internal.IDataEx iDataEx = this.RefreshData();
			if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Internal) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				m_pendingUpdates &= ~DravoTec.WinForms.Internal.RepaintFlags.Internal;
				m_chart.DataSourceSettings.RefreshChart();
				result = true;
			}
			else
			{
				iDataEx.RandomIfNeeded(DravoTec.WinForms.Internal.RandomFlags.None);
				result = iDataEx.CommitChanges();
			}
			m_chart.Series.SyncWithData(m_data);
			m_seriesCount = m_data.Series;
			m_pointCount = m_data.Points;
			return result;
		}

		/// <summary>
		/// Loads saved settings only once and never in design mode. The AutoLoaded flag blocks
		/// later calls, and PersLoading is set only while Load runs.
		/// </summary>
		internal bool LoadPersonalization()
		{
			if (m_chart.IsDesignMode || (m_flags & DravoTec.WinForms.Internal.ScaleFlags.AutoLoaded) != (DravoTec.WinForms.Internal.ScaleFlags)0)
			{
				return false;
			}
			if (m_chart.Personalize.AutoLoad)
			{
				m_chart.Personalize.SetAsDefault();
				m_flags |= (DravoTec.WinForms.Internal.ScaleFlags.AutoLoaded | DravoTec.WinForms.Internal.ScaleFlags.PersLoading);
				m_chart.Personalize.Load();
				m_flags &= ~DravoTec.WinForms.Internal.ScaleFlags.PersLoading;
				return true;
			}
			return false;
		}

		/// <summary>
		/// This only does something on charts with extensions. A paint extension that handles the
		/// recalc replaces bounds with the frame's inside rectangle, and IgnoreInvalDraw is set
		/// while it runs.
		/// </summary>
		private bool CalculateControlRect(IGraphicsEx gx, ref System.Drawing.Rectangle bounds, bool printing)
		{
			if (!m_chart.ShouldSerializeExtensions())
			{
				return false;
			}
			m_flags |= DravoTec.WinForms.Internal.ScaleFlags.IgnoreInvalDraw;
			if (m_chart.Extensions.InvokeExtensionMethod(ExtensionKind.Paint, DravoTec.WinForms.Internal.IPaintXMethod.PaintRecalc, new object[]
			{
				gx,
				bounds,
				printing
			}))
			{
				Rectangle insideRectangle = m_chart.Frame.InsideRectangle;
				ChartHelpers.CopyRectangle(out bounds, ref insideRectangle);
			}
			m_flags &= ~DravoTec.WinForms.Internal.ScaleFlags.IgnoreInvalDraw;
			return false;
		}

		/// <summary>
		/// A pending Design bit is cleared and the data is asked to work out its scale again.
		/// </summary>
		private bool ApplyDesignChanges()
		{
			if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Design) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				m_pendingUpdates &= ~DravoTec.WinForms.Internal.RepaintFlags.Design;
				((DravoTec.WinForms.Internal.IDataEx)m_data).RecalculateScale();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Copies the 3D view's Enabled and Cluster settings into the series attribute flags and
		/// into the cached copy.
		/// </summary>
		private void UpdateAttributes()
		{
			if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Attribute) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				DravoTec.WinForms.Internal.AttributesBase attributesBase = m_chart.AllSeries.Attributes;
				attributesBase.SetFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D, m_chart.View3D.Enabled);
				attributesBase.SetFlag(DravoTec.WinForms.Internal.AttributesFlags.Cluster, m_chart.View3D.Cluster);
				m_attributesFlags = attributesBase.flags;
				m_pendingUpdates &= ~DravoTec.WinForms.Internal.RepaintFlags.Attribute;
			}
		}

		/// <summary>
		/// Renumbers series to their place in the collection, with array[i] keeping the old number
		/// of the series now at i. For example, if the collection yields old numbers 2, 0, 1, the
		/// array is [2, 0, 1], the series become 0, 1, 2, SeriesOrder is set and the data is
		/// reordered to match. SeriesOrder is cleared only when nothing moved and each series is at
		/// its original position.
		/// </summary>
		private void UpdateSeriesOrder()
		{
			if ((m_pendingUpdates & DravoTec.WinForms.Internal.RepaintFlags.Postion) == (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				return;
			}
			m_pendingUpdates &= ~DravoTec.WinForms.Internal.RepaintFlags.Postion;
			int[] array = new int[m_seriesCount];
			int num = 0;
			bool inOrder = true;
			bool originalOrder = true;
			foreach (SeriesAttributes seriesAttributes in (IEnumerable)m_chart.Series)
			{
				int series = seriesAttributes.Series;
				if (series != num)
				{
					seriesAttributes.Series = num;
					inOrder = false;
				}
				array[num++] = series;
				if (series != seriesAttributes.OriginalPosition)
				{
					originalOrder = false;
				}
			}
			if (!inOrder)
			{
				m_chart.AllSeries.Attributes.multiMask |= DravoTec.WinForms.Internal.MultiFlag.SeriesOrder;
				((DravoTec.WinForms.Internal.IDataEx)m_data).ReorderSeries(array);
				return;
			}
			if (originalOrder)
			{
				m_chart.AllSeries.Attributes.multiMask &= ~DravoTec.WinForms.Internal.MultiFlag.SeriesOrder;
			}
		}

		/// <summary>
		/// X values count only when the chart is not forced data-driven, X data exists and the
		/// gallery is an XY type.
		/// </summary>
		public override bool HasXYData()
		{
			if ((m_chart.ExtraStyle & ChartStyles.ForceDataDriven) != 0)
			{
				return false;
			}
			if (!m_data.X.HasData)
			{
				return false;
			}
			return (m_chart.AllSeries.TypeProp & DravoTec.WinForms.Internal.GalleryProp.XY) != 0;
		}

		/// <summary>
		/// Splits the space between the control rectangle and the plot rectangle into border
		/// rectangles, allowing for NagMessageHeight.
		/// </summary>
		public override Rectangle[] GetMarginsArray()
		{
			int nHeight = m_chart.NagMessageHeight;
			return ChartHelpers.GetBorderRectangles(ref m_rcControl, ref m_rcChart, nHeight);
		}

		public override void GetSeriesRange(int series, out int first, out int last)
		{
			m_chart.GetSeriesRange(series, out first, out last);
		}

		/// <summary>
		/// Adds up in b the space that panes, axes, 3D walls, depth labels and titles need, then
		/// sets each side whose margin bit was pending. A non-zero PlotAreaMargin is used as is.
		/// Otherwise a non-zero frame gap is added to the measured space, and failing that a fixed
		/// default applies. The result is never below the measured space. For example, left margin
		/// 0, gap 0, default 35 and measured 50 give 50, while a gap of 10 would give 60.
		/// </summary>
		private void CalculateMargins(GalleryPaintMark paint)
		{
			if (paint == null)
			{
				paint = new GalleryPaintMark(m_chart, false, false);
			}
			IGraphicsEx iGraphicsEx = paint.m_gx;
			bool createdGraphics = false;
			// When printing, or when the paint object has no graphics, a graphics object is made
			// here and disposed at the end.
			if (iGraphicsEx == null || (m_flags & DravoTec.WinForms.Internal.ScaleFlags.Print) != (DravoTec.WinForms.Internal.ScaleFlags)0)
			{
				iGraphicsEx = ChartHelpers.CreateGraphics(m_chart);
				createdGraphics = true;
			}
			// The pending bits are copied before the margin bits are cleared, so the measuring
			// calls and the side checks below still know which sides were asked for.
			DravoTec.WinForms.Internal.RepaintFlags repaintFlags = m_pendingUpdates;
			m_pendingUpdates &= ~MarginFlags;
			Rectangle b = new Rectangle(0, 0, 0, 0);
			bool hasAxes = (m_chart.AllSeries.TypeProp & DravoTec.WinForms.Internal.GalleryProp.Axis) != 0;
			if (hasAxes)
			{
				m_chart.Panes.ArrangeBounds(this, iGraphicsEx, repaintFlags, ref b);
				m_chart.AxesX.PaintAxes(this, iGraphicsEx, repaintFlags, ref b);
				if (paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D))
				{
					// With scroll bars shown, a wall beside an auto-scrolling axis is at least 8
					// physical pixels wide.
					int wallWidth = LogicalToPhysical(m_wallWidth);
					int scrollWallWidth = wallWidth;
					if (IsStyle(ChartStyles.ScrollBars))
					{
						scrollWallWidth = Math.Max(wallWidth, 8);
					}
					if (m_x3DSig >= 0)
					{
						b.Width += m_chart.AxisY.AutoScroll ? scrollWallWidth : wallWidth;
					}
					else
					{
						b.X += m_chart.AxisY.AutoScroll ? scrollWallWidth : wallWidth;
					}
					if (HasFloor)
					{
						b.Height += m_chart.AxisX.AutoScroll ? scrollWallWidth : wallWidth;
					}
					if (!paint.m_rotatedView)
					{
						int depthOffset = (int)(wallWidth * 0.35355);
						b.Y += depthOffset;
						b.Width += depthOffset;
					}
					DravoTec.WinForms.Internal.ILabelCollection depthLabels = paint.GetDepthLabels();
					if (depthLabels != null)
					{
						bool inPixels;
						Size extent = depthLabels.GetTextExtent(iGraphicsEx, m_chart.AxisX.Font, false, out inPixels);
						if (!inPixels)
						{
							extent.Width = LogicalToPhysical(extent.Width);
						}
						b.Width += extent.Width;
					}
				}
			}
			if (m_chart.ShouldSerializeTitles())
			{
				m_chart.Titles.MeasureTitles(iGraphicsEx, repaintFlags, ref b);
			}
			DravoTec.WinForms.Internal.RECT gaps = m_chart.Frame.Gaps;
			DravoTec.WinForms.Internal.RECT defaults;
			if (hasAxes)
			{
				defaults = new DravoTec.WinForms.Internal.RECT(35, 30, 30, 30);
			}
			else
			{
				defaults = new DravoTec.WinForms.Internal.RECT(30, 30, 30, 30);
			}
			if ((repaintFlags & DravoTec.WinForms.Internal.RepaintFlags.MarginLeft) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				int left = m_chart.PlotAreaMargin.Left;
				if (left == 0)
				{
					left = gaps.left;
					if (left != 0)
					{
						left += b.X;
					}
					else
					{
						left = defaults.left;
					}
				}
				m_plotMargins.left = Math.Max(left, b.X);
			}
			if ((repaintFlags & DravoTec.WinForms.Internal.RepaintFlags.MarginTop) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				int top = m_chart.PlotAreaMargin.Top;
				if (top == 0)
				{
					top = gaps.top;
					if (top != 0)
					{
						top += b.Y;
					}
					else
					{
						top = defaults.top;
					}
				}
				m_plotMargins.top = Math.Max(top, b.Y);
			}
			if ((repaintFlags & DravoTec.WinForms.Internal.RepaintFlags.MarginRight) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				int right = m_chart.PlotAreaMargin.Right;
				if (right == 0)
				{
					right = gaps.right;
					if (right != 0)
					{
						right += b.Width;
					}
					else
					{
						right = defaults.right;
					}
				}
				m_plotMargins.right = Math.Max(right, b.Width);
			}
			if ((repaintFlags & DravoTec.WinForms.Internal.RepaintFlags.MarginBottom) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				// The bottom margin also keeps room for NagMessageHeight.
				b.Height += m_chart.NagMessageHeight;
				int bottom = m_chart.PlotAreaMargin.Bottom;
				if (bottom == 0)
				{
					bottom = gaps.bottom;
					if (bottom != 0)
					{
						bottom += b.Height;
					}
					else
					{
						bottom = defaults.bottom;
					}
				}
				m_plotMargins.bottom = Math.Max(bottom, b.Height);
			}
			if (createdGraphics)
			{
				((IDisposable)iGraphicsEx).Dispose();
			}
		}

		/// <summary>
		/// Measures the margins first if any margin bit is pending, using a new paint object, then
		/// hands out the four stored logical margins.
		/// </summary>
		internal void GetChartMargins(ref System.Drawing.Size topLeft, ref System.Drawing.Size bottomRight)
		{
			if ((m_pendingUpdates & MarginFlags) != (DravoTec.WinForms.Internal.RepaintFlags)0)
			{
				this.CalculateMargins(null);
			}
			topLeft.Width = m_plotMargins.left;
			topLeft.Height = m_plotMargins.top;
			bottomRight.Width = m_plotMargins.right;
			bottomRight.Height = m_plotMargins.bottom;
		}

		/// <summary>
		/// Sets the order in which series and points are painted. Unrotated views reverse the
		/// series when there are several depth rows, or for a 2D chart with no stacking. Rotated
		/// views probe the 3D engine to choose the point direction along X (or Y when horizontal)
		/// and the series direction along Z. An inverted X axis flips the point order; for example,
		/// with 10 marks and a negative point sign, points run from 9 down to 0.
		/// </summary>
		private void ComputeDrawOrder(GalleryPaintMark paint, int firstSeries, int lastSeries)
		{
			m_pointSign = 1;
			m_seriesSign = 1;
			DravoTec.WinForms.Internal.Point3D point;
			if (!paint.m_rotatedView)
			{
				if (m_nDepth > 1 || (!paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D) && paint.m_attributesThis.stacked == Stacked.No && !m_multiStacked))
				{
					m_seriesSign = -1;
				}
			}
			else
			{
				if (m_bHorizontal)
				{
					if (m_engine3D.IsVisible(0, -100, 0, out point))
					{
						m_pointSign = -1;
					}
				}
				else if (m_engine3D.IsVisible(-100, 0, 0, out point))
				{
					m_pointSign = -1;
				}
				if (m_nDepth > 1)
				{
					if (!m_engine3D.IsVisible(0, 0, 100, out point))
					{
						m_seriesSign = -1;
					}
				}
				else if (m_nDepth == 1 && m_nSideBySide > 1)
				{
					m_seriesSign = m_pointSign;
				}
			}
			if (m_seriesSign < 0)
			{
				m_firstSeries = lastSeries;
				m_lastSeries = firstSeries;
			}
			else
			{
				m_firstSeries = firstSeries;
				m_lastSeries = lastSeries;
			}
			if (m_chart.AxisX.Inverted)
			{
				m_pointSign = (short)(-m_pointSign);
			}
			if (m_pointSign < 0)
			{
				m_firstPoint = m_nNumMark - 1;
				m_lastPoint = 0;
			}
			else
			{
				m_firstPoint = 0;
				m_lastPoint = m_nNumMark - 1;
			}
		}

		/// <summary>
		/// An unchanged position does nothing, and charts with X values keep a scroll position of
		/// 0. The data grid gets the position without its sign when it follows the chart size, and
		/// the legend is repainted when it shows X axis items.
		/// </summary>
		public override void ScrollDataTo(int position)
		{
			if (position == m_nScrollPos)
			{
				return;
			}
			m_nScrollPos = m_bUseXData ? 0 : position;
			if (position < 0)
			{
				position = -position;
			}
			if (m_chart.ShouldSerializeDataGrid() && m_chart.DataGrid.UseChartSize)
			{
				m_chart.DataGrid.ScrollPosition = position;
			}
			if (m_chart.ShouldSerializeLegendBox() && ((DravoTec.WinForms.Internal.ILegendItemCollection)m_chart.AxisX).ShowInLegend)
			{
				m_chart.LegendBox.Repaint();
			}
		}
	}
}
