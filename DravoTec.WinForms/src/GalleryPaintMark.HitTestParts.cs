/*
 * Finds the chart object under a pixel position and returns it as an IUIObject, or null when
 * nothing is there. HitTestSeries serves galleries that may draw each series in its own grid cell:
 * it picks the cell under the point, lays out that pane, then lets the gallery type hit-test
 * itself or repaints in detection mode. HitTestMarkers first tries pane axes and the gallery's own
 * hit test, then walks the points with BeginLoop/EndLoop, comparing the point with projected
 * marker positions. When no point is found, both methods fall back to HitTestChrome for axes,
 * panes and titles. The methods share instance state (current series and point, flags, 3D engine)
 * that the layout and loop calls set before it is read.
 */
using System;
using System.Drawing;

namespace DravoTec.WinForms {
    internal sealed partial class GalleryPaintMark : DravoTec.WinForms.Internal.PaintMarkBase {
        /// <summary>
        /// Chrome is tested first without axes; a point is searched for only when detectPoints is
        /// set.
        /// </summary>
        private DravoTec.WinForms.Internal.IUIObject HitTestSeries (bool detectPoints, int x, int y) {
            DravoTec.WinForms.Internal.IUIObject ui = 
                    HitTestChrome (detectPoints, x, y, false);
            if (ui is not null) {
                return ui;
            }
            if (!detectPoints) {
                return null;
            }
            int seriesCount = m_scaleInfo.m_seriesCount;
            // With at most one visible series, or a gallery that neither has OneSeries nor is a
            // multi-gallery, the whole series range is laid out as one pane.
            if (m_scaleInfo.m_visibleSeriesCount <= 1 ||
                    (((m_scaleInfo.m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.OneSeries) == 0) && !IsMulti (DravoTec.WinForms.Internal.MultiFlag.Gallery))) {
                m_firstSeries = m_currentSeries = m_scaleInfo.m_firstSeries;
                m_lastSeries = m_scaleInfo.m_lastSeries;
                LayoutPane (1, -1, 100);
            }
            else {
                //Searching for the cell (xy grid) under the point
                int nvis = m_scaleInfo.m_visibleSeriesCount - m_scaleInfo.m_nDepth + 1;
                // The cells form a grid of nh columns, and the row count rounds up: nvis = 5 and
                // nh = 2 give nv = 3.
                int nh = ComputeGridColumns ();
                int nv = (nvis + nh - 1) / nh; //Round up.
                int ncellwidth = (m_scaleInfo.m_rcChart.right - m_scaleInfo.m_rcChart.left) / nh;
                int ncellheight = (m_scaleInfo.m_rcChart.bottom - m_scaleInfo.m_rcChart.top) / nv;
                // Integer division maps the pixel to a cell: with a chart 400 wide starting at 0
                // and nh = 2, x = 250 falls in column 1, so row 1 gives seriesRequired = 1 * 2 + 1
                // = 3.
                int nselect1 = (x - m_scaleInfo.m_rcChart.left) / ncellwidth;
                int nselect2 = (y - m_scaleInfo.m_rcChart.top) / ncellheight;
                int seriesRequired = nselect2 * nh + nselect1;
                if (!IsMulti (DravoTec.WinForms.Internal.MultiFlag.Gallery) && (m_scaleInfo.m_visibleSeriesCount == seriesCount)) {
                    // When every series is visible, the series index follows from the cell index
                    // alone, multiplied by the number of series each gallery needs.
                    m_currentSeries = seriesRequired * m_attributesOriginal.GetReqSeries ();
                }
                else {
                    // Hidden series are skipped and the index steps by RequiredSeries, so a
                    // gallery built from several series counts as one cell; the loop stops at the
                    // first series of the zero-based seriesRequired-th visible group.
                    int nas = 0;
                    int nvisible = 0;
                    while (nas < seriesCount) {
                        SeriesAttributes attributes = m_chart.GetSeriesAttributes(nas);
                        if (attributes.Visible) {
                            if (nvisible >= seriesRequired)
                                break;
                            nvisible++;
                        }
                        nas += attributes.RequiredSeries;
                    }
                    m_currentSeries = nas;
                }
                m_firstSeries = 
                        m_lastSeries = m_currentSeries;
                // If no series matches the cell, the walk ends at or past seriesCount and nothing
                // is hit.
                if (m_currentSeries >= seriesCount) {
                    return null;
                }
                // Only the chosen cell's pane is laid out, using the original attributes' volume.
                LayoutPane (nh, seriesRequired, (int) m_attributesOriginal.volume);
            }
            // Attributes and point labels for the chosen series must be set before the gallery is
            // asked, because the hit test reads them.
            ApplySeriesAttributes (m_currentSeries);
            SetupPointLabels (true);
            int gi = m_attributesOriginal.galleryIndex;
            DravoTec.WinForms.Internal.IGalleryType gt = m_attributesOriginal.galleryType;
            bool se = false;	// series hit
            DravoTec.WinForms.Internal.IGalleryTypeHitTest ght = gt as DravoTec.WinForms.Internal.IGalleryTypeHitTest;
            DravoTec.WinForms.Internal.IUIObject oi = null; //Object found
            // Gallery types with their own hit test return the object directly; other types are
            // painted with the 3D engine reset and then restored, and a Paint result of zero for
            // both outputs counts as a series hit.
            if (ght is not null) {
                if (ght.HitTest (gi, this, x, y, out oi))
                    se = true;
            }
            else {
                m_bAxis = false;
                ResetEngine3D ();
                gt.Paint (gi, this, out int si, out int sy);
                RestoreEngine3D ();
                if (si == 0 && sy == 0) {
                    se = true;
                }
            }
            // A hit without an object becomes a point object for the current series and point; it
            // is flagged as on the point unless InBetween is set.
            if (se && oi is null) {
                var ap = new SeriesPointUIObject (m_chart, m_currentSeries, m_currentPoint, (m_flags & DravoTec.WinForms.Internal.PaintMarkFlags.InBetween)==0, m_addDataTip);
                oi = ap;
            }
            return oi;
        }

