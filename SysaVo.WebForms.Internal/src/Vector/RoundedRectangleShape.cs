/*
 * Paints a rectangle, with optional rounded corners, using the given brush and pen, then lays out
 * and draws one child shape inside it. ParseValue and SetValue map attribute aliases onto the base
 * fill and stroke properties. Setting a corner radius through either one switches Paint from plain
 * rectangle calls to the outline built by GetPath. Paint insets the bounds by the stroke
 * thickness, applies the child's margin, resolves its size and aligns it before calling its Draw.
 * Measure adds the stroke and margins to the child's measured size, while Dispose and FindChild
 * pass through to the child.
 */
#region Using

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

#endregion

namespace SysaVo.WebForms.Internal.Vector {

/// <summary>
/// A simple container shape which paint a rectangle around a child shape.
/// </summary>
internal sealed class RoundedRectangleShape : Shape
{
	/// <summary>
	/// Holds one radius per corner: X is top-left, Y top-right, Width bottom-right and Height
	/// bottom-left, as GetPath reads them.
	/// </summary>
	private RectangleF m_cornerRadius;

	/// <summary>
	/// Becomes true once any radius is parsed or set, even a zero one. Until then, Paint and
	/// GetPath use square corners.
	/// </summary>
	private bool m_hasCornerRadius;

	/// <summary>
	/// Only one child is held, and each AddChild call replaces the previous reference.
	/// </summary>
	private Shape m_child;

	/// <summary>
	/// Caps every radius at this fraction of the smaller side. The default is 0.2.
	/// </summary>
	private float m_cornerPercent;

	/// <summary>
	/// Forces square corners even when a radius is set. Only SetValue has a case for it.
	/// </summary>
	private bool m_cornerDisable;

	/// <summary>
	/// Constructs a new instance of RoundedRectangleShape class.
	/// </summary>
	public RoundedRectangleShape() : base(Shape.Flags.None)
	{
		m_cornerRadius		= RectangleF.Empty;
		m_cornerPercent		= 0.2f;
	}

// Attribs -------------------------------------------------------------------

	/// <summary>
	/// Interprets a simple SVG style name/value pair.
	/// </summary>
	/// <param name="name"></param>
	/// <param name="value"></param>
	public override bool ParseValue(string name, string value)
	{
		switch (name)
		{
		case "Background":
			// Background, BorderBrush and BorderThickness are aliases for the base Fill, Stroke
			// and StrokeThickness values.
			return base.ParseValue("Fill", value);
		case "BorderBrush":
			return base.ParseValue("Stroke", value);
		case "BorderThickness":
			return base.ParseValue("StrokeThickness", value);
		case "DashStyle":
			return base.ParseValue("DashStyle", value);
		case "CR":
		case "CornerRadius":
			m_cornerRadius = VectorUtils.ParseRectangleF(value);
			m_hasCornerRadius = true;
			return true;
		case "CornerPercent":
		case "CP":
			m_cornerPercent = VectorUtils.ParseFloat(value);
			return true;
		}
		return base.ParseValue(name, value);
	}

	/// <summary>
	/// Sets property value.
	/// </summary>
	/// <param name="name"></param>
	/// <param name="value"></param>
	public override bool SetValue(string name, object value)
	{
		switch (name)
		{
		case "Background":
			return base.SetValue("Fill", value);
		case "BorderBrush":
			return base.SetValue("Stroke", value);
		case "BorderThickness":
			return base.SetValue("StrokeThickness", value);
		case "CornerRadius":
		case "CR":
			// The casts are unchecked, so a value of any other boxed type throws
			// InvalidCastException.
			m_cornerRadius = (RectangleF)value;
			m_hasCornerRadius = true;
			return true;
		case "CornerPercent":
		case "CP":
			m_cornerPercent = (float)value;
			return true;
		case "CornerDisable":
		case "CD":
			m_cornerDisable = (bool)value;
			return true;
		}
		return base.SetValue(name, value);
	}

