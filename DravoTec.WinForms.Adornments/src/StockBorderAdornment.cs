/*
 * Loads a border adornment's sprite and mask sheets from resources and, when the flags ask for it,
 * merges them with a shared round or square stock set. It then pre-renders parts into separate
 * bitmaps: every part, or only the tiled edges. GetState hands out a new TiledBorderPainter that
 * carries the adornment's colour.
 */
using System;
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
	internal sealed class StockBorderAdornment: Adornment, IDisposable
	{
		// Internal data
		internal BorderSprites Borders2;
		internal BorderSprites Masks;
		private static BorderImageSet roundStock;
		private static BorderImageSet squareStock;

		// Methods
		public StockBorderAdornment(IResourceProvider fs, IResourceProvider isBorder, IResourceProvider resources, string name, string text, Bitmap n)
		{
			// The code below reads Flags, ContentBounds, Borders2 and Masks, so these must be set
			// once LoadFrom returns.
			this.LoadFrom(resources, name, text);
			if ((this.Flags & PainterFlags.InternalRectObj) != 0)
				this.Flags |= (PainterFlags) 0x3000000;
			else if ((this.Flags & (PainterFlags) 0x50) != 0)
			{
				StockBorderAdornment.LoadStockImages();
				this.Flags |= (PainterFlags) 0x3000000;
				// The RoundedRectStock flag picks the round set; the border sprites take its
				// border bitmap and the masks take its mask.
				BorderImageSet cp = ((this.Flags & PainterFlags.RoundedRectStock) == 0) ? squareStock : roundStock;
				this.Borders2.Compose(cp, false);
				this.Masks.Compose(cp, true);
			}

			if ((this.Flags & PainterFlags.ExtractBitmaps) != 0)
			{
				// Stores every part from k up to value 25 as its own untiled bitmap in both sets;
				// the return values are ignored.
				for (BorderPart bt = BorderPart.k; (int) bt < 26; bt++)
				{
					this.Borders2.TryStorePart(bt, false);
					this.Masks.TryStorePart(bt, false);
				}
			}
			else
			{
				// Only edges with a non-zero content bound get a tiled strip.
				if (this.ContentBounds.Left != 0)
					this.StoreTiledPart(BorderPart.Left);
				if (this.ContentBounds.Right != 0)
					this.StoreTiledPart(BorderPart.Right);
				if (this.ContentBounds.Top != 0)
					this.StoreTiledPart(BorderPart.Top);
				if (this.ContentBounds.Bottom != 0)
					this.StoreTiledPart(BorderPart.Bottom);
			}
		}
		
		private void StoreTiledPart(BorderPart fragments)
		{
			this.Borders2.TryStorePart(fragments, true);
			if ((this.Flags & PainterFlags.MaskScale) != 0)
				this.Masks.TryStorePart(fragments, true);
		}

		protected override void ReadExtras(IResourceProvider resources)
		{
			Bitmap borderImage = (Bitmap) resources.GetObject("ImgBorder.bmp");
			Bitmap maskImage = (Bitmap) resources.GetObject("ImgMask.bmp");
			maskImage.MakeTransparent(Color.Black);

			// The border parts and then the mask parts are read in sequence from the same stream;
			// a border count of -1 leaves an empty set.
			this.Borders2 = BorderSprites.Build(resources, borderImage);
			if (this.Borders2 == null)
				this.Borders2 = new BorderSprites();

			this.Masks = BorderSprites.Build(resources, maskImage);
			// If the stream has no mask parts, the mask set clones the border layout and uses the
			// mask bitmap.
			if (this.Masks == null)
				this.Masks = new BorderSprites(this.Borders2, maskImage);
		}
		
		private static void LoadStockImages()
		{
			// Reloads both shared sets on each call; the static fields are assigned only when the
			// key opens.
			using (IResourceProvider resources = new ResourceFile("Res.", "Stock"))
			{
				if (resources.OpenKey("Stock.txt"))
				{
					StockBorderAdornment.roundStock = new BorderImageSet(resources, "Round");
					StockBorderAdornment.squareStock = new BorderImageSet(resources, "Square");
					resources.CloseKey();
				}
			}
		}

        public override void Dispose()
        {
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            Dispose();
        }

        #endregion

        public override AdornmentPainter GetState()
		{
			// Creates a new painter per call; with an empty Color, BaseColor stays empty and the
			// painter falls back to the ambient colour.
			TiledBorderPainter painter = new TiledBorderPainter(this);
			if (!this.Color.IsEmpty)
				painter.BaseColor = this.Color;

			return painter;
		}
	}
}
