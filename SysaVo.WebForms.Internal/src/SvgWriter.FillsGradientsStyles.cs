/*
 * Writes the SVG styling for GDI+ pens, brushes and fonts, along with gradient definitions and
 * polyline paths. WriteGradientDefinition writes a defs block holding a linear or radial gradient
 * and records the generated id in gradientIds under the brush's hash code. WriteFill later looks
 * up that id to emit a url(#id) fill, so the definition has to be written before the element that
 * uses it. Gradient stops come from the brush's InterpolationColors, then its Blend, then its
 * plain colors. WritePath shows the call order: the definition, the path start, the style, then
 * the d data.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using SysaVo.WebForms.Internal;

namespace SysaVo.WebForms.Internal
{
	public sealed partial class SvgWriter : IMultiPartOutputWriter, IOutputWriter, IGraphicsEx, IDisposable
	{
		/// <summary>
		/// Maps each blend factor to a stop between color1 and color2. A single factor first adds
		/// an extra stop at offset 0, and the loop still runs after it.
		/// </summary>
		private void WriteBlendStops(Blend blend, Color color1, Color color2, bool secondZero)
		{
			float[] factors = blend.Factors;
			float[] positions = blend.Positions;

			if (factors.Length == 1)
				WriteGradientStops(0, 0, color1, color2);

			// When the first position is not 0, or secondZero is set, stops are written from last
			// to first at 1 - position, which keeps offsets ascending. For example, positions 0,
			// 0.4, 1 become 0, 0.6, 1.
			if (positions[0] == 0 && !secondZero)
			{
				for (int index = 0; index < factors.Length; index++)
					WriteGradientStops(positions[index], factors[index], color1, color2);
			}
			else
			{
				for (int index = factors.Length - 1; index >= 0; index--)
					WriteGradientStops(1f - positions[index], factors[index], color1, color2);
			}
		}

		/// <summary>
		/// Uses the same ordering rule as WriteBlendStops, but writes one stop per explicit
		/// ColorBlend color.
		/// </summary>
		private void WriteColorBlendStops(ColorBlend colorBlend, bool secondZero)
		{
			float[] positions;
			Color[] colors;

			positions = colorBlend.Positions;
			colors = colorBlend.Colors;

			if (positions[0] == 0 && !secondZero)
			{
				for (int index = 0; index < positions.Length; index++)
					WriteGradientStopOffset(positions[index], colors[index]);
			}
			else
			{
				for (int index = positions.Length - 1; index >= 0; index--)
					WriteGradientStopOffset(1f - positions[index], colors[index]);
			}
		}

		private void WriteFill(Brush brush)
		{
			SolidBrush sbrush;
			LinearGradientBrush lbrush;
			PathGradientBrush pbrush;
			string gname;

			// A null brush gives fill none. Brush types other than solid, linear or path gradient
			// add no fill property at all.
			if (brush == null)
			{
				WriteStyle("fill", "none");
			}
			else if ( (sbrush = brush as SolidBrush) != null )
			{
				WriteColorStyle(sbrush.Color, "fill", "fill-opacity");
			}
			else if ( (lbrush = brush as LinearGradientBrush) != null )
			{
				// The id must already have been registered for this brush by
				// WriteGradientDefinition.
				gname = gradientIds[lbrush.GetHashCode()];
				WriteStyle("fill", string.Format("url(#{0})", gname));
			}
			else  if ( (pbrush = brush as PathGradientBrush) != null )
			{
				gname = gradientIds[pbrush.GetHashCode()];
				WriteStyle("fill", string.Format("url(#{0})", gname));
			}
		}

		private void WriteGradientDefinition(Brush brush)
		{
			LinearGradientBrush lb;
			PathGradientBrush pb;
			ColorBlend cb;
			Color[] lcolors;
			Blend lblend;
			long key;
			int loffset;
			RectangleF lrc;
			Color[] pcolors;
			Color psurround;
			PointF pcenter;
			long skey;

			if ((lb = brush as LinearGradientBrush) != null)
			{
				// Definitions are keyed by GetHashCode, so a brush that is already defined writes
				// nothing and reuses its id.
				if (!gradientIds.TryGetValue(key = lb.GetHashCode(), out var gname))
				{
					lrc = lb.Rectangle;
					lcolors = lb.LinearColors;

					gname = string.Format("_Grad{0}_{1}", this.clipIdPrefix, gradientCounter++);
					gradientIds.Add(key, gname);

					writer.WriteStartElement("defs");
					writer.WriteStartElement("linearGradient");

					writer.WriteAttributeString("gradientUnits", "userSpaceOnUse");
					writer.WriteAttributeString("id", gname);

					// The gradient runs horizontally from the rectangle's left edge to its right
					// edge with y fixed at 0. Any angle has to come from gradientTransform.
					writer.WriteAttributeString("x1", lrc.Left.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("x2", lrc.Right.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("y1", "0");
					writer.WriteAttributeString("y2", "0");

					if (!lb.Transform.IsIdentity) // SPECIAL: Cannot set gradientTransform to identity
						WriteTransformAttribute(lb.Transform, "gradientTransform");

					cb = null;
					lblend = null;

					// If reading InterpolationColors or Blend fails, the variable stays null and
					// the next stop source is used.
					try 
					{
						cb = lb.InterpolationColors;
					} 
					catch 
					{
					}

					try 
					{
						lblend = lb.Blend;
					} 
					catch 
					{
					}

					if (cb != null)
						WriteColorBlendStops(cb, false);
					else if (lblend != null)
						WriteBlendStops(lblend, lcolors[0], lcolors[1], false);
					else
					{
						// Fallback: each color is written with its index against lcolors.Length -
						// 1.
						loffset = 0;

						foreach (Color lc in lcolors)
							WriteGradientStopRatio(loffset++, lcolors.Length - 1, lc);
					}

					writer.WriteEndElement();
					writer.WriteEndElement();
				}
			}
			else if ((pb = brush as PathGradientBrush) != null)
			{
				if (!gradientIds.TryGetValue(skey = pb.GetHashCode(), out var sname))
				{
					// psurround is assigned the center color, not the surround colors.
					pcolors = pb.SurroundColors;
					psurround = pb.CenterColor;
					pcenter = pb.CenterPoint;

					lrc = pb.Rectangle;

					sname = string.Format("_Grad{0}_{1}", this.clipIdPrefix, gradientCounter++);
					gradientIds.Add(skey, sname);

					writer.WriteStartElement("defs");
					writer.WriteStartElement("radialGradient");

					writer.WriteAttributeString("gradientUnits", "userSpaceOnUse");
					writer.WriteAttributeString("id", sname);

					var matrix = new Matrix();
					// Each factor is the ratio of the longer side to the shorter, with a minimum
					// of 1. A 200x100 rectangle gives scale 2 and scaleY 1, and these factors
					// multiply the brush transform's translation and scale.
					var scale = (float)Math.Max(lrc.Width / lrc.Height, 1.0);
					var scaleY = (float)Math.Max(lrc.Height / lrc.Width, 1.0);
					var elem = pb.Transform.Elements;

					matrix.Translate(elem[4] * scale, elem[5] * scaleY);
					matrix.Scale(elem[0] * scale, elem[3] * scaleY);

					WriteTransformAttribute(matrix, "gradientTransform");

					// A nonzero translation halves the factor's distance from 1, so 2 becomes 1.5.
					// The center is then divided by it: an X of 150 becomes 100.
					if (elem[4] != 0)
						scale = 1f + (scale - 1f) / 2f;

					if (elem[5] != 0)
						scaleY = 1f + (scaleY - 1f) / 2f;

					pcenter.X /= scale;
					pcenter.Y /= scaleY;

					// The radius is half the shorter side, so a 200x100 rectangle gives 50.
					float radius = Math.Min(lrc.Width, lrc.Height) / 2f;

					writer.WriteAttributeString("cx", pcenter.X.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("cy", pcenter.Y.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("r", radius.ToString(CultureInfo.InvariantCulture));

					cb = null;
					lblend = null;

					try 
					{
						cb = pb.InterpolationColors;
					} 
					catch 
					{
					}

					try 
					{
						lblend = pb.Blend;
					} 
					catch 
					{
					}

					// Unlike the linear case, these sources need more than one color or factor.
					// Passing secondZero as true always selects the reversed, 1 - position
					// ordering.
					if (cb != null && cb.Colors.Length > 1)
						WriteColorBlendStops(cb, true);
					else if (lblend != null && lblend.Factors.Length > 1)
						WriteBlendStops(lblend, pcolors[0], psurround, true);
					else
					{
						loffset = 0;

						// Fallback: the center color goes at ratio 0 of pcolors.Length, then each
						// surround color at 1 through n. Two surround colors give 0/2, 1/2 and
						// 2/2.
						WriteGradientStopRatio(loffset++, pcolors.Length, psurround);

						foreach (Color lc in pcolors)
							WriteGradientStopRatio(loffset++, pcolors.Length, lc);
					}

					writer.WriteEndElement();
					writer.WriteEndElement();
				}
			}
		}

		private void WriteStyle(Pen pen, Brush brush, Font f, bool fill)
		{
			var component = ((IGraphicsEx)this).CurrentObject as IStyledComponent;
			var hasClass = !string.IsNullOrEmpty(((IGraphicsEx)this).ExtraClass);

			// An inline style is written only when there is no styled component, styles are off,
			// or the component has FixedStyles. A class attribute can still follow either way.
			if (component == null || !styledControl.UseStyles || component.FixedStyles != null)
			{
				writer.WriteStartAttribute("style");

				if (pen != null)
				{
					float width = pen.Width;

					// A width of 1 is left out because it is the SVG default.
					if (width != 1.0f)
						WriteStyle("stroke-width", width.ToString(CultureInfo.InvariantCulture));

					if (pen.DashStyle != DashStyle.Solid)
					{
						var sb = new StringBuilder();
						float[] pattern = pen.DashPattern;

						// Dash lengths are multiplied by the pen width, so a pattern of 3,1 at
						// width 2 becomes "6,2". The dash offset is scaled the same way.
						for (var index = 0; index < pattern.Length - 1; index++)
							sb.Append(FormattableString.Invariant($"{pattern[index] * width},"));

						if (pattern.Length > 0)
							sb.Append(FormattableString.Invariant($"{pattern[pattern.Length - 1] * width}"));

						WriteStyle("stroke-dasharray", sb.ToString());

						var offset = pen.DashOffset;

						if (offset != 0)
							WriteStyle("stroke-dashoffset", FormattableString.Invariant($"{offset * width}"));
					}

					WriteColorStyle(GetPenColor(pen), "stroke", "stroke-opacity");
				}
				else
					WriteStyle("stroke", "none");

				WriteFill(brush);

				if (f != null)
				{
					WriteStyle("font-family", f.Name);
					WriteStyle("font-size", FormattableString.Invariant($"{f.SizeInPoints}pt"));

					if (f.Bold)
						WriteStyle("font-weight", "bold");

					if (f.Italic)
						WriteStyle("font-style", "italic");

					if (f.Underline)
						WriteStyle("text-decoration", "underline");
				}

				writer.WriteEndAttribute();
			}

			if (hasClass)
				WriteClassAttribute(component);

			// While capturing, the current graphics transform is also written as a transform
			// attribute.
			if (isCapturing)
			{
				WriteTransformAttribute(graphics.Transform, "transform");
			}
		}

		/// <summary>
		/// An identity matrix writes no attribute. The other six elements are written with
		/// fixed-point "F" formatting in the invariant culture.
		/// </summary>
		private void WriteTransformAttribute(Matrix matrix, string attributeName)
		{
			if (matrix.IsIdentity)
				return;

			var imat = matrix.Elements;

			writer.WriteAttributeString(attributeName, string.Format(CultureInfo.InvariantCulture, "matrix({0:F},{1:F},{2:F},{3:F},{4:F},{5:F})",
				imat[0], imat[1], imat[2], imat[3], imat[4], imat[5]));
		}

		private void WritePath(Point[] points, bool readCorners, Pen p, Brush b)
		{
			int i, len;
			Point pr, pc;

			// The defs block must be written before the path element opens, so that it stays a
			// sibling of the path rather than a child.
			WriteGradientDefinition(b);

			writer.WriteStartElement("path");
			WriteStyle(p, b, null, true);

			// The points array must not be empty, because the first point opens the path.
			pc = points[0];

			writer.WriteStartAttribute("d");
			writer.WriteString(string.Format("M{0},{1}", pc.X, pc.Y));

			len = points.Length;

			for (i = 1; i < len; i++)
			{
				pr = points[i];

				// A shared X writes a vertical V, a shared Y writes a horizontal H, and anything
				// else writes L. Every coordinate after the first is shifted by 0.5, so moving
				// from (10,10) to (10,40) writes V40.5.
				if (pr.X == pc.X)
					writer.WriteString(string.Format(CultureInfo.InvariantCulture, "V{0}", pr.Y + 0.5f));
				else
 	 				if (pr.Y == pc.Y)
						writer.WriteString(string.Format(CultureInfo.InvariantCulture, "H{0}", pr.X + 0.5f));
 	 			else
					writer.WriteString(string.Format(CultureInfo.InvariantCulture, "L{0},{1}", pr.X + 0.5f, pr.Y + 0.5f));
				
				pc = pr;
			}

			// The path is closed with z only when readCorners is set.
			if (readCorners)
				writer.WriteString("z");

			writer.WriteEndAttribute();
			writer.WriteEndElement();
		}
	}
}
