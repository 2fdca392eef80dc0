using System;
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Paints the pieces of an image border outside a chart: a corner at a point, an edge
	/// stretched over a rectangle, and the size of a piece. The alignment names the piece
	/// (TopLeft is the top-left corner, TopCenter the top edge...).
	/// </summary>
	public interface IBorderPainter
	{
		void DrawCorner(Graphics gfx, Point pt, ContentAlignment alignment);
		void DrawMiddle(Graphics gfx, Rectangle bounds, ContentAlignment alignment);
		Size GetSize(ContentAlignment alignment);
	}
}
