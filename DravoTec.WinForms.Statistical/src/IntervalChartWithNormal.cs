/*
 * Adds a superimposed normal curve to an interval chart, with two draggable limits that split the
 * curve into left, middle and right shares. Each limit is an interval index that maps to the data
 * value MinData + limit * IntervalSize, and its normal tail share comes from the first calculator.
 * The IGalleryType Paint draws the curve at each series' first point and then lets the wrapped
 * gallery draw the bars or lines. The limit bars and percentage labels come last. Mouse handlers
 * hit-test the bars against the chart rectangle cached by the last paint, move a dragged limit by
 * whole intervals and repaint.
 */
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical;

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

public abstract partial class IntervalChartWithNormal : IntervalChart, IMouseX, IGalleryType, IPersistable
{
    /// <summary>
    /// The right limit starts at the Intervals count, so the middle region covers every interval
    /// and PaintLimits shows no right-hand label until the limit is moved.
    /// </summary>
    public IntervalChartWithNormal()
    {
        m_limitRight = Intervals;
        m_showLimits = true;
        m_showNormal = true;
        m_limitsColor = new AmbientColor(ElementColor.LimitsColor);
    }

    /// <summary>
    /// Base interval-chart fields go first, then this class's own settings; the defaults given here
    /// match the Reset methods (true, true, 0, 20).
    /// </summary>
    void IPersistable.Serialize(bool writing, IPersistBase io)
    {
        Serialize(writing, io);
        io.Serialize("ShowNormal", ref m_showNormal, true);
        io.Serialize("ShowLimits", ref m_showLimits, true);
        m_limitsColor.Serialize("LimitsColor", io);
        io.Serialize("LimitLeft", ref m_limitLeft, 0);
        io.Serialize("LimitRight", ref m_limitRight, 20);
    }

    /// <summary>
    /// The galleries call this on PrepareObjects, so both shares follow the current data range and
    /// interval size before painting.
    /// </summary>
    protected override void UpdateLimits()
    {
        UpdateLeftLimit();
        UpdateRightLimit();
    }

    /// <summary>
    /// m_percentageLeft is the normal CDF at the left limit's data value, the share below it. Example: MinData
    /// 10, m_limitLeft 2, IntervalSize 5 gives z for 20. With no calculator, m_percentageLeft keeps its old value.
    /// </summary>
    void UpdateLeftLimit()
    {
        // Only the first calculator's z-score is used for the share, whatever series is being
        // drawn.
        if (m_statistics.Calculators.Count > 0)
            m_percentageLeft = Distributions.CumulativeNormal(m_statistics.Calculators[0].CalculateZScore(MinData + m_limitLeft * IntervalSize));
    }

    /// <summary>
    /// m_percentageRight is the share above the right limit, one minus the CDF at MinData + m_limitRight * IntervalSize.
    /// </summary>
    void UpdateRightLimit()
    {
        // As on the left, the share keeps its previous value when there is no calculator.
        if (m_statistics.Calculators.Count > 0)
            m_percentageRight = 1.0 - Distributions.CumulativeNormal(m_statistics.Calculators[0].CalculateZScore(MinData + m_limitRight * IntervalSize));
    }

    void IGalleryType.Paint(int dummy, PaintMarkBase paintX, out int iStart, out int iEnd)
    {
        // Comparing with m_firstPoint draws the curve once per series, using the calculator at
        // that series index, before the wrapped gallery paints on top of it.
        if (!paintX.m_bDetecting && m_showNormal && paintX.m_currentPoint == paintX.m_firstPoint)
            Paint(paintX, m_statistics.Calculators[paintX.m_currentSeries]);

        m_gallery.Paint(2, paintX, out iStart, out iEnd);

        if (!paintX.m_bDetecting && m_showLimits)
        {
            // Limits are drawn only with a single visible series, only after its last point and
            // not in a rotated view, so they sit over the finished chart once.
            if (paintX.m_scaleInfo.m_visibleSeriesCount == 1 && paintX.m_currentPoint == paintX.m_lastPoint && !paintX.m_rotatedView)
            {
                PaintLimits(paintX);
            }
        }

        iStart = iEnd = 0;
        iEnd = 1;
    }

    /// <summary>
    /// The step is the data width of one interval: MinData 0, MaxData 100 and Intervals 20 give
    /// step 5. A zero width, fewer than two values or zero variance mean there is no curve to draw.
    /// </summary>
    void Paint(PaintMarkBase paintX, Calculator calc)
    {
        double step = (MaxData - MinData) / Intervals;
        if (step == 0.0 || calc.N < 2 || calc.Get(Analysis.Variance) == 0.0)
            return;

        PaintSimple(paintX, calc, step);
    }

