/*
 * Paints adornment borders from part images. Subclasses supply measuring and drawing, while this
 * base holds the tint, a cached ImageAttributes built from that tint, and geometry helpers that
 * fit a target rectangle to the border. ApplyColor picks the tint and rebuilds the attributes only
 * when the tint has changed; SetColor and ReleaseImages drop the cache, so the next ApplyColor
 * recreates it. The IBorderPainter members map a ContentAlignment to a border part and route the
 * call to MeasurePart, Draw or DrawTiled.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	internal abstract class AdornmentPainter: IBorderPainter
	{
		#region Constructors

		public AdornmentPainter(Adornment baseClass)
		{
			this.owner = baseClass;
		}

        #endregion

		public virtual void ReleaseImages()
		{
			// After the attributes are disposed and cleared, the next ApplyColor builds new ones.
			if (this.ColorAttributes != null)
			{
				this.ColorAttributes.Dispose();
				this.ColorAttributes = null;
			}
		}

		public void UseSimpleBorder(SimpleBorderType idSimple)
		{
			this.Border = new SimpleBorder(idSimple);
		}

		#region Internal Methods

		/// <summary>
		/// Make area rectangle fit to multiply of border sizes
		/// </summary>
		internal void ApplyInset(ref Rectangle r, Adornment adornment)
		{
			// Trims the width so the span between the top corners is a whole multiple of
			// ContentBounds.Top. With width 100, corners 10 and 12 and Top 8, the span is 78, 78 %
			// 8 = 6, and the width becomes 94. The height is trimmed the same way against
			// ContentBounds.Left.
			if (adornment.ContentBounds.Top > 0)
			{
				Size topLeft = this.MeasurePart(BorderPart.TopLeft);
				Size topRight = this.MeasurePart(BorderPart.TopRight);
				int innerWidth = r.Width - topLeft.Width - topRight.Width;
				r.Width -= innerWidth % adornment.ContentBounds.Top;
			}

			if (adornment.ContentBounds.Left > 0)
			{
				Size topLeft = this.MeasurePart(BorderPart.TopLeft);
				Size bottomLeft = this.MeasurePart(BorderPart.BottomLeft);
				int innerHeight = r.Height - topLeft.Height - bottomLeft.Height;
				r.Height -= innerHeight % adornment.ContentBounds.Left;
			}
		}

		/// <summary>
		/// Treats add as margins: Left and Top move the origin, and Width and Height are taken off
		/// the right and bottom. For example, (0,0,100,50) with (2,3,4,5) gives (2,3,94,42).
		/// </summary>
		internal Rectangle Inset(ref Rectangle source, ref Rectangle add)
		{
			return new Rectangle(source.Left + add.Left, source.Top + add.Top, source.Width - add.Left - add.Width, source.Height - add.Top - add.Height);
		}

		/// <summary>
		/// Returns null for a null or empty list; otherwise it returns one rectangle per segment,
		/// in the same order. With ar at (10,20,100,50), a segment with flags a and c, x 5 and
		/// width 7 gets X 15 and Width 110 - 7 - 15 = 88.
		/// </summary>
		internal Rectangle[] LayoutParts(BorderSegment[] frames, Rectangle ar)
		{
			if (frames == null)
				return null;
			int length = frames.Length;
			if (length == 0)
				return null;
			Rectangle[] rects = new Rectangle[length];

			for (int i = 0; i < length; ++i)
			{
				// Flag a anchors the part at the left with offset x; with flag c it stretches to width
				// from the right, otherwise its width is width. Without a, it sits width from the right
				// with width x.
				if ((frames[i].edge & BorderEdge.a) != 0)
				{
					rects[i].X = frames[i].x + ar.X;
					if ((frames[i].edge & BorderEdge.c) != 0)
						rects[i].Width = ar.Right - frames[i].width - rects[i].X;
					else
						rects[i].Width = frames[i].width;
				}
				else
				{
					rects[i].X = ar.Right - frames[i].width - frames[i].x;
					rects[i].Width = frames[i].x;
				}

				// Same rule vertically, using y, height and flags b and d.
				if ((frames[i].edge & BorderEdge.b) != 0)
				{
					rects[i].Y = frames[i].y + ar.Y;
					if ((frames[i].edge & BorderEdge.d) != 0)
						rects[i].Height = ar.Bottom - frames[i].height - rects[i].Y;
					else
						rects[i].Height = frames[i].height;
				}
				else
				{
					rects[i].Y = ar.Bottom - frames[i].height - frames[i].y;
					rects[i].Height = frames[i].y;
				}
			}

			return rects;
		}

		/// <summary>
		/// Scales each channel by the colour's component over 255, so opaque white leaves the
		/// bitmap unchanged and alpha 128 draws it at about half opacity. Tile wrap repeats the
		/// image when the destination is larger than the source.
		/// </summary>
		internal static ImageAttributes CreateColorAttributes(Color cl)
		{
			ImageAttributes iat = new ImageAttributes();
			ColorMatrix cm = new ColorMatrix();
			cm.Matrix00 = (float) cl.R/(float) byte.MaxValue;
			cm.Matrix11 = (float) cl.G/(float) byte.MaxValue;
			cm.Matrix22 = (float) cl.B/(float) byte.MaxValue;
			cm.Matrix33 = (float) cl.A/(float) byte.MaxValue;

			iat.SetWrapMode(WrapMode.Tile);
			iat.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			return iat;
		}

		/// <summary>
		/// Create color attributes for current color
		/// Expensive!
		/// </summary>
		internal void ApplyColor(Adornment adornment, Color ambientColor)
		{
			// The MaskExternal flag takes ambientColor first. Otherwise an empty BaseColor with an
			// ambient set falls back to the ambient element colour, and in every other case
			// BaseColor is used.
			Color tint;
			if (adornment != null && (adornment.Flags & PainterFlags.MaskExternal) != 0)
				tint = ambientColor;
			else if (adornment != null && this.Ambient != null && this.BaseColor.IsEmpty)
				tint = this.Ambient.GetElementColor(adornment.ColorSource);
			else
				tint = this.BaseColor;

			// The attributes are rebuilt only when the tint differs from the one they were built
			// for, so repeated calls with the same colour reuse them.
			if (tint != this.Tint && this.ColorAttributes != null)
			{
				this.ColorAttributes.Dispose();
				this.ColorAttributes = null;
			}

			if (this.ColorAttributes == null)
			{
				this.Tint = tint;
				this.ColorAttributes = AdornmentPainter.CreateColorAttributes(tint);
			}
		}

		#endregion
		
		#region Abstract Members

		public abstract void Draw(IGraphicsEx gfx, BorderPart frames, ref Rectangle r);
		public abstract void DrawTiled(IGraphicsEx gfx, BorderPart frames, ref Rectangle r, int run, bool horizontal);
		public abstract Size MeasurePart(BorderPart frames);
		public abstract void Paint(ref PaintInfo pi, ref Rectangle r);

		#endregion

		#region Public Members

		public virtual bool TryPaint(ref Rectangle r, bool applyInset, Adornment adornment)
		{
			// The inset trim runs before the check, so r can change even when false is returned
			// for a zero inner width.
			if (applyInset)
				this.ApplyInset(ref r, adornment);

			if (adornment.InnerBounds.Width == 0)
				return false;

			r = this.Inset(ref r, ref adornment.InnerBounds);
			return true;
		}

		public virtual Color GetColor()
		{
			// Uses the same fallback as ApplyColor, but reads the owner's ColorSource and has no
			// MaskExternal case.
			if (this.Ambient != null && this.BaseColor.IsEmpty)
				return this.Ambient.GetElementColor(this.owner.ColorSource);

			return this.BaseColor;
		}

		public virtual void SetColor(Color color)
		{
			this.BaseColor = color;

			// Dropping the cached attributes makes the next ApplyColor rebuild them for the new
			// colour.
			if (this.ColorAttributes != null)
				this.ColorAttributes.Dispose();

			if (this.Border != null)
				this.Border.Color = color;

			this.ColorAttributes = null;
		}

		#endregion

		#region IBorderPainter Members

		void IBorderPainter.DrawCorner(Graphics gfx, Point pt, ContentAlignment alignment)
		{
			BorderPart id = this.ToPart(alignment);
			Size size = this.MeasurePart(id);
			Rectangle plr = new Rectangle(pt, size);

			this.Draw(new GraphicsEx(gfx), id, ref plr);
		}

		void IBorderPainter.DrawMiddle(Graphics gfx, Rectangle bounds, ContentAlignment alignment)
		{
			// Only the top and bottom centres tile horizontally; every other alignment tiles
			// vertically.
			bool bh = alignment == ContentAlignment.TopCenter || alignment == ContentAlignment.BottomCenter;
			this.DrawTiled(new GraphicsEx(gfx), this.ToPart(alignment), ref bounds, 1, bh);
		}

		Size IBorderPainter.GetSize(ContentAlignment alignment)
		{
			return this.MeasurePart(this.ToPart(alignment));
		}

		#endregion

		#region Private Members

		private BorderPart ToPart(ContentAlignment idContent)
		{
			switch (idContent)
			{
				case ContentAlignment.TopLeft:
					return BorderPart.TopLeft;
				case ContentAlignment.TopCenter:
					return BorderPart.Top;
				case ContentAlignment.TopRight:
					return BorderPart.TopRight;
				case ContentAlignment.MiddleLeft:
					return BorderPart.Left;
				case ContentAlignment.MiddleRight:
					return BorderPart.Right;
				case ContentAlignment.BottomLeft:
					return BorderPart.BottomLeft;
				case ContentAlignment.BottomCenter:
					return BorderPart.Bottom;
				case ContentAlignment.BottomRight:
					return BorderPart.BottomRight;
				// MiddleCenter falls to part 0.
				default:
					return 0;
			}
		}

		#endregion

		#region Internal Members

		/// <summary>
		/// Holds the colour that the cached ColorAttributes were built for; ApplyColor compares
		/// against it to decide on a rebuild.
		/// </summary>
		internal Color Tint;
		/// <summary>
		/// Owned by this painter, and disposed by ReleaseImages, SetColor and ApplyColor before it
		/// is replaced.
		/// </summary>
		internal ImageAttributes ColorAttributes;
		internal Color BaseColor;
		internal IAdornment Border;
		internal IFrameAmbient Ambient;
		private Adornment owner;

		#endregion
	}
}
