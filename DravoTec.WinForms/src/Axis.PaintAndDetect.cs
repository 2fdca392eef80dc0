/*
 * Hit-tests and paints one chart axis, with PaintAxis as the entry point for both jobs. When
 * paint.m_bDetecting is set, the same path checks the scroll bar, then the axis sections inside
 * the chart rectangle, then the axis area through DetectPaint. When it is not set, the path draws
 * the axis line, labels, grid, ticks, title and custom grid. The returned AxisPaint flags and the
 * out section report the result, and section.textHit records whether a section was hit through the
 * axis area (true) or inside the chart (false).
 */
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Abstract base class representing an axis in a chart.
    /// </summary>
	public abstract partial class Axis
    {
		/// <summary>
		/// Returns None when the point is outside areaBounds and After when it falls on the title.
		/// Otherwise it returns Detected even if no section lies under the point, in which case
		/// section is left null.
		/// </summary>
		private DravoTec.WinForms.Internal.AxisPaint DetectPaint(GalleryPaintMark paint,
			ref DravoTec.WinForms.Internal.AxisPaintInfo info, ref AxisSection section)
		{
			if (!areaBounds.Contains(paint.m_xDetect, paint.m_yDetect))
				return DravoTec.WinForms.Internal.AxisPaint.None;

			if (title != null)
			{
				Rectangle titleBounds = ComputeTitleBounds(paint, areaBounds, ref info);
				if (titleBounds.Contains(paint.m_xDetect, paint.m_yDetect))
					return DravoTec.WinForms.Internal.AxisPaint.After;
			}

			section = FindSectionAt(paint, paint.m_xDetect, paint.m_yDetect);
			if (section != null)
				section.textHit = true;
			return DravoTec.WinForms.Internal.AxisPaint.Detected;
		}

		/// <summary>
		/// Sections are scanned from last to first, so a later section wins where two overlap.
		/// </summary>
		private AxisSection FindSectionAt(GalleryPaintMark paint, int x, int y)
		{
			AxisSection section;

			if (sections == null)
				return null;

			// In 3D the band for each section is filled through paint, and paint.DetectCheck is
			// asked after each fill whether the point was hit, instead of comparing a single pixel
			// coordinate with From and To.
			if (paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D))
			{
				for (int i = sections.Count - 1; i >= 0; i--)
				{
					section = sections[i];
					paint.FillAxisBand(paint.m_brushFill, paint.m_attributesThis.color, section.From, section.To, this);
					if (paint.DetectCheck())
						return section;
				}
				return null;
			}

			// Both bounds are inclusive, so with sections [0,10] and [10,20] a value of exactly 10
			// returns [10,20], because index 1 is checked first.
			double value = PixelToValue(IsHorizontal(paint.m_scaleInfo) ? x : y);
			for (int i = sections.Count - 1; i >= 0; i--)
			{
				section = sections[i];
				if ((value >= section.From) && (value <= section.To))
					return section;
			}
			return null;
		}

		internal DravoTec.WinForms.Internal.AxisPaint PaintAxis
			(GalleryPaintMark paint, Rectangle[] rects, 
			ref DravoTec.WinForms.Internal.RepaintFlags flags, DravoTec.WinForms.Internal.AxisPaint paintMode, out AxisSection section)
		{
			section = null;
			// Nothing is painted or detected when the range is invalid or labelOffset is zero.
			if (!HasValidRange() || (labelOffset == 0))
				return DravoTec.WinForms.Internal.AxisPaint.None;

			calculateScrollFromMinMax = false;
			DravoTec.WinForms.Internal.ScaleInfoBase scaleInfo = paint.m_scaleInfo;
			IGraphicsEx gx = paint.m_gx;
			bool show3D = paint.IsFlag(DravoTec.WinForms.Internal.AttributesFlags.Show3D);
			DravoTec.WinForms.Internal.AxisPaintInfo info = BuildPaintInfo(scaleInfo, gx, show3D, rects);

			// When painting, the scroll bar is drawn into rects[5]; when detecting, a hit on it
			// returns Before at once. When it is hidden and hitDetected is not set, scrollBar is
			// released.
			if (info.scrollBarVisible)
			{
				if (!paint.m_bDetecting)
					PaintScrollBarArea(paint, rects[5], ref info);
				else if (scrollBar.IsHit(paint.m_xDetect, paint.m_yDetect))
					return DravoTec.WinForms.Internal.AxisPaint.Before;
			}
			else if (!hitDetected)
				scrollBar = null;

			HighlightState highlight = HighlightState.Normal;
			bool areaDetected = false;

			if (paint.m_bDetecting)
			{
				// A section hit inside the chart area returns before any area detection runs.
				if ((sections != null) && paint.m_rcChart.Contains(paint.m_xDetect, paint.m_yDetect))
				{
					section = FindSectionAt(paint, paint.m_xDetect, paint.m_yDetect);
					if (section != null)
					{
						section.textHit = false;
						return DravoTec.WinForms.Internal.AxisPaint.Detected;
					}
				}

				if (!paint.m_rotatedView && ((axisStyles & AxisStyles.DetectArea) != 0))
				{
					// Setting areaDetected makes the label and grid block below skip during this
					// pass.
					info.axisPaintRet = DetectPaint(paint, ref info, ref section);
					areaDetected = true;
				}
			}

			if (!areaDetected && ((paintMode & (DravoTec.WinForms.Internal.AxisPaint.Grid | DravoTec.WinForms.Internal.AxisPaint.Labels)) != 0))
			{
				// A clear bit in flags marks the axis as first in its group. Horizontal axes test
				// 2 (secondary) and 8 (primary), and vertical axes test 4 and 1. The axis line is
				// drawn only when the axis is not first and no scroll bar is shown.
				if (info.bHorz)
					info.bFirstInGroup = (((int)flags & 2) == 0 && info.bAxis2) || (((int)flags & 8) == 0 && !info.bAxis2);
				else
					info.bFirstInGroup = (((int)flags & 4) == 0 && info.bAxis2) || (((int)flags & 1) == 0 && !info.bAxis2);

				if (!info.scrollBarVisible && !info.bFirstInGroup)
					PaintAxisLine(paint, rects, ref info);

				Color labelColor = paint.IsStyle(ChartStyles.Monochrome) ? Color.Black : TextColor;
				Color originalColor = labelColor;
				Color interlacedColor = Grids.InterlacedColor;
				highlight = GetHighlightState(paint, ref labelColor, ref interlacedColor);
				info.highlightGridState = highlight;
				// The grid never receives Highlighted, but the local highlight keeps the full
				// state for PaintTitle.
				if (info.highlightGridState == HighlightState.Highlighted)
					info.highlightGridState = HighlightState.Normal;

				DravoTec.WinForms.Internal.DrawTextStyles style;
				int value = ApplyLabelLayout(paint, rects, ref info, out style);
				Size size = GetRotatedSize(labelOffset, info.clipped, info.bHorz, info.useTwoLevels, info.szLabel);
				info.rcLabel = GetAlignedRectangle(info.alignment, info.lineAlignment, size);

				if (((axisStyles & AxisStyles.SingleLine) != 0) || !info.hasLabels || info.useTwoLevels)
					style |= DravoTec.WinForms.Internal.DrawTextStyles.SingleLine;
				else if (info.clipped)
					style |= DravoTec.WinForms.Internal.DrawTextStyles.WordBreak;

				if (!info.clipped)
					style |= DravoTec.WinForms.Internal.DrawTextStyles.NoClipping;

				if (info.hasLabels && ((axisStyles & AxisStyles.FixRightAligned) != 0))
					style |= DravoTec.WinForms.Internal.DrawTextStyles.RightAlignBug;

				info.back = (paintMode & DravoTec.WinForms.Internal.AxisPaint.Before) != 0;
				if (info.back && ((axisStyles & AxisStyles.GridFront) != 0))
				{
					// With GridFront set, the back pass adds Grid and After to the returned flags.
					info.axisPaintRet = info.axisPaintRet | (DravoTec.WinForms.Internal.AxisPaint.Grid | DravoTec.WinForms.Internal.AxisPaint.After);
				}

				double min, max;
				GetScaleRange(out min, out max, true);
				// FullPaint uses the whole rangeMin..rangeMax instead of the range from
				// GetScaleRange.
				if ((paintMode & DravoTec.WinForms.Internal.AxisPaint.FullPaint) != 0)
				{
					min = rangeMin;
					max = rangeMax;
				}

				DravoTec.WinForms.Internal.SectionAttributes attributes = new DravoTec.WinForms.Internal.SectionAttributes();
				attributes.TextDrawer = new DravoTec.WinForms.Internal.DrawText(labelColor, info.alignment, info.lineAlignment, style, value);
				attributes.TextDrawer.Trimming = this.labelTrimming;
				attributes.font = ambientFont.Get(Ambient);
				attributes.colorInterlaced = interlacedColor;
				attributes.interlaced = this.Grids.Interlaced;

				PaintGridAndLabels((DravoTec.WinForms.Internal.PaintMarkBase)paint, 
					rects, flags, paintMode, ref attributes, 
					ref info, min, max);
				section = info.axisSection;
				// Ticks are painted with the label color from before highlighting, and the text
				// drawer is disposed only after PaintTick has used it.
				attributes.TextDrawer.Color = originalColor;
				PaintTick(paint, ref info, ref attributes, info.xAct, info.yAct);
				attributes.TextDrawer.Dispose();
			}

			// A detection hit returns here, so the title and custom grid are not processed.
			if (paint.m_bDetecting && ((info.axisPaintRet & DravoTec.WinForms.Internal.AxisPaint.Detected) != 0))
				return info.axisPaintRet;

			ComputeLabelRect(rects, ref info);
			flags |= repaintFlags;
			if ((paintMode & DravoTec.WinForms.Internal.AxisPaint.Title) != 0)
				PaintTitle(paint, areaBounds, ref info, highlight);

			gx.CurrentObject = null;
			PaintCustomGrid(paint, paintMode, ref info);
			return info.axisPaintRet;
		}
	}
}
