/*
 * Draws bevelled rectangular borders in the shades of one base color, or only works out the room
 * those borders take. DrawEdge derives four shades through CalcColors and then draws an outer ring
 * and an inner ring, each as selected by the edge type. Each ring is painted by FillEdgeSides, and
 * CalcEdge then shrinks the rectangle so the next ring or the middle fill lands inside it. When gx
 * is null nothing is painted, but the rectangle is still shrunk. With the Adjust flag, the
 * caller's rectangle then receives the remaining interior.
 */
namespace DravoTec.WinForms.Internal
{
	using System;
	using System.Drawing;
	
	public struct SimpleBorderCore
	{
		/// <summary>
		/// The inset per side equals the number of rings (0 to 2) chosen by the Outer and Inner
		/// bits. For (0,0,10,10) with both rings and all Rect bits set, Inflate(-2,-2) gives
		/// (2,2,6,6). Otherwise only the sides named in wFlags are trimmed.
		/// </summary>
		public static void CalcEdge(ref Rectangle r, BorderCoreType wEdge, BorderCoreFlag wFlags, bool bFlat)
		{
			int nBorder = 0;
			if ((wEdge & BorderCoreType.Outer) != 0)
				++nBorder;
			if ((wEdge & BorderCoreType.Inner) != 0)
				++nBorder;
			if ((wFlags & BorderCoreFlag.Rect) == BorderCoreFlag.Rect)
			{
				r.Inflate(-nBorder, -nBorder);
				return;
			}
			if ((wFlags & BorderCoreFlag.Left) != 0)
			{
				r.X += nBorder;
				r.Width -= nBorder;
			}
			if ((wFlags & BorderCoreFlag.Top) != 0)
			{
				r.Y += nBorder;
				r.Height -= nBorder;
			}
			// A Flat edge type trims only the left and top sides, so the right and bottom keep
			// their full extent.
			if ((wEdge & BorderCoreType.Flat) != 0)
				return;
			if ((wFlags & BorderCoreFlag.Right) != 0)
			{
				// With bFlat, a right or bottom trim also moves the origin. Here the rectangle
				// shifts and shrinks instead of only shrinking.
				if (bFlat) r.X += nBorder;
				r.Width -= nBorder;
			}
			if ((wFlags & BorderCoreFlag.Bottom) != 0)
			{
				if (bFlat) r.Y += nBorder;
				r.Height -= nBorder;
			}
		}

        internal static void DrawOuterEdge(IGraphicsEx gx, ref Rectangle r, BorderCoreType wEdge, BorderCoreFlag wFlags, Color clr, Color clrLight, Color clrDark, Color clrInnerLight, Color clrInnerDark)
        {
            Color clrOuterLight, clrOuterDark;
            // The first matching style wins, in the order raised, sunken, dark, light. If none
            // matches, both strokes use the plain base color.
            if ((wEdge & BorderCoreType.RaisedOuter) == BorderCoreType.RaisedOuter)
            {
                clrOuterLight = clrInnerLight;
                clrOuterDark = clrDark;
            }
            else if ((wEdge & BorderCoreType.SunkenOuter) == BorderCoreType.SunkenOuter)
            {
                clrOuterLight = clrLight;
                clrOuterDark = clrInnerLight;
            }
            else if ((wEdge & BorderCoreType.DarkOuter) == BorderCoreType.DarkOuter)
            {
                clrOuterLight = clrLight;
                clrOuterDark = clrLight;
            }
            else if ((wEdge & BorderCoreType.LightOuter) == BorderCoreType.LightOuter)
            {
                clrOuterLight = clrInnerLight;
                clrOuterDark = clrInnerLight;
            }
            else
            {
                clrOuterLight = clr;
                clrOuterDark = clr;
            }
            if (gx != null)
                FillEdgeSides(gx, r, clrOuterLight, clrOuterDark, wFlags, wEdge);
            // Moves r inside the ring just painted, so the inner ring or the middle fill does not
            // overdraw it.
            CalcEdge(ref r, BorderCoreType.Outer, wFlags, false);
        }