        /// <summary>
        /// Axes and panes are tested only when axes are requested and the style is not OnlyChart;
        /// titles are tested only when points are not being detected and titles are serialized.
        /// </summary>
        private DravoTec.WinForms.Internal.IUIObject HitTestChrome (bool detectPoints, int x, int y, bool axes) {
            System.Drawing.Rectangle[] rects;
            rects = m_scaleInfo.GetMarginsArray ();
            if (axes && !IsStyle (ChartStyles.OnlyChart)) {
                DravoTec.WinForms.Internal.IUIObject oi = m_chart.AxesX.HitTestAxes (this, rects, x, y, false);
                if (oi is not null)
                    return oi;
                oi = m_chart.Panes.FindUIObject (this, rects, x, y, false);
                if (oi is not null)
                    return oi;
            }
            if (!detectPoints && m_chart.ShouldSerializeTitles ()) {
                return m_chart.Titles.HitTest (this, rects);
            }
            return null;
        }

        /// <summary>
        /// Same axes-then-panes order as HitTestChrome, but the last argument passed to both is
        /// true.
        /// </summary>
        private DravoTec.WinForms.Internal.IUIObject HitTestPaneAxes (int x, int y, bool detect) {
            System.Drawing.Rectangle[] rects;
            rects = m_scaleInfo.GetMarginsArray ();
            if (!detect || IsStyle (ChartStyles.OnlyChart))
                return null;
            var oi = m_chart.AxesX.HitTestAxes (this, rects, x, y, true);
            if (oi is not null)
                return oi;
            return m_chart.Panes.FindUIObject (this, rects, x, y, true);
        }