	/// <summary>
	/// Adds a child to the shape.
	/// </summary>
	/// <param name="child"></param>
	public override bool AddChild(object child)
	{
		m_child = (Shape)child;
		return true;
	}

	/// <summary>
	/// Paints a shape.
	/// </summary>
	/// <param name="graphics"></param>
	/// <param name="bounds"></param>
	/// <param name="brush"></param>
	/// <param name="pen"></param>
	/// <param name="paintInfo"></param>
	public override void Paint(IGraphicsEx graphics, ref RectangleF bounds, Brush brush, Pen pen, ShapePaintInfo paintInfo)
	{
		float width = bounds.Width;
		float height = bounds.Height;
		// Empty or negative bounds draw nothing, not even the child.
		if (width <= 0f || height <= 0f)
			return;

		float x = bounds.X;
		float y = bounds.Y;

		if (graphics != null)
		{
			if (m_hasCornerRadius && !m_cornerDisable)
			{
				GraphicsPath path = GetPath(graphics, ref bounds);
				graphics.PaintPath(brush, pen, path);
				path.Dispose();
			}
			else
			{
				if (brush != null)
				{
					if (pen == null)
					{
						// A fill with no border is painted with smoothing switched off, and the
						// previous setting is restored afterwards.
						SmoothFlags smooth = graphics.Smooth;
						graphics.Smooth = SmoothFlags.None;
						graphics.PaintRectangle(brush, (Pen)null, x, y, width, height);
						graphics.Smooth = smooth;
					}
					else if (height >= 1f && width >= 1f)
					{
						// With a pen, fill and border are painted in one call only when both sides
						// are at least 1. Smaller rectangles get no fill.
						graphics.PaintRectangle(brush, pen, x, y, width, height);
					}
				}

				// With no brush, the pen draws the outline alone. With a brush, the border was
				// already included above.
				if (pen != null)
				{
					if (height == 0f)
						graphics.DrawLine(pen, x, y, x + width, y);
					else if (width == 0f)
						graphics.DrawLine(pen, x, y, x, y + height);
					else if (brush == null)
						graphics.PaintRectangle((Brush)null, pen, x, y, width, height);
				}
			}
		}

		if (m_child == null)
			return;

		// This layout also runs when graphics is null, so the child is positioned without
		// painting.
		RectangleF childRect = bounds;
		float inset = m_strokeThickness;
		// With no graphics and no stroke, a 1-unit inset per side matches the 2 units Measure
		// reserves. For example, bounds of 100x40 with stroke 2 leave 96x36 before the margin.
		if (graphics == null && inset == 0f)
			inset = 1f;

		childRect.Inflate(-inset, -inset);
		childRect = VectorUtils.ApplyMargin(childRect, m_child.Margin);
		SizeF childSize = m_child.m_size.Resolve(childRect);

		// Alignment applies only when the resolved size differs, and any value other than Center
		// or Right keeps the origin. For example, a 96-wide area with a 50-wide child and Center
		// alignment gives X += 23.
		if (childSize.Width != childRect.Width)
		{
			switch (m_child.HorizontalAlignment)
			{
			case HorizontalAlignment.Center:
				childRect.X += (childRect.Width - childSize.Width) / 2f;
				break;
			case HorizontalAlignment.Right:
				childRect.X = childRect.Right - childSize.Width;
				break;
			}
		}

		if (childSize.Height != childRect.Height)
		{
			switch (m_child.VerticalAlignment)
			{
			case VerticalAlignment.Center:
				childRect.Y += (childRect.Height - childSize.Height) / 2f;
				break;
			case VerticalAlignment.Bottom:
				childRect.Y = childRect.Bottom - childSize.Height;
				break;
			}
		}

		childRect.Width = childSize.Width;
		childRect.Height = childSize.Height;
		m_child.Draw(graphics, ref bounds, ref childRect, 1f, paintInfo);
	}