        internal static void DrawInnerEdge(IGraphicsEx gx, ref Rectangle r, BorderCoreType wEdge, BorderCoreFlag wFlags, Color clr, Color clrLight, Color clrDark, Color clrInnerLight, Color clrInnerDark)
        {
            Color clrEdgeLight, clrEdgeDark;
            // For a raised inner ring, the light stroke depends on whether the outer ring is
            // raised too. A sunken inner ring swaps roles: the light stroke uses clrDark, and the
            // dark stroke depends on whether the outer ring is sunken.
            if ((wEdge & BorderCoreType.RaisedInner) == BorderCoreType.RaisedInner)
            {
                if ((wEdge & BorderCoreType.RaisedOuter) == BorderCoreType.RaisedOuter)
                    clrEdgeLight = clrInnerDark;
                else
                    clrEdgeLight = clrInnerLight;
                clrEdgeDark = clrLight;
            }
            else
            {
                clrEdgeLight = clrDark;
                if ((wEdge & BorderCoreType.SunkenOuter) == BorderCoreType.SunkenOuter)
                    clrEdgeDark = clrInnerDark;
                else
                    clrEdgeDark = clrInnerLight;
            }
            if (gx != null)
                FillEdgeSides(gx, r, clrEdgeLight, clrEdgeDark, wFlags, wEdge);
            CalcEdge(ref r, BorderCoreType.Inner, wFlags, false);
        }

		public static void DrawEdge(IGraphicsEx gx, ref Rectangle rSrc, BorderCoreType wEdge, BorderCoreFlag wFlags, Color clr, bool bForceSystem)
		{
			Color clrLight, clrDark, clrInnerLight, clrInnerDark;

			// First work out suitable inner/outer border colors based on base color (clr)

			CalcColors(clr, out clrLight, out clrDark, out clrInnerLight, out clrInnerDark);
			Rectangle rDest = rSrc;

			// With Swap the inner ring is drawn before the outer one. When both rings are present,
			// the inner ring is first inset by one pixel along one axis: vertically if Left is
			// set, otherwise horizontally.
			if ((wFlags & BorderCoreFlag.Swap) != 0)
			{
				if ((wEdge & BorderCoreType.Inner) != 0)
				{
					if ((wEdge & BorderCoreType.Outer) != 0)
					{
						if ((wFlags & BorderCoreFlag.Left) != 0)
							rDest.Inflate(0, -1);
						else
							rDest.Inflate(-1, 0);
					}
					DrawInnerEdge(gx, ref rDest, wEdge, wFlags, clr, clrLight, clrDark, clrInnerLight, clrInnerDark);
					// Takes back the one-pixel axis inset only, so the outer ring is drawn around
					// the full rectangle left after the inner ring's own CalcEdge trim.
					if ((wEdge & BorderCoreType.Outer) != 0)
					{
						if ((wFlags & BorderCoreFlag.Left) != 0)
							rDest.Inflate(0, 1);
						else
							rDest.Inflate(1, 0);
					}
				}
				if ((wEdge & BorderCoreType.Outer) != 0)
					DrawOuterEdge(gx, ref rDest, wEdge, wFlags, clr, clrLight, clrDark, clrInnerLight, clrInnerDark);
			}
			else
			{
				if ((wEdge & BorderCoreType.Outer) != 0)
					DrawOuterEdge(gx, ref rDest, wEdge, wFlags, clr, clrLight, clrDark, clrInnerLight, clrInnerDark);
				if ((wEdge & BorderCoreType.Inner) != 0)
					DrawInnerEdge(gx, ref rDest, wEdge, wFlags, clr, clrLight, clrDark, clrInnerLight, clrInnerDark);
			}
			// The remaining interior is filled with the base color. Like the edge drawers, this
			// step skips drawing when gx is null.
			if (gx != null && (wFlags & BorderCoreFlag.Middle) != 0)
			{
				Brush brush = new SolidBrush(clr);
				gx.FillRectangle(brush, rDest);
				brush.Dispose();
			}
			// Without Adjust the caller's rectangle is left unchanged even though rDest was
			// shrunk.
			if ((wFlags & BorderCoreFlag.Adjust) != 0)
				rSrc = rDest;
		}

