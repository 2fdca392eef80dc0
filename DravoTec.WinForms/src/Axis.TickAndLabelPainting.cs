/*
 * Paints the parts of an axis that surround the plot: a highlighted tick with a boxed value, the
 * per-tick labels, the label band's bounds, the label angle and alignment, and the axis line. The
 * methods share state through the AxisPaintInfo passed by reference. ApplyLabelLayout writes
 * info.alignment and info.lineAlignment, and PaintLabel reads info.alignment to shift far-aligned
 * labels. ComputeLabelRect cuts the label band out of rects[info.nRectangleIndex] and stores it in
 * areaBounds. GetHighlightState dims the caller's colors when the axis is dimmed.
 */
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
	public abstract partial class Axis
	{
		/// <summary>
		/// Draws the major tick at the axis value and, outside the back pass, a bordered box
		/// holding the formatted value. Nothing is drawn unless highlighting is on, the axis is in
		/// the Highlighted state and its value is not marked unhighlightable.
		/// </summary>
		private void PaintTick(GalleryPaintMark paint, ref AxisPaintInfo info, ref SectionAttributes attributes, int x, int y)
		{
			if ((paint.m_modeHighlight & HighlightModes.On) == 0)
			{
				return;
			}
			IGraphicsEx iGraphicsEx = paint.m_gx;
			AxisValue axisValue = new AxisValue(this);
			IHighlightResolver iHighlightResolver = paint.m_highlightManager.Resolver;
			bool allowHighlight = false;
			if (iHighlightResolver.GetState(HighlightType.Axis, axisValue) == HighlightState.Highlighted)
			{
				allowHighlight = iHighlightResolver.CanHighlight(HighlightType.AxisValue, axisValue) != Highlightable.No;
			}
			if (!allowHighlight)
			{
				return;
			}
			// Loads the major grid's tick-mark line style with HighlightState.Always, so the tick
			// is drawn in its highlighted style.
			attributes.ReadLineInfo(paint, this.Grids.Major, this.Grids.Major.TickMark, true, HighlightState.Always);
			double tickValue = axisValue.Value;
			int point = this.ValueToPixel(tickValue + info.gridOffset);
			// Dashed ticks are drawn with smoothing off; the caller's setting is saved here and
			// restored after the tick is drawn.
			SmoothFlags smooth = iGraphicsEx.Smooth;
			if (attributes.dashLine)
			{
				iGraphicsEx.Smooth = 0;
			}
			if (info.bHorz)
			{
				x = point;
				DrawOppositeTickMarks(paint, ref info, x, ref attributes, info.nTick);
			}
			else
			{
				y = point;
				DrawTickMarks(paint, ref info, y, ref attributes, info.nTick);
			}
			if (attributes.dashLine)
			{
				iGraphicsEx.Smooth = smooth;
			}
			// In the back pass only the grid-after flags are set, so the value box is not painted
			// behind the data.
			if (info.back)
			{
				info.axisPaintRet |= (AxisPaint.Grid | AxisPaint.After);
				return;
			}
			// The pixel position uses gridOffset, while the printed value adds labelOffset and
			// dataOffset.
			double number = tickValue + info.labelOffset + info.dataOffset;
			string text = this.axisData.FormatLabel(number, this.GetActiveValueFormat());
			Size size = info.gx.MeasureString(text, this.Font).ToSize();
			// The box sits 6 px from the tick. For example, on a horizontal secondary axis with
			// text 40 px wide, x moves left by 46 and y moves down by 6.
			if (info.bHorz)
			{
				if (info.bAxis2)
				{
					x -= size.Width + 6;
					y += 6;
				}
				else
				{
					x += 6;
					y -= size.Height + 6;
				}
			}
			else
			{
				if (info.bAxis2)
				{
					x -= size.Width + 6;
				}
				else
				{
					x += 6;
				}
				y += 4;
			}
			Rectangle rectangle = new Rectangle(new Point(x, y), size);
			// Grows the box by 2×1 px as padding for the fill and border, then shrinks it back so
			// the text starts at the original corner.
			rectangle.Inflate(2, 1);
			info.gx.FillRectangle(SystemBrushes.Info, rectangle);
			info.gx.DrawRectangle(Pens.Black, rectangle);
			rectangle.Inflate(-2, -1);
			info.gx.DrawString(text, this.Font, Brushes.Black, (float)rectangle.X, (float)rectangle.Y, StringFormat.GenericDefault);
		}

		/// <summary>
		/// Places one label, picks its text, drops text that would overlap the previous label on
		/// the same level, then draws it. lastPixel and lastPixelSecondLevel carry across calls,
		/// one for each level.
		/// </summary>
		private void PaintLabel(GalleryPaintMark paint, ref AxisPaintInfo info, int x, int y, ref SectionAttributes attributes, double value, int index, int pixel, ref int lastPixel, ref int lastPixelSecondLevel, bool checkOverlap, double offset, double number, bool forceCheck)
		{
			// The caller's x or y is kept unless the label offset differs from the grid offset.
			if (offset != info.gridOffset)
			{
				int labelPixel = this.ValueToPixel(value + offset);
				if (info.bHorz)
				{
					x = labelPixel;
				}
				else
				{
					y = labelPixel;
				}
			}
			x -= info.xGap;
			y += info.yGap;
			Point point;
			// In 3D the point is projected; labels on the wall plane are pushed nWall further
			// along m_zSig.
			if (info.is3D)
			{
				Point3D point3D = new Point3D();
				point3D.x = x;
				point3D.y = y;
				point3D.z = info.zAxis;
				ScaleInfoBase scaleInfoBase = paint.m_scaleInfo;
				if (info.zAxis == scaleInfoBase.m_zWall)
				{
					point3D.z += scaleInfoBase.m_zSig * info.nWall;
				}
				point = paint.m_engine3D.Project(ref point3D);
			}
			else
			{
				point = new Point(x, y);
			}
			// With two levels, alternate labels shift by one label height or width along iDir. The
			// parity match with labelOffset means that a labelOffset of 1 puts the odd indices on
			// the second level.
			bool secondLevel = info.useTwoLevels && (index & 1) == (info.labelOffset & 1);
			if (secondLevel)
			{
				if (info.bHorz)
				{
					point.Y += info.iDir * info.szLabel.Height;
				}
				else
				{
					point.X -= info.iDir * info.szLabel.Width;
				}
			}
			if (info.rightAligned && info.alignment == StringAlignment.Far)
			{
				point.X += info.szLabel.Width;
			}
			string text = string.Empty;
			// The added 0.1 absorbs rounding: a quotient of 2.999 becomes 3.099 and floors to 3
			// rather than 2.
			int labelIndex = (int)GeometryHelper.FloorTolerant((value - info.paintMin + info.dataOffset) / this.labelValue + 0.1);
			if (info.hasLabels)
			{
				// A repeated index yields empty text, so the same label text is not drawn twice in
				// a row.
				if (labelIndex != info.lastLabelIndex)
				{
					text = info.pLabel[labelIndex];
					info.lastLabelIndex = labelIndex;
				}
			}
			else
			{
				text = this.axisData.FormatLabel(number, this.valueFormat);
				// Measures the label, rotated if angled, along the axis. If it is longer than the
				// gap to the last kept label on its level, the text is blanked and the last pixel
				// stays unchanged. For example, a gap of 30 px and a width of 42 px drops the
				// label.
				if ((!info.clipped && forceCheck) || checkOverlap)
				{
					int distance = Math.Abs(pixel - (secondLevel ? lastPixelSecondLevel : lastPixel));
					Size size = info.gx.MeasureString(text, attributes.font).ToSize();
					if (this.labelAngle != 0)
					{
						RotateSize(info.bHorz, ref size, this.labelAngle);
					}
					if (info.bHorz ? size.Width > distance : size.Height > distance)
					{
						text = string.Empty;
					}
					else if (secondLevel)
					{
						lastPixelSecondLevel = pixel;
					}
					else
					{
						lastPixel = pixel;
					}
				}
			}
			Rectangle rc = new Rectangle(info.rcLabel.Left + point.X, info.rcLabel.Top + point.Y, info.rcLabel.Width, info.rcLabel.Height);
			// When detecting, only the label rectangle is filled black and no text is drawn.
			if (paint.m_bDetecting)
			{
				info.gx.FillRectangle(Brushes.Black, rc);
				return;
			}
			// The event hook may replace the text after the overlap check has already run.
			text = paint.GetAxisLabelFromEvent(this, text);
			if (info.clipped)
			{
				// Clipped labels that may wrap get the full adjustedSize height.
				if ((attributes.TextDrawer.FormatFlags & StringFormatFlags.NoWrap) == 0)
				{
					rc.Height = info.adjustedSize;
				}
				attributes.TextDrawer.DrawString(info.gx, attributes.font, text, ref rc);
			}
			else
			{
				attributes.TextDrawer.DrawString(info.gx, attributes.font, text, point);
			}
		}

		/// <summary>
		/// Splits a band of min(adjustedSize, extent) off the rectangle into areaBounds and shrinks
		/// the rectangle by it. For example, a horizontal primary axis with a rectangle height of
		/// 100 and an adjustedSize of 30 gives a 30-row band at the top, with the rest moved down
		/// to a height of 70. The band is then inset by bottomPadding and endInset.
		/// </summary>
		private void ComputeLabelRect(Rectangle[] rects, ref AxisPaintInfo info)
		{
			Rectangle rectangle = rects[info.nRectangleIndex];
			if (info.bHorz)
			{
				int height = Math.Min(info.adjustedSize, rectangle.Height);
				if (info.bAxis2)
				{
					this.areaBounds = new Rectangle(rectangle.Left, rectangle.Bottom - height, rectangle.Width, height);
				}
				else
				{
					this.areaBounds = new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, height);
					rectangle.Y += height;
				}
				rectangle.Height -= height;
				this.areaBounds.X += this.bottomPadding;
				this.areaBounds.Width -= this.bottomPadding + this.endInset;
			}
			else
			{
				int num = Math.Min(info.adjustedSize, rectangle.Width);
				if (info.bAxis2)
				{
					this.areaBounds = new Rectangle(rectangle.Left, rectangle.Top, num, rectangle.Height);
					rectangle.X += num;
				}
				else
				{
					this.areaBounds = new Rectangle(rectangle.Right - num, rectangle.Top, num, rectangle.Height);
				}
				rectangle.Width -= num;
				this.areaBounds.Y += this.endInset;
				this.areaBounds.Height -= this.bottomPadding + this.endInset;
			}
			rects[info.nRectangleIndex] = rectangle;
		}

		/// <summary>
		/// Returns Never when highlighting is off and Normal when the axis cannot be highlighted.
		/// Otherwise it returns the resolver's state and dims both colors when that state is
		/// Dimmed.
		/// </summary>
		private HighlightState GetHighlightState(GalleryPaintMark paint, ref Color foreColor, ref Color backColor)
		{
			if (paint.m_modeHighlight == 0)
			{
				return HighlightState.Never;
			}
			bool dimForeColor = false;
			bool dimBackColor = false;
			AxisValue axisValue = new AxisValue(this);
			IHighlightResolver iHighlightResolver = paint.m_highlightManager.Resolver;
			HighlightState result;
			if (iHighlightResolver.CanHighlight(HighlightType.Axis, axisValue) == Highlightable.No)
			{
				result = HighlightState.Normal;
			}
			else
			{
				axisValue.Axis = this;
				result = iHighlightResolver.GetState(HighlightType.Axis, axisValue);
				if (result == HighlightState.Dimmed)
				{
					dimForeColor = true;
					dimBackColor = true;
				}
			}
			if (dimBackColor)
			{
				backColor = paint.DimmedColor(backColor);
			}
			if (dimForeColor)
			{
				foreColor = paint.DimmedColor(foreColor);
			}
			return result;
		}

		/// <summary>
		/// Returns the text angle in tenths of a degree, starting at labelAngle × 10, and sets
		/// info's alignments. SingleLine is added only for uncentered horizontal labels.
		/// </summary>
		private int ApplyLabelLayout(GalleryPaintMark paint, Rectangle[] rects, ref AxisPaintInfo info, out DrawTextStyles styles)
		{
			int textAngle = this.labelAngle * 10;
			bool centered = info.bHorz;
			// In rotated views, horizontal labels with RotateText are tilted by the projected
			// angle of the line from the centre to the right edge of rects[5]. When AngleY lies
			// strictly between 90 and 270, the vector is reversed.
			if (paint.m_rotatedView && info.bHorz && (this.axisStyles & AxisStyles.RotateText) != AxisStyles.None)
			{
				Point3D midpoint = default(Point3D);
				int centerX = (rects[5].Right + rects[5].Left) / 2;
				int centerY = (rects[5].Bottom + rects[5].Top) / 2;
				midpoint.x = centerX;
				midpoint.y = centerY;
				midpoint.z = 0;
				paint.m_engine3D.Transform(ref midpoint);
				Point3D rightMidpoint = default(Point3D);
				rightMidpoint.x = rects[5].Right;
				rightMidpoint.y = centerY;
				rightMidpoint.z = 0;
				paint.m_engine3D.Transform(ref rightMidpoint);
				if (paint.m_engine3D.AngleY <= 90 || paint.m_engine3D.AngleY >= 270)
				{
					textAngle += (int)(GeometryHelper.ToDegrees(Math.Atan2(midpoint.y - rightMidpoint.y, rightMidpoint.x - midpoint.x)) * 10.0);
				}
				else
				{
					textAngle += (int)(GeometryHelper.ToDegrees(Math.Atan2(rightMidpoint.y - midpoint.y, midpoint.x - rightMidpoint.x)) * 10.0);
				}
			}
			else if (paint.m_rotatedView)
			{
				centered = false;
				info.useTwoLevels = info.useTwoLevels && !info.bHorz;
			}
			StringAlignment alignment = StringAlignment.Near;
			StringAlignment alignment2 = StringAlignment.Far;
			StringAlignment stringAlignment = StringAlignment.Near;
			StringAlignment stringAlignment2 = StringAlignment.Far;
			StringAlignment lineAlignment = StringAlignment.Center;
			// Angled labels are not centered. On vertical axes, 90° and 270° text is centered,
			// with line alignment set by whether bAxis2 matches the upper half. On horizontal
			// axes, angles above 180 swap Near and Far.
			if (this.labelAngle != 0 && !paint.m_bDetecting)
			{
				bool upperHalf = this.labelAngle <= 180;
				bool vertical = this.labelAngle == 90 || this.labelAngle == 270;
				centered = false;
				stringAlignment = StringAlignment.Center;
				stringAlignment2 = StringAlignment.Center;
				if (vertical && !info.bHorz)
				{
					alignment = StringAlignment.Center;
					alignment2 = StringAlignment.Center;
					lineAlignment = (info.bAxis2 == upperHalf) ? StringAlignment.Near : StringAlignment.Far;
				}
				else if (!upperHalf && info.bHorz)
				{
					alignment = StringAlignment.Far;
					alignment2 = StringAlignment.Near;
				}
			}
			styles = DrawTextStyles.None;
			if (!info.bHorz)
			{
				info.lineAlignment = lineAlignment;
				if (this.labelAngle == 0)
				{
					info.alignment = ((this.axisStyles & AxisStyles.LeftAligned) != AxisStyles.None) ? alignment : alignment2;
				}
				else
				{
					info.alignment = info.bAxis2 ? alignment : alignment2;
				}
				return textAngle;
			}
			info.lineAlignment = info.bAxis2 ? stringAlignment2 : stringAlignment;
			if (centered)
			{
				info.alignment = StringAlignment.Center;
				return textAngle;
			}
			// The alignment of uncentered horizontal labels depends on whether the z and x 3D
			// signs agree. This is inverted when there is no floor, and Far is chosen when bAxis2
			// equals the result.
			bool signsAgree = paint.m_scaleInfo.m_zSig == paint.m_scaleInfo.m_x3DSig;
			if (!paint.m_scaleInfo.HasFloor)
			{
				signsAgree = !signsAgree;
			}
			info.alignment = (info.bAxis2 == signsAgree) ? alignment2 : alignment;
			styles |= DrawTextStyles.SingleLine;
			return textAngle;
		}

		/// <summary>
		/// Draws the axis line one iDir step off xyAxis, spanning the rectangle less bottomPadding
		/// and endInset. The pen is disposed in finally even if drawing throws.
		/// </summary>
		private void PaintAxisLine(GalleryPaintMark paint, Rectangle[] rects, ref AxisPaintInfo info)
		{
			Pen pen = paint.CreatePen(axisLine, ElementColor.AxisLine);
			try
			{
				if (info.bHorz)
				{
					paint.m_engine3D.DrawLine(paint.m_gx, pen, rects[info.nRectangleIndex].Left + this.bottomPadding, info.xyAxis - info.iDir, info.zAxis, rects[info.nRectangleIndex].Right - this.endInset - 1, info.xyAxis - info.iDir, info.zAxis);
				}
				else
				{
					paint.m_engine3D.DrawLine(paint.m_gx, pen, info.xyAxis + info.iDir, rects[info.nRectangleIndex].Top + this.endInset + 1, info.zAxis, info.xyAxis + info.iDir, rects[info.nRectangleIndex].Bottom - this.bottomPadding, info.zAxis);
				}
			}
			finally
			{
				if (pen != null)
				{
					pen.Dispose();
				}
			}
		}
	}
}
