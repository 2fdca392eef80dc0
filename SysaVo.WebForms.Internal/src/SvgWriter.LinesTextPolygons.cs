/*
 * Turns GDI+-style drawing calls for lines, rectangles, polygons, ellipses and text into SVG
 * elements written through the shared XML writer. Most paint methods first swap a transparent
 * brush or invisible pen for null, then hand the geometry to shared path, rectangle or ellipse
 * writers. Text is measured with the backing Graphics object, and rotated text is placed inside a
 * "g" element whose transform moves and turns it. Clipping and hot spots work as pairs:
 * RenderHotSpots opens a clipped group that EndGroup later closes, and DrawString restores the
 * earlier clip after drawing.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using SysaVo.WebForms.Internal.Ajax;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal
{
	public sealed partial class SvgWriter:object,IMultiPartOutputWriter, IOutputWriter, IGraphicsEx, IDisposable
	{
		/// <summary>
		/// Writes a "marker" element with a nested "path" and closes both, inner first, so the
		/// marker holds only that path. Sizes scale by four from the cap, so a cap 3 wide gives
		/// markerWidth 12 and refY 3. A filled cap takes its fill from the pen colour; an unfilled
		/// one gets no style at all.
		/// </summary>
		private void WriteArrowMarker(AdjustableArrowCap cap, Pen pen, string id, string pathData, float refX)
		{
			float width = cap.Width;
			float height = cap.Height;
			this.writer.WriteStartElement("marker");
			this.writer.WriteAttributeString("id", id);
			this.writer.WriteAttributeString("markerUnits", "strokeWidth");
			this.writer.WriteAttributeString("orient", "auto");
			this.writer.WriteAttributeString("markerWidth", (width * 4f).ToString(CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString("markerHeight", (height * 4f).ToString(CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString("refY", width.ToString(CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString("refX", refX.ToString(CultureInfo.InvariantCulture));
			this.writer.WriteStartElement("path");
			this.writer.WriteAttributeString("d", pathData);
			if (cap.Filled)
			{
				// The temporary brush exists only so WriteStyle can emit the fill, and the finally
				// block disposes it even if writing fails.
				Brush brush = new SolidBrush(pen.Color);
				try
				{
					this.WriteStyle(null, brush, null, false);
				}
				finally
				{
					if (brush != null)
					{
						brush.Dispose();
					}
				}
			}
			this.writer.WriteEndElement();
			this.writer.WriteEndElement();
		}

		void IGraphicsEx.DrawLine(Pen pen, int x1, int y1, int x2, int y2)
		{
			this.DrawLineWithCaps(pen, (float)x1, (float)y1, (float)x2, (float)y2);
		}

		void IGraphicsEx.DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			this.DrawLineWithCaps(pen, x1, y1, x2, y2);
		}

		/// <summary>
		/// Writes the points as an open path. An invisible pen still produces a path, only with a
		/// null pen.
		/// </summary>
		void IGraphicsEx.DrawPolyLine(Pen pen, Point[] points)
		{
			if (this.IsPenInvisible(pen))
			{
				pen = null;
			}
			// Keeps the caller's class so it can be put back after writing. "OpenPolygon" is used
			// only when no class was already set.
			string extraClass = ((IGraphicsEx)this).ExtraClass;
			if (string.IsNullOrEmpty(extraClass))
			{
				((IGraphicsEx)this).ExtraClass = "OpenPolygon";
			}
			this.WritePath(points, false, pen, null);
			((IGraphicsEx)this).ExtraClass = extraClass;
		}

		void IGraphicsEx.PaintRectangle(Brush brush, Pen pen, Rectangle rect)
		{
			this.PaintAlignedRectangle(brush, pen, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
		}

		void IGraphicsEx.PaintRectangle(Brush brush, Pen pen, RectangleF rect)
		{
			this.PaintAlignedRectangle(brush, pen, rect.X, rect.Y, rect.Width, rect.Height);
		}

		void IGraphicsEx.PaintRectangle(Brush brush, Pen pen, float x, float y, float width, float height)
		{
			this.PaintAlignedRectangle(brush, pen, x, y, width, height);
		}

		void IGraphicsEx.PaintRectangle(Brush brush, Pen pen, int x, int y, int width, int height)
		{
			this.PaintAlignedRectangle(brush, pen, (float)x, (float)y, (float)width, (float)height);
		}

		/// <summary>
		/// Unlike the single PaintRectangle overloads, these rectangles are not shifted by half a
		/// unit. The brush and pen checks run once and apply to every rectangle.
		/// </summary>
		void IGraphicsEx.PaintRectangles(Brush brush, Pen pen, Rectangle[] rects)
		{
			if (this.IsTransparentBrush(brush))
			{
				brush = null;
			}
			if (this.IsPenInvisible(pen))
			{
				pen = null;
			}
			Rectangle[] array = rects;
			for (int i = 0; i < array.Length; i++)
			{
				Rectangle rect = array[i];
				this.WriteRectangle((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, brush, pen);
			}
		}

		/// <summary>
		/// Moves the corner by half a unit, so x = 10 becomes 10.5. A one-unit stroke then sits
		/// centred on a pixel row rather than straddling two. Width and height stay the same.
		/// </summary>
		private void PaintAlignedRectangle(Brush brush, Pen pen, float x, float y, float width, float height)
		{
			this.WriteRectangle(x + 0.5f, y + 0.5f, width, height, brush, pen);
		}

		/// <summary>
		/// Passing the Graphics lets the height follow that device's vertical resolution.
		/// </summary>
		float IGraphicsEx.GetFontHeight(Font font)
		{
			return font.GetHeight(this.graphics);
		}

		/// <summary>
		/// Does nothing when clipping is disabled. Otherwise it always opens a clipped "g", even
		/// when no hot spot follows, and EndGroup must close it. With prefix "c" and counter 3 the
		/// style reads "clip-path:url(#Clipc3);".
		/// </summary>
		private void RenderHotSpots()
		{
			if (this.clipDisabled)
			{
				return;
			}
			this.writer.WriteStartElement("g");
			this.writer.WriteAttributeString("style", string.Format("clip-path:url(#Clip{0});", string.Format("{0}{1}", this.clipIdPrefix, this.clipCounter)));
			if (this.hotSpotStack.Count <= 0)
			{
				return;
			}
			IHotSpot hotSpot = this.hotSpotStack.Peek() as IHotSpot;
			if (hotSpot == null)
			{
				return;
			}
			// Flushes the SVG writer first so its buffered output goes out before the HTML writer
			// renders the hot spot.
			this.writer.Flush();
			AjaxBehavior.Render(this.htmlWriter, hotSpot, this.ajaxEnabled, this.ajaxInline);
			this.htmlWriter.Flush();
		}

		/// <summary>
		/// Closes the group from RenderHotSpots under the same clipDisabled test, so opens and
		/// closes stay balanced.
		/// </summary>
		private void EndGroup()
		{
			if (!this.clipDisabled)
			{
				this.writer.WriteEndElement();
			}
		}

		/// <summary>
		/// A width of 0 means the text is measured with no wrapping width. Any other value wraps
		/// the text at that width.
		/// </summary>
		private SizeF MeasureTextSize(string text, Font font, int width)
		{
			if (width == 0)
			{
				return this.graphics.MeasureString(text, font);
			}
			return this.graphics.MeasureString(text, font, width);
		}

		/// <summary>
		/// The exact flag is ignored; every measurement goes through MeasureTextSize.
		/// </summary>
		SizeF IGraphicsEx.MeasureString(string text, Font font, int width, bool exact)
		{
			return this.MeasureTextSize(text, font, width);
		}

		void IGraphicsEx.DrawString(string text, Font font, Brush brush, RectangleF rect, StringFormat format)
		{
			if (text == null || text.Length == 0)
			{
				return;
			}
			// Measured with no wrapping, so the size shows whether the text spills out of the
			// rectangle.
			SizeF size = this.MeasureTextSize(text, font, 0);
			ClipRegion previousClip = this.clipRegion;
			bool clip;
			// NoClip overrides the size test. Otherwise text measuring 120×14 in a 100×20
			// rectangle is clipped because it is too wide.
			if ((format.FormatFlags & StringFormatFlags.NoClip) != 0)
			{
				clip = false;
			}
			else if (size.Width > rect.Width)
			{
				clip = true;
			}
			else
			{
				clip = (size.Height > rect.Height);
			}
			if (clip)
			{
				this.ApplyClip(rect);
			}
			this.DrawStringInRect(text, font, brush, rect, "", format);
			this.DrawAlignedText(text, font, rect, format, size, true, false);
			// CloseGroup runs before the clip is restored, so the restored clip applies only to
			// later drawing.
			this.CloseGroup();
			if (!clip)
			{
				return;
			}
			// With no clip saved beforehand, an empty rectangle is applied in its place.
			if (previousClip == null)
			{
				this.ApplyClip(RectangleF.Empty);
			}
			else
			{
				this.ApplyClip(previousClip.GetBounds());
			}
		}

		void IGraphicsEx.DrawString(string text, Font font, Brush brush, float x, float y, StringFormat format)
		{
			this.DrawRotatedText(text, font, brush, x, y, format, false, 0f);
		}

		void IGraphicsEx.DrawString(string text, Font font, Brush brush, int x, int y, StringFormat format)
		{
			this.DrawRotatedText(text, font, brush, (float)x, (float)y, format, false, 0f);
		}

		/// <summary>
		/// The rectangle is not used. The text is drawn at 0,0 inside a group translated to origin
		/// and rotated by angle, so it turns about origin.
		/// </summary>
		void IGraphicsEx.DrawStringAngle(string text, Font font, Brush brush, RectangleF rect, StringFormat format, float angle, PointF origin)
		{
			this.writer.WriteStartElement("g");
			this.writer.WriteAttributeString("transform", string.Format(CultureInfo.InvariantCulture, "translate({0},{1}) rotate({2})", origin.X, origin.Y, angle));
			this.DrawRotatedText(text, font, brush, 0f, 0f, format, true, 0f);
			this.writer.WriteEndElement();
		}

		void IGraphicsEx.DrawStringAngle(string text, Font font, Brush brush, RectangleF rect, StringFormat format, float angle)
		{
			PointF pointF = rect.Location;
			// Picks the anchor from the alignment. Near keeps rect.Location, and a rectangle at X
			// 10 that is 40 wide gives X 30 for Center and 50 for Far.
			switch (format.Alignment)
			{
			case StringAlignment.Center:
				pointF.X = (rect.Left + rect.Right) / 2f;
				break;
			case StringAlignment.Far:
				pointF.X = rect.Right;
				break;
			}
			switch (format.LineAlignment)
			{
			case StringAlignment.Center:
				pointF.Y = (rect.Top + rect.Bottom) / 2f;
				break;
			case StringAlignment.Far:
				pointF.Y = rect.Bottom;
				break;
			}
			float ascent;
			float descent;
			this.MeasureLineHeight(font, out ascent, out descent);
			// Shifts right by half the font's ascent share of the line height, so with a 12-unit
			// ascent the text turns about a point 6 units right of the anchor.
			pointF.X += ascent / 2f;
			this.writer.WriteStartElement("g");
			this.writer.WriteAttributeString("transform", string.Format(CultureInfo.InvariantCulture, "translate({0},{1}) rotate({2})", pointF.X, pointF.Y, angle));
			this.DrawRotatedText(text, font, brush, 0f, 0f, format, true, 0f);
			this.writer.WriteEndElement();
		}

		/// <summary>
		/// Here the angle goes straight to DrawRotatedText instead of into a wrapping group
		/// transform.
		/// </summary>
		void IGraphicsEx.DrawStringAngle(string text, Font font, Brush brush, PointF point, StringFormat format, float angle)
		{
			this.DrawRotatedText(text, font, brush, point.X, point.Y, format, true, angle);
		}

		void IGraphicsEx.PaintPolygon(Brush brush, Pen pen, Point[] points)
		{
			if (this.IsTransparentBrush(brush))
			{
				brush = null;
			}
			if (this.IsPenInvisible(pen))
			{
				pen = null;
			}
			this.WritePath(points, true, pen, brush);
		}

		/// <summary>
		/// PointF arrays go through WritePolylinePath, while the Point overload uses WritePath.
		/// </summary>
		void IGraphicsEx.PaintPolygon(Brush brush, Pen pen, PointF[] points)
		{
			if (this.IsTransparentBrush(brush))
			{
				brush = null;
			}
			if (this.IsPenInvisible(pen))
			{
				pen = null;
			}
			this.WritePolylinePath(points, true, pen, brush);
		}

		/// <summary>
		/// With an invisible pen nothing is written, unlike DrawPolyLine, which still writes a
		/// path.
		/// </summary>
		void IGraphicsEx.DrawPolygonBorder(Pen pen, Point[] points)
		{
			if (this.IsPenInvisible(pen))
			{
				return;
			}
			this.WritePath(points, true, pen, null);
		}

		/// <summary>
		/// Style is written after WriteEllipse and before the end tag, so it lands on the element
		/// left open at that point.
		/// </summary>
		private void PaintFilledArea(Brush brush, float x, float y, float width, float height)
		{
			if (this.IsTransparentBrush(brush))
			{
				return;
			}
			this.WriteGradientDefinition(brush);
			this.WriteEllipse(x, y, width, height);
			this.WriteStyle(null, brush, null, true);
			this.writer.WriteEndElement();
		}

		/// <summary>
		/// Fill and stroke are each skipped when their brush or pen is null. The fill is written
		/// first, so in SVG painting order the outline lies on top of it.
		/// </summary>
		void IGraphicsEx.PaintEllipse(Brush brush, Pen pen, int x, int y, int width, int height)
		{
			if (brush != null)
			{
				this.PaintFilledArea(brush, (float)x, (float)y, (float)width, (float)height);
			}
			if (pen != null)
			{
				this.StrokeEllipse(pen, (float)x, (float)y, (float)width, (float)height);
			}
		}
	}
}
