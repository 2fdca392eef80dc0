/*
 * Paints a rectangle with rounded corners whose radii come from RadiusX and RadiusY, given as text
 * or as floats. Paint clamps the radii to the rectangle. It then builds a rounded path, or falls
 * back to plain rectangle and line drawing when either radius is zero.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal.Vector
{
	// Rectangle
	internal sealed class RoundedRectShape : Shape
	{
		SizeF m_radius = System.Drawing.SizeF.Empty;

		public RoundedRectShape()
			: base(Shape.Flags.None)
		{
		}

		/// <summary>
		/// Caps each radius at half of the matching side so that opposite corners never overlap.
		/// For example, a 10x10 radius on a 15x40 rectangle gives 7.5x10.
		/// </summary>
		SizeF Clamp(RectangleF r)
		{
			SizeF			s = m_radius;

			if (s.Width * 2 > r.Width)
				s.Width = r.Width / 2;
			
			if (s.Height * 2 > r.Height)
				s.Height = r.Height / 2;

			return s;
		}

		public override void Paint(IGraphicsEx g, ref RectangleF r, Brush fill, Pen border, ShapePaintInfo root)
		{
			SizeF			s = Clamp(r);

			if (s.Width > 0 && s.Height > 0)
			{
				RectangleF		rr = r;
				rr.Inflate(-s.Width, -s.Height);

				RectangleF		r2 = new RectangleF(r.Location, new SizeF(s.Width * 2, s.Height * 2));
				GraphicsPath	path = new System.Drawing.Drawing2D.GraphicsPath();

				// Quarter arcs run clockwise from the top-left corner and are joined by straight
				// edges whose ends come from the inset rectangle rr.
				path.AddArc(r2, 180, 90);
				path.AddLine(rr.X, r.Y, rr.Right, r.Y);
				r2.X = r.Right - r2.Width;
				path.AddArc(r2, 270, 90);
				path.AddLine(r.Right, rr.Y, r.Right, rr.Bottom);
				r2.Y = r.Bottom - r2.Height;
				path.AddArc(r2, 0, 90);
				path.AddLine(rr.Right, r.Bottom, rr.X, r.Bottom);
				r2.X = r.X;
				path.AddArc(r2, 90, 90);
				path.CloseFigure();
				g.PaintPath(fill, border, path);
				path.Dispose();
				return ;
			}

			if (fill != null)
			{
				if (border == null)
				{
					SmoothFlags			sf = g.Smooth;

					// A fill without a border is painted with smoothing turned off, and the
					// previous setting is restored afterwards.
					g.Smooth = SmoothFlags.None;
					g.PaintRectangle(fill, null, r.X, r.Y, r.Width, r.Height);
					g.Smooth = sf;
				}
				else
				{
					// With both a fill and a border, a rectangle one unit high or wide draws
					// nothing at all.
					if (r.Height == 1 || r.Width == 1)
						return ;

					g.PaintRectangle(fill, border, r.X, r.Y, r.Width, r.Height);
				}
			}

			if (border == null)
				return ;

			// A zero height or width is drawn as a single border line.
			if (r.Height == 0)
			{
				g.DrawLine(border, r.X, r.Y, r.Right, r.Y);
				return ;
			}
			if (r.Width == 0)
			{
				g.DrawLine(border, r.X, r.Y, r.X, r.Bottom);
				return ;
			}
			// The border was already drawn together with the fill above.
			if (fill != null)
				return ;

			g.PaintRectangle(null, border, r.X, r.Y, r.Width, r.Height);
		}

		public override bool ParseValue(string name, string value)
		{
			switch (name)
			{
			case "RadiusX":
				m_radius.Width = VectorUtils.ParseFloat(value);
				break;
			case "RadiusY":
				m_radius.Height = VectorUtils.ParseFloat(value);
				break;
			default:
				return base.ParseValue(name, value);
			}
			return true;
		}

		public override bool SetValue(string name, object value)
		{
			switch (name)
			{
			case "RadiusX":
				// The value must be a boxed float; any other type makes the cast throw.
				m_radius.Width = (float)value;
				break;
			case "RadiusY":
				m_radius.Height = (float)value;
				break;
			default:
				return base.SetValue(name, value);
			}
			return true;
		}
	}
}
