/*
 * Helpers that turn System.Drawing text, pens, ellipses and gradient colours into SVG markup
 * through the shared XML writer field. Text placement measures the font's line height, splits it
 * into ascent and descent by the family's cell metrics, and opens a text element. It then writes
 * each newline-separated line as a tspan, stepped down by that height. WriteTextElement and
 * WriteEllipse leave their element open, so the caller must end it, as DrawRotatedText does
 * through CloseGroup. Gradient stops get a computed or clamped offset and a colour written as rgb
 * plus an optional opacity.
 */
using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
	public sealed partial class SvgWriter : IMultiPartOutputWriter, IOutputWriter, IGraphicsEx, IDisposable
	{
		/// <summary>
		/// Without styled content, or with styles off, only the extra class is written, and nothing
		/// at all if it is empty. Otherwise the content's class, or the control's style prefix when
		/// that is empty, is written, followed by a space and the extra class. For example, an
		/// empty class, prefix "a" and extra "b" give "a b".
		/// </summary>
		private void WriteClassAttribute(IStyledComponent i_Content)
		{
			if (i_Content == null || !this.styledControl.UseStyles)
			{
				if (string.IsNullOrEmpty(((IGraphicsEx)this).ExtraClass)) return;

				this.writer.WriteStartAttribute("class");
				this.writer.WriteString(((IGraphicsEx)this).ExtraClass);
				this.writer.WriteEndAttribute();
				return;
			}

			this.writer.WriteStartAttribute("class");

			var s = string.Empty;

			if (!string.IsNullOrEmpty(i_Content.Class)) s = i_Content.Class;
			else s = this.styledControl.StylePrefix;

			string extra = ((IGraphicsEx)this).ExtraClass;

			if (!string.IsNullOrEmpty(extra)) s = s + " " + extra;

			this.writer.WriteString(s);
			this.writer.WriteEndAttribute();
		}

		/// <summary>
		/// The height is measured against this writer's graphics, so it follows that device's
		/// resolution; ascent plus descent always adds back up to the returned height.
		/// </summary>
		private float MeasureLineHeight(Font i_Value, out float ascent, out float descent)
		{
			float h = i_Value.GetHeight(this.graphics);

			var f = i_Value.FontFamily;
			var s = i_Value.Style;

			var fa = f.GetCellAscent(s);
			var fd = f.GetCellDescent(s);

			// The line height is split in the family's ascent:descent ratio; e.g. height 20 with
			// ascent 1800 and descent 200 gives descent = 2, ascent = 18.
			descent = fd * h / (fa + fd);
			ascent = fa * h / (fa + fd);

			return h;
		}
		/// <summary>
		/// The two modes differ in how the position is applied. When i_NotLastItem is true, x and y
		/// stay as given and end up in a transform matrix, with a rotate-and-translate suffix only
		/// for non-zero rotation. Otherwise y is shifted by the measured size and the ascent so it
		/// becomes an SVG baseline.
		/// </summary>
		private void DrawRotatedText(string i_Text, Font i_Font, System.Drawing.Brush i_Brush, float x, float y, System.Drawing.StringFormat i_Format, bool i_NotLastItem, float i_Rotation)
		{
			if (string.IsNullOrEmpty(i_Text)) return;

			if (i_Format == null) i_Format = System.Drawing.StringFormat.GenericDefault;

			float ascent, descent;
			float h = this.MeasureLineHeight(i_Font, out ascent, out descent);

			var a = i_Format.LineAlignment;
			var la = i_Format.Alignment;

			string matrix = "";

			bool baselineMove = false;

			// In this branch baselineMove stays false, so WriteTextElement always emits a
			// transform attribute. For Far alignment with descent 2 and rotation 90, the suffix is
			// " rotate(90) translate(2,-2)".
			if (i_NotLastItem)
			{
				if (i_Rotation != 0f)
				{
					if (a == System.Drawing.StringAlignment.Far)
						matrix = string.Format(System.Globalization.CultureInfo.InvariantCulture, " rotate({0}) translate({1},-{1})", i_Rotation, descent);
					else if (a == System.Drawing.StringAlignment.Center)
						matrix = string.Format(System.Globalization.CultureInfo.InvariantCulture, " rotate({0}) translate(0,{1})", i_Rotation, descent);
					else
						matrix = string.Format(System.Globalization.CultureInfo.InvariantCulture, " rotate({0}) translate({1},{2})", i_Rotation, descent, ascent);
				}
			}
			else
			{
				var size = this.MeasureTextSize(i_Text, i_Font, 0);

				// vertical alignment
				switch(a)
				{
					// Example: a measured height of 30 with Center alignment moves y up by 15
					// before the ascent is added.
					case System.Drawing.StringAlignment.Center: y -= size.Height / 2f; break;

					case System.Drawing.StringAlignment.Far: y -= size.Height; break;
				}

				// The ascent share is added so the top-aligned y lands on the SVG text baseline.
				y += ascent;

				baselineMove = true;
			}

			// Both coordinates are floored to whole units, so 10.7 becomes 10.
			x = (float) Math.Floor(x);
			y = (float) Math.Floor(y);

			this.WriteTextElement(i_Font, i_Brush, x, y, matrix, la, baselineMove);

			// Only multi-line text in baseline mode gets tspans at absolute x and y. Otherwise
			// lines start at 0,0, which, without force, writes a single line as plain element
			// content.
			if (baselineMove && i_Text.IndexOf('\n') != -1) this.WriteMultilineText(i_Text, x, y, h, i_NotLastItem);
			else this.WriteMultilineText(i_Text, 0f, 0f, h, i_NotLastItem);

			// Ends the text element opened by WriteTextElement, after all its tspans.
			this.CloseGroup();
		}
		/// <summary>
		/// Only a null brush counts as transparent; a brush with a fully transparent colour does
		/// not.
		/// </summary>
		private bool IsTransparentBrush(Brush i_Brush)
		{
			if ( i_Brush == null ) return true;
			return false;
		}
		/// <summary>
		/// Reading Pen.Brush can throw ArgumentException, and that case yields Transparent. A null
		/// brush falls back to the pen's Color, a SolidBrush gives its own colour, and any other
		/// brush type gives Transparent.
		/// </summary>
		private Color GetPenColor(Pen i_Value)
		{
			Brush b = null;

			try
			{
				b = i_Value.Brush;
			}
			catch (System.ArgumentException)
			{
				return Color.Transparent;
			}

			if (b == null) return i_Value.Color;

			var p = b as SolidBrush;
			if (p != null) return p.Color;

			return Color.Transparent;
		}
		/// <summary>
		/// Pens.Transparent is matched by reference. Color equality also weighs the known-colour
		/// name, so an unnamed colour with zero alpha is not equal to Color.Transparent.
		/// </summary>
		private bool IsPenInvisible(Pen i_Value)
		{
			if ( i_Value == null || i_Value == Pens.Transparent ) return true;
			return GetPenColor(i_Value) == Color.Transparent;
		}

		/// <summary>
		/// i_Format is dereferenced, so it must not be null. Because baseline alignment is passed
		/// as true, a transform attribute appears only when i_Transform is non-empty.
		/// </summary>
		private void DrawStringInRect(string i_Text, Font i_Font, System.Drawing.Brush i_Brush, System.Drawing.RectangleF i_Rect, string i_Transform, System.Drawing.StringFormat i_Format)
		{
			this.WriteTextElement(i_Font, i_Brush, i_Rect.X, i_Rect.Y, i_Transform, i_Format.Alignment, true);
		}
		/// <summary>
		/// Maps the horizontal alignment to text-anchor: Center gives middle, Far gives end, and
		/// anything else gives start. The open element then receives its style through WriteStyle.
		/// </summary>
		private void WriteTextElement(Font i_Font, System.Drawing.Brush i_Brush, float x, float y, string i_Transform, System.Drawing.StringAlignment la, bool i_BaseLineAlign)
		{
			string ta = null;

			this.writer.WriteStartElement("text");

			this.writer.WriteAttributeString("x", x.ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString("y", y.ToString(System.Globalization.CultureInfo.InvariantCulture));

			switch(la)
			{
				case System.Drawing.StringAlignment.Center: ta = "middle"; break;

				case System.Drawing.StringAlignment.Far: ta = "end"; break;

				default: ta = "start"; break;
			}

			this.writer.WriteAttributeString("text-anchor", ta);

			if (!i_BaseLineAlign || !string.IsNullOrEmpty(i_Transform))
			{
				// The matrix repeats x and y as a translation. For example, x 10, y 20 and suffix
				// " rotate(90)" give "matrix(1 0 0 1 10 20) rotate(90)".
				this.writer.WriteAttributeString("transform", string.Format(System.Globalization.CultureInfo.InvariantCulture, "matrix(1 0 0 1 {0} {1}){2}", x, y, i_Transform));
			}

			this.WriteStyle(null, i_Brush, i_Font, i_BaseLineAlign);
		}

		private void CloseGroup()
		{
			this.writer.WriteEndElement();
		}

		/// <summary>
		/// Text at 0,0 without force is written as bare content rather than in a tspan element.
		/// </summary>
		private void WriteTspan(string i_Text, float x, float y, bool i_Force)
		{
			if (x == 0f && y == 0f && !i_Force)
			{
				this.writer.WriteString(i_Text);
				return;
			}

			this.writer.WriteStartElement("tspan");
			this.writer.WriteAttributeString("x", x.ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString("y", y.ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteString(i_Text);
			this.writer.WriteEndElement();
		}

		private void WriteMultilineText(string i_Text, float x, float y, float i_LineHeight, bool i_Force)
		{
			if (i_Text.IndexOf('\n') == -1)
			{
				this.WriteTspan(i_Text, x, y, i_Force);
				return;
			}

			// Lines are split on '\n' only, so any '\r' stays in each piece. With y 30 and height
			// 16, the lines land at 30, 46 and 62. Starting at 0,0 without force, the first line
			// is bare text and later lines become tspans.
			var a = i_Text.Split('\n');

			for(int i = 0; i < a.Length; i++)
			{
				this.WriteTspan(a[i], x, y, i_Force);

				y += i_LineHeight;
			}
		}

		/// <summary>
		/// In absolute mode x is an anchor point (left, centre or right edge) and y is the top of
		/// the text block. Otherwise both are offsets from the rectangle's top-left, and x already
		/// subtracts the text width.
		/// </summary>
		private void DrawAlignedText(string i_Text, Font i_Font, System.Drawing.RectangleF i_Rect, System.Drawing.StringFormat i_Format, System.Drawing.SizeF i_Size, bool i_Absolute, bool i_Force)
		{
			float x, y;

			var la = i_Format.Alignment;
			var a = i_Format.LineAlignment;

			if (i_Absolute)
			{
				switch(la)
				{
					case System.Drawing.StringAlignment.Near: x = i_Rect.Left; break;

					case System.Drawing.StringAlignment.Center: x = (i_Rect.Left + i_Rect.Right) / 2f; break;

					default: x = i_Rect.Right; break;
				}

				switch(a)
				{
					case System.Drawing.StringAlignment.Near: y = i_Rect.Top; break;

					case System.Drawing.StringAlignment.Center: y = i_Rect.Top + (i_Rect.Height - i_Size.Height) / 2f; break;

					default: y = i_Rect.Bottom - i_Size.Height; break;
				}
			}
			else
			{
				switch(la)
				{
					case System.Drawing.StringAlignment.Near: x = 0f; break;

					// Example: Left 10, Width 100 and text width 40 give (10 + 110 - 40) / 2 - 10
					// = 30.
					case System.Drawing.StringAlignment.Center: x = (i_Rect.Left + i_Rect.Right - i_Size.Width) / 2f - i_Rect.Left; break;

					default: x = i_Rect.Width - i_Size.Width; break;
				}

				switch(a)
				{
					case System.Drawing.StringAlignment.Near: y = 0f; break;

					case System.Drawing.StringAlignment.Center: y = (i_Rect.Top + i_Rect.Bottom - i_Size.Height) / 2f - i_Rect.Top; break;

					default: y = i_Rect.Height - i_Size.Height; break;
				}
			}

			float ascent, descent;
			float h = this.MeasureLineHeight(i_Font, out ascent, out descent);

			// The ascent turns the computed top into a baseline for the SVG text.
			y += ascent;

			this.WriteMultilineText(i_Text, x, y, h, i_Force);
		}

		/// <summary>
		/// Converts a bounding box to centre and radii, so x 10 with width 40 gives cx 30 and rx
		/// 20. The ellipse element is left open.
		/// </summary>
		private void WriteEllipse(float i_X, float i_Y, float i_Width, float i_Height)
		{
			const string n_CX = "cx";
			const string n_CY = "cy";
			const string n_RX = "rx";
			const string n_RY = "ry";

			float v_RX = i_Width / 2f;
			float v_RY = i_Height / 2f;

			this.writer.WriteStartElement("ellipse");

			this.writer.WriteAttributeString(n_CX, (i_X + v_RX).ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString(n_CY, (i_Y + v_RY).ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString(n_RX, v_RX.ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteAttributeString(n_RY, v_RY.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		/// <summary>
		/// The opacity entry is written only for colours that are not fully opaque. For example,
		/// alpha 128 gives 128/255, about 0.502.
		/// </summary>
		private void WriteColorStyle(System.Drawing.Color i_Value, string i_Name, string i_AlphaName)
		{
			this.WriteStyle(i_Name, System.String.Format("rgb({0},{1},{2}); ", i_Value.R, i_Value.G, i_Value.B));

			if (i_Value.A != 255)
			{
				this.WriteStyle(i_AlphaName, System.String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", (((double) i_Value.A) / 255)));
			}
		}

		private void WriteGradientStopRatio(int i_Place, int i_Total, System.Drawing.Color i_Color)
		{
			const string n_Offset = "offset";

			this.writer.WriteStartElement("stop");
			// The offset is the place as a fraction of the total, so place 1 of 4 gives 0.25.
			this.writer.WriteAttributeString(n_Offset, ((double) i_Place / i_Total).ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteStartAttribute("style");
			this.WriteColorStyle(i_Color, "stop-color", "stop-opacity");
			this.writer.WriteEndAttribute();
			this.writer.WriteEndElement();
		}
		private void WriteGradientStopOffset(float i_Offset, System.Drawing.Color i_Color)
		{
			const string n_Offset = "offset";

			this.writer.WriteStartElement("stop");
			// The offset is clamped into 0..1, so -0.2 becomes 0 and 1.3 becomes 1.
			this.writer.WriteAttributeString(n_Offset, System.Math.Max(0f, System.Math.Min(i_Offset, 1f)).ToString(System.Globalization.CultureInfo.InvariantCulture));
			this.writer.WriteStartAttribute("style");
			this.WriteColorStyle(i_Color, "stop-color", "stop-opacity");
			this.writer.WriteEndAttribute();
			this.writer.WriteEndElement();
		}
		private void WriteGradientStops(float i_Offset, float i_Intensity, System.Drawing.Color i_StartColor, System.Drawing.Color i_EndColor)
		{
			System.Drawing.Color sc;

			// An intensity of exactly 1 selects the end colour; other values blend the start and
			// end colours by that intensity.
			if (i_Intensity == 1)
			{
				sc = i_EndColor;
			}
			else
			{
				// Each channel is start + (end - start) × intensity, rounded. For example, R 0 to
				// 200 at intensity 0.25 gives 50. Intensities outside 0..1 can push a channel past
				// 0–255, which Color.FromArgb rejects with ArgumentException.
				sc = System.Drawing.Color.FromArgb(
					(int) System.Math.Round(i_StartColor.A + (i_EndColor.A - i_StartColor.A) * i_Intensity),
					(int) System.Math.Round(i_StartColor.R + (i_EndColor.R - i_StartColor.R) * i_Intensity),
					(int) System.Math.Round(i_StartColor.G + (i_EndColor.G - i_StartColor.G) * i_Intensity),
					(int) System.Math.Round(i_StartColor.B + (i_EndColor.B - i_StartColor.B) * i_Intensity));
			}

			this.WriteGradientStopOffset(i_Offset, sc);
		}
	}
}
