/*
 * Draws a shape from a path that is either parsed from markup text or set directly as an object,
 * and can be marked open. Parsing and setting store the path and the Open flag, which Paint and
 * Bounds read later. The shape releases the path when it is disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal.Vector
{
	// Path
	internal sealed class PathShape2 : Shape
	{
		GraphicsPath			m_data_path = null;
		RectangleF				m_bounds = new RectangleF();

		public PathShape2()
			: base(Shape.Flags.NeedsTransform)
		{
		}

		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && m_data_path != null)
				m_data_path.Dispose();
		}
			
		public override bool ParseValue(string name, string value)
		{
			switch (name)
			{
			case "Open":
			case "O":
				if (bool.Parse(value))
					m_flags |= Shape.Flags.Open;
				break;
			case "Data":
			case "D":
				m_data_path = VectorUtils.ParsePath(value);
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
			case "Data":
			case "D":
				m_data_path = (GraphicsPath)value;
				break;

			default:
				return base.SetValue(name, value);
			}
			return true;
		}

		public override void Paint(IGraphicsEx g, ref RectangleF r, Brush fill, Pen border, ShapePaintInfo root)
		{
			string				old_class = g.ExtraClass;
			GraphicsPath		path;

			// An open path gets the OpenPolygon class only when no class is already set. The old
			// value is restored after painting so it does not carry over into later shapes.
			if (string.IsNullOrEmpty(old_class) && (m_flags & Shape.Flags.Open) != 0)
				g.ExtraClass = "OpenPolygon";

			path = m_data_path;
			g.PaintPath(fill, border, path);
			g.ExtraClass = old_class;
		}

		public override RectangleF Bounds(ref RectangleF m)
		{
			if (m_data_path == null)
				return base.Bounds(ref m);

			// A non-empty stored bounds rectangle takes precedence; otherwise the path's own
			// bounds are returned.
			if (!m_bounds.IsEmpty)
				return m_bounds;
			return m_data_path.GetBounds();
		}
	}
}
