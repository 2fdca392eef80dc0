/*
 * Highlights a series range, a single point, or a point within a series range, depending on which
 * of series and point is -1. The constructor turns the series into a half-open range through
 * chart.GetSeriesRange and, for whole-series selections, keeps that series' axes. GetState
 * compares SeriesPointInfo, AxisValue, AxisSectionTest and CustomGridLine items against that
 * target using CheckSeries and CheckPoint. When a pane is set, other series and axes are dimmed
 * only in that pane. CanHighlight reports whether an item type applies and writes the resolved
 * series and point back into the SeriesPointInfo.
 */
#define DEBUG

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;

namespace DravoTec.WinForms.Internal.Highlight
{
    /// <summary>
    /// Resolves a Point and/or Series particuliar match.
    /// </summary>
    public sealed class SeriesPointResolver : IHighlightResolver {
        /// <summary>
        /// First series of the range, or -1 for a point-only resolver with no series selected.
        /// </summary>
        int startSeries;
        /// <summary>
        /// seriesCount holds the exclusive end of the range, not a count; point is -1 for a
        /// whole-series resolver.
        /// </summary>
        int seriesCount, point;
        Pane pane;
        Chart chart;
        Axis axisY, axisX;
        bool inBetween;
        bool connectedMarkers;
        /// <summary>
        /// Point index used in place of point when a query sets ForcePoint; the shorter
        /// constructors make it equal to point.
        /// </summary>
        int realPoint;

        public SeriesPointResolver(Chart chart, int series, int point, Pane pane, bool inBetween, bool connectedMarkers, int realPoint) {
            this.chart = chart;
            this.point = point;
            if (series == -1) {
                startSeries = -1;
            }
            else {
                int seriesCount, pseries;
                // For a range that starts at 2 and holds 3 series, startSeries is 2 and
                // seriesCount becomes 5, so series 2, 3 and 4 match.
                chart.GetSeriesRange(series, out pseries, out seriesCount);
                startSeries = pseries;
                this.seriesCount = pseries + seriesCount;
            }
            // Point -1 means a whole-series selection, so the series axes are kept for GetState to
            // leave them unchanged. Series -1 selects nothing and has no axes to keep.
            if (chart != null && point == -1 && series != -1) {
                SeriesAttributes sa = chart.Series[series];
                axisY = sa.AxisY;
                axisX = sa.AxisX;
            }
            this.pane = pane;
            this.inBetween = inBetween;
            this.connectedMarkers = connectedMarkers;
            this.realPoint = realPoint;
        }

        public SeriesPointResolver(Chart chart, int series, int point, Pane pane, bool inBetween, bool connectedMarkers) :
        this(chart, series, point, pane, inBetween, connectedMarkers, point) {
        }

        /// <summary>
        /// Creates a SeriesPointResolver without a pane.
        /// </summary>
        public SeriesPointResolver(Chart chart, int series, int point) : this(chart, series, point, null, false, false) {
        }

