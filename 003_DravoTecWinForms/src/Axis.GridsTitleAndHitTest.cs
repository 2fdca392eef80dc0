using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;

using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
  public abstract partial class Axis : AxisSectionBase, IPersistable, DravoTec.WinForms.Internal.ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
  {
    private static void DrawTickMarks(GalleryPaintMark A_0, ref AxisPaintInfo A_1, int A_2, ref SectionAttributes A_3, int A_4)
    {
      // In 3D the tick is replaced by a wall grid line, so tick and grid never both draw here.
      if (A_0.IsFlag(AttributesFlags.Show3D))
      {
        // Back grid line
        DrawWallGrid(A_0, A_3.penGrid, A_2, A_3.showGrid, ref A_1, A_4);
        return;
      }
      // Ticks
      if (A_3.tickMark != TickMark.None)
      {
        // Outside or cross ticks start A_4 before the axis, and inside ticks start at the axis.
        // Only outside ticks stop at the axis, so cross ticks reach A_4 past it. iDir shifts both
        // ends off the axis line.
        A_0.m_gx.DrawLine(A_3.penGrid,
          A_3.tickMark != TickMark.Inside ? A_1.xyAxis - A_4 + A_1.iDir : A_1.xyAxis + A_1.iDir, A_2,
          A_3.tickMark != TickMark.Outside ? A_1.xyAxis + A_4 + A_1.iDir : A_1.xyAxis, A_2);
      }
      if (!A_3.showGrid)
        return;
      A_0.DrawHorizontalWallLines(A_3.penGrid, A_2, true);
    }

    private static void DrawOppositeTickMarks(GalleryPaintMark A_0, ref AxisPaintInfo A_1, int A_2, ref SectionAttributes A_3, int A_4)
    {
      if (A_0.IsFlag(AttributesFlags.Show3D))
      {
        // Back grid line
        DrawFloorGrid(A_0, A_3.penGrid, A_2, A_3.showGrid, ref A_1, A_4);
        return;
      }
      // Ticks
      if (A_3.tickMark != TickMark.None)
      {
        // Same rule mirrored for the other direction, with iDir subtracted and the signs of A_4
        // reversed.
        A_0.m_gx.DrawLine(A_3.penGrid, A_2,
          A_3.tickMark == TickMark.Inside ? A_1.xyAxis - A_1.iDir : A_1.xyAxis + A_4 - A_1.iDir,
          A_2, A_3.tickMark != TickMark.Outside ? A_1.xyAxis - A_4 - A_1.iDir : A_1.xyAxis);
      }
      if (!A_3.showGrid)
        return;
      A_0.DrawVerticalWallLines(A_3.penGrid, A_2, true);
    }

    private static void DrawWallGrid(GalleryPaintMark A_0, Pen A_1, int A_2, bool A_3, ref AxisPaintInfo A_4, int A_5)
    {
      ScaleInfoBase scaleInfo = A_0.m_scaleInfo;
      if (A_3)
      {
        A_0.DrawHorizontalWallLines(A_1, A_2, A_4.back);
      }
      // A non-zero nWall replaces the tick length. On the wall plane the line then runs along z
      // instead of x, one pixel left of the axis.
      if (A_4.nWall != 0)
      {
        A_5 = A_4.nWall;
        if (A_4.zAxis == scaleInfo.m_zWall)
        {
          A_0.m_engine3D.DrawLine(A_0.m_gx, A_1, A_4.xyAxis - 1, A_2, scaleInfo.m_zWall, A_4.xyAxis - 1, A_2, scaleInfo.m_zWall + scaleInfo.m_zSig * A_5);
          return;
        }
      }
      A_0.m_engine3D.DrawLine(A_0.m_gx, A_1, A_4.xyAxis, A_2, A_4.zAxis, A_4.xyAxis + scaleInfo.m_x3DSig * (A_5 - 1), A_2, A_4.zAxis);
    }

    private static void DrawFloorGrid(GalleryPaintMark A_0, Pen A_1, int A_2, bool A_3, ref AxisPaintInfo A_4, int A_5)
    {
      ScaleInfoBase scaleInfo = A_0.m_scaleInfo;
      if (A_4.nWall != 0)
      {
        A_5 = A_4.nWall;
      }
      // Without a floor only the vertical line on the back wall is drawn, spanning the chart from
      // bottom to top - 1.
      if (!scaleInfo.HasFloor)
      {
        if (A_3)
        {
          A_0.m_engine3D.DrawLine(A_0.m_gx, A_1, A_2, scaleInfo.m_rcChart.bottom, scaleInfo.m_zWall, A_2, scaleInfo.m_rcChart.top - 1, scaleInfo.m_zWall);
        }
        return;
      }
      if (A_3)
      {
        A_0.DrawVerticalWallLines(A_1, A_2, A_4.back);
      }
      // Same rule as the wall grid, but one pixel below the axis and only when nWall is set.
      if (A_4.zAxis == scaleInfo.m_zWall && A_4.nWall != 0)
      {
        A_0.m_engine3D.DrawLine(A_0.m_gx, A_1, A_2, A_4.xyAxis + 1, scaleInfo.m_zWall, A_2, A_4.xyAxis + 1, scaleInfo.m_zWall + scaleInfo.m_zSig * A_5);
        return;
      }
      A_0.m_engine3D.DrawLine(A_0.m_gx, A_1, A_2, A_4.xyAxis, A_4.zAxis, A_2, A_4.xyAxis + A_5 - 1, A_4.zAxis);
    }

    private void PaintCustomGrid(GalleryPaintMark A_0, AxisPaint A_1, ref AxisPaintInfo A_2)
    {
      if (!A_0.m_bDetecting)
      {
        if ((A_1 & AxisPaint.CustomGrid) != 0)
        {
          if (null != customGridLines)
          {
            this.customGridLines.UpdateItems(A_0, this, (A_1 & AxisPaint.Before) != 0);
            A_2.axisPaintRet |= AxisPaint.CustomGrid | AxisPaint.After;
          }
        }
      }
    }

    private void PaintTitle(GalleryPaintMark A_0, Rectangle A_1, ref AxisPaintInfo A_2, HighlightState A_3)
    {
      Rectangle r = new Rectangle();

      if (null == title)
        return;

      r = ComputeTitleBounds(A_0, A_1, ref A_2);

      // In detection mode the title area is filled in black so DetectCheck can test whether the
      // point lies inside it. No title text is drawn.
      if (A_0.m_bDetecting)
      {
        A_0.m_gx.FillRectangle(Brushes.Black, r);
        if (A_0.DetectCheck())
        {
          A_2.axisPaintRet |= AxisPaint.After;
          // With DetectArea set, a title hit clears Detected, so HitTest returns the title instead
          // of a value.
          if ((axisStyles & AxisStyles.DetectArea) != 0)
            A_2.axisPaintRet &= ~AxisPaint.Detected;
        }
      }
      else
        this.title.DrawTitle(A_0, null, ref r, false, A_3);
    }

    static Rectangle ComputeTitleBounds(GalleryPaintMark A_0, Rectangle A_1, ref AxisPaintInfo A_2)
    {
      ScaleInfoBase scaleInfo = A_0.m_scaleInfo;
      // The secondary axis sits on the front plane, so its area moves by the 3D depth offset.
      if (A_2.bAxis2)
        A_1.Offset(scaleInfo.m_zDesp, -scaleInfo.m_zDesp);

      if (A_2.bHorz)
      {
        if (A_2.bAxis2)
          A_1.Y += A_2.nSeparation;
        else
          A_1.Y = A_1.Bottom - A_2.sizeTitle - A_2.nSeparation + 1;
        A_1.Height = A_2.sizeTitle;
      }
      else
      {
        if (A_0.IsFlag(AttributesFlags.Show3D))
        {
          int width = A_1.Width;
          A_1.Width = A_2.sizeTitle;
          if (A_2.bAxis2)
          {
            A_1.X = A_2.xyAxis;
            Point3D top = new Point3D(A_1.X, A_1.Y, A_2.zAxis);
            Point3D bottom = new Point3D(A_1.X, A_1.Bottom, A_2.zAxis);
            // The vertical title edges are projected at the axis depth so the title height matches
            // the projected axis.
            Point ptTop = A_0.m_engine3D.Project(ref top);
            Point ptBottom = A_0.m_engine3D.Project(ref bottom);
            A_1.X = ptTop.X + width - A_1.Width;
            A_1.Y = ptTop.Y;
            A_1.Height = ptBottom.Y - ptTop.Y;
          }
          else
          {
            A_1.X = A_2.xyAxis - width;
            Point3D top = new Point3D(A_1.X + width, A_1.Y, A_2.zAxis);
            Point3D bottom = new Point3D(A_1.X + width, A_1.Bottom, A_2.zAxis);
            Point ptTop = A_0.m_engine3D.Project(ref top);
            Point ptBottom = A_0.m_engine3D.Project(ref bottom);
            A_1.X = ptTop.X - width;
            A_1.Y = ptTop.Y;
            A_1.Height = ptBottom.Y - ptTop.Y;
          }
        }
        // This also runs after the 3D branch, so X and Width are set again from the projected
        // rectangle.
        if (A_2.bAxis2)
          A_1.X = A_1.Right - A_2.sizeTitle - A_2.nSeparation + 1;
        else
          A_1.X += A_2.nSeparation;
        A_1.Width = A_2.sizeTitle;
      }
      return A_1;
    }

    void ApplyTitleDock(ScaleInfoBase A_0)
    {
      if (null != this.title)
      {
        // AutoDock is cleared while Dock is set and then restored, presumably so the assignment
        // does not count as a user choice.
        this.title.Flags &= ~TitleFlags.AutoDock;
        if (this.IsFarSide(A_0))
        {
          // Vertical axes dock Left on either side. Only horizontal axes switch between Top and
          // Bottom.
          this.title.Dock = this.IsHorizontal(A_0) ? DockArea.Top : DockArea.Left;
        }
        else
        {
          this.title.Dock = this.IsHorizontal(A_0) ? DockArea.Bottom : DockArea.Left;
        }
        this.title.Flags |= TitleFlags.AutoDock;
      }
    }

    internal void PaintSections(GalleryPaintMark A_0)
    {
      if (!A_0.m_bDetecting)
      {
        if (this.sections != null)
          foreach (AxisSection wcf in this.sections)
          {
            HighlightState axisPaint;
            HighlightState fhs;
            wcf.GetHighlightState(A_0, out axisPaint, out fhs);
            wcf.Paint(A_0, this, axisPaint);
          }
      }
    }

    /// <summary>
    /// The call and its arguments are removed unless SERVER is defined.
    /// </summary>
    [Conditional("SERVER")]
    private void PaintBackground(GalleryPaintMark A_0, Rectangle[] A_1, ref AxisPaintInfo A_2)
    {
      IGraphicsEx gr = A_0.m_gx;
      if (null == this.sections || 0 == this.sections.Count)
      {
        gr.CurrentObject = this;
        if (A_0.IsFlag(AttributesFlags.Show3D))
        {
          // fill a transparent polygon over the axis area
          // so the transparent area can be hit test
          Point3D[] pts = new Point3D[]
              {
                new Point3D(areaBounds.X, areaBounds.Y, A_2.zAxis), new Point3D(areaBounds.Right, areaBounds.Y, A_2.zAxis),
                new Point3D(areaBounds.Right, areaBounds.Bottom, A_2.zAxis), new Point3D(areaBounds.X, areaBounds.Bottom, A_2.zAxis)
              };
          A_0.m_engine3D.Polygon3D(A_0.m_gx, pts, 4, Brushes.Transparent, null);
        }
        else
        {
          gr.FillRectangle(Brushes.Transparent, this.areaBounds);
        }
        gr.CurrentObject = null;
      }
      if (A_2.scrollBarVisible)
      {
        gr.CurrentObject = this;
        this.PaintScrollBarArea(A_0, A_1[5], ref A_2);
        gr.CurrentObject = null;
      }
    }

    internal IUIObject HitTest(GalleryPaintMark A_0, int A_1, int A_2, Rectangle[] A_3, ref RepaintFlags A_4, bool A_5)
    {
      AxisSection wcf;

      this.hitDetected = false;
      // This path only searches the custom grid lines and skips the axis paint.
      if (A_5)
      {
        if (null != this.customGridLines)
          return this.customGridLines.FindUIObject(A_0, this, false);
        return null;
      }

      AxisPaint paintRet = this.PaintAxis(A_0, A_3, ref A_4, AxisPaint.Axis | AxisPaint.Grid | AxisPaint.Labels | AxisPaint.Title | AxisPaint.CustomGrid | AxisPaint.Before, out wcf);
      // Without Detected, After means the title was hit and Before means the axis itself was hit.
      if ((paintRet & AxisPaint.Detected) == 0)
      {
        if ((paintRet & AxisPaint.After) != 0)
          return this.title;
        if ((paintRet & AxisPaint.Before) != 0)
        {
          this.hitDetected = true;
          return this;
        }
        return null;
      }

      int desp;
      double dif;

      if (IsHorizontal(A_0.m_scaleInfo))
      {
        desp = A_1;
      }
      else
      {
        desp = A_2;
      }
      double val = this.PixelToValue(desp);

      if (this.IsWallVisible(A_0.m_scaleInfo.m_bUseXData))
      {
        // With the wall visible, values seem to sit half a unit off the pixel, so the half is
        // removed before snapping.
        val -= 0.5;
      }

      // A zero minorStep falls back to labelOffset as the snapping unit, and a zero there would
      // make the division infinite or NaN.
      double real;
      if (0d != minorStep)
        real = minorStep;
      else
        real = labelOffset;
      // Snap the value down to the nearest step from rangeMin. With rangeMin 0, step 2.5 and val
      // 7.3, (int)(7.3 / 2.5) is 2, so dif is 5.0. The cast truncates toward zero, so a value
      // below rangeMin snaps upward toward rangeMin instead.
      dif = (int)((val - rangeMin) / real);
      dif *= real;
      dif += rangeMin;
      // Keep the snapped value only when it maps back to the exact pixel under the mouse, so a hit
      // between steps still reports the raw value.
      if (this.ValueToPixel(dif) == desp)
        val = dif;

      this.contextValue = val;
      if (null == wcf)
        return this;
      return wcf;
    }

    internal double ValidatedMin { get { return rangeMin; } }
    internal double ValidatedMax { get { return rangeMax; } }

    internal double LastHitValue { get { return contextValue; } }

    internal void SwapLabelCollections(ref ILabelCollection A_0, ref ILabelCollection A_1)
    {
      // The caller's collections become this axis's and the old ones are handed back through the
      // same refs. Both are read before either field is overwritten.
      ILabelCollection lbl = A_0, key = A_1;
      A_0 = this.Labels;
      A_1 = this.KeyLabels;
      customLabels = lbl;
      keyLabelCollection = key;
    }

    internal void DisposeSections()
    {
      if (null != this.sections)
      {
        ((IDisposable)this.sections).Dispose();
        this.sections = null;
      }
    }

    internal bool YAxis { get { return this.isYAxis; } }

    internal void ClearLabelCollections()
    {
      if (null != customLabels)
      {
        customLabels.Clear();
        customLabels = null;
      }
      if (null != keyLabelCollection)
      {
        keyLabelCollection.Clear();
        keyLabelCollection = null;
      }

      RepaintFlags flags = RepaintFlags.Plot;

      if (this.IsPrimaryX())
        flags |= (RepaintFlags)0x11200;
      Repaint(flags);
    }

    bool IsValidValue(double A_0)
    {
      // double.MaxValue and its negative act as "unset" markers rather than real limits.
      return A_0 != double.MaxValue && A_0 != -double.MaxValue;
    }

    [EldevexDescription("Axis.Min")][RefreshProperties(RefreshProperties.All)][TypeConverter(typeof(MinMaxConverter))][NotifyParentProperty(true)]
    public double Min
    {
      get
      {
        return this.dataMin;
      }
      set
      {
        if (IsValidValue(value))
        {
          this.dataMin = value;
          this.axisStyles &= ~AxisStyles.AutoScale;
        }
        else
        {
          // An invalid value resets Min to the unset marker and turns auto scaling back on. A real
          // value turns it off.
          this.dataMin = double.MaxValue;
          this.axisStyles |= AxisStyles.AutoScale;
        }
        // The extra repaint is only needed at design time. Labels are repainted in every case.
        if (Ambient != null && Ambient.DesignMode)
          Repaint(RepaintFlags.Design);
        this.RepaintLabels();
      }
    }
  }
}
