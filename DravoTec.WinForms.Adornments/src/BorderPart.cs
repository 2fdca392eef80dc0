using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// A piece of an image border. The low five bits are the slot of the piece in the sprite
	/// layout (1 to 22: the outer frame, the dividers of docked bars, then the inner rectangle,
	/// whose slots 15 to 22 are the ones the stock corner images fill; 0 is the middle, which
	/// has no sprite). The higher bits are flags:
	/// i takes the piece from the stock image, h and d mark a strip tiled along x or y, RightSide
	/// and BottomSide mark pieces that sit at the right or bottom edge.
	/// </summary>
	[Flags]
	internal enum BorderPart
	{
		i = 0x20,
		h = 0x40,
		d = 0x80,
		RightSide = 0x100,
		BottomSide = 0x200,

		// outer frame, a 3 by 3 grid
		Middle = 0,
		TopLeft = 1,
		Top = 2 | h,
		TopRight = 3 | RightSide,
		Left = 4 | d,
		Right = 5 | d | RightSide,
		BottomLeft = 6 | BottomSide,
		Bottom = 7 | h | BottomSide,
		BottomRight = 8 | RightSide | BottomSide,
		MiddleLeft = Left,
		MiddleRight = Right,

		// dividers between the frame and a docked bar
		HorzLeft = 9,
		HorzMiddle = 10 | h,
		HorzRight = 11 | RightSide,
		VertTop = 12,
		VertMiddle = 13 | d,
		VertBottom = 14 | BottomSide,

		// inner (plot area) rectangle
		InnerTopLeft = 15 | i,
		InnerTop = 16 | i | h,
		InnerTopRight = 17 | i | RightSide,
		InnerLeft = 18 | i | d,
		InnerRight = 19 | i | d | RightSide,
		InnerBottomLeft = 20 | i | BottomSide,
		InnerBottom = 21 | i | h | BottomSide,
		InnerBottomRight = 22 | i | RightSide | BottomSide,

		// the corners of the mask, painted in the external color
		ShadowTopLeft = TopLeft,
		ShadowTopRight = TopRight,
		ShadowBottomLeft = BottomLeft,
		ShadowBottomRight = BottomRight,

		// first slot of the layout
		k = TopLeft
	}
}