    /// <summary>
    /// Builds Intervals + 1 projected points, one per interval boundary, with each normal value
    /// scaled by the Y axis maximum. For example, 20 intervals give 21 points. It then fills either
    /// one area or three areas split at the limits.
    /// </summary>
    void PaintSimple(PaintMarkBase paintX, Calculator calc, double step)
    {
        double y = ((Axis)paintX.m_axisY).Max;
        double x = MinData;

        Point[] points = new Point[Intervals + 1];
        for (int count = 0; count <= Intervals; count++)
        {
            double val = calc.CalculateNormal(x);
            Point3D point = new Point3D();
            point.x = ((Axis)AxisX).ValueToPixel(x);
            point.y = ((Axis)paintX.m_axisY).ValueToPixel(val * y);
            point.z = paintX.m_p3DMarker.z + paintX.m_zDist;
            points[count] = paintX.m_engine3D.Project(ref point);
            x += step;
        }

        // The graphics current object is set to null while the areas are drawn and restored
        // afterwards, so later drawing of the series sees it unchanged.
        object currentObject = paintX.m_gx.CurrentObject;
        paintX.m_gx.CurrentObject = null;

        // Fill alpha is one fifth of the series alpha and outline alpha is three quarters; alpha
        // 255 gives 51 and 191.
        Color colorBorder = Color.FromArgb(paintX.m_attributesThis.color.A / 5, paintX.m_attributesThis.color);
        Color colorMid = Color.FromArgb(paintX.m_attributesThis.color.A * 3 / 4, paintX.m_attributesThis.color);

        if (!m_showLimits)
        {
            PaintArea(paintX, points, 0, Intervals, colorBorder, colorMid, 1.0);
        }
        else
        {
            // The tails outside the limits use a fainter fill at alpha / 30, so 255 gives 8; the
            // middle area keeps the one-fifth fill.
            Color colorLeftArea = Color.FromArgb(paintX.m_attributesThis.color.A / 30, paintX.m_attributesThis.color);
            PaintArea(paintX, points, 0, m_limitLeft, colorLeftArea, colorMid, m_percentageLeft);
            PaintArea(paintX, points, m_limitLeft, m_limitRight, colorBorder, colorMid, (1.0 - (m_percentageLeft + m_percentageRight)));
            PaintArea(paintX, points, m_limitRight, Intervals, colorLeftArea, colorMid, m_percentageRight);
        }

        paintX.m_gx.CurrentObject = currentObject;
    }

    /// <summary>
    /// Fills and outlines the region under the curve from boundary iStart to iEnd, closed down to
    /// the zero line. Indices above Intervals are clamped, and an empty range draws nothing.
    /// </summary>
    void PaintArea(PaintMarkBase paintX, Point[] points, int iStart, int iEnd, Color fillColor, Color lineColor, double probability)
    {
        if (iStart > Intervals)
            iStart = Intervals;
        if (iEnd > Intervals)
            iEnd = Intervals;

        if (iStart == iEnd)
        {
            return;
        }

        Point3D pt3DBase;
        pt3DBase.x = ((Axis)AxisX).ValueToPixel(iStart * IntervalSize);
        pt3DBase.y = paintX.m_xyZero;
        pt3DBase.z = paintX.m_p3DMarker.z + paintX.m_zDist;
        Point ptBase = paintX.m_engine3D.Project(ref pt3DBase);

        pt3DBase.x = ((Axis)AxisX).ValueToPixel(iEnd * IntervalSize);
        Point ptEnd = paintX.m_engine3D.Project(ref pt3DBase);

        // Drawing is clipped to m_regionClip, and the clip is cleared again after the path is
        // filled and stroked.
        paintX.m_gx.Clip = paintX.m_regionClip;
        var rp = new GraphicsPath();
        // The curve starts at points[iStart] and covers iEnd - iStart segments with tension 0.5.
        // The line then runs from below the end point back to the base, and CloseFigure joins it
        // to the curve's start.
        rp.AddCurve(points, iStart, Math.Abs(iEnd - iStart), 0.5f);
        rp.AddLine(points[iEnd].X, ptEnd.Y, points[iStart].X, ptBase.Y);
        rp.CloseFigure();

        var brush = new SolidBrush(fillColor);
        var pen = new Pen(lineColor, 2);
        paintX.m_gx.FillPath(brush, rp);
        paintX.m_gx.DrawPath(pen, rp);
        paintX.m_gx.Clip = null;
        brush.Dispose();
        pen.Dispose();
        rp.Dispose();
    }

