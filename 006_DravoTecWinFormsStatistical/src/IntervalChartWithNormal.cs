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
    /// Both limit markers start at the outer interval edges, so every interval lies between them
    /// until the user moves one.
    /// </summary>
    public IntervalChartWithNormal()
    {
        g = Intervals;
        bl = true;
        bj = true;
        bk = new AmbientColor(ElementColor.LimitsColor);
    }

    /// <summary>
    /// Base state is written or read first, then the keys below. Each default applies when the key
    /// is absent on read.
    /// </summary>
    void IPersistable.Serialize(bool writing, IPersistBase io)
    {
        Serialize(writing, io);
        io.Serialize("ShowNormal", ref bj, true);
        io.Serialize("ShowLimits", ref bl, true);
        bk.Serialize("LimitsColor", io);
        io.Serialize("LimitLeft", ref f, 0);
        // The stored default of 20 can differ from the constructor's Intervals. Serialize gives a
        // loaded value no clamp, unlike the LimitRight setter.
        io.Serialize("LimitRight", ref g, 20);
    }

    protected override void UpdateLimits()
    {
        UpdateLeftLimit();
        UpdateRightLimit();
    }

    /// <summary>
    /// bm is the normal CDF at the left limit's data value, the share below it. Example: MinData
    /// 10, f 2, IntervalSize 5 gives z for 20. With no calculator, bm keeps its old value.
    /// </summary>
    void UpdateLeftLimit()
    {
        if (m_sx.Calculators.Count > 0)
            bm = Distributions.CumulativeNormal(m_sx.Calculators[0].CalculateZScore(MinData + f * IntervalSize));
    }

    /// <summary>
    /// e is the share above the right limit, one minus the CDF at MinData + g * IntervalSize.
    /// </summary>
    void UpdateRightLimit()
    {
        if (m_sx.Calculators.Count > 0)
            e = 1.0 - Distributions.CumulativeNormal(m_sx.Calculators[0].CalculateZScore(MinData + g * IntervalSize));
    }

    void IGalleryType.Paint(int dummy, PaintMarkBase paintX, out int iStart, out int iEnd)
    {
        // The curve is painted once per series, at its first point, before the bars or lines. This
        // puts it underneath them. Detecting passes skip it because it is not hit-testable.
        if (!paintX.m_bDetecting && bj && paintX.m_currentPoint == paintX.m_firstPoint)
            Paint(paintX, m_sx.Calculators[paintX.m_currentSeries]);

        m_gallery.Paint(2, paintX, out iStart, out iEnd);

        if (!paintX.m_bDetecting && bl)
        {
            // Limits are drawn only after the last point, so they sit on top. They need exactly
            // one visible series and an unrotated view, since they use the horizontal X pixels.
            if (paintX.m_scaleInfo.m_visibleSeriesCount == 1 && paintX.m_currentPoint == paintX.m_lastPoint && !paintX.m_rotatedView)
            {
                PaintLimits(paintX);
            }
        }

        // Paint always reports the range 0..1, whatever the delegate returned.
        iStart = iEnd = 0;
        iEnd = 1;
    }

    void Paint(PaintMarkBase paintX, Calculator calc)
    {
        double step = (MaxData - MinData) / Intervals;
        // A zero step, fewer than two values, or zero variance gives no defined curve, so nothing
        // is drawn.
        if (step == 0.0 || calc.N < 2 || calc.Get(Analysis.Variance) == 0.0)
            return;

        PaintSimple(paintX, calc, step);
    }

    void PaintSimple(PaintMarkBase paintX, Calculator calc, double step)
    {
        // The curve value is scaled by the Y axis maximum, so a value of 1 reaches the top of the
        // plot.
        double y = ((Axis)paintX.m_axisY).Max;
        double x = MinData;

        // There is one sample per interval edge, Intervals + 1 in all. With 10 intervals that is
        // 11 points.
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

        object currentObject = paintX.m_gx.CurrentObject;
        // The current object is cleared while painting the curve and restored afterwards. This
        // keeps the curve from being tied to the current point's object.
        paintX.m_gx.CurrentObject = null;

        Color colorBorder = Color.FromArgb(paintX.m_attributesThis.color.A / 5, paintX.m_attributesThis.color);
        Color colorMid = Color.FromArgb(paintX.m_attributesThis.color.A * 3 / 4, paintX.m_attributesThis.color);

        if (!bl)
        {
            PaintArea(paintX, points, 0, Intervals, colorBorder, colorMid, 1.0);
        }
        else
        {
            // The areas outside the limits use a much fainter fill, 1/30 of the alpha, than the
            // area between them at 1/5.
            Color colorLeftArea = Color.FromArgb(paintX.m_attributesThis.color.A / 30, paintX.m_attributesThis.color);
            PaintArea(paintX, points, 0, f, colorLeftArea, colorMid, bm);
            PaintArea(paintX, points, f, g, colorBorder, colorMid, (1.0 - (bm + e)));
            PaintArea(paintX, points, g, Intervals, colorLeftArea, colorMid, e);
        }

        paintX.m_gx.CurrentObject = currentObject;
    }

    void PaintArea(PaintMarkBase paintX, Point[] points, int iStart, int iEnd, Color fillColor, Color lineColor, double probability)
    {
        // A limit may exceed Intervals, for example a loaded LimitRight, so both ends are clamped
        // to keep points[] indexes in range.
        if (iStart > Intervals)
            iStart = Intervals;
        if (iEnd > Intervals)
            iEnd = Intervals;

        // An empty span would give a zero-segment curve, so nothing is drawn.
        if (iStart == iEnd)
        {
            return;
        }

        Point3D pt3DBase;
        // This base uses iStart * IntervalSize without MinData, unlike the sample positions. It is
        // left as-is.
        pt3DBase.x = ((Axis)AxisX).ValueToPixel(iStart * IntervalSize);
        pt3DBase.y = paintX.m_xyZero;
        pt3DBase.z = paintX.m_p3DMarker.z + paintX.m_zDist;
        Point ptBase = paintX.m_engine3D.Project(ref pt3DBase);

        pt3DBase.x = ((Axis)AxisX).ValueToPixel(iEnd * IntervalSize);
        Point ptEnd = paintX.m_engine3D.Project(ref pt3DBase);

        paintX.m_gx.Clip = paintX.m_regionClip;
        var rp = new GraphicsPath();
        // A tension of 0.5 smooths the sampled points. The path then closes down to the baseline
        // at both ends.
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

    void PaintLimit(PaintMarkBase paintX, int horLeft, int horRight, double probability)
    {
        // The label is centred between the two pixel edges and placed below the top of the plot.
        int x = (horLeft + horRight) / 2;
        int y = paintX.m_scaleInfo.m_maxYPix;
        string text = ((Axis)paintX.m_axisY).LabelsFormat.FormatNumber(probability * 100.0) + "%";
        Size szText = paintX.m_gx.MeasureString(text, paintX.m_labelFont, 0, false).ToSize();
		// The box is padded by 2 px on each side around the measured text.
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

    void PaintLimits(PaintMarkBase paintX)
    {
        int horLeft, horRight;
        horLeft = ((Axis)AxisX).ValueToPixel(MinData + f * IntervalSize);
        horRight = ((Axis)AxisX).ValueToPixel(MinData + g * IntervalSize);

        // The chart rectangle is cached here, and Overlapping uses it for hit testing.
        this.i = paintX.m_scaleInfo.m_rcChart;

		var background = new SolidBrush(this.LimitsColor);
        paintX.m_gx.FillRectangle(background, horLeft, this.i.top, 2, this.i.Height);
        paintX.m_gx.FillRectangle(background, horRight - 2, this.i.top, 2, this.i.Height);
        background.Dispose();

        // Each share is labelled only when its region exists. The left share needs f > 0 and the
        // right share needs g < Intervals. The middle share is skipped when the limits coincide or
        // span everything.
        if (f > 0)
            PaintLimit(paintX, i.left, horLeft, bm);
        if (f != g && (f > 0 || g < Intervals))
            PaintLimit(paintX, horLeft, horRight, 1.0 - (bm + e));
        if (g < Intervals) 
            PaintLimit(paintX, horRight, i.right, e);
    }

    af Overlapping(System.Windows.Forms.MouseEventArgs X)
    {
        int horLeft, horRight;
        horLeft = ((Axis)AxisX).ValueToPixel(MinData + f * IntervalSize);
        horRight = ((Axis)AxisX).ValueToPixel(MinData + g * IntervalSize);

        // The hit area is 4 px wide, centred on the limit's pixel position.
        var rc = new System.Drawing.Rectangle(horLeft - 2, i.top, 4, i.Height);
        if (rc.Contains(X.X, X.Y))
            return af.b;

        rc = new System.Drawing.Rectangle(horRight - 2, i.top, 4, i.Height);
        if (rc.Contains(X.X, X.Y))
            return af.c;

        return af.a;
    }

    bool IMouseX.MouseDown(MouseEventArgs X)
    {
        // Dragging is disabled when limits are hidden or the view is cumulative.
        if (!bl)
            return false;
        else if (Cumulative)
            return false;

        h = Overlapping(X);
        return h != af.a;
    }

    bool IMouseX.MouseUp(MouseEventArgs X)
    {
        h = af.a;
		return false;
    }

    bool IMouseX.MouseMove(MouseEventArgs X)
    {
        // When nothing is being dragged, only the cursor is updated, a split cursor over a limit.
        if (h == af.a)
        {
			af overlapping = Overlapping(X);
            Control control = (Control)m_sx.ContainerX.Window;
            control.Cursor = overlapping == af.a ? Cursors.Arrow : Cursors.VSplit;
            return false;
        }

        // The mouse X is snapped to the nearest interval edge index.
        int valueX = (int)Math.Round((((Axis)AxisX).PixelToValue(X.X) - MinData) / IntervalSize);
        // index is the edge count up to the axis max. Shift mirrors the other limit to index minus
        // valueX, which keeps them symmetric.
        int index = (int)Math.Round((((Axis)AxisX).Max - MinData) / IntervalSize);

        if (h == af.b)
        {
            // Dragging left past the right limit hands the drag to the right limit, so the limits
            // never cross.
            if (valueX > g)
            {
                h = af.c;
                return ((IMouseX)this).MouseMove(X);
            }

            if (valueX >= 0)
            {
                // There is no repaint when the snapped edge is unchanged.
                if (valueX == f)
                    return false;

                f = valueX;
                UpdateLeftLimit();

                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    g = Math.Max(index - valueX, f);
                    UpdateRightLimit();
                }
            }
        }
        else
        {
            if (valueX <= Intervals)
            {
                // Dragging right below the left limit hands the drag to the left limit.
                if (valueX < f)
                {
                    h = af.b;
                    return ((IMouseX)this).MouseMove(X);
                }

                if (valueX == g)
                    return false;

                g = valueX;
                UpdateRightLimit();

                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    f = index - valueX;
                    UpdateLeftLimit();
                }
            }
        }

        Repaint();
        return true;
    }

    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    public bool ShowNormal
    {
        get { return bj; }
        set
        {
            bj = value;
            Repaint();
        }
    }

    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    public bool ShowLimits
    {
        get { return bl; }
        set
        {
            bl = value;
            Repaint();
        }
    }

    [NotifyParentProperty(true)]
    public Color LimitsColor
    {
        get { return bk.Get((IAmbientDisplay)Ambient); }
        set
        {
            bk.Set(value);
            Repaint();
        }
    }

    [DefaultValue(0)]
    [NotifyParentProperty(true)]
    public int LimitLeft
    {
        get { return f; }
        set
        {
            f = value;
            UpdateLeftLimit();
            Repaint();
        }
    }

    [NotifyParentProperty(true)]
    [DefaultValue(20)]
    public int LimitRight
    {
        get { return g; }
        set
        {
            // Only the right limit is clamped to Intervals. LimitLeft takes any value.
            g = Math.Min(value, Intervals);
            UpdateRightLimit();
            Repaint();
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double PercentageLeft
    {
        get { return bm; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double PercentageRight
    {
        get { return e; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeLimitsColor()
    {
        // The color is persisted only when set explicitly, not when it comes from the ambient
        // display.
        return !bk.IsFromAmbient;
    }

    /// <summary>
    /// Resets ShowNormal to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetShowNormal()
    {
        bj = true;
    }

    /// <summary>
    /// Resets ShowLimits to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetShowLimits()
    {
        bl = true;
    }

    /// <summary>
    /// Resets LimitsColor: the limits take the ambient color again.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetLimitsColor()
    {
        bk.Set(Color.Empty);
    }

    /// <summary>
    /// Resets LimitLeft to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetLimitLeft()
    {
        f = 0;
    }

    /// <summary>
    /// Resets LimitRight to its default.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetLimitRight()
    {
        g = 20;
    }
}
