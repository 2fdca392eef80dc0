using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// A segment of a skin layout: the placement flags e and four numbers a to d whose meaning
	/// depends on them (see AdornmentPainter.LayoutParts). The layout lists them as edge, X, Y,
	/// Width and Height.
	/// </summary>
	internal struct BorderSegment
	{
		internal BorderEdge e;
		internal int a;
		internal int b;
		internal int c;
		internal int d;

		internal BorderEdge Edge
		{
			get { return this.e; }
			set { this.e = value; }
		}

		internal int X
		{
			get { return this.a; }
			set { this.a = value; }
		}

		internal int Y
		{
			get { return this.b; }
			set { this.b = value; }
		}

		internal int Width
		{
			get { return this.c; }
			set { this.c = value; }
		}

		internal int Height
		{
			get { return this.d; }
			set { this.d = value; }
		}
	}
}
