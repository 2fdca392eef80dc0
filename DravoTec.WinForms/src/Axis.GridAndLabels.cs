/*
 * Paints an axis's tick marks, grid lines, interlaced bands and labels by walking data values
 * across the axis range, asking the axis data object for the next step at every tick. When a
 * separate minor step exists, a minor pass runs first and a major pass with labels follows;
 * otherwise only the major pass runs. Grid and tick attributes are reread into the shared
 * SectionAttributes for each pass. Edge checks, offsets, the detection flag and the last painted
 * coordinates are written back into the AxisPaintInfo passed by reference.
 */
namespace DravoTec.WinForms
{
  using System;
  using System.Drawing;

  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;

  public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
  {
    #region Public methods

    /// <summary>
    /// Reads the graphics, scale info and style flags straight from the GalleryPaintMark cast of
    /// pmb, so pmb must be that type.
    /// </summary>
    void PaintGridAndLabels(
      PaintMarkBase pmb, 
      Rectangle[] rcBounds, 
      RepaintFlags repaintFlags,
      AxisPaint paint,
      ref SectionAttributes attr, 
      ref AxisPaintInfo axisPaint, 
      double minData, 
      double maxData)
    {
      // THE AXIS PAINT ALGORITHM
      GalleryPaintMark chart = pmb as GalleryPaintMark;
      IGraphicsEx gx = chart.m_gx;
      ScaleInfoBase scaleInfo = chart.m_scaleInfo;

      bool bin_3d = chart.IsFlag(AttributesFlags.Show3D);
      SmoothFlags smooth = gx.Smooth;

      // When true, ticks are drawn even at the start edge of the bounds rectangle. That holds for
      // axes style zero, for 3D with Math style, or when the repaint flags name the side this axis
      // is on.
      bool bSkipStartCheck;
      if (chart.m_axesStyle == 0)
        bSkipStartCheck = true;
      else
        bSkipStartCheck = bin_3d && (chart.m_axesStyle == AxesStyle.Math);

      Int32 xx = 0, yy = 0;

      if (axisPaint.bHorz)
      {
        if (axisPaint.bAxis2)
        {
          // For a horizontal axis, the Top flag matches the secondary axis and Bottom matches the
          // primary one.
          if ((repaintFlags & RepaintFlags.Top) != 0)
            bSkipStartCheck = true;
        }
        else if ((repaintFlags & RepaintFlags.Bottom) != 0)
          bSkipStartCheck = true;

        yy = axisPaint.xyAxis;
        axisPaint.yGap = axisPaint.nGap;
        // The label gap grows by the wall thickness in 3D when this axis is first in its group, is
        // off the wall plane and the wall is nonzero; otherwise it grows by the tick length.
        if (bin_3d && axisPaint.zAxis != scaleInfo.m_zWall && axisPaint.bFirstInGroup && axisPaint.nWall != 0)
          axisPaint.yGap += axisPaint.nWall;
        else
          axisPaint.yGap += axisPaint.nTick;
      }
      else
      {                    // HORIZONTAL BAR OR Y AXIS
        if (axisPaint.bAxis2)
        {                   // right y axis
          if ((repaintFlags & RepaintFlags.Right) != 0)
            bSkipStartCheck = true;
        }
        else if ((repaintFlags & RepaintFlags.Left) != 0)
          bSkipStartCheck = true;

        xx = axisPaint.xyAxis;
        axisPaint.xGap = axisPaint.nGap;
        // On a vertical axis the wall thickness is subtracted, signed by m_x3DSig.
        if (bin_3d && axisPaint.zAxis != scaleInfo.m_zWall && axisPaint.bFirstInGroup && axisPaint.nWall != 0)
          axisPaint.xGap -= scaleInfo.m_x3DSig * axisPaint.nWall;
        else
          axisPaint.xGap += axisPaint.nTick;
      }

      // Math style also skips the end check; NoBorder turns both edge checks back on.
      bool bSkipEndCheck = bSkipStartCheck || chart.m_axesStyle == AxesStyle.Math;
      if ((paint & AxisPaint.NoBorder) != 0)
      {
        bSkipStartCheck = false;
        bSkipEndCheck = false;
      }

      // With the wall visible, ticks fall half a unit off the data, between categories. For data
      // 0..10, the walk starts at 0.5 and maxData becomes 9.5.
      bool bScrollbar = IsWallVisible(scaleInfo.m_bUseXData);
      double shift = 0;
      if (bScrollbar)
      {
        shift = 0.5;
        maxData -= shift;
      }

      // With no distinct minor step, only the major pass runs; otherwise the minor pass runs first
      // and the bottom of the loop switches to major.
      bool bMajor = minorStep == labelOffset || minorStep == 0;
      bool bRepeat = true;

      do
      {
        bool bLabels;
        int fixedCount;
        double step;
        GridLine grid;

        if (bMajor)
        {
          // Only the major pass draws labels, and only when text isn't hidden and the caller asked
          // for labels.
          bLabels = (axisStyles & AxisStyles.HideText) == 0 && (paint & AxisPaint.Labels) != 0;
          fixedCount = firstLabel;
          step = labelOffset;
          grid = Grids.Major;
          bRepeat = false;
        }
        else
        {
          bLabels = false;
          fixedCount = 0;
          step = minorStep;
          grid = Grids.Minor;
        }

        attr.ReadGridInfo(chart, grid, axisPaint.highlightGridState);
        attr.major = bMajor;

        if (chart.m_bDetecting)
          attr.showGrid = false;

        // The grid belongs to the back phase unless GridFront is set, then to the front phase; the
        // other phase suppresses it.
        if (axisPaint.back)
        {
          if ((axisStyles & AxisStyles.GridFront) != 0)
            attr.showGrid = false;
        }
        else if ((axisStyles & AxisStyles.GridFront) == 0)
          attr.showGrid = false;

        axisPaint.lastLabelIndex = -1;
        axisPaint.labelOffset = 0;

        if ((paint & AxisPaint.NoBorder) != 0)
          attr.showGrid = false;

        int realTimeOffset = 0;
        double round = 0;
        if (bScrollbar)
        {
          round = shift;
          realTimeOffset = scaleInfo.m_data.RealTimeDataOffset;
          axisPaint.labelOffset = scaleInfo.m_data.RealTimeLabelOffset;
        }

        // With a positive zero break, the walk starts at 0 going up and later reverses to go down.
        bool zeroBreak = IsZeroBreakPositive();
        double value = zeroBreak ? 0 : minData + shift;
        bool centered = bMajor && (axisStyles & AxisStyles.Centered) != 0;

        double minLog = ToLogValue(zeroBreak ? 0 : axisPaint.paintMin + shift);
        // The first step is clamped to non-negative, and the call may change centered.
        step = Math.Max(axisData.GetNextLabelTick(ToLogValue(value), minLog, step, ref centered), 0);

        bool fitEnds = (axisStyles & AxisStyles.ShowEnds) != 0 || centered;

        int szTic = axisPaint.nTick;
        // Minor ticks are half length; integer division turns 5 into 2.
        if (!bMajor)
          szTic /= 2;

        axisPaint.gridOffset = 0;
        if (centered)
        {
          if (bScrollbar)
            axisPaint.gridOffset = shift;

          if (((axisStyles & AxisStyles.LongTick) != 0) && bMajor && !chart.m_rotatedView)
          {
            // Long ticks extend by the label size in the direction of the tick's sign.
            if (axisPaint.nTick >= 0)
              szTic += axisPaint.labelPixels;
            else
              szTic -= axisPaint.labelPixels;
          }
        }

        // On a linear axis, firstLabel fixes the first step: firstLabel 3 with minorStep 2 gives
        // 6, or 5 with the scrollbar.
        if (logBase == 0 && fixedCount != 0)
        {
          double fixedStep = fixedCount;
          if (minorStep > 0)
            fixedStep *= minorStep;

          if (bScrollbar)
            step = fixedStep - 1;
          else
            step = fixedStep;
        }

        axisPaint.dataOffset = 0;
        if (bScrollbar && realTimeOffset != 0)
        {    // round data
          // dataOffset is (realTimeOffset - labelOffset) floored modulo the label step. With
          // offset 7, labelOffset 0 and step 5, dataOffset is 2. Since r is 2, the step grows by 3
          // so ticks stay on multiples of 5 as real-time data scrolls.
          double absStep = Math.Abs(labelOffset);
          axisPaint.dataOffset = realTimeOffset - axisPaint.labelOffset - GeometryHelper.FloorTolerant((realTimeOffset - axisPaint.labelOffset) / absStep) * absStep;
          int r = (int)(realTimeOffset - GeometryHelper.FloorTolerant(realTimeOffset / absStep) * absStep);
          if (r != 0)
            step += absStep - r;
        }

        // The walk begins one step past the start; the start itself is only reached through the
        // min clamp below.
        value += step;
        // index counts ticks for interlace parity and labeling; it restarts at 1 when the walk
        // reverses.
        int index = (int)(minData + shift);

        if (sections != null)
          sections.Reset(false);

        int pixel = 0;
        int firstPixel = centered ? ValueToPixel(minData) : 0;
        int lastPixel = firstPixel;
        bool minAdjusted = false;
        bool maxAdjusted = false;
        int direction = 1;
        bool first = true;

        while (true)
        {
          // A tolerance of a thousandth of the step, signed by direction, keeps accumulated
          // rounding from dropping the last tick. A step of 0.1 gives 0.0001.
          double tolerance = direction * (step / 1000d);
          bool forceLabel = false;

          if (value > maxData + tolerance)
          {
            // With fitEnds, an overshoot is clamped once to maxData and its label forced, unless
            // the previous tick already sat exactly on maxData.
            if (fitEnds && !maxAdjusted && value != maxData + step)
            {
              step = maxData - (value - step);
              maxAdjusted = true;
              value = maxData;
              lastPixel = pixel;
              forceLabel = true;
            }
            else
            {
              // Past the top with a zero break, the walk restarts at -step going down and sections
              // are reset for the negative side.
              if (!zeroBreak)
                break;

              value = -step;
              step = -step;
              direction = -1;
              index = 1;
              if (sections != null)
              {
                sections.RestoreAttributes(ref attr);
                sections.Reset(true);
              }
              continue;
            }
          }

          if (value < minData - tolerance)
          {
            // Below the minimum, fitEnds clamps once to minData; otherwise the walk ends.
            if (!fitEnds || minAdjusted || value == minData + step)
              break;

            value = minData;
            minAdjusted = true;
            lastPixel = pixel;
            forceLabel = true;
          }

          double labelShift = axisPaint.dataOffset;
          double sectionValue = value + axisPaint.labelOffset + axisPaint.dataOffset;
          bool clipLabel;
          bool showLabel;
          // ProcessTicks gives the next step, which is clamped to non-negative and signed by
          // direction. It also reports clipping and visibility and may adjust sectionValue, which
          // is then scaled by labelValue / baseLine.
          double nextStep = direction * Math.Max(axisData.ProcessTicks(value, maxData, out clipLabel, out showLabel, ref sectionValue), 0);
          sectionValue = sectionValue * labelValue / baseLine;

          if (sections != null)
            axisPaint.axisSection = sections.NextSection(chart, this, bMajor, sectionValue, ref attr);

          bool hasTicks = attr.tickMark != TickMark.None;
          bool bInterlaced = bMajor && attr.interlaced && axisPaint.back && !chart.m_bDetecting;

          // Every other band is shaded. Parity is taken against realTimeOffset so shading stays
          // with the same data as it scrolls. Band ends are passed low to high in both walk
          // directions.
          if (bInterlaced && (index & 1) != (realTimeOffset & 1))
          {                        // shade interlaced area
            Brush interlaced = new SolidBrush(attr.colorInterlaced);
            if (direction < 0)
              chart.FillAxisBand(interlaced, attr.colorInterlaced, value + nextStep + axisPaint.gridOffset, value + axisPaint.gridOffset, this);
            else
              chart.FillAxisBand(interlaced, attr.colorInterlaced, value + axisPaint.gridOffset, value + axisPaint.gridOffset + nextStep, this);
            interlaced.Dispose();
          }

          object old = gx.CurrentObject;
          gx.CurrentObject = null;

          pixel = ValueToPixel(scaleInfo, value + axisPaint.gridOffset);

          // Dashed lines are drawn unsmoothed; the saved smoothing is restored right after.
          if (attr.dashLine)
            gx.Smooth = SmoothFlags.None;

          if (axisPaint.bHorz)
          {
            xx = pixel;
            // Ticks are kept one pixel inside the bounds unless an edge check is skipped. On
            // vertical axes, endInset and bottomPadding narrow the range further.
            if ((hasTicks || attr.showGrid) &&
              (bSkipEndCheck || xx < rcBounds[axisPaint.nRectangleIndex].Right - 1) &&
              (bSkipStartCheck || xx > rcBounds[axisPaint.nRectangleIndex].Left + 1))
              DrawOppositeTickMarks(chart, ref axisPaint, xx, ref attr, szTic);
          }
          else
          {
            yy = pixel;
            if ((hasTicks || attr.showGrid) &&
              (bSkipEndCheck || yy > rcBounds[axisPaint.nRectangleIndex].Top + endInset + 1) &&
              (bSkipStartCheck || yy < rcBounds[axisPaint.nRectangleIndex].Bottom - bottomPadding - 1))
              DrawTickMarks(chart, ref axisPaint, yy, ref attr, szTic);
          }

          if (attr.dashLine)
            gx.Smooth = smooth;

          if (centered)
          {
            // Centered labels sit half a step back, between ticks. The first label moves back
            // another half unit with the scrollbar, is forced when the step is nonzero, and is
            // hidden otherwise.
            labelShift -= step / 2d - round;
            if (first)
            {
              if (bScrollbar)
                labelShift -= shift;
              else if (step != 0)
                forceLabel = true;
              else
                showLabel = false;
            }
          }

          gx.CurrentObject = old; // restore

          if (bLabels && showLabel &&
            (labelShift == 0 || value + labelShift <= maxData || value + labelShift >= minData))
          {
            // Clipped labels with custom grid values get their rectangle resized to the current
            // step.
            if (axisPaint.clipped && customGridValues != null)
            {
              Size size = GetRotatedSize(step, axisPaint.clipped, axisPaint.bHorz, axisPaint.useTwoLevels, axisPaint.szLabel);
              axisPaint.rcLabel = GetAlignedRectangle(axisPaint.alignment, axisPaint.lineAlignment, size);
            }

            PaintLabel(chart, ref axisPaint, xx, yy, ref attr, value, index, pixel, ref lastPixel, ref firstPixel, forceLabel, labelShift, sectionValue, clipLabel);

            // During hit detection, the walk stops at the first hit and reports it through
            // axisPaintRet.
            if (chart.m_bDetecting && chart.DetectCheck())
            {
              axisPaint.axisPaintRet |= AxisPaint.Detected;
              break;
            }
          }

          index++;
          step = nextStep;
          value += step;
          first = false;
        }

        // Section attributes are restored and the grid pen is disposed, since each pass rereads
        // them.
        if (sections != null)
          sections.RestoreAttributes(ref attr);

        if (attr.penGrid != null)
          attr.penGrid.Dispose();

        bMajor = true;
      }
      while (bRepeat);

      // Reports the coordinates of the last tick painted.
      axisPaint.xAct = xx;
      axisPaint.yAct = yy;
    }

    #endregion Public methods
  }
}