        public override bool Equals(object obj) {
            SeriesPointResolver spr = obj as SeriesPointResolver;
            if (spr == null)
                return false;

            // Only startSeries, point and inBetween are compared; pane, connectedMarkers,
            // realPoint and the range end play no part.
            if (startSeries != spr.startSeries ||
                this.point != spr.point)
                return false;
            return inBetween == spr.inBetween;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        bool CheckPoint(SeriesPointInfo info) {
            int pNo;
            // A query point of -2 matches any point.
            if (info.Point == -2)
                return true;
            if (info.ForcePoint)
                pNo = realPoint;
            else pNo = point;

            // Unless both sides use connected markers, the point must match exactly.
            if (!connectedMarkers || !info.ConnectedMarkers)
                return (info.Point == pNo);

            // A marker resolver also matches the in-between positions on either side of it: for
            // point 5, in-between queries at 5 and 4 match.
            if (!inBetween) {
                if (!info.InBetween)
                    return (info.Point == pNo);
                if (info.Point == pNo)
                    return true;
                return (info.Point == pNo - 1);
            }
            else {
                // An in-between resolver also matches the markers at both of its ends: for
                // in-between 5, marker queries at 5 and 6 match.
                if (info.InBetween)
                    return (info.Point == pNo);
                if (info.Point == pNo)
                    return true;
                return (info.Point - 1 == pNo);
            }
        }

        bool CheckSeries(SeriesPointInfo info) {
            // -2 matches any series; otherwise the series must fall within the half-open range
            // from startSeries to seriesCount.
            if (info.Series == -2)
                return true;
            if (info.Series < startSeries)
                return false;
            return (info.Series < seriesCount);
        }

        #region IHighlightResolver implementation
        HighlightState IHighlightResolver.GetState(HighlightType highType, object item) {
            SeriesPointInfo spi = null;
            int pn = point;
            bool matches = false;
            if (highType == HighlightType.Series || highType == HighlightType.Point || highType == HighlightType.SeriesPoint) {
                // For these three types the item must be a SeriesPointInfo, and pn follows
                // ForcePoint the same way CheckPoint does.
                spi = item as SeriesPointInfo;
                if (spi.ForcePoint)
                    pn = this.realPoint;
            }

            switch (highType) {
                case HighlightType.Series: {
                        // Only whole-series resolvers affect series items; a resolver aimed at a
                        // point leaves them normal.
                        if (pn != -1)
                            return HighlightState.Normal;
                        matches = CheckSeries(spi);
                        if (matches)
                            return HighlightState.Highlighted;
                        // With no pane or chart, every other series is dimmed. With a pane, only
                        // series in that same pane are dimmed, and series in other panes stay
                        // normal.
                        if (this.pane == null || this.chart == null)
                            return HighlightState.Dimmed;
                        if (Object.ReferenceEquals(this.pane, this.chart.Series[spi.Series].Pane))
                            return HighlightState.Dimmed;
                        return HighlightState.Normal;
                    }
                case HighlightType.Point: {
                        // Only point-only resolvers affect bare point items.
                        if (startSeries != -1)
                            return HighlightState.Normal;
                        return CheckPoint(spi) ? HighlightState.Highlighted : HighlightState.Dimmed;
                    }
                // A series resolver filters by series range. A point-only resolver with a pane
                // leaves series in other panes unchanged; the wildcard series -2 is in every pane.
                case HighlightType.SeriesPoint: {
                        matches = true;
                        if (startSeries != -1)
                            matches &= CheckSeries(spi);
                        else if (this.pane != null && spi.Series != -2 && !Object.ReferenceEquals(this.chart.Series[spi.Series].Pane, this.pane))
                            return HighlightState.Normal;
                        // pn of -1 means the whole series, so any point in the range matches.
                        if (pn != -1)
                            matches &= CheckPoint(spi);
                        return matches ? HighlightState.Highlighted : HighlightState.Dimmed;
                    }
                case HighlightType.Axis:
                case HighlightType.AxisValue: {
                        // Axes change only for whole-series resolvers. The selected series' own
                        // axes stay normal, while other axes are dimmed if they share the pane or
                        // if no pane is set.
                        if (pn != -1 || startSeries == -1)
                            return HighlightState.Normal;
                        AxisValue av = (AxisValue)item;
                        if (Object.ReferenceEquals(this.axisY, av.Axis) || Object.ReferenceEquals(this.axisX, av.Axis))
                            return HighlightState.Normal;
                        if (this.pane == null || Object.ReferenceEquals(this.pane, av.Axis.GetPane()))
                            return HighlightState.Dimmed;
                        return HighlightState.Normal;
                    }
                case HighlightType.AxisSection: {
                        AxisSection section = ((AxisSectionTest)item).Section;
                        // For negative series values, -3 leaves the section normal and any other
                        // negative value dims it. A section is lit only when its series equals
                        // startSeries, not any later series in the range.
                        if (section.Series < 0)
                            return (section.Series == -3) ? HighlightState.Normal : HighlightState.Dimmed;
                        return (section.Series == startSeries) ? HighlightState.Highlighted : HighlightState.Dimmed;
                    }
                case HighlightType.CustomGridLine: {
                        CustomGridLine gridLine = (CustomGridLine)item;
                        // Grid lines follow the same rule as axis sections, read from their
                        // Highlight setting.
                        if (gridLine.Highlight.Series < 0)
                            return (gridLine.Highlight.Series == -3) ? HighlightState.Normal : HighlightState.Dimmed;
                        return (gridLine.Highlight.Series == startSeries) ? HighlightState.Highlighted : HighlightState.Dimmed;
                    }
                default: {
                        return HighlightState.Normal;
                    }
            }
        }

        Highlightable IHighlightResolver.CanHighlight(HighlightType highType, object item) {
            HighlightType type = highType;
            SeriesPointInfo spi = null;
            int pn = point;
            if (type == HighlightType.Series || type == HighlightType.Point || type == HighlightType.SeriesPoint) {
                spi = item as SeriesPointInfo;
                if (spi.ForcePoint)
                    pn = this.realPoint;
            }
            switch (type) {
                case HighlightType.SeriesPoint: {
                        // Writing pn and startSeries into the query tells the caller exactly which
                        // series and point this resolver targets.
                        if (pn != -1 && startSeries != -1) {
                            spi.Point = pn;
                            spi.Series = startSeries;
                            return Highlightable.Yes;
                        }
                        break;
                    }
                case HighlightType.Series: {
                        if (startSeries != -1 && pn == -1) {
                            spi.Series = startSeries;
                            return Highlightable.Yes;
                        }
                        break;
                    }
                case HighlightType.Axis: {
                        // Axes are candidates only for whole-series resolvers, and the answer
                        // carries the Unknown flag alongside Yes.
                        if (pn == -1 && startSeries != -1)
                            return Highlightable.Yes | Highlightable.Unknown;
                        break;
                    }
                case HighlightType.Point:
                    if (pn != -1 && startSeries == -1) {
                        // Point-only resolvers report just the point, leaving the query's series
                        // untouched.
                        spi.Point = pn;
                        return Highlightable.Yes;
                    }
                    break;
            }
            return Highlightable.No;
        }

        bool IHighlightResolver.OnKey(bool down, KeyEventArgs e) {
            return false;
        }

        HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs() {
            // The UI object gets startSeries and point, not realPoint, together with the negation
            // of inBetween.
            return new HighlightingEventArgs(new SeriesPointUIObject(this.chart, this.startSeries, this.point, !inBetween, this.connectedMarkers));
        }
        #endregion

    }
}