    /// <summary>
    /// Draws one percentage label centred between two pixel x positions. Probability * 100 is
    /// formatted with the Y axis label format and followed by "%".
    /// </summary>
    void PaintLimit(PaintMarkBase paintX, int horLeft, int horRight, double probability)
    {
        int x = (horLeft + horRight) / 2;
        int y = paintX.m_scaleInfo.m_maxYPix;
        string text = ((Axis)paintX.m_axisY).LabelsFormat.FormatNumber(probability * 100.0) + "%";
        Size szText = paintX.m_gx.MeasureString(text, paintX.m_labelFont, 0, false).ToSize();
		// The box starts one text height below m_maxYPix (minus 2) and is 4 pixels wider and
		// taller than the text; the text itself is drawn centred at y + height + 2.
		var rc = new System.Drawing.Rectangle(x - szText.Width / 2 - 2, y + szText.Height - 2, szText.Width + 4, szText.Height + 4);

var background = new SolidBrush(this.LimitsColor);
try
{
paintX.m_gx.FillRectangle(background, rc);
}
finally
{
background.Dispose();
}

        Pen p = new Pen(paintX.m_attributesThis.pointLabels.textColor);
        paintX.m_gx.DrawRectangle(p, rc.X, rc.Y, rc.Width, rc.Height);
        p.Dispose();

        Brush brush = new SolidBrush(paintX.m_attributesThis.pointLabels.textColor);
        try
        {
            var format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            paintX.m_gx.DrawString(text, paintX.m_labelFont, brush, x, y + szText.Height + 2, format);
            format.Dispose();
        }
        finally
        {
            brush.Dispose();
        }
    }

    /// <summary>
    /// Both limits are drawn as 2-pixel bars across the chart height. The left bar starts at its
    /// pixel and the right bar ends at its pixel, so each bar stays inside its middle region.
    /// </summary>
    void PaintLimits(PaintMarkBase paintX)
    {
        int horLeft, horRight;
        horLeft = ((Axis)AxisX).ValueToPixel(MinData + m_limitLeft * IntervalSize);
        horRight = ((Axis)AxisX).ValueToPixel(MinData + m_limitRight * IntervalSize);

        // Overlapping hit-tests against this cached rectangle, so mouse handling reflects the
        // chart area of the last paint.
        this.m_chartRect = paintX.m_scaleInfo.m_rcChart;

		var background = new SolidBrush(this.LimitsColor);
        paintX.m_gx.FillRectangle(background, horLeft, this.m_chartRect.top, 2, this.m_chartRect.Height);
        paintX.m_gx.FillRectangle(background, horRight - 2, this.m_chartRect.top, 2, this.m_chartRect.Height);
        background.Dispose();

        // Each share is labelled only when its region exists. The left share needs m_limitLeft > 0 and the
        // right share needs m_limitRight < Intervals. The middle share is skipped when the limits coincide or
        // span everything.
        if (m_limitLeft > 0)
            PaintLimit(paintX, m_chartRect.left, horLeft, m_percentageLeft);
        if (m_limitLeft != m_limitRight && (m_limitLeft > 0 || m_limitRight < Intervals))
            PaintLimit(paintX, horLeft, horRight, 1.0 - (m_percentageLeft + m_percentageRight));
        if (m_limitRight < Intervals) 
            PaintLimit(paintX, horRight, m_chartRect.right, m_percentageRight);
    }

    /// <summary>
    /// Each limit has a 4-pixel hit band centred on its pixel. The left limit is tested first, so
    /// it wins when the two bands overlap.
    /// </summary>
    LimitHit Overlapping(System.Windows.Forms.MouseEventArgs e)
    {
        int horLeft, horRight;
        horLeft = ((Axis)AxisX).ValueToPixel(MinData + m_limitLeft * IntervalSize);
        horRight = ((Axis)AxisX).ValueToPixel(MinData + m_limitRight * IntervalSize);

        var rc = new System.Drawing.Rectangle(horLeft - 2, m_chartRect.top, 4, m_chartRect.Height);
        if (rc.Contains(e.X, e.Y))
            return LimitHit.Left;

        rc = new System.Drawing.Rectangle(horRight - 2, m_chartRect.top, 4, m_chartRect.Height);
        if (rc.Contains(e.X, e.Y))
            return LimitHit.Right;

        return LimitHit.None;
    }

    /// <summary>
    /// Dragging is refused when limits are hidden or the chart is cumulative. Returning true claims
    /// the event only when a limit bar was hit.
    /// </summary>
    bool IMouseX.MouseDown(MouseEventArgs e)
    {
        if (!m_showLimits)
            return false;
        else if (Cumulative)
            return false;

        m_draggedLimit = Overlapping(e);
        return m_draggedLimit != LimitHit.None;
    }

    /// <summary>
    /// Ends any drag but returns false, so the event is not claimed.
    /// </summary>
    bool IMouseX.MouseUp(MouseEventArgs e)
    {
        m_draggedLimit = LimitHit.None;
		return false;
    }

