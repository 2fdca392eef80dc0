using System;
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// What ImageBorder paints a frame with: the eight pieces of the frame, the colors, and the
	/// positions the rows and sides are laid out at.
	/// </summary>
	internal struct BorderPaintInfo
	{
		internal BorderFlags Flags;
		internal Color BackColor;
		internal Color ExternalColor;

		internal BorderPart TopLeft;
		internal BorderPart Top;
		internal BorderPart TopRight;
		internal BorderPart Left;
		internal BorderPart Right;
		internal BorderPart BottomLeft;
		internal BorderPart Bottom;
		internal BorderPart BottomRight;

		/// <summary>Top of the row being painted (for a bottom row, the line it rests on).</summary>
		internal int RowTop;
		internal int TopHeight;
		internal int BottomHeight;
		/// <summary>Height taken by the top-left corner and the left side.</summary>
		internal int SideExtent;
		internal int LeftCornerWidth;
		internal int RightCornerWidth;
	}
}
