/*
 * Chooses axis label and minor-tick steps, converts between axis values and pixels (optionally on
 * a log scale), widens the data range as values arrive, and works out which chart margin the axis
 * occupies. CalculateStep picks the value span, has FitStepToPixels adjust it, then calls
 * LayoutLabels; for auto-layout horizontal axes it retries LayoutLabels under each orientation set
 * by ApplyLabelLayout. Steps are stored negated in labelOffset and minorStep. ValueToPixel and
 * PixelToValue use the pixelsPerUnit left by the last UpdateScaleFactor call, together with
 * adjustedMin and the bottomPadding set by SetMargins.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
namespace DravoTec.WinForms
{
   public abstract partial class Axis
   {
      /// <summary>
      /// Computes labelOffset and minorStep only for visible auto-step axes with a valid rangeMin;
      /// each other case returns early and leaves them untouched, except that a negative minorStep
      /// is first reset to 0.
      /// </summary>
      [Browsable(false)]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void CalculateStep(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo, IGraphicsEx gx, int availableSpace, bool processPane)
      {
         if (this.minorStep <= 0.0)
         {
            this.minorStep = 0.0;
         }
         if ((this.axisStyles & AxisStyles.Hide) != AxisStyles.None)
         {
            return;
         }
         if (!this.IsAutoStep)
         {
            return;
         }
         if (!this.IsValidValue(this.rangeMin))
         {
            return;
         }
         // On a log axis the step is the power of logBase at or below rangeMin: base 10 and
         // rangeMin 250 give log 2.39, floor 2, labelOffset -100.
         if (this.logBase != 0.0)
         {
            this.labelOffset = -Math.Pow(this.logBase, Math.Floor(this.ToLogValue(this.rangeMin)));
            return;
         }
         if (processPane)
         {
            availableSpace -= this.bottomPadding + this.endInset;
         }
         if (this.axisData == null)
         {
            this.UpdateAxisData(scaleInfo);
         }
         double range;
         // The data span is used only when axisData relies on it and scrolling is not driven by
         // adjustedMin/adjustedMax; that branch takes no absolute value, so dataMax below dataMin
         // gives a negative range.
         if (!this.axisData.UsesDataRange() || this.calculateScrollFromMinMax)
         {
            if (this.calculateScrollFromMinMax)
            {
               range = Math.Abs(this.adjustedMax - this.adjustedMin);
            }
            else
            {
               range = Math.Abs(this.rangeMax - this.rangeMin);
            }
         }
         else
         {
            if (!this.IsValidValue(this.dataMax) || !this.IsValidValue(this.dataMin))
            {
               return;
            }
            range = this.dataMax - this.dataMin;
         }
         // No usable space: the whole span becomes a single step.
         if (availableSpace < 0)
         {
            this.labelOffset = -Math.Abs(range);
            return;
         }
         range = this.FitStepToPixels(scaleInfo, range, availableSpace);
         if (range == 0.0)
         {
            this.labelOffset = 0.0;
            return;
         }
         Size size;
         ILabelCollection labels = this.GetLabelExtent(gx, false, out size);
         bool hasLabels = !labels.IsEmpty;
         // Saved so that a repaint is requested only if the layout trials leave the styles or
         // angle changed.
         AxisStyles oldAxisStyles = this.axisStyles;
         int oldRotateText = this.labelAngle;
         if ((this.axisStyles & AxisStyles.AutoLabelLayout) != AxisStyles.None)
         {
            this.ApplyLabelLayout(LabelOrientation.Horizontal);
         }
         this.LayoutLabels(scaleInfo, range, availableSpace, size, hasLabels);
         if (!this.IsHorizontal(scaleInfo) || (this.axisStyles & AxisStyles.AutoLabelLayout) == AxisStyles.None || !hasLabels)
         {
            return;
         }
         LabelOrientation bestLayout = LabelOrientation.Horizontal;
         // Tries TwoLevels, Angled and Vertical in enum order. A layout is chosen when its step is
         // smaller than the step from the layout tried just before it, so a smaller step means
         // labels fit more densely.
         for (LabelOrientation layout = LabelOrientation.TwoLevels; layout <= LabelOrientation.Vertical; layout++)
         {
            double previousStep = Math.Abs(this.labelOffset);
            this.ApplyLabelLayout(layout);
            this.LayoutLabels(scaleInfo, range, availableSpace, size, hasLabels);
            if (Math.Abs(this.labelOffset) < previousStep)
            {
               bestLayout = layout;
            }
         }
         this.ApplyLabelLayout(bestLayout);
         if (this.axisStyles != oldAxisStyles || this.labelAngle != oldRotateText)
         {
            this.Repaint(this.repaintFlags);
         }
      }
      /// <summary>
      /// Turns a value span and a pixel length into a label step. It counts how many measured
      /// labels fit in the length and divides the span by that count, then rounds the result up to
      /// multiples of baseLine and labelValue.
      /// </summary>
      private void LayoutLabels(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo, double range, int pixels, System.Drawing.Size labelSize, bool hasLabels)
      {
         bool horizontal = this.IsHorizontal(scaleInfo);
         int gap = scaleInfo.LogicalToPhysical((int)this.Font.Size);
         // With two label rows each row needs only every other slot, so the usable length doubles
         // and the gap halves; rotated horizontal views are excluded.
         if ((this.axisStyles & AxisStyles.Show2Levels) != AxisStyles.None && !(scaleInfo.m_rotatedView && horizontal))
         {
            pixels *= 2;
            gap /= 2;
         }
         labelSize.Width += gap;
         labelSize.Height = (int)(labelSize.Height * this.heightFactor);
         if (this.labelAngle != 0)
         {
            RotateSize(horizontal, ref labelSize, this.labelAngle);
         }
         int labelCount;
         // In a rotated 3D view the axis length is projected to screen space, and the label count
         // comes from the projected horizontal extent, or from whichever of the horizontal and
         // vertical extents fits more labels.
         if (scaleInfo.m_rotatedView)
         {
            Point3D point = default(Point3D);
            Point origin = scaleInfo.m_engine3D.Project(ref point);
            if (horizontal)
            {
               point.x = pixels;
            }
            else
            {
               point.y = pixels;
            }
            Point end = scaleInfo.m_engine3D.Project(ref point);
            labelCount = Math.Abs(end.X - origin.X) / labelSize.Width;
            if (!horizontal || (this.axisStyles & AxisStyles.RotateText) == AxisStyles.None)
            {
               int verticalCount = Math.Abs(end.Y - origin.Y) / labelSize.Height;
               labelCount = Math.Max(verticalCount, labelCount);
            }
         }
         else
         {
            labelCount = pixels / (horizontal ? labelSize.Width : labelSize.Height);
         }
         // For example, range 100 over 400 pixels with 50-pixel labels gives 8 labels and a step
         // of 12.5, which is then raised to labelSpacing if that is larger. Max(…,1) avoids
         // dividing by zero when no label fits.
         double minStep = Math.Abs(range / Math.Max(labelCount, 1));
         minStep = Math.Max(minStep, this.labelSpacing);
         double step = minStep;
         // Only automatic numeric labels are rounded by axisData; explicit label collections keep
         // the raw step.
         if (!hasLabels && (this.axisStyles & AxisStyles.RoundStep) != AxisStyles.None)
         {
            this.axisData.ComputeStep(range, ref step, ref minStep);
         }
         if (step == 0.0)
         {
            // A zero step marks both steps as -1.
            this.minorStep = this.labelOffset = -1.0;
            return;
         }
         if (this.baseLine != 1.0)
         {
            // Rounds up to a multiple of baseLine: step 12.5 with baseLine 5 gives ceiling(2.5) =
            // 3, so 15.
            step = GeometryHelper.CeilingTolerant(step / this.baseLine) * this.baseLine;
         }
         if (hasLabels || this.labelValue != 1.0)
         {
            minStep = step = GeometryHelper.CeilingTolerant(step / this.labelValue) * this.labelValue;
         }
         this.labelOffset = -step;
         // A positive minorStep is kept as set; otherwise it follows the unrounded minimum step,
         // or the rounded step when the labelValue rounding applied.
         if (this.minorStep <= 0.0)
         {
            this.minorStep = -minStep;
         }
      }
      /// <summary>
      /// Holds the margin flags computed by UpdateMarginFlags.
      /// </summary>
      internal DravoTec.WinForms.Internal.RepaintFlags AffectedMargins
      {
         get
         {
            return this.repaintFlags;
         }
      }
      /// <summary>
      /// The label layouts CalculateStep tries, in the order it tries them.
      /// </summary>
      private enum LabelOrientation
      {
         Horizontal,
         TwoLevels,
         Angled,
         Vertical
      }
      private void ApplyLabelLayout(LabelOrientation layout)
      {
         switch (layout)
         {
            case LabelOrientation.TwoLevels:
               this.axisStyles |= AxisStyles.Show2Levels;
               this.labelAngle = 0;
               return;
            case LabelOrientation.Horizontal:
               this.axisStyles &= ~AxisStyles.Show2Levels;
               this.labelAngle = 0;
               return;
            case LabelOrientation.Angled:
               this.axisStyles &= ~AxisStyles.Show2Levels;
               this.labelAngle = 45;
               return;
            case LabelOrientation.Vertical:
               this.axisStyles &= ~AxisStyles.Show2Levels;
               this.labelAngle = 90;
               return;
         }
      }
      /// <summary>
      /// Swaps both the min/max pairs so that, on an inverted axis, dataMin holds the larger bound.
      /// </summary>
      private void NormalizeRanges()
      {
         ChartHelpers.Swap(ref this.dataMin, ref this.dataMax);
         ChartHelpers.Swap(ref this.rangeMin, ref this.rangeMax);
      }
      /// <summary>
      /// Widens the data range to include dVal on auto-scaled axes, returning true if either bound
      /// moved. Hidden values and non-auto-scaled axes leave the range unchanged and return false.
      /// </summary>
      internal bool ExtendRange(double dVal)
      {
         bool result = false;
         if ((this.axisStyles & AxisStyles.AutoScale) == AxisStyles.None)
         {
            return false;
         }
         if (DataValues.IsHiddenValue(dVal))
         {
            return false;
         }
         // Inverted axes keep dataMin as the upper and dataMax as the lower bound, so the pair is
         // swapped into that order first when it is in ascending order or dataMin still equals
         // double.MaxValue.
         if ((this.axisStyles & AxisStyles.Inverted) != AxisStyles.None)
         {
            if (this.dataMin < this.dataMax || this.dataMin == double.MaxValue)
            {
               this.NormalizeRanges();
            }
            if (dVal < this.dataMax)
            {
               this.dataMax = dVal;
               result = true;
            }
            if (dVal > this.dataMin)
            {
               this.dataMin = dVal;
               result = true;
            }
            return result;
         }
         if (dVal < this.dataMin)
         {
            this.dataMin = dVal;
            result = true;
         }
         if (dVal > this.dataMax)
         {
            this.dataMax = dVal;
            result = true;
         }
         return result;
      }
      /// <summary>
      /// Prefers the alternate format whenever one is set.
      /// </summary>
      internal ValueFormat GetActiveValueFormat()
      {
         if (this.altValueFormat != null)
         {
            return this.altValueFormat;
         }
         return this.valueFormat;
      }
      /// <summary>
      /// Without showOutsideValuesAlways the bounds come back in the axis's internal (log) units
      /// and unordered; with it they are converted to real values and returned low first.
      /// </summary>
      internal void GetScaleRange(out double valImageMinLimit, out double valImageMaxLimit, bool showOutsideValuesAlways)
      {
         if (!showOutsideValuesAlways)
         {
            valImageMinLimit = this.adjustedMin;
            valImageMaxLimit = this.adjustedMax;
            return;
         }
         if (this.adjustedMin < this.adjustedMax)
         {
            valImageMinLimit = this.FromLogValue(this.adjustedMin);
            valImageMaxLimit = this.FromLogValue(this.adjustedMax);
            return;
         }
         valImageMinLimit = this.FromLogValue(this.adjustedMax);
         valImageMaxLimit = this.FromLogValue(this.adjustedMin);
      }
      /// <summary>
      /// pixelsPerUnit falls back to 1.0 when rangeMin is unset (double.MaxValue) or the span is
      /// zero, avoiding division by zero. For example, 400 pixels over 0 to 100 gives 4.
      /// </summary>
      private void UpdateScaleFactor(int pixels, bool excludeMargins)
      {
         if (excludeMargins)
         {
            pixels -= this.bottomPadding + this.endInset;
         }
         this.pixelsPerUnit = (this.rangeMin == double.MaxValue || this.adjustedMax == this.adjustedMin) ? 1.0 : (pixels / (this.adjustedMax - this.adjustedMin));
      }
      protected internal virtual int ValueToPixel(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo, double dValue)
      {
         // The 0.5 rounds the later int truncation; clamping to about ±2^30 keeps the cast and the
         // additions below inside int range.
         double num = (this.ToLogValue(dValue) - this.adjustedMin) * this.pixelsPerUnit + 0.5;
         if (num > 1073741823.0)
         {
            num = 1073741823.0;
         }
         else if (num < -1073741824.0)
         {
            num = -1073741824.0;
         }
         // Example: value 25, adjustedMin 0, 4 pixels per unit and padding 10 give 110.5, which
         // becomes 110, then 160 on an X axis starting at pixel 50 with sign 1.
         num += (double)this.bottomPadding;
         if (this.isYAxis)
         {
            return scaleInfo.m_minYPix + scaleInfo.m_ySign * (int)num;
         }
         return scaleInfo.m_minXPix + scaleInfo.m_xSign * (int)num;
      }
      /// <summary>
      /// Maps a pixel back to a value. It removes the pixel origin and the padding offset, divides
      /// by pixelsPerUnit times the axis direction sign, adds adjustedMin, and leaves log space
      /// through FromLogValue.
      /// </summary>
      protected internal virtual double PixelToValue(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo, int xyPixel)
      {
         double value;
         if (this.isYAxis)
         {
            value = (xyPixel - scaleInfo.m_minYPix - scaleInfo.m_ySign * this.bottomPadding) / (this.pixelsPerUnit * scaleInfo.m_ySign) + this.adjustedMin;
         }
         else
         {
            value = (xyPixel - scaleInfo.m_minXPix + scaleInfo.m_ySign * this.bottomPadding) / (this.pixelsPerUnit * scaleInfo.m_xSign) + this.adjustedMin;
         }
         return this.FromLogValue(value);
      }
      /// <summary>
      /// A logBase of 0 means a linear axis, so values pass through unchanged.
      /// </summary>
      internal double FromLogValue(double value)
      {
         if (this.logBase == 0.0)
         {
            return value;
         }
         if (this.logBase == Math.E)
         {
            return Math.Exp(value);
         }
         return Math.Pow(this.logBase, value);
      }
      internal double ToLogValue(double val)
      {
         if (this.logBase == 0.0)
         {
            return val;
         }
         // Logarithms of zero or negative values are undefined, so they map to minus the format's
         // decimal count; with 2 decimals that is -2, which is 0.01 on base 10.
         if (val <= 0.0)
         {
            return -this.valueFormat.Decimals;
         }
         if (this.logBase == 10.0)
         {
            return Math.Log10(val);
         }
         if (this.logBase == Math.E)
         {
            return Math.Log(val);
         }
         return ChartHelpers.LogBase(val, this.logBase);
      }
      /// <summary>
      /// Horizontal axes sit at the bottom or top and vertical ones at the left or right, depending
      /// on IsFarSide; both value formats receive the same flags.
      /// </summary>
      internal void UpdateMarginFlags(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo)
      {
         bool horizontal = this.IsHorizontal(scaleInfo);
         bool farSide = this.IsFarSide(scaleInfo);
         if (!farSide)
         {
            this.repaintFlags = (horizontal ? DravoTec.WinForms.Internal.RepaintFlags.Bottom : DravoTec.WinForms.Internal.RepaintFlags.Left);
         }
         else
         {
            this.repaintFlags = (horizontal ? DravoTec.WinForms.Internal.RepaintFlags.Top : DravoTec.WinForms.Internal.RepaintFlags.Right);
         }
         this.valueFormat.AffectedMargins = this.repaintFlags;
         if (this.altValueFormat != null)
         {
            this.altValueFormat.AffectedMargins = this.repaintFlags;
         }
      }
      /// <summary>
      /// The low margin offsets the first pixel in ValueToPixel; both margins are subtracted from
      /// the usable length in CalculateStep and UpdateScaleFactor.
      /// </summary>
      private void SetMargins(int lowMargin, int highMargin)
      {
         this.bottomPadding = lowMargin;
         this.endInset = highMargin;
      }
      /// <summary>
      /// Acts only when this axis's margin is among the requested repaint flags; it then shrinks r
      /// by the axis's measured size and lets custom grid lines measure against the reduced
      /// rectangle.
      /// </summary>
      internal void PaintAxis(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo, IGraphicsEx gx, ref Rectangle r, DravoTec.WinForms.Internal.RepaintFlags nRepaint)
      {
         this.UpdateMarginFlags(scaleInfo);
         if ((this.repaintFlags & nRepaint) == 0)
         {
            return;
         }
         this.ApplyScaleBounds(scaleInfo);
         ChartHelpers.ReserveMargin(ref r, this.repaintFlags, this.MeasureAxisSize(scaleInfo, gx));
         if (this.customGridLines != null)
         {
            this.customGridLines.MeasureBounds(scaleInfo, this, nRepaint, ref r, gx);
         }
      }
      private void RepaintLabels()
      {
         this.Repaint(this.repaintFlags | (DravoTec.WinForms.Internal.RepaintFlags)16 | (DravoTec.WinForms.Internal.RepaintFlags)32);
      }
      /// <summary>
      /// An axis without a valid range takes no margin space.
      /// </summary>
      internal int MeasureAxisSize(DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo, IGraphicsEx gx)
      {
         if (!this.HasValidRange())
         {
            return 0;
         }
         System.Drawing.Rectangle[] margins = scaleInfo.GetMarginsArray();
         return this.BuildPaintInfo(scaleInfo, gx, scaleInfo.IsFlag(AttributesFlags.Show3D), margins).adjustedSize;
      }
      /// <summary>
      /// Uses key labels when present and non-empty, otherwise custom labels, unless IgnoreLabels
      /// is set. The result is never null: an empty collection stands in for none.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
      public ILabelCollection GetLabels()
      {
         ILabelCollection result = null;
         if ((this.axisStyles & AxisStyles.IgnoreLabels) == AxisStyles.None)
         {
            bool hasKeyLabels = false;
            result = this.keyLabelCollection;
            if (this.keyLabelCollection != null)
            {
               hasKeyLabels = !this.keyLabelCollection.IsEmpty;
            }
            if (!hasKeyLabels)
            {
               result = this.customLabels;
            }
         }
         if (result == null)
         {
            result = EmptyLabelCollection.Create();
         }
         return result;
      }
      /// <summary>
      /// Measures the widest label text, or a sample numeric label when there are no explicit
      /// labels, and adds 2 pixels of width and 1 of height. The collection is returned so callers
      /// can test whether labels exist.
      /// </summary>
      private ILabelCollection GetLabelExtent(IGraphicsEx gx, bool is3d, out System.Drawing.Size size)
      {
         System.Drawing.Size extent;
         ILabelCollection labels = this.GetLabels();
         if (!labels.IsEmpty)
         {
            bool multiLine;
            extent = labels.GetTextExtent(gx, this.Font, true, out multiLine);
         }
         else
         {
            extent = this.MeasureLabelSize(gx, this.Font, is3d);
         }
         size = new System.Drawing.Size(extent.Width + 2, extent.Height + 1);
         return labels;
      }
      /// <summary>
      /// Falls back to pixmin when valDiff is invalid and returns an empty size if that is invalid
      /// too. The shown number is scaled by labelValue / baseLine: 15 with labelValue 1 and
      /// baseLine 5 is formatted as 3.
      /// </summary>
      private System.Drawing.Size MeasureValueText(IGraphicsEx gx, System.Drawing.Font font, double valDiff, double pixmin, ValueFormat format)
      {
         if (!this.IsValidValue(valDiff))
         {
            valDiff = pixmin;
         }
         if (!this.IsValidValue(valDiff))
         {
            return new System.Drawing.Size(0, 0);
         }
         string text = format.FormatNumber(valDiff * this.labelValue / this.baseLine);
         return gx.MeasureString(text, font).ToSize();
      }
   }
}
