/*
 * Paints a border from two sprite sets: the secondary set is drawn with the painter's
 * ColorAttributes, and the primary set, when it has an image for a part, is drawn over it with no
 * attributes. Draw stretches one part into a rectangle, while DrawTiled either stretches a band or
 * repeats its sprite along it and crops the final tile. Paint places the four shadow corner
 * sprites at the corners of a rectangle. TryPaint, with MeasurePart, shrinks an inner rectangle by
 * the border's band sizes when the base class declines. The sprite sets and flags are read from
 * the border once, in the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments {
	internal sealed class TiledBorderPainter : AdornmentPainter {
		private StockBorderAdornment border;
		internal BorderSprites primarySource;
		internal BorderSprites secondarySource;
		/// <summary>
		/// Checked for InternalRectObj in the constructor and for MaskScale in DrawTiled.
		/// </summary>
		internal PainterFlags flags;
		
		public TiledBorderPainter(StockBorderAdornment border) : base(border) {
			this.border = border;
			this.primarySource = border.Borders2;
			this.secondarySource = border.Masks;
			this.flags = border.Flags;
			// UseSimpleBorder runs only after both sprite sets and the flags are stored.
			if ((this.flags & PainterFlags.InternalRectObj) != 0) {
				UseSimpleBorder(border.BorderType);
			}
		}
		
		public override void Draw(IGraphicsEx gx, BorderPart part, ref Rectangle rectTiles) {
			PartImage imgPrimary = primarySource.GetPart(part);
			PartImage imgSecondary = secondarySource.GetPart(part);
			// The secondary sprite goes first so the primary, drawn without color attributes, ends
			// up on top of it.
			gx.DrawImage(imgSecondary.Image, rectTiles, imgSecondary.Bounds.X, imgSecondary.Bounds.Y, imgSecondary.Bounds.Width, imgSecondary.Bounds.Height, GraphicsUnit.Pixel, ColorAttributes);
			if (imgPrimary.Image != null)
				gx.DrawImage(imgPrimary.Image, rectTiles, imgPrimary.Bounds.X, imgPrimary.Bounds.Y, imgPrimary.Bounds.Width, imgPrimary.Bounds.Height, GraphicsUnit.Pixel, null);
        }

        public override void DrawTiled(IGraphicsEx gx, BorderPart part, ref Rectangle rect, int iScale, bool bVertical) {

			int sx, sy;

			PartImage imgPrimary = primarySource.GetPart(part);
			PartImage imgSecondary = secondarySource.GetPart(part);

			Rectangle rectPrimary = imgPrimary.Bounds;
			Rectangle rectSecondary = imgSecondary.Bounds;

			int rxs = rectSecondary.X, rys = rectSecondary.Y, wsec = rectSecondary.Width, hsec = rectSecondary.Height;
			int rxp = rectPrimary.X, ryp = rectPrimary.Y, wpri = rectPrimary.Width, hpri = rectPrimary.Height;

			bool bTiled = false;

			// With MaskScale set and a nonzero iScale, the secondary sprite is tiled further down
			// instead of being stretched here.
			if ((flags & PainterFlags.MaskScale) != 0 && iScale != 0) {
				bTiled = true;
			} else if (bVertical) {
				// Stretches the secondary sprite over the whole rect but leaves out its first and
				// last pixel column; the else branch leaves out the first and last row instead.
				gx.DrawImage(imgSecondary.Image, rect, rxs + 1, rys, wsec - 2, hsec, GraphicsUnit.Pixel, ColorAttributes);
			} else {
				gx.DrawImage(imgSecondary.Image, rect, rxs, rys + 1, wsec, hsec - 2, GraphicsUnit.Pixel, ColorAttributes);
			}

			// An iScale of zero means stretching: the primary gets the same one-pixel trim and
			// nothing is tiled.
			if (iScale == 0) {
				if (imgPrimary.Image == null)
					return;
				if (bVertical)
					gx.DrawImage(imgPrimary.Image, rect, rxp + 1, ryp, wpri - 2, hpri, GraphicsUnit.Pixel, null);
				else
					gx.DrawImage(imgPrimary.Image, rect, rxp, ryp + 1, wpri, hpri - 2, GraphicsUnit.Pixel, null);
				return;
			}

			int cLast;
			sx = rect.Left;
			sy = rect.Top;
			// Each tile starts at the rect's top-left corner with the primary sprite's size; only
			// the advancing coordinate changes, plus the extent of the last tile.
			Rectangle rectCur = new Rectangle(sx, sy, rectPrimary.Width, rectPrimary.Height);

			if (bVertical) {
				// cycle all elements between left & right ends
				if (bTiled) {
					// cLast is the last start position where a whole tile still fits.
					cLast = rect.Right - wsec;
					while (sx <= cLast) {
						gx.DrawImage(imgSecondary.Image, rectCur, rxs, rys, wsec, hsec, GraphicsUnit.Pixel, ColorAttributes);
						rectCur.X += wsec;
						sx += wsec;
					}
					// the last part
					if (sx < rect.Right) {
						// The remainder takes that many source columns from the sprite's left
						// edge, so the last tile is cropped, not shrunk.
						rectCur.Width = rect.Right - sx;
						gx.DrawImage(imgSecondary.Image, rectCur, rxs, rys, rectCur.Width, hsec, GraphicsUnit.Pixel, ColorAttributes);
					}
					// Resets the cursor so the primary pass starts again at rect.Left, over the
					// secondary tiles.
					sx = rect.Left;
					rectCur = new Rectangle(sx, sy, rectPrimary.Width, rectPrimary.Height);
				}

				if (imgPrimary.Image == null)
					return;

				// Example: a rect from 0 to 25 with wpri 10 gives full tiles at 0 and 10; sx stops
				// at 20 because cLast is 15, and the final tile is 5 pixels wide.
				cLast = rect.Right - wpri;
				while (sx <= cLast) {
					gx.DrawImage(imgPrimary.Image, rectCur, rxp, ryp, wpri, hpri, GraphicsUnit.Pixel, null);
					rectCur.X += wpri;
					sx += wpri;
				}
				// the last part
				if (sx < rect.Right) {
					rectCur.Width = rect.Right - sx;
					gx.DrawImage(imgPrimary.Image, rectCur, rxp, ryp, rectCur.Width, hpri, GraphicsUnit.Pixel, null);
				}
				return;
			}

			// cycle all elements between top & bottom ends
			if (bTiled) {
				// Same scheme as the branch above, but stepping down along Y and cropping the
				// height of the last tile.
				cLast = rect.Bottom - hsec;
				while (sy <= cLast) {
					gx.DrawImage(imgSecondary.Image, rectCur, rxs, rys, wsec, hsec, GraphicsUnit.Pixel, ColorAttributes);
					rectCur.Y += hsec;
					sy += hsec;
				}
				// the last part
				if (sy < rect.Bottom) {
					rectCur.Height = rect.Bottom - sy;
					gx.DrawImage(imgSecondary.Image, rectCur, rxs, rys, wsec, rectCur.Height, GraphicsUnit.Pixel, ColorAttributes);
				}
				// Resets the cursor so the primary tiles start again at rect.Top.
				sy = rect.Top;
				rectCur = new Rectangle(sx, sy, rectPrimary.Width, rectPrimary.Height);
			}

			if (imgPrimary.Image == null)
				return;

			cLast = rect.Bottom - hpri;
			while (sy <= cLast) {
				gx.DrawImage(imgPrimary.Image, rectCur, rxp, ryp, wpri, hpri, GraphicsUnit.Pixel, null);
				rectCur.Y += hpri;
				sy += hpri;
			}
			// the last part
			if (sy < rect.Bottom) {
				rectCur.Height = rect.Bottom - sy;
				gx.DrawImage(imgPrimary.Image, rectCur, rxp, ryp, wpri, rectCur.Height, GraphicsUnit.Pixel, null);
			}
		}

		/// <summary>
		/// Draws one secondary sprite at its own size, anchored at pt. Parts with the RightSide bit
		/// move left by their width and parts with BottomSide move up by their height, so the
		/// sprite stays inside the corner. Example: pt.X of 200 and a width of 8 put the sprite at
		/// X 192.
		/// </summary>
		private void DrawSingleMultiTile(IGraphicsEx gx, BorderPart part, Point pt, ImageAttributes imgAttrs) {
			PartImage imgMeta = secondarySource.GetPart(part);
			Rectangle rectMeta = imgMeta.Bounds;
			if ((part & BorderPart.RightSide) != 0) pt.X -= rectMeta.Width;
			if ((part & BorderPart.BottomSide) != 0) pt.Y -= rectMeta.Height;

			Rectangle rectPic = new Rectangle(pt, rectMeta.Size);
			gx.DrawImage(imgMeta.Image, rectPic, rectMeta.X, rectMeta.Y, rectMeta.Width, rectMeta.Height, GraphicsUnit.Pixel, imgAttrs);
        }

		public override void Paint(ref PaintInfo pi, ref Rectangle rect) {
			// One set of attributes, built from the external color, serves all four corners and is
			// disposed after the last draw.
			ImageAttributes imgAttr = CreateColorAttributes(pi.adornmentInfo.clrExternal);
			IGraphicsEx gx = pi.gx;
            DrawSingleMultiTile(gx, BorderPart.ShadowTopLeft, new Point(rect.Left, rect.Top), imgAttr);
            DrawSingleMultiTile(gx, BorderPart.ShadowTopRight, new Point(rect.Right, rect.Top), imgAttr);
			DrawSingleMultiTile(gx, BorderPart.ShadowBottomLeft, new Point(rect.Left, rect.Bottom), imgAttr);
			DrawSingleMultiTile(gx, BorderPart.ShadowBottomRight, new Point(rect.Right, rect.Bottom), imgAttr);
			imgAttr.Dispose();
		}


        public override bool TryPaint(ref Rectangle innerRect, bool applyInset, Adornment adornment) {

			// Only when the base class does not handle it is the rect shrunk by the band sizes.
			// Example: 100x50 with top 4, bottom 6, left 3 and right 5 moves by X+3 and Y+4 and
			// becomes 92x40.
			if (!base.TryPaint(ref innerRect, applyInset, adornment)) {
				Size sizeTop = MeasurePart(BorderPart.Top);
				Size sizeBottom = MeasurePart(BorderPart.Bottom);
				Size sizeLeft = MeasurePart(BorderPart.Left);
				Size sizeRight = MeasurePart(BorderPart.Right);

				innerRect.Y += sizeTop.Height;		
				innerRect.Height -= sizeTop.Height + sizeBottom.Height;
				innerRect.X += sizeLeft.Width;
				innerRect.Width -= sizeLeft.Width + sizeRight.Width;
			}
			// Returns true whether the base handled it or not.
			return true;
        }

		public override Size MeasurePart(BorderPart part)
		{
			// Sizes come from the primary set unless that set is empty.
			BorderSprites sprites = primarySource.IsEmpty() ? secondarySource : primarySource;
			if (part != 0) {
				PartImage imgPart = sprites.GetPart(part);
				// A part with no primary image takes its size from the secondary set.
				if (imgPart.Image == null)
					return secondarySource.GetPart(part).Bounds.Size;
				return imgPart.Bounds.Size;
			}

			BorderPart first, second;
			// Maps a band to the two parts at its ends; any other value yields an empty size.
			switch (part) {
				case BorderPart.Top:
					first = BorderPart.TopLeft; second = BorderPart.TopRight;
					break;
				case BorderPart.Middle:
					first = BorderPart.MiddleLeft; second = BorderPart.MiddleRight;
					break;
				case BorderPart.Bottom:
					first = BorderPart.BottomLeft; second = BorderPart.BottomRight;
					break;
				case BorderPart.Left:
					first = BorderPart.TopLeft; second = BorderPart.BottomLeft;
					break;
				case BorderPart.Right:
					first = BorderPart.TopRight; second = BorderPart.BottomRight;
					break;
				default:
					return new Size(0, 0);
			}
			Size t = sprites.GetPart(first).Bounds.Size;
			Size corner = sprites.GetPart(second).Bounds.Size;
			// Takes the larger width and the larger height of the pair. Example: 6x4 and 8x3 give
			// 8x4.
			return new Size(Math.Max(t.Width, corner.Width), Math.Max(t.Height, corner.Height));
		}
    }
}
