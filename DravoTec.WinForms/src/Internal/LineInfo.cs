/*
 * Describes one stroke (width, colour, dash style and caps) that can turn itself into a GDI+ Pen,
 * be persisted, and compare by value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Internal;

public struct LineInfo : IPersistable
{
	public short width;

	public Color color;

	public DashStyle dashStyle;

	public LineCap startCap;

	public LineCap endCap;

	public Pen CreatePen()
	{
		Pen pen = new Pen(color, width);
		// A Custom style is not copied, so the pen keeps its default dash style.
		if (dashStyle != DashStyle.Custom)
		{
			pen.DashStyle = dashStyle;
		}
		pen.StartCap = startCap;
		pen.EndCap = endCap;
		// The caller owns the returned Pen and must dispose it.
		return pen;
	}

	public void Serialize(bool saving, IPersistBase pers)
	{
		// One body serves both loading and saving through the ref and return values. The defaults
		// are what applies when a stored value is absent.
		pers.Serialize("Width", ref width, (short)1);
		pers.Serialize("Color", ref color);
		dashStyle = (DashStyle)(object)pers.Serialize("Style", (Enum)(object)dashStyle, (Enum)(object)DashStyle.Solid);
		startCap = (LineCap)(object)pers.Serialize("StartCap", (Enum)(object)startCap, (Enum)(object)LineCap.Flat);
		endCap = (LineCap)(object)pers.Serialize("EndCap", (Enum)(object)endCap, (Enum)(object)LineCap.Flat);
	}

	public override bool Equals(object obj)
	{
		if (obj == null || obj.GetType() != typeof(LineInfo))
		{
			return false;
		}
		LineInfo other = (LineInfo)obj;
		return Equals(ref other);
	}

	public override int GetHashCode()
	{
		// Uses only width and colour. Values that Equals treats as equal share both, so their
		// hashes agree.
		return width + color.GetHashCode();
	}

	public bool Equals(ref LineInfo line)
	{
		if (width == line.width && color == line.color && dashStyle == line.dashStyle && startCap == line.startCap)
		{
			return endCap == line.endCap;
		}
		return false;
	}

	public static bool operator ==(LineInfo a, LineInfo b)
	{
		return a.Equals(ref b);
	}

	public static bool operator !=(LineInfo a, LineInfo b)
	{
		return !a.Equals(ref b);
	}
}
