/*
 * Lays out one chart axis. It measures and rotates label boxes, builds the per-paint AxisPaintInfo
 * record from the scale info and a rectangle array, and keeps the scroll window of the axis range.
 * BuildPaintInfo gets the label extent, lets AdjustLabelSize cap its width, then calls RotateSize
 * for angled labels. ApplyScaleBounds sets rangeMin and rangeMax, which the scroll code reads.
 * Recalculate must run UpdateScrollLayout before UpdateScrollPosition, because the second one
 * turns the scrollSize and minLabelSpan computed by the first into adjustedMin and adjustedMax.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
    #region Axis
	public abstract partial class Axis : AxisSectionBase , IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
	{
        #region members
        /// <summary>
        /// Date-time formats go to the overload that takes the format. Otherwise both range ends
        /// are measured and the width and height maxima are taken separately, so the result can
        /// pair one end's width with the other's height.
        /// </summary>
        internal Size MeasureLabelSize(IGraphicsEx gx, Font font, bool active)
		{
			ValueFormat format = active ? this.GetActiveValueFormat() : valueFormat;
			if (format.IsDateTime)
			{
				return this.MeasureLabelSize(gx,font,format);
			}
			Size maxSize=this.MeasureValueText(gx,font,rangeMax,dataMax,format);
			Size minSize=this.MeasureValueText(gx,font,rangeMin,dataMin,format);
			return new Size(Math.Max(minSize.Width,maxSize.Width),Math.Max(minSize.Height,maxSize.Height));
		}

		/// <summary>
		/// Offsets a box of the given size so the origin sits at the requested alignment point.
		/// Near keeps the origin at top-left, Far shifts by the full size, and Center by half. For
		/// example, 40x10 centred both ways gives X=-20 and Y=-5+1=-4.
		/// </summary>
		private static Rectangle GetAlignedRectangle(StringAlignment horizontal, StringAlignment vertical, Size size)
		{
			Rectangle result=new Rectangle(0,0,size.Width,size.Height);
			if (horizontal==StringAlignment.Far)
			{
				result.X=-size.Width;
			}
			else
			{
				if (horizontal==StringAlignment.Center)
				{
					result.X=-size.Width/2;
				}
			}
			if (vertical==StringAlignment.Far)
			{
				result.Y=-size.Height;
			}
			else
			{
				if (vertical==StringAlignment.Center)
				{
					result.Y=-size.Height/2+1;
				}
			}
			return result;
		}

		/// <summary>
		/// With apply false the label size comes back unchanged. Otherwise the dimension along the
		/// axis becomes the pixel span of distance, doubled if asked, and the other dimension comes
		/// from labelSize. Then labelAngle is applied. For example, a horizontal 30 px span,
		/// doubled, with label height 12 gives 60x12 before rotation.
		/// </summary>
		private Size GetRotatedSize(double distance, bool apply, bool horizontal, bool doubled, Size labelSize)
		{
			if (!apply)
			{
				return labelSize;
			}
			// The outer Math.Abs keeps the span non-negative whatever sign DistanceToPixel
			// returns.
			int value=Math.Abs(this.DistanceToPixel(Math.Abs(distance)));
			if (doubled)
			{
				value*=2;
			}
			Size result=new Size();
			if (horizontal)
			{
				result.Width=value;
				result.Height=labelSize.Height;
			}
			else
			{
				result.Height=value;
				result.Width=labelSize.Width;
			}
			RotateSize(horizontal,ref result,this.labelAngle);
			return result;
		}

		/// <summary>
		/// Width is the rotated bounding width w*cos+h*sin, capped at h/sin, and height mixes w*sin
		/// with half of h*cos. For example, 60x12 at 45 degrees gives width min(50,16)=16 and
		/// height int(42.43+4.24)=46. At 90 degrees it gives 12x60.
		/// </summary>
		private static void RotateSize(bool horizontal, ref Size size, int angle)
		{
			if (angle==0)
			{
				return;
			}
			double radians=GeometryHelper.ToRadians(angle);
			double sin=Math.Abs(Math.Sin(radians));
			double cos=Math.Abs(Math.Cos(radians));
			if (horizontal)
			{
				int width=(int)(size.Width*cos+size.Height*sin);
				// The 1e-13 guard skips the cap when sin is effectively zero, so the division
				// cannot blow up. Near 180 degrees sin is tiny but not exactly zero.
				if (sin>1e-13)
				{
					int limit=(int)(size.Height/sin);
					if (limit<width)
					{
						width=limit;
					}
				}
				size.Height=(int)(size.Width*sin+size.Height*cos/2.0);
				size.Width=width;
				return;
			}
			else
			{
				int height=(int)(size.Width*sin+size.Height*cos);
				// At 90 degrees cos is about 6e-17, so the height cap is skipped there.
				if (cos>1e-13)
				{
					int limit=(int)(size.Height/cos);
					if (limit<height)
					{
						height=limit;
					}
				}
				size.Width=(int)(size.Width*cos+size.Height*sin);
				size.Height=height;
				return;
			}
		}

		/// <summary>
		/// rects needs at least five entries. Indices 0 to 3 give the edge the axis line is placed
		/// on, chosen by orientation and side, and index 4 is the rectangle AdjustLabelSize reads.
		/// </summary>
		private AxisPaintInfo BuildPaintInfo(ScaleInfoBase scaleInfo, IGraphicsEx gx, bool is3D, Rectangle[] rects)
		{
			AxisPaintInfo result=default(AxisPaintInfo);
			result.gx = gx;
			result.is3D = is3D;
			result.axisPaintRet = AxisPaint.None;
			result.bAxis2 = (this.position == AxisPosition.Far);
			result.bHorz = this.IsHorizontal(scaleInfo);
			result.scrollBarVisible = this.HasScrollBar(scaleInfo);
			result.bEmbeddedScroll = (result.scrollBarVisible && is3D && scaleInfo.IsStyle(ChartStyles.ScrollBars) && !result.bAxis2 && this.IsFirstIndex());
			result.nGap = scaleInfo.LogicalToPhysical(1);
			result.nSeparation = scaleInfo.LogicalToPhysical(this.separation);
			// Eight pixels are reserved for a visible scroll bar, but not when it is embedded in
			// the 3D wall.
			int scrollOffset = result.scrollBarVisible ? 8 : 0;
			int num = result.bEmbeddedScroll ? 0 : scrollOffset;
			int wall = scaleInfo.LogicalToPhysical(scaleInfo.m_wallWidth);
			if (is3D && result.bEmbeddedScroll)
			{
				result.nTick = 0;
				// An embedded scroll bar widens the wall to at least 8 logical units and removes
				// tick marks.
				result.nWall = scaleInfo.LogicalToPhysical(Math.Max(scaleInfo.m_wallWidth, 8));
			}
			else if (is3D)
			{
				result.nWall = wall;
				result.nTick = (result.nWall == 0) ? scaleInfo.LogicalToPhysical(6) : 0;
			}
			else
			{
				result.nWall = 0;
				result.nTick = scaleInfo.LogicalToPhysical(6);
			}
			result.rightAligned = false;
			if (result.bHorz)
			{
				if (result.bAxis2)
				{
					result.zAxis = scaleInfo.m_zWall;
					// Far-side ticks are negated so they point the other way. nGap takes the same
					// sign further down.
					result.nTick = -result.nTick;
					result.nRectangleIndex = 1;
					result.xyAxis = rects[result.nRectangleIndex].Bottom - num;
				}
				else
				{
					result.zAxis = (scaleInfo.HasFloor ? ((scaleInfo.m_zSig > 0) ? 0 : scaleInfo.m_zMax) : scaleInfo.m_zWall);
					result.nRectangleIndex = 3;
					result.xyAxis = rects[result.nRectangleIndex].Top + num;
				}
			}
			else
			{
				if (result.bAxis2)
				{
					result.xyAxis = rects[2].Left + num;
					result.nTick = -result.nTick;
					result.nRectangleIndex = 2;
				}
				else
				{
					result.xyAxis = rects[0].Right - num;
					result.nRectangleIndex = 0;
				}
				// rightAligned must be computed from the raw Far flag before bAxis2 is replaced by
				// IsFarSide. IsFarSide flips the side of vertical axes when m_zSig is negative.
				result.rightAligned = ((result.bAxis2) != (scaleInfo.m_zSig < 0));
				result.bAxis2 = this.IsFarSide(scaleInfo);
				result.zAxis = (((scaleInfo.m_x3DSig > 0) != result.bAxis2) ? scaleInfo.m_zMax : 0);
			}
			result.nGap = ((result.nTick < 0) ? (-result.nGap) : result.nGap);
			if (this.title != null)
			{
				result.sizeTitle = this.title.GetTextHeight(gx);
			}
			else
			{
				result.sizeTitle = 0;
			}
			result.useTwoLevels = ((axisStyles & AxisStyles.Show2Levels) != 0);
			// Labels are clipped unless NotClipped is set, and only when a fixed step (positive
			// labelOffset) or custom grid values are in use.
			result.clipped = ((axisStyles & AxisStyles.NotClipped) == 0 && (!this.IsAutoStep || this.customGridValues != null));
			result.iDir = (result.bAxis2 ? -1 : 1);
			result.pLabel = this.GetLabelExtent(gx, false, out result.szLabel);
			// The width cap is applied before rotation, and it may turn clipping on.
			this.AdjustLabelSize(rects, ref result);
			if (this.labelAngle != 0)
			{
				RotateSize(result.bHorz, ref result.szLabel, this.labelAngle);
			}
			result.hasLabels = !result.pLabel.IsEmpty;
			// This is the label extent across the axis: height for horizontal axes, width for
			// vertical ones.
			result.labelPixels = (result.bHorz ? result.szLabel.Height : result.szLabel.Width);
			result.lastLabelIndex = -1;
			result.labelOffset = 0;
			result.paintMin = ((this.rangeMin < this.rangeMax) ? this.rangeMin : this.rangeMax);
			result.yGap = (result.xGap = 0);
			result.gridOffset = 0.0;
			result.dataOffset = 0.0;
			// adjustedSize is the total thickness the axis needs. For example, labels of 14 px
			// with Show2Levels give 28, a non-embedded scroll bar adds 8 for 36, and separation,
			// gap, tick and title are added on top.
			result.adjustedSize = result.labelPixels;
			if ((this.axisStyles & AxisStyles.HideText) != 0)
			{
				result.adjustedSize = 0;
			}
			else
			{
				if ((this.axisStyles & AxisStyles.Show2Levels) != 0)
				{
					result.adjustedSize *= 2;
				}
			}
			if (!result.bEmbeddedScroll && result.scrollBarVisible)
			{
				result.adjustedSize += 8;
			}
			result.adjustedSize += result.nSeparation + Math.Abs(result.nGap) + Math.Abs(result.nTick) + result.sizeTitle;
			return result;
		}

		/// <summary>
		/// A gridCount of 100 disables the cap. Otherwise label width is limited to gridCount
		/// percent of the rectangle-4 extent, its height for horizontal axes and its width for
		/// vertical ones. For example, 400 px at 25 caps the width at 100.
		/// </summary>
		private void AdjustLabelSize(Rectangle[] rects, ref AxisPaintInfo info)
		{
			if (this.gridCount == 100)
			{
				return;
			}
			Rectangle rectangle = rects[4];
			int plotExtent = info.bHorz ? rectangle.Height : rectangle.Width;
			int maxLabelWidth = plotExtent*this.gridCount/100;
			if (info.szLabel.Width>maxLabelWidth)
			{
				info.szLabel.Width=maxLabelWidth;
				info.clipped=((this.axisStyles & AxisStyles.NotClipped) == 0);
			}
			// An empty rectangle 4 asks the ambient for a repaint with the stored flags.
			if (rectangle.IsEmpty && this.Ambient!=null)
			{
				this.Ambient.Repaint(this.repaintFlags);
			}
		}

		/// <summary>
		/// Non-primary axes, and any axis when X data is used, take the data bounds directly. The
		/// primary X axis instead spans point slots centred on integers. With AutoScale and 10
		/// points the range is 0.5 to 10.5. Inverted then swaps the ends.
		/// </summary>
		internal void ApplyScaleBounds(ScaleInfoBase scaleInfo)
		{
			if (!this.IsPrimaryX() || scaleInfo.m_bUseXData)
			{
				this.rangeMin=this.dataMin;
				this.rangeMax=this.dataMax;
				return;
			}
			if (this.AutoScale)
			{
				this.rangeMin=1.0;
			}
			else
			{
				this.rangeMin=this.dataMin;
			}
			this.rangeMin-=0.5;
			this.rangeMax=this.rangeMin+scaleInfo.m_pointCount;
			if ((this.axisStyles & AxisStyles.Inverted) != 0)
			{
				ChartHelpers.Swap(ref this.rangeMin, ref this.rangeMax);
			}
		}

		private bool HasValidRange()
		{
			// double.MaxValue for the minimum and double.MinValue for the maximum act as "no
			// range" markers. A hidden axis also counts as having no range.
			return this.rangeMin!=double.MaxValue && (this.axisStyles & AxisStyles.Hide)==0 && this.rangeMax!=double.MinValue;
		}

		private bool IsRangeReversed()
		{
			// A MaxValue minimum is never reversed, while a MinValue minimum always is.
			return this.rangeMin!=double.MaxValue && (this.rangeMin==double.MinValue || this.rangeMin>this.rangeMax);
		}

		/// <summary>
		/// Return true if the axis is horizontal
		/// </summary>
		protected internal bool IsHorizontal(ScaleInfoBase scaleInfo)
		{
			// Equivalent to isYAxis == m_bHorizontal. A Y axis is horizontal only on a horizontal
			// chart, and an X axis only on a normal one.
			return (scaleInfo.m_bHorizontal && this.isYAxis)||(!scaleInfo.m_bHorizontal && !this.isYAxis);
		}

		private bool IsWallVisible(bool useXData)
		{
			return !useXData && this.IsPrimaryX();
		}

		private bool IsPrimaryX()
		{
			return !this.isYAxis && this.IsFirstIndex();
		}

		private bool IsFarSide(ScaleInfoBase scaleInfo)
		{
			bool flag = this.position == AxisPosition.Far;
			if (!IsHorizontal(scaleInfo) && scaleInfo.m_zSig < 0)
			{
				flag = !flag;
			}
			return flag;
		}

		/// <summary>
		/// Return true if the axis is associated to the Y values
		/// </summary>
		protected internal bool IsY()
		{
			return this.isYAxis;
		}


		private bool IsFirstIndex()
		{
			return this.axisIndex == 0;
		}

		internal virtual Pane GetPane()
		{
			return null;
		}
		#endregion

		internal int Index
		{
			get
			{
				return this.axisIndex;
			}
		}

		/// <summary>
		/// Only with BreakZero, and only when the scale range strictly straddles zero.
		/// </summary>
		internal bool IsZeroBreakPositive()
		{
			double min = 0.0;
			double max = 0.0;
			if ((this.axisStyles & AxisStyles.BreakZero) != 0)
			{
				this.GetScaleRange(out min, out max, true);
				return min<0.0 && max>0.0;
			}
			return false;
		}

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double StepCore
        {
            get
            {
                return this.labelOffset;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Rectangle DrawingArea
        {
            get
            {
                return this.areaBounds;
            }
        }
        internal bool IsAutoStep
        {
            get
            {
                // A non-positive labelOffset means an automatic step, and its magnitude is still
                // the current step.
                return this.labelOffset <= 0.0;
            }
        }

        internal double CurrentStep
        {
            get
            {
                return Math.Abs(this.labelOffset);
            }
        }
        private bool HasNonZeroOffset(ScaleInfoBase scaleInfo)
        {
            // True only for galleries with axes that scroll or are zoomed and that have a non-zero
            // autoScrollExtent.
            return (scaleInfo.m_dwTypeProp & GalleryProp.Axis) != 0 && (scaleInfo.IsStyle(ChartStyles.AllowScroll) || this.zoomed) && this.autoScrollExtent != 0.0;
        }

		internal bool Zoomed
		{
			get
			{
				return this.zoomed;
			}
		}

		internal bool CalculateScrollFromMinMax
		{
			get
			{
				return this.calculateScrollFromMinMax;
			}
		}

		/// <summary>
		/// Rounds pixelsPerUnit toward zero, using the tolerant floor for positive values and the
		/// ceiling for negative ones.
		/// </summary>
		internal void NormalizeStep()
		{
			if (this.pixelsPerUnit>0.0)
			{
				this.pixelsPerUnit=GeometryHelper.FloorTolerant(this.pixelsPerUnit);
			}
			else
			{
				this.pixelsPerUnit=GeometryHelper.CeilingTolerant(this.pixelsPerUnit);
			}
		}

		/// <summary>
		/// Padding is removed before the checks. A non-positive size clears both counts, and a zero
		/// step leaves the state untouched. A repaint is requested only when scrollSize switches
		/// between zero and non-zero.
		/// </summary>
		private void UpdateScrollLayout(ScaleInfoBase scaleInfo, int pixels, bool padded)
		{
			if (padded)
			{
				pixels-=this.bottomPadding + this.endInset;
			}
			if (pixels<=0)
			{
				this.scrollSize=(this.minLabelSpan=0);
				return;
			}
			double num=this.GetAbsoluteStep();
			if (num==0.0)
			{
				return;
			}
			int previous=this.scrollSize;
			if (!this.calculateScrollFromMinMax)
			{
				this.scrollSize=this.CountVisibleLabels(scaleInfo,pixels,num);
				// minLabelSpan is clamped so it never exceeds scrollSize.
				this.minLabelSpan=Math.Min(this.minLabelSpan,this.scrollSize);
			}
			else
			{
				// If ToLogValue returns its input: rangeMin 0, adjustedMin 20 and step 5 give 4.
				// Then rangeMax 100 and adjustedMax 60 give scrollSize 4+8=12, and 408 pixels give
				// (408-8)/40 = 10 px per unit.
				this.minLabelSpan=(int)GeometryHelper.FloorTolerant(Math.Abs((this.adjustedMin-this.ToLogValue(this.rangeMin))/this.ToLogValue(num)));
				this.scrollSize=this.minLabelSpan+(int)GeometryHelper.CeilingTolerant(Math.Abs(this.ToLogValue(this.rangeMax)-this.adjustedMax)/this.ToLogValue(num));
				this.autoScrollExtent=(pixels-8)/Math.Abs(this.adjustedMax-this.adjustedMin);
			}
			if ((this.scrollSize==0) != (previous==0))
			{
				this.Repaint(this.repaintFlags);
			}
		}

        /// <summary>
        /// The step takes the direction of the range. adjustedMin moves forward by minLabelSpan
        /// steps and adjustedMax moves back by the remaining scrollSize minus minLabelSpan steps.
        /// For example, range 0 to 100, step 5, scrollSize 12 and minLabelSpan 4 give 20 to 60.
        /// </summary>
        private void UpdateScrollPosition(ScaleInfoBase scaleInfo)
        {
            double num = this.GetAbsoluteStep();

            if (this.rangeMin > this.rangeMax)
            {
                num = -num;
            }
            if (num == 0.0)
            {
                this.adjustedMin = this.ToLogValue(this.rangeMin);
                this.adjustedMax = this.ToLogValue(this.rangeMax);
                return;
            }

            this.adjustedMin = this.ToLogValue(this.rangeMin) + this.minLabelSpan * this.ToLogValue(num);
            this.adjustedMax = this.ToLogValue(this.rangeMax) - (this.scrollSize - this.minLabelSpan) * this.ToLogValue(num);

            // The primary X axis without X data also scrolls the data by the truncated offset.
            if (this.IsWallVisible(scaleInfo.m_bUseXData))
            {
                scaleInfo.ScrollDataTo((int)(this.adjustedMin - this.rangeMin));
            }
        }

        private double GetAbsoluteStep()
        {
            // The minor step is preferred, and the label step magnitude is the fallback.
            double step = Math.Abs(this.minorStep);
            return (step != 0.0) ? step : Math.Abs(this.labelOffset);
        }

        internal void Recalculate(ScaleInfoBase scaleInfo, int pixels, bool padded)
        {
            this.UpdateScrollLayout(scaleInfo, pixels, padded);
            this.UpdateScrollPosition(scaleInfo);
        }

        private void ResetScrollRange()
        {
            this.adjustedMax = this.rangeMax;
            this.adjustedMin = this.rangeMin;
        }
    }
    #endregion
}
