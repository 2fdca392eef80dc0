/*
 * Holds a border sprite sheet as a bitmap plus an array of part rectangles read by ReadParts.
 * Compose merges in a shared stock set at slots 15 to 22, whose parts draw from a second bitmap.
 * GetPart resolves a BorderPart to its rectangle and bitmap. TryStorePart copies a part,
 * optionally tiled into a long strip, into a bitmap of its own, and from then on GetPart looks up
 * bitmaps per slot.
 */
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
	internal sealed class BorderSprites
	{
		#region Constructors

		private BorderSprites(Rectangle[] parts, Bitmap bitmap)
		{
			rectangles = parts;
			this.image = this.stockImage = bitmap;
		}

		public BorderSprites()
		{
		}

		/// <summary>
		/// Clones the other set's rectangle array so later layout changes to either set stay
		/// separate; both bitmaps become pic.
		/// </summary>
		public BorderSprites(BorderSprites sprites, Bitmap pic):this((Rectangle[]) sprites.rectangles.Clone(), pic)
		{
		}

		#endregion

		#region Methods

		public static Rectangle[] ReadParts(IResourceProvider resources)
		{
			// The stream holds the slot count (-1 for none), then the entry count, then for each
			// entry an index followed by x, y, width and height. With count 4 and one entry at
			// index 2, slots 0 and 1 are filled with empty rectangles, slot 2 gets the rectangle
			// read, and slot 3 keeps its default.
			int count = resources.ReadInt32();
			if (count == -1)
				return null;

			Rectangle[] parts = new Rectangle[count];
			int entryCount = resources.ReadInt32();
			int slot = 0;
			for (int entry = 0; entry < entryCount; ++entry)
			{
				int index = resources.ReadInt32();
				while (slot < index)
					parts[slot++] = Rectangle.Empty;

				int x = resources.ReadInt32();
				int y = resources.ReadInt32();
				int w = resources.ReadInt32();
				int h = resources.ReadInt32();
				parts[slot++] = new Rectangle(x, y, w, h);
			}

			return parts;
		}

		public static BorderSprites Build(IResourceProvider resources, Bitmap src)
		{
			Rectangle[] parts = BorderSprites.ReadParts(resources);
			if (parts == null)
				return null;

			return new BorderSprites(parts, src);
		}

		#endregion

		#region Properties

		public bool IsEmpty()
		{
			return (rectangles == null);
		}

		#endregion

		#region Private Members

		public void Compose(BorderImageSet img, bool useMask)
		{
			Rectangle[] im = new Rectangle[23];
			// The set's own rectangles come first, and the stock parts then overwrite slots from
			// 15 on, so img.Parts can hold at most eight.
			System.Array.Copy(this.rectangles, 0, im, 0, this.rectangles.Length);
			System.Array.Copy(img.Parts, 0, im, 15, img.Parts.Length);
			this.stockImage = useMask ? img.Mask : img.Border;
			this.rectangles = im;
		}

		#endregion

		#region Internal Members

		private System.Drawing.Rectangle[] rectangles;
		private System.Drawing.Bitmap[] partImages;
		private System.Drawing.Bitmap image;
		private System.Drawing.Bitmap stockImage;

		#endregion

		#region IPainterImageSet Members

		public PartImage GetPart(BorderPart fragments)
		{
			// The low five bits of the part value give the slot; higher bits act as flags, such as
			// i.
			int slot = (int) fragments & 0x1f;

			if (this.rectangles == null || slot >= this.rectangles.Length)
				return new PartImage(Rectangle.Empty, null);

			Bitmap bitmap;
			// Once TryStorePart has built the per-slot array, that array decides the bitmap and
			// flag i is no longer consulted.
			if (this.partImages != null)
				bitmap = this.partImages[slot];
			else if ((fragments & BorderPart.i) != 0)
				bitmap = this.stockImage;
			else
				bitmap = this.image;

			return new PartImage(this.rectangles[slot], bitmap);
		}

		private void CopyTiled(Bitmap isrc, Rectangle rsrc, Bitmap idst, bool horizontal)
		{
			int width = rsrc.Width;
			int height = rsrc.Height;
			int x = rsrc.X;
			int y = rsrc.Y;
			int dx = 0;
			int dy = 0;

			// Copies whole source tiles until the destination is covered along one axis; the
			// destination must hold a whole number of tiles, or the last one throws from SetPixel.
			do
			{
				for (int sx = 0; sx < width; ++sx)
				{
					for (int sy = 0; sy < height; ++sy)
					{
						Color pixel = isrc.GetPixel(sx + x, sy + y);
						idst.SetPixel(dx + sx, dy + sy, pixel);
					}
				}

				if (horizontal)
					dx += width;
				else
					dy += height;
			}
			while (horizontal ? dx < idst.Width : dy < idst.Height);
		}

		public bool TryStorePart(BorderPart ft, bool tileboxes)
		{
			PartImage part = this.GetPart(ft);
			// A part with no image has nothing to store, and this counts as success.
			if (part.Image == null)
				return true;

			Size sImg = part.Bounds.Size;
			Size iTile = sImg;

			// With tiling, only parts flagged h (widened) or d (heightened) qualify; any other
			// part returns false.
			if (tileboxes)
			{
				// Strips are rounded up past 200 to a whole number of tiles: with a tile
				// height of 30, 200 + 30 - 20 = 210, seven tiles.
				int minStripLength = 200;
				if ((ft & BorderPart.h) != 0)
					sImg.Width = minStripLength + iTile.Width - minStripLength % iTile.Width;
				else if ((ft & BorderPart.d) != 0)
					sImg.Height = minStripLength + iTile.Height - minStripLength % iTile.Height;
				else
					return false;
			}

			// Without tiling, the bitmap is exactly one tile, so CopyTiled copies it once.
			Bitmap bitmap = new Bitmap(sImg.Width, sImg.Height);
			this.CopyTiled(part.Image, part.Bounds, bitmap, (ft & BorderPart.h) != 0);

			if (this.partImages == null)
			{
				this.partImages = new Bitmap[this.rectangles.Length];
				for (int i = 0; i < this.rectangles.Length; ++i)
				{
					// The initial bitmaps mirror the Compose layout: slots 15 to 22 use the stock
					// image.
					if (i >= 15 && i <= 22)
						this.partImages[i] = this.stockImage;
					else
						this.partImages[i] = this.image;
				}
			}

			int slot = (int) ft & 0x1f;
			// The stored part now starts at the origin of its own bitmap.
			this.rectangles[slot] = new Rectangle(0, 0, sImg.Width, sImg.Height);
			this.partImages[slot] = bitmap;
			return true;
		}

		#endregion
	}

	internal struct PartImage
	{
		internal Rectangle Bounds;
		internal Bitmap Image;

		public PartImage(Rectangle fragment, Bitmap image)
		{
			this.Bounds = fragment;
			this.Image = image;
		}
	}
}
