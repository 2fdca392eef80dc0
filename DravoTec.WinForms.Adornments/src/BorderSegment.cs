using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// A segment of a skin layout: the placement flags edge and four numbers x, y, width and height whose meaning
	/// depends on them (see AdornmentPainter.LayoutParts). The layout lists them as edge, X, Y,
	/// Width and Height.
	/// </summary>
	internal struct BorderSegment
	{
		internal BorderEdge edge;
		internal int x;
		internal int y;
		internal int width;
		internal int height;

		internal BorderEdge Edge
		{
			get { return this.edge; }
			set { this.edge = value; }
		}

		internal int X
		{
			get { return this.x; }
			set { this.x = value; }
		}

		internal int Y
		{
			get { return this.y; }
			set { this.y = value; }
		}

		internal int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		internal int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}
	}
}
