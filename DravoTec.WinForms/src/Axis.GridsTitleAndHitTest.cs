/*
 * Draws an axis's tick marks, grid lines and title in flat or 3D charts, lays out the title
 * rectangle, paints axis sections and custom grid lines, and maps a mouse position to an axis
 * object and value. HitTest reuses PaintAxis in detecting mode. In that mode the painting helpers
 * skip visible drawing, fill hit shapes instead, and set bits in info.axisPaintRet. HitTest reads
 * those bits to choose the title, the axis or a section. It then converts the pixel to an axis
 * value, snapping it to the step where the pixel matches exactly.
 */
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
    /// <summary>
    /// Draws one horizontal tick at height y, then the wall grid line if showGrid is set; in 3D it
    /// hands the whole job to DrawWallGrid instead. Example with xyAxis 100, tickSize 5 and iDir 1:
    /// Outside spans 96 to 100, Inside spans 101 to 106, and Cross spans 96 to 106.
    /// </summary>
    private static void DrawTickMarks(GalleryPaintMark paint, ref AxisPaintInfo info, int y, ref SectionAttributes attributes, int tickSize)
    {
      if (paint.IsFlag(AttributesFlags.Show3D))
      {
        // Back grid line
        DrawWallGrid(paint, attributes.penGrid, y, attributes.showGrid, ref info, tickSize);
        return;
      }
      // Ticks
      if (attributes.tickMark != TickMark.None)
      {
        // Outside or cross ticks start tickSize before the axis, and inside ticks start at the axis.
        // Only outside ticks stop at the axis, so cross ticks reach tickSize past it. iDir shifts both
        // ends off the axis line.
        paint.m_gx.DrawLine(attributes.penGrid,
          attributes.tickMark != TickMark.Inside ? info.xyAxis - tickSize + info.iDir : info.xyAxis + info.iDir, y,
          attributes.tickMark != TickMark.Outside ? info.xyAxis + tickSize + info.iDir : info.xyAxis, y);
      }
      // Without this check a hidden grid would still draw its wall lines in 2D.
      if (!attributes.showGrid)
        return;
      paint.DrawHorizontalWallLines(attributes.penGrid, y, true);
    }

    /// <summary>
    /// Vertical counterpart of DrawTickMarks at column x, with DrawFloorGrid used in 3D. Example
    /// with xyAxis 100, tickSize 5 and iDir 1: Outside spans 104 to 100, Inside spans 99 to 94, and
    /// Cross spans 104 to 94.
    /// </summary>
    private static void DrawOppositeTickMarks(GalleryPaintMark paint, ref AxisPaintInfo info, int x, ref SectionAttributes attributes, int tickSize)
    {
      if (paint.IsFlag(AttributesFlags.Show3D))
      {
        // Back grid line
        DrawFloorGrid(paint, attributes.penGrid, x, attributes.showGrid, ref info, tickSize);
        return;
      }
      // Ticks
      if (attributes.tickMark != TickMark.None)
      {
        // Same rule mirrored for the other direction, with iDir subtracted and the signs of tickSize
        // reversed.
        paint.m_gx.DrawLine(attributes.penGrid, x,
          attributes.tickMark == TickMark.Inside ? info.xyAxis - info.iDir : info.xyAxis + tickSize - info.iDir,
          x, attributes.tickMark != TickMark.Outside ? info.xyAxis - tickSize - info.iDir : info.xyAxis);
      }
      if (!attributes.showGrid)
        return;
      paint.DrawVerticalWallLines(attributes.penGrid, x, true);
    }

    /// <summary>
    /// Draws the 3D grid for a horizontal line y. The back wall lines are drawn only when showGrid
    /// is set, but the tick-like segment is drawn either way.
    /// </summary>
    private static void DrawWallGrid(GalleryPaintMark paint, Pen pen, int y, bool showGrid, ref AxisPaintInfo info, int size)
    {
      ScaleInfoBase scaleInfo = paint.m_scaleInfo;
      if (showGrid)
      {
        paint.DrawHorizontalWallLines(pen, y, info.back);
      }
      // A nonzero nWall replaces the caller's size, so the segment length follows the wall
      // thickness instead of the tick size.
      if (info.nWall != 0)
      {
        size = info.nWall;
        // When the axis lies at the wall depth, the segment runs along z from the wall, one pixel
        // left of the axis, and the x-direction segment below is skipped.
        if (info.zAxis == scaleInfo.m_zWall)
        {
          paint.m_engine3D.DrawLine(paint.m_gx, pen, info.xyAxis - 1, y, scaleInfo.m_zWall, info.xyAxis - 1, y, scaleInfo.m_zWall + scaleInfo.m_zSig * size);
          return;
        }
      }
      // Otherwise the segment runs along x from the axis, size - 1 pixels in the x3DSig direction,
      // at the axis depth.
      paint.m_engine3D.DrawLine(paint.m_gx, pen, info.xyAxis, y, info.zAxis, info.xyAxis + scaleInfo.m_x3DSig * (size - 1), y, info.zAxis);
    }

    /// <summary>
    /// Floor-side counterpart of DrawWallGrid for a vertical line x.
    /// </summary>
    private static void DrawFloorGrid(GalleryPaintMark paint, Pen pen, int x, bool showGrid, ref AxisPaintInfo info, int size)
    {
      ScaleInfoBase scaleInfo = paint.m_scaleInfo;
      if (info.nWall != 0)
      {
        size = info.nWall;
      }
      // Without a floor, only a full-height line at wall depth is drawn, from the chart bottom to
      // one pixel above its top, and only when showGrid is set; no tick segment is drawn.
      if (!scaleInfo.HasFloor)
      {
        if (showGrid)
        {
          paint.m_engine3D.DrawLine(paint.m_gx, pen, x, scaleInfo.m_rcChart.bottom, scaleInfo.m_zWall, x, scaleInfo.m_rcChart.top - 1, scaleInfo.m_zWall);
        }
        return;
      }
      if (showGrid)
      {
        paint.DrawVerticalWallLines(pen, x, info.back);
      }
      // Both conditions are needed: the z-direction segment is used only when the axis sits at
      // wall depth and a wall thickness exists.
      if (info.zAxis == scaleInfo.m_zWall && info.nWall != 0)
      {
        paint.m_engine3D.DrawLine(paint.m_gx, pen, x, info.xyAxis + 1, scaleInfo.m_zWall, x, info.xyAxis + 1, scaleInfo.m_zWall + scaleInfo.m_zSig * size);
        return;
      }
      paint.m_engine3D.DrawLine(paint.m_gx, pen, x, info.xyAxis, info.zAxis, x, info.xyAxis + size - 1, info.zAxis);
    }

    /// <summary>
    /// Custom grid lines are drawn only in normal painting, never while detecting. Whether they go
    /// behind or in front of the chart follows the Before bit in axisPaint.
    /// </summary>
    private void PaintCustomGrid(GalleryPaintMark paint, AxisPaint axisPaint, ref AxisPaintInfo info)
    {
      if (!paint.m_bDetecting)
      {
        if ((axisPaint & AxisPaint.CustomGrid) != 0)
        {
          if (null != customGridLines)
          {
            this.customGridLines.UpdateItems(paint, this, (axisPaint & AxisPaint.Before) != 0);
            // Marks the return value so the caller knows custom grid items were handled and that
            // an After pass is involved.
            info.axisPaintRet |= AxisPaint.CustomGrid | AxisPaint.After;
          }
        }
      }
    }

    private void PaintTitle(GalleryPaintMark paint, Rectangle bounds, ref AxisPaintInfo info, HighlightState state)
    {
      Rectangle r = new Rectangle();

      if (null == title)
        return;

      r = ComputeTitleBounds(paint, bounds, ref info);

      // In detecting mode the title area is filled solid so DetectCheck can tell whether the probe
      // point fell on it. A hit sets After, which HitTest turns into returning the title.
      if (paint.m_bDetecting)
      {
        paint.m_gx.FillRectangle(Brushes.Black, r);
        if (paint.DetectCheck())
        {
          info.axisPaintRet |= AxisPaint.After;
          // With DetectArea set, the Detected bit is cleared, so HitTest does not go on to value
          // conversion for a title hit.
          if ((axisStyles & AxisStyles.DetectArea) != 0)
            info.axisPaintRet &= ~AxisPaint.Detected;
        }
      }
      else
        this.title.DrawTitle(paint, null, ref r, false, state);
    }

    /// <summary>
    /// Computes the title strip inside bounds. For a secondary axis, bounds first move by m_zDesp
    /// right and up to follow the 3D depth shift.
    /// </summary>
    static Rectangle ComputeTitleBounds(GalleryPaintMark paint, Rectangle bounds, ref AxisPaintInfo info)
    {
      ScaleInfoBase scaleInfo = paint.m_scaleInfo;
      if (info.bAxis2)
        bounds.Offset(scaleInfo.m_zDesp, -scaleInfo.m_zDesp);

      if (info.bHorz)
      {
        // Example for a primary horizontal axis with Y 0 and Height 100, sizeTitle 20 and
        // nSeparation 5: Y becomes 100 - 20 - 5 + 1 = 76, giving a strip from 76 to 95.
        if (info.bAxis2)
          bounds.Y += info.nSeparation;
        else
          bounds.Y = bounds.Bottom - info.sizeTitle - info.nSeparation + 1;
        bounds.Height = info.sizeTitle;
      }
      else
      {
        // For a vertical axis in 3D, the top and bottom are projected at the axis depth, so the
        // title's vertical span matches the projected axis rather than the flat bounds.
        if (paint.IsFlag(AttributesFlags.Show3D))
        {
          int width = bounds.Width;
          bounds.Width = info.sizeTitle;
          if (info.bAxis2)
          {
            bounds.X = info.xyAxis;
            Point3D top = new Point3D(bounds.X, bounds.Y, info.zAxis);
            Point3D bottom = new Point3D(bounds.X, bounds.Bottom, info.zAxis);
            Point ptTop = paint.m_engine3D.Project(ref top);
            Point ptBottom = paint.m_engine3D.Project(ref bottom);
            bounds.X = ptTop.X + width - bounds.Width;
            bounds.Y = ptTop.Y;
            bounds.Height = ptBottom.Y - ptTop.Y;
          }
          else
          {
            bounds.X = info.xyAxis - width;
            Point3D top = new Point3D(bounds.X + width, bounds.Y, info.zAxis);
            Point3D bottom = new Point3D(bounds.X + width, bounds.Bottom, info.zAxis);
            Point ptTop = paint.m_engine3D.Project(ref top);
            Point ptBottom = paint.m_engine3D.Project(ref bottom);
            bounds.X = ptTop.X - width;
            bounds.Y = ptTop.Y;
            bounds.Height = ptBottom.Y - ptTop.Y;
          }
        }
        // Runs after any 3D adjustment: a secondary axis aligns the strip to the right edge, and a
        // primary one indents it by nSeparation from the left.
        if (info.bAxis2)
          bounds.X = bounds.Right - info.sizeTitle - info.nSeparation + 1;
        else
          bounds.X += info.nSeparation;
        bounds.Width = info.sizeTitle;
      }
      return bounds;
    }

    /// <summary>
    /// Docks the title from the axis side: a horizontal axis docks Top on the far side and Bottom
    /// otherwise, and a vertical axis docks Left in both cases. AutoDock is cleared around the
    /// assignment and set again afterwards.
    /// </summary>
    void ApplyTitleDock(ScaleInfoBase scaleInfo)
    {
      if (null != this.title)
      {
        this.title.Flags &= ~TitleFlags.AutoDock;
        if (this.IsFarSide(scaleInfo))
        {
          this.title.Dock = this.IsHorizontal(scaleInfo) ? DockArea.Top : DockArea.Left;
        }
        else
        {
          this.title.Dock = this.IsHorizontal(scaleInfo) ? DockArea.Bottom : DockArea.Left;
        }
        this.title.Flags |= TitleFlags.AutoDock;
      }
    }

    /// <summary>
    /// Paints each section with its own highlight state; sections are not painted during detection.
    /// </summary>
    internal void PaintSections(GalleryPaintMark paint)
    {
      if (!paint.m_bDetecting)
      {
        if (this.sections != null)
          foreach (AxisSection section in this.sections)
          {
            HighlightState state;
            HighlightState textState;
            section.GetHighlightState(paint, out state, out textState);
            section.Paint(paint, this, state);
          }
      }
    }

    /// <summary>
    /// Conditional means calls to this method are removed unless SERVER is defined where they are
    /// compiled. The transparent fills are tagged with CurrentObject, so empty axis area still maps
    /// to this axis.
    /// </summary>
    [Conditional("SERVER")]
    private void PaintBackground(GalleryPaintMark paint, Rectangle[] rects, ref AxisPaintInfo info)
    {
      IGraphicsEx gr = paint.m_gx;
      if (null == this.sections || 0 == this.sections.Count)
      {
        gr.CurrentObject = this;
        if (paint.IsFlag(AttributesFlags.Show3D))
        {
          // fill a transparent polygon over the axis area
          // so the transparent area can be hit test
          Point3D[] pts = new Point3D[]
              {
                new Point3D(areaBounds.X, areaBounds.Y, info.zAxis), new Point3D(areaBounds.Right, areaBounds.Y, info.zAxis),
                new Point3D(areaBounds.Right, areaBounds.Bottom, info.zAxis), new Point3D(areaBounds.X, areaBounds.Bottom, info.zAxis)
              };
          paint.m_engine3D.Polygon3D(paint.m_gx, pts, 4, Brushes.Transparent, null);
        }
        else
        {
          gr.FillRectangle(Brushes.Transparent, this.areaBounds);
        }
        gr.CurrentObject = null;
      }
      // rects[5] is the scroll bar area, tagged to this axis the same way.
      if (info.scrollBarVisible)
      {
        gr.CurrentObject = this;
        this.PaintScrollBarArea(paint, rects[5], ref info);
        gr.CurrentObject = null;
      }
    }

    /// <summary>
    /// With customGridOnly set, only custom grid items are searched. Otherwise the axis is painted
    /// in detecting mode with all parts requested, and the result bits decide what was hit.
    /// </summary>
    internal IUIObject HitTest(GalleryPaintMark paint, int x, int y, Rectangle[] rects, ref RepaintFlags flags, bool customGridOnly)
    {
      AxisSection section;

      this.hitDetected = false;
      if (customGridOnly)
      {
        if (null != this.customGridLines)
          return this.customGridLines.FindUIObject(paint, this, false);
        return null;
      }

      AxisPaint paintRet = this.PaintAxis(paint, rects, ref flags, AxisPaint.Axis | AxisPaint.Grid | AxisPaint.Labels | AxisPaint.Title | AxisPaint.CustomGrid | AxisPaint.Before, out section);
      // A result without Detected means no value lookup: the title is returned if After is set,
      // and the axis itself if Before is set.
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

      if (IsHorizontal(paint.m_scaleInfo))
      {
        desp = x;
      }
      else
      {
        desp = y;
      }
      // The pixel along the axis direction becomes a value; with a visible wall it shifts by half
      // a unit to fit the column-centred layout.
      double val = this.PixelToValue(desp);

      if (this.IsWallVisible(paint.m_scaleInfo.m_bUseXData))
      {
        val -= 0.5;
      }

      // The snap step is minorStep, or labelOffset when minorStep is zero.
      double real;
      if (0d != minorStep)
        real = minorStep;
      else
        real = labelOffset;
      // Truncates to whole steps. Example with val 7.3, rangeMin 0 and step 2: 3.65 becomes 3, so
      // dif is 6. val becomes 6 only if 6 maps back to exactly the same pixel.
      dif = (int)((val - rangeMin) / real);
      dif *= real;
      dif += rangeMin;
      if (this.ValueToPixel(dif) == desp)
        val = dif;

      // Kept for LastHitValue. A section hit returns the section; otherwise the axis is returned.
      this.contextValue = val;
      if (null == section)
        return this;
      return section;
    }

    /// <summary>
    /// These return the computed range, not the user-set dataMin.
    /// </summary>
    internal double ValidatedMin { get { return rangeMin; } }
    internal double ValidatedMax { get { return rangeMax; } }

    internal double LastHitValue { get { return contextValue; } }

    /// <summary>
    /// Exchanges label collections with the caller. The caller gets the current Labels and
    /// KeyLabels, and the axis takes the caller's ones. The properties are read before the fields
    /// are overwritten, so the old collections are not lost.
    /// </summary>
    internal void SwapLabelCollections(ref ILabelCollection labels, ref ILabelCollection keyLabels)
    {
      ILabelCollection lbl = labels, key = keyLabels;
      labels = this.Labels;
      keyLabels = this.KeyLabels;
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

    /// <summary>
    /// Empties and drops both label collections, then requests a plot repaint. The primary X axis
    /// adds extra repaint flags.
    /// </summary>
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

    /// <summary>
    /// Positive or negative double.MaxValue serves as the marker for an unset bound.
    /// </summary>
    bool IsValidValue(double value)
    {
      return value != double.MaxValue && value != -double.MaxValue;
    }

    /// <summary>
    /// Setting a real value fixes the minimum and turns AutoScale off. Setting either MaxValue
    /// marker stores double.MaxValue and turns AutoScale back on. Labels are repainted after every
    /// set, and a design repaint happens only in design mode.
    /// </summary>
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
          this.dataMin = double.MaxValue;
          this.axisStyles |= AxisStyles.AutoScale;
        }
        if (Ambient != null && Ambient.DesignMode)
          Repaint(RepaintFlags.Design);
        this.RepaintLabels();
      }
    }
  }
}