        private DravoTec.WinForms.Internal.IUIObject HitTestMarkers (bool detectPoints, int x, int y) {
            DravoTec.WinForms.Internal.IUIObject oi = HitTestPaneAxes (x, y, true);
            if (oi is not null)
                return oi;
            GlobalAttributes al = m_chart.AllSeries;
            var ght = al.GalleryType as DravoTec.WinForms.Internal.IGalleryTypeHitTest;
            if (ght is not null) {
                // A gallery hit with an object ends the search, and a hit without one goes on to
                // the point loop; a miss turns point detection off.
                if (ght.HitTest (al.GalleryIndex, this, x, y, out oi)) {
                    if (oi is not null)
                        return oi;
                }
                else {
                    detectPoints = false;
                }
            }

            // For stacked data a hit does not end the loop, so a later series at the same position
            // can replace it.
            m_keepLoopingAfterHit = (m_attribBase.stacked != Stacked.No) || m_scaleInfo.m_multiStacked;
            int hitSeries = -1;
            int hitPoint = -1;
            bool savedOnPoint = false;
            bool onPoint = false;
            if (detectPoints) {
                bool seriesMarked = false;
                // NoDetect galleries zero the value count, so the point loop never runs.
                if ((m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.NoDetect) != 0) {
                    m_nValues = 0;
                }
                while (m_nValues != 0) {
                    BeginLoop ();
                    int w;
                    // The pixel tolerance w is the marker size for centered markers with a shape,
                    // 2 for connected lines, and 0 otherwise, in which case only the shape hit
                    // test below decides.
                    if (((m_dwTypeProp & (DravoTec.WinForms.Internal.GalleryProp.Marker | DravoTec.WinForms.Internal.GalleryProp.Centered))
                            == (DravoTec.WinForms.Internal.GalleryProp.Marker | DravoTec.WinForms.Internal.GalleryProp.Centered)) &&
                            (m_attributesThis.markerShape != MarkerShape.None)) {
                        w = m_attributesThis.markerSize;
                    }
                    else if (m_bConnected) {
                        w = 2;
                    }
                    else {
                        w = 0;
                    }
                    m_bHitMarker = onPoint = false;
                    // Points with no tolerance or hidden data count as on the point only when the
                    // series is not connected.
                    if ((w == 0) || m_scaleInfo.m_data.IsHidden (m_currentSeries, m_currentPoint)) {
                        onPoint = !m_bConnected;
                    }
                    else {
                        GetPointPos ();
                        System.Drawing.Point pt = m_engine3D.Project (ref m_p3DMarker);
                        // The test is a square box around the projected marker: a marker at (100,
                        // 50) with w = 4 misses at (103, 55), because 55 > 54.
                        if ((x > pt.X + w) ||
                            (x < pt.X - w) ||
                            (y > pt.Y + w) ||
                            (y < pt.Y - w)) {
                            // A marker miss on an unconnected series clears m_bPaint, which skips
                            // the shape hit test.
                            if (!m_bConnected)
                                m_bPaint = false;
                        }
                        else {
                            m_bHitMarker = onPoint = true;
                        }
                    }
                    // The shape bounds are hit-tested only when painting is still wanted and X
                    // data is not in use.
                    if (m_bPaint && !m_scaleInfo.m_bUseXData) {
                        m_bPaint = HitTest (x, y, false, out System.Drawing.Rectangle bounds, false);
                    }
                    ProcessPoints (out int mx, out int my);
                    // Without stacking, the first hit ends the loop. With stacking, hitPoint is
                    // replaced when the series differs from the last one recorded, when this was a
                    // marker hit, or when no marker hit has been recorded yet. ResetDetect clears
                    // the detection state before the next point.
                    if (m_bHitMarker || DetectCheck ()) {
                        if (!m_keepLoopingAfterHit) {
                            hitSeries = m_currentSeriesAttributes;
                            hitPoint = m_currentPoint;
                            break;
                        }
                        if ((hitSeries != m_currentSeries) || m_bHitMarker || !seriesMarked) {
                            hitPoint = m_currentPoint;
                            savedOnPoint = onPoint;
                        }
                        hitSeries = m_currentSeriesAttributes;
                        ResetDetect ();
                        if (m_bHitMarker)
                            seriesMarked = true;
                    }
                    EndLoop (mx, my);
                }
            }

            // If no point was recorded, the axes, panes and titles are tried instead.
            if (hitSeries < 0 || hitPoint < 0) {
                return HitTestChrome (detectPoints, x, y, true);
            }
            // In stacked mode, the loop's last onPoint may belong to a later point, so the value
            // saved with the recorded hit is restored.
            if (m_keepLoopingAfterHit) {
                onPoint = savedOnPoint;
            }
            m_attributesThis.galleryType.Reset ();
            // On connected series the first point always counts as on the point; otherwise, with a
            // positive m_pointSign, the hit segment is credited to the previous point.
            if (m_bConnected) {
                onPoint = onPoint || (m_currentPoint == m_firstPoint);
                if (!onPoint && (m_pointSign > 0)) {
                    hitPoint = m_currentPoint - 1;
                }
            }

            SeriesPointUIObject ap = new SeriesPointUIObject (m_chart, hitSeries, hitPoint, onPoint, m_addDataTip);
            System.Drawing.Rectangle r = System.Drawing.Rectangle.Empty;
            // Width is half the category width per side-by-side slot and height is 3, swapped on
            // horizontal charts: m_xyWidth = 40 and m_nSideBySide = 2 give dw = 10, so the box is
            // 20 by 6 around the projected point. Centered markers use markerSize on both axes
            // instead.
            if (onPoint) {
                var pt0 = m_engine3D.Project (ref m_p3DMarker);
                int dw;
                int dh;
                if ((m_dwTypeProp & (DravoTec.WinForms.Internal.GalleryProp.Marker | DravoTec.WinForms.Internal.GalleryProp.Centered))
                        != (DravoTec.WinForms.Internal.GalleryProp.Marker | DravoTec.WinForms.Internal.GalleryProp.Centered)) {
                    dw = (m_xyWidth / (m_scaleInfo.m_nSideBySide * 2));
                    dh = 3;
                    if (m_scaleInfo.m_bHorizontal) {
                        ChartHelpers.Swap (ref dw, ref dh);
                    }
                }
                else {
                    dw = dh = m_attributesThis.markerSize;
                }
                r = new System.Drawing.Rectangle (pt0.X - dw, pt0.Y - dh, dw * 2, dh * 2);
            }
            // The track rectangle stays empty when the hit is not on a point.
            ap.SetGalleryTrack (r, m_dwTypeProp, m_attributesThis.markerSize);
            return ap;
        }
    }
}