        internal static void FillEdgeSides(IGraphicsEx gx, Rectangle r, Color clrLight, Color clrDark, BorderCoreFlag wFlags, BorderCoreType wEdge)
        {
            Brush brushTop = new SolidBrush(clrLight);
            Brush brushBottom = new SolidBrush(clrDark);
            int nLeft = r.X;
            int nTop = r.Y;
            // The last pixel column and row are Right - 1 and Bottom - 1. For (0,0,10,5), the left
            // stroke is the column x=0, rows 0 to 3; the top stroke is the row y=0, columns 0 to
            // 8; the right stroke is the column x=9, rows 0 to 3; and the bottom stroke is the row
            // y=4, all 10 columns, which fills the corner.
            int nRight = r.Right - 1;
            int nBottom = r.Bottom - 1;
            int nWidth = r.Width - 1;
            int nHeight = r.Height - 1;
            if ((wFlags & BorderCoreFlag.Rect) == BorderCoreFlag.Rect)
            {
                gx.FillRectangle(brushTop, nLeft, nTop, 1, nHeight);
                gx.FillRectangle(brushTop, nLeft, nTop, nWidth, 1);
                gx.FillRectangle(brushBottom, nRight, nTop, 1, nHeight);
                gx.FillRectangle(brushBottom, nLeft, nBottom, nWidth + 1, 1);
            }
            else
            {
                if ((wFlags & BorderCoreFlag.Left) != 0)
                {
                    // Swap moves the light left stroke to the right column and the light top
                    // stroke to the bottom row.
                    if ((wFlags & BorderCoreFlag.Swap) != 0)
                    {
                        int nSwap = nLeft;
                        nLeft = nRight;
                        nRight = nSwap;
                    }
                    gx.FillRectangle(brushTop, nLeft, nTop, 1, nHeight);
                }
                if ((wFlags & BorderCoreFlag.Top) != 0)
                {
                    if ((wFlags & BorderCoreFlag.Swap) != 0)
                    {
                        int nSwap = nTop;
                        nTop = nBottom;
                        nBottom = nSwap;
                    }
                    gx.FillRectangle(brushTop, nLeft, nTop, nWidth, 1);
                }
                // Flat edges get no right or bottom stroke, in line with CalcEdge not trimming
                // those sides.
                if ((wEdge & BorderCoreType.Flat) == 0)
                {
                    if ((wFlags & BorderCoreFlag.Right) != 0)
                        gx.FillRectangle(brushBottom, nRight, nTop, 1, nHeight);
                    if ((wFlags & BorderCoreFlag.Bottom) != 0)
                        gx.FillRectangle(brushBottom, nLeft, nBottom, nWidth + 1, 1);
                }
            }
            brushTop.Dispose();
            brushBottom.Dispose();
        }

		private static void CalcColors2d(Color cr, out Color clrLight, out Color clrDark)
		{
			// Adding 1 before scaling gives 255 → 192 for the light shade and 255 → 128 for the
			// dark one, while 0 stays 0. The results are opaque whatever the base alpha is.
			int r = cr.R + 1, g = cr.G + 1, b = cr.B + 1;
			clrLight = Color.FromArgb((r * 3) / 4, (g * 3) / 4, (b * 3) / 4);
			clrDark = Color.FromArgb(r / 2, g / 2, b / 2);
		}

		private static void CalcColors3d(Color cr, out Color clrLight, out Color clrDark)
		{
			// Both shades brighten the base: 192 gives 192 + 64 = 256, capped to 255, for the
			// light shade and 192 + 27 = 219 for the dark one. The cap keeps the values within
			// FromArgb's range.
			int r = cr.R, g = cr.G, b = cr.B;
			clrLight = Color.FromArgb(Math.Min(255, r + r / 3), Math.Min(255, g + g / 3), Math.Min(255, b + b / 3));
			clrDark = Color.FromArgb(Math.Min(255, r + r / 7), Math.Min(255, g + g / 7), Math.Min(255, b + b / 7));
		}

		/// <summary>
		/// The outer shades come from the halving and three-quarter scaling, and the inner shades
		/// come from the brightening.
		/// </summary>
		private static void CalcColors(Color cr, out Color clrLight, out Color clrDark, out Color clrInnerLight, out Color clrInnerDark)
		{
			CalcColors2d(cr, out clrLight, out clrDark);
			CalcColors3d(cr, out clrInnerLight, out clrInnerDark);
		}
	}
}