    bool IMouseX.MouseMove(MouseEventArgs e)
    {
        // When nothing is being dragged, the handler only switches the cursor to VSplit over a
        // limit bar and leaves the event unclaimed.
        if (m_draggedLimit == LimitHit.None)
        {
			LimitHit overlapping = Overlapping(e);
            Control control = (Control)m_statistics.ContainerX.Window;
            control.Cursor = overlapping == LimitHit.None ? Cursors.Arrow : Cursors.VSplit;
            return false;
        }

        // valueX is the pointer's position rounded to the nearest interval boundary; with MinData
        // 0 and IntervalSize 5, a pointer at value 23 gives 4.6, which rounds to 5. index is the
        // axis maximum expressed in intervals.
        int valueX = (int)Math.Round((((Axis)AxisX).PixelToValue(e.X) - MinData) / IntervalSize);
        int index = (int)Math.Round((((Axis)AxisX).Max - MinData) / IntervalSize);

        if (m_draggedLimit == LimitHit.Left)
        {
            // Moving the left limit past the right one hands the drag to the right limit, and the
            // same event is processed again.
            if (valueX > m_limitRight)
            {
                m_draggedLimit = LimitHit.Right;
                return ((IMouseX)this).MouseMove(e);
            }

            if (valueX >= 0)
            {
                if (valueX == m_limitLeft)
                    return false;

                m_limitLeft = valueX;
                UpdateLeftLimit();

                // With Shift held, the right limit mirrors the left one as index - valueX, but
                // never falls below the left limit; index 20 and valueX 3 give 17.
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    m_limitRight = Math.Max(index - valueX, m_limitLeft);
                    UpdateRightLimit();
                }
            }
        }
        else
        {
            // For the right limit, positions beyond Intervals are ignored; moving below the left
            // limit hands the drag back to the left limit.
            if (valueX <= Intervals)
            {
                if (valueX < m_limitLeft)
                {
                    m_draggedLimit = LimitHit.Left;
                    return ((IMouseX)this).MouseMove(e);
                }

                if (valueX == m_limitRight)
                    return false;

                m_limitRight = valueX;
                UpdateRightLimit();

                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    // With Shift held, the left limit mirrors the right one; index 20 and a right
                    // limit of 15 give a left limit of 5.
                    m_limitLeft = index - valueX;
                    UpdateLeftLimit();
                }
            }
        }

        // The handler only gets here when a limit actually changed, so it repaints once and claims
        // the event.
        Repaint();
        return true;
    }

    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    public bool ShowNormal
    {
        get { return m_showNormal; }
        set
        {
            m_showNormal = value;
            Repaint();
        }
    }

    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    public bool ShowLimits
    {
        get { return m_showLimits; }
        set
        {
            m_showLimits = value;
            Repaint();
        }
    }

    [NotifyParentProperty(true)]
    public Color LimitsColor
    {
        // The colour is resolved through AmbientColor against the Ambient display, so an unset
        // value follows the ambient LimitsColor.
        get { return m_limitsColor.Get((IAmbientDisplay)Ambient); }
        set
        {
            m_limitsColor.Set(value);
            Repaint();
        }
    }

    [DefaultValue(0)]
    [NotifyParentProperty(true)]
    public int LimitLeft
    {
        get { return m_limitLeft; }
        set
        {
            m_limitLeft = value;
            UpdateLeftLimit();
            Repaint();
        }
    }

    [NotifyParentProperty(true)]
    [DefaultValue(20)]
    public int LimitRight
    {
        get { return m_limitRight; }
        set
        {
            // The value is clamped to Intervals, so with 20 intervals a value of 25 stores 20; the
            // right share is then recomputed before repainting.
            m_limitRight = Math.Min(value, Intervals);
            UpdateRightLimit();
            Repaint();
        }
    }

    /// <summary>
    /// This share and the right one are recomputed by UpdateLimits, by the limit setters and while
    /// dragging.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double PercentageLeft
    {
        get { return m_percentageLeft; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double PercentageRight
    {
        get { return m_percentageRight; }
    }

    /// <summary>
    /// The designer writes LimitsColor only when it was set explicitly rather than taken from the
    /// ambient colour.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeLimitsColor()
    {
        return !m_limitsColor.IsFromAmbient;
    }

    /// <summary>
    /// Resets ShowNormal to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetShowNormal()
    {
        m_showNormal = true;
    }

    /// <summary>
    /// Resets ShowLimits to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetShowLimits()
    {
        m_showLimits = true;
    }

    /// <summary>
    /// Resets LimitsColor: the limits take the ambient color again.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetLimitsColor()
    {
        m_limitsColor.Set(Color.Empty);
    }

    /// <summary>
    /// Resets LimitLeft to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetLimitLeft()
    {
        m_limitLeft = 0;
    }

    /// <summary>
    /// Resets LimitRight to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetLimitRight()
    {
        m_limitRight = 20;
    }
}
