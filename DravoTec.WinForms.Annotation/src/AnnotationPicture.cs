/*
 * Paints and persists three annotation pieces: a picture, an arrow cap wrapper and a vector path.
 * AnnotationPicture owns an image, the pixel size cached from it, and any stream it was loaded
 * from, and frees both whenever the picture is replaced or the object is disposed. It paints the
 * image stretched, at its own size, or tiled across DisplayBounds, and mirrors it when the
 * rectangle it is given is inverted. SerializableArrowCap moves each arrow cap property through
 * IPersistBase under its own name. AnnotationPath keeps a path with its bounds at creation or
 * load, and maps them onto the current BaseBounds when painting.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using DravoTec.WinForms;
using System.IO;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Annotation
{
	/// <include file='Docs/AnnotationPicture.xml' path='doc/type[@name="AnnotationPicture"]/*' />
	public sealed class AnnotationPicture: AnnotationObject
	{
		/// <summary>
		/// Owned by this object: ReleaseImageSource disposes it when a new picture is set and on
		/// Dispose.
		/// </summary>
		private Image	image;
		/// <summary>
		/// Stream from LoadPicture, kept so it is closed together with the image that was read from
		/// it.
		/// </summary>
		private Stream fileStream;
		/// <summary>
		/// Pixel size of the image, cached when the picture is set or loaded; it is the natural
		/// size used by painting and SizeToFit.
		/// </summary>
		private int width, height;
		private	AnnImageMode fMode;

		/// <include file='Docs/AnnotationPicture.xml' path='doc/method[@name="Constructor4"]/*' />
		public AnnotationPicture()
		{
			fMode = AnnImageMode.Original;
		}

		/// <include file='Docs/AnnotationPicture.xml' path='doc/method[@name="Constructor3"]/*' />
		public AnnotationPicture(Image pic): this()
		{
			// The Picture setter caches the image size, which SizeToFit then uses to size the
			// bounds.
			Picture = pic;
			SizeToFit();
		}

		protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
		{
			Rectangle		rect;

			// The rectangle r may be inverted; the normalized copy is used for filling and
			// outlining, while r itself is kept to detect flips.
			rect = NormalizeRectangle(r);
			if (hitTest) {
				gx.FillRectangle(Brushes.Black, rect);
				return;
			}
			// Background and outline are drawn before the image check, so an annotation without a
			// picture still shows its frame.
			gx.FillRectangle(FillBrush, rect.X, rect.Y, rect.Width, rect.Height);
			gx.DrawRectangle(OutlinePen, rect.Left, rect.Top, rect.Width, rect.Height);

			// Draw Image
			int				xp, yp;
			int				targetWidth, targetHeight;
			int				w, h;					// Picture size in pixel
			bool			horzFlip, vertFlip;
			bool			tileMode;
			double			hdpmm, vdpmm;
			Graphics		g;
			Color			c;
			AnnImageMode	mode;

			if (image == null) return;

			targetWidth = 0;
			targetHeight = 0;
			tileMode = false;
			hdpmm = vdpmm = 0;
			
			g = gx.Graphics;
			Size sz = Size;
			c = BorderLine.Color;

			// A visible border reduces the room for the image by twice the border width minus one;
			// a width of 3 removes 5 pixels from each side length.
			if (c.A != 0) {
				int penw = BorderLine.Width * 2 - 1;
				sz.Width -= penw;
				sz.Height -= penw;
			}
			mode = fMode;
			switch (mode) {
				// Stretch maps the whole image (source of width by height pixels) onto the whole
				// reduced annotation size.
				case AnnImageMode.Stretch:
					// picture width / height stretch to fit annotation w / h
					targetWidth = sz.Width;
					targetHeight = sz.Height;
					w = this.width;
					h = this.height;
					break;
				case AnnImageMode.Tile:
				default:
					// picture preserve their original size, tile the whole view in tile mode
					if (fMode == AnnImageMode.Tile)
						tileMode = true;
					hdpmm = 0.0003937007874016 * g.DpiX;
					vdpmm = 0.0003937007874016 * g.DpiY;
					targetWidth = this.width;
					targetHeight = this.height;
					// Other modes keep the image unscaled and crop it to the room available: a
					// 400x300 image in 250x500 of room draws 250x300, taken from the first 250
					// columns.
					targetWidth = Math.Min(targetWidth, sz.Width);
					targetHeight = Math.Min(targetHeight, sz.Height);
					w = (int)(targetWidth / hdpmm);
					h = (int)(targetHeight / vdpmm);
					break;
			}
			
			// Flips are read from the original r; a flipped axis reads the source from the far
			// edge with a negative extent.
			horzFlip = r.Left > r.Right;
			vertFlip = r.Top > r.Bottom;
			
			// The image is offset inside the rectangle by the border width.
			xp = rect.Left + BorderLine.Width;
			yp = rect.Top + BorderLine.Width;

			int srcWidth = mode == AnnImageMode.Stretch ? w : targetWidth;
			int srcHeight = mode == AnnImageMode.Stretch ? h : targetHeight;

			// the image
			gx.DrawImage(image,
				new Rectangle(xp, yp, targetWidth, targetHeight),
				horzFlip ? this.width : 0, vertFlip ? this.height : 0, horzFlip ? -srcWidth : srcWidth, vertFlip ? -srcHeight : srcHeight,
				GraphicsUnit.Pixel, null);

			if (tileMode == false)
				return;
			
			// Tiling continues to the right of the first tile and wraps to DisplayBounds.Left on
			// the next row, advancing by the height of the last tile drawn, until a row would
			// start at or past the bottom.
			xp += targetWidth;
			Rectangle clientRectangle = DisplayBounds;
			if (xp >= clientRectangle.Right) {
				xp = clientRectangle.Left;
				yp += targetHeight;
				if (yp >= clientRectangle.Bottom)
					return;
			}

			for ( ; ; ) {
				targetWidth = this.width;
				// Edge tiles are clipped to the space left: a 100 pixel wide image with 30 pixels
				// left before Right draws a 30 pixel tile from 30 source columns.
				targetWidth = Math.Min(targetWidth, clientRectangle.Right - xp);
				w = (int)(targetWidth / hdpmm);
				targetHeight = this.height;
				targetHeight = Math.Min(targetHeight, clientRectangle.Bottom - yp);
				h = (int)(targetHeight / vdpmm);
				// the image
				gx.DrawImage(image,
					new Rectangle(xp, yp, targetWidth, targetHeight),
					horzFlip ? this.width : 0, vertFlip ? this.height : 0, horzFlip ? -targetWidth : targetWidth, vertFlip ? -targetHeight : targetHeight,
					GraphicsUnit.Pixel, null);

				xp += targetWidth;
				if (xp >= clientRectangle.Right) {
					xp = clientRectangle.Left;
					yp += targetHeight;
					if (yp >= clientRectangle.Bottom)
						break;
				}
			}
		}

		internal void LoadPicture(Stream stream)
		{
			// Assigning Picture first closes any previous stream; storing the new stream
			// afterwards keeps it from being closed by that release.
			Picture = Image.FromStream(stream);
			this.fileStream = stream;
		}

		/// <include file='Docs/AnnotationPicture.xml' path='doc/property[@name="Mode"]/*' />
		public AnnImageMode Mode
		{
			get { return fMode; }
			set { fMode = value; }
		}

		/// <include file='Docs/AnnotationPicture.xml' path='doc/property[@name="Picture"]/*' />
		public Image Picture
		{
			get {
				if (image != null)
					return image;
				return null;
			}
			set {
				ReleaseImageSource();

				// On null the image is cleared, but width and height keep their previous values.
				if ((image = value) != null) {
					// Keep size with this format
					this.width = image.Width;
					this.height = image.Height;
				}
			}
		}

		/// <include file='Docs/AnnotationPicture.xml' path='doc/method[@name="SizeToFit"]/*' />
		public void SizeToFit()
		{
			Rectangle r = BaseBounds;

			// Location is kept and the size becomes the image plus the border on every side: a
			// 200x100 image with border 2 gives 204x104.
			r.Width = width + BorderLine.Width * 2;
			r.Height = height + BorderLine.Width * 2;
			BaseBounds = r;
			RefreshBounds();
		}

		protected override void Serialize(bool saving, IPersistBase pers)
		{
			base.Serialize(saving, pers);
			this.fMode = (AnnImageMode)pers.Serialize("Mode", (Enum)this.fMode, (Enum)AnnImageMode.Original);

			// The image is read by ref, bypassing the Picture setter, so the cached size is
			// refreshed below by hand after a load.
			pers.Serialize("Picture", ref image);

			if (!saving && image != null) {
				this.width = image.Width;
				this.height = image.Height;
			}
		}

		private void ReleaseImageSource()
		{
			if (image != null) {
				image.Dispose();
				image = null;
			}
			if (fileStream != null) {
				fileStream.Close();
				fileStream = null;
			}
		}

		/// <summary>
		/// Image and stream are released whatever the value of disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			ReleaseImageSource();
			base.Dispose(disposing);
		}
	}

	/// <include file='Docs/SerializableArrowCap.xml' path='doc/type[@name="SerializableArrowCap"]/*' />
	public sealed class SerializableArrowCap: IPersistable
	{
		internal System.Drawing.Drawing2D.AdjustableArrowCap arrowCap;

		/// <include file='Docs/SerializableArrowCap.xml' path='doc/method[@name="Constructor3"]/*' />
		public SerializableArrowCap()
		{
		}

		/// <include file='Docs/SerializableArrowCap.xml' path='doc/method[@name="Constructor2"]/*' />
		public SerializableArrowCap(System.Drawing.Drawing2D.AdjustableArrowCap adjustableArrow)
		{
			arrowCap = adjustableArrow;
		}

		void IPersistable.Serialize(bool saving, IPersistBase pers)
		{
			// A cap is created with fixed arguments when none is wrapped, so loading into an empty
			// wrapper has an object to fill.
			if (arrowCap == null)
				arrowCap = new System.Drawing.Drawing2D.AdjustableArrowCap(5, 5, true);
			arrowCap.BaseCap = (System.Drawing.Drawing2D.LineCap)pers.Serialize("BaseCap", (Enum)arrowCap.BaseCap, (Enum)System.Drawing.Drawing2D.LineCap.Triangle);
			
			// Each value goes through a local passed by ref: on save it is written (its default
			// given alongside), on load it is replaced and copied back into the cap.
			float v = arrowCap.BaseInset;
			pers.Serialize("BaseInset", ref v, 1F);
			arrowCap.BaseInset = v;
			
			bool b = arrowCap.Filled;
			pers.Serialize("Filled", ref b, true);
			arrowCap.Filled = b;
			
			float f = arrowCap.Height;
			pers.Serialize("Height", ref f, 5F);
			arrowCap.Height = f;
			
			f = arrowCap.Width;
			pers.Serialize("Width", ref f, 5F);
			arrowCap.Width = f;
			
			f = arrowCap.MiddleInset;
			pers.Serialize("MiddleInset", ref f, 0F);
			arrowCap.MiddleInset = f;
			
			arrowCap.StrokeJoin = (System.Drawing.Drawing2D.LineJoin)pers.Serialize("StrokeJoin", (Enum)arrowCap.StrokeJoin, (Enum)System.Drawing.Drawing2D.LineJoin.Miter);
			
			f = arrowCap.WidthScale;
			pers.Serialize("WidthScale", ref f, 1F);
			arrowCap.WidthScale = f;
		}
	}

	/// <include file='Docs/AnnotationPath.xml' path='doc/type[@name="AnnotationPath"]/*' />
	public sealed class AnnotationPath: AnnotationObject
	{
		private System.Drawing.Drawing2D.GraphicsPath fThePath;
		/// <summary>
		/// Path bounds at creation or load; painting scales from this rectangle to the current
		/// BaseBounds.
		/// </summary>
		private Rectangle simpleRect;

		/// <include file='Docs/AnnotationPath.xml' path='doc/method[@name="Constructor4"]/*' />
		public AnnotationPath()
		{
		}

		/// <include file='Docs/AnnotationPath.xml' path='doc/method[@name="Constructor3"]/*' />
		public AnnotationPath(System.Drawing.Drawing2D.GraphicsPath path)
		{
			fThePath = path;
			CalcBounds();
			RefreshBounds();
		}

		private void CalcBounds()
		{
			RectangleF r = fThePath.GetBounds();
			// Float bounds are truncated to whole pixels; BaseBounds and simpleRect start equal,
			// so the scale is 1 until the bounds change.
			BaseBounds = new Rectangle((int)r.X, (int)r.Y, (int)r.Width, (int)r.Height);
			simpleRect = BaseBounds;
		}

		internal override HitFlag HitTest(Point point)
		{
			// This annotation never reports a hit.
			return HitFlag.NoHit;
		}

		protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
		{
			float scaleX, scaleY;
			System.Drawing.Drawing2D.Matrix oldTransform;
			
			scaleX = (float)BaseBounds.Width / (float)simpleRect.Width;
			scaleY = (float)BaseBounds.Height / (float)simpleRect.Height;

			// A zero width gives infinity or NaN in float division rather than an exception, so
			// the second check still catches a degenerate original rectangle.
			if (scaleX == 0f || scaleY == 0f)
				return ;
			if (simpleRect.Width == 0 || simpleRect.Height == 0)
				return;
			
			// Translate, scale, translate: with simpleRect (10,10,100,50) and BaseBounds
			// (200,0,200,50), point (60,35) becomes (50,25), then (100,25), then (300,25); the old
			// transform is restored after drawing.
			oldTransform = gx.Transform;
			gx.TranslateTransform(-simpleRect.X, -simpleRect.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
			gx.ScaleTransform(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Append);
			gx.TranslateTransform(BaseBounds.X, BaseBounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
			gx.FillPath(FillBrush, fThePath);
			gx.DrawPath(OutlinePen, fThePath);
			gx.Transform = oldTransform;
		}

		protected override void Serialize(bool saving, IPersistBase pers)
		{
			PointF[] pts = null;
			int cnt = 0;
			byte[] types = null;

			if (saving) {
				cnt = fThePath.PointCount;
				pts = this.fThePath.PathPoints;
				types = this.fThePath.PathTypes;
			}

			// Layout is Count followed by x, y and type for each point, all but Count unnamed, so
			// their order must match on save and load.
			pers.Serialize("Count", ref cnt, 0);

			float x = 0;
			float y = 0;
			short ptType = 0;

			if (!saving) {
				pts = new PointF[cnt];
				types = new byte[cnt];
			}
			
			for (int i = 0; i < cnt; i++) {
				if (saving) {
					x = pts[i].X;
					y = pts[i].Y;
					ptType = types[i];
				}
				pers.Serialize("", ref x, 0);
				pers.Serialize("", ref y, 0);
				// The point type byte travels as a short and is cast back on load.
				pers.Serialize("", ref ptType, 0);

				if (!saving) {
					pts[i] = new PointF(x, y);
					types[i] = (byte)ptType;
				}
			}
			
			if (!saving) {
				this.fThePath = new System.Drawing.Drawing2D.GraphicsPath(pts, types);
				// Rebuilding resets both BaseBounds and simpleRect to the loaded path's bounds
				// before base.Serialize runs.
				CalcBounds();
			}

			base.Serialize(saving, pers);
		}
	}
}