	/// <summary>
	/// Gets a Graphics Path representing the shape outline.
	/// </summary>
	/// <param name="graphics"></param>
	/// <param name="bounds"></param>
	public override GraphicsPath GetPath(IGraphicsEx graphics, ref RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		if (width <= 0f || height <= 0f)
			return null;

		GraphicsPath path = new GraphicsPath();
		if (!m_hasCornerRadius || m_cornerDisable)
		{
			path.AddRectangle(bounds);
			return path;
		}

		RectangleF corners = m_cornerRadius;
		// For example, 200x50 at 0.2 caps each radius at 10, so a radius of 15 becomes 10.
		float maxCorner = Math.Min(width * m_cornerPercent, height * m_cornerPercent);
		if (corners.X > maxCorner)
			corners.X = maxCorner;
		if (corners.Y > maxCorner)
			corners.Y = maxCorner;
		if (corners.Width > maxCorner)
			corners.Width = maxCorner;
		if (corners.Height > maxCorner)
			corners.Height = maxCorner;

		float right = x + width;
		float bottom = y + height;
		// AddArc takes a bounding square, so each corner value is the diameter of its arc.
		RectangleF arcRect = new RectangleF(x, y, corners.X, corners.X);
		float topRightX = right - corners.Y;
		float bottomRightY = bottom - corners.Width;

		// A zero corner adds no arc, and the neighbouring lines meet at the corner point.
		if (corners.X != 0f)
			path.AddArc(arcRect, 180f, 90f);
		path.AddLine(x + corners.X, y, topRightX, y);

		if (corners.Y != 0f)
		{
			arcRect.X = topRightX;
			arcRect.Size = new SizeF(corners.Y, corners.Y);
			path.AddArc(arcRect, 270f, 90f);
		}
		path.AddLine(right, y + corners.Y, right, bottomRightY);
		// X is set before the check because the bottom edge starts at arcRect.X even when that
		// corner is square.
		arcRect.X = right - corners.Width;

		if (corners.Width != 0f)
		{
			arcRect.Y = bottomRightY;
			arcRect.Size = new SizeF(corners.Width, corners.Width);
			path.AddArc(arcRect, 0f, 90f);
		}
		path.AddLine(arcRect.X, bottom, x + corners.Height, bottom);

		if (corners.Height != 0f)
		{
			arcRect.X = x;
			arcRect.Y = bottom - corners.Height;
			arcRect.Size = new SizeF(corners.Height, corners.Height);
			path.AddArc(arcRect, 90f, 90f);
		}
		// Closing the figure draws the left edge back to the first arc.
		path.CloseFigure();
		return path;
	}

	/// <summary>
	/// Calculates the minimum area required to paint the shape.
	/// </summary>
	/// <param name="graphics"></param>
	/// <param name="available"></param>
	public override SizeF Measure(IGraphicsEx graphics, SizeF available)
	{
		// The child must have been added first, because it is dereferenced without a null check.
		SizeF result = m_child.Measure(graphics, available);
		float thickness = m_strokeThickness * 2f;
		// A zero stroke still reserves 2 units, one per side.
		if (thickness == 0f)
			thickness = 2f;

		result.Width += thickness + m_margins.Left + m_margins.Width;
		result.Height += thickness + m_margins.Top + m_margins.Height;
		return result;
	}

	/// <summary>
	/// Disposes the shape.
	/// </summary>
	/// <param name="disposing"></param>
	public override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// Disposing this shape also disposes its child.
		if (m_child != null)
			m_child.Dispose(disposing);
	}

	/// <summary>
	/// Returns a child shape by name.
	/// </summary>
	/// <param name="name"></param>
	public override object FindChild(string name)
	{
		// Checks its own name first, then searches through the child.
		if (m_name == name)
			return this;
		if (m_child == null)
			return null;
		return m_child.FindChild(name);
	}
}

}
