/*
 * Turns GDI+-style drawing calls for ellipses, arcs, pies, paths, curves and images into SVG
 * elements on the shared writer, and keeps clip, smoothing and transform state. Pie and path calls
 * turn an invisible pen or a transparent brush into null before handing off to shared path
 * writers. Every image overload funnels into WriteImage. WriteImage caches one defs image per
 * source image and source rectangle, then emits a use element that points at it. Setting the clip
 * prefers rectangular bounds and falls back to a path.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using SysaVo.WebForms;

namespace SysaVo.WebForms.Internal
{
	public sealed partial class SvgWriter : IMultiPartOutputWriter, IOutputWriter, IGraphicsEx, IDisposable
	{
		/// <summary>
		/// The fill is written before the stroke, so the outline lands on top. A null brush or pen
		/// skips that part.
		/// </summary>
		void IGraphicsEx.PaintEllipse(Brush brush, Pen pen, float x, float y, float width, float height)
		{
			if (brush != null)
			{
				PaintFilledArea(brush, x, y, width, height);
			}
			if (pen != null)
			{
				StrokeEllipse(pen, x, y, width, height);
			}
		}

		private void StrokeEllipse(Pen pen, float x, float y, float width, float height)
		{
			if (IsPenInvisible(pen))
			{
				return;
			}

			WriteEllipse(x, y, width, height);
			// The style is written while the ellipse element is still open, so its stroke
			// attributes attach to that element before WriteEndElement closes it.
			WriteStyle(pen, null, null, true);
			writer.WriteEndElement();
		}

		private void StrokeArc(Pen pen, float x, float y, float width, float height, double startAngle, double sweepAngle)
		{
			if (IsPenInvisible(pen))
			{
				return;
			}

			// The figure is left open, so only the arc itself is stroked.
			GraphicsPath path = new GraphicsPath();
			// AddArc takes angles in degrees as floats, so the double angles are narrowed here.
			path.AddArc(x, y, width, height, (float)startAngle, (float)sweepAngle);

			WriteGraphicsPath(path, pen, null);
			path.Dispose();
		}

		void IGraphicsEx.DrawArc(Pen pen, float x, float y, float width, float height, double startAngle, double sweepAngle)
		{
			StrokeArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		void IGraphicsEx.DrawArc(Pen pen, int x, int y, int width, int height, double startAngle, double sweepAngle)
		{
			// The integer coordinates widen to float and share the float path.
			StrokeArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		void IGraphicsEx.PaintPie(Brush brush, Pen pen, Rectangle rect, double startAngle, double sweepAngle)
		{
			if (IsTransparentBrush(brush))
			{
				brush = null;
			}

			if (IsPenInvisible(pen))
			{
				pen = null;
			}

			// After the checks above, a null pen or brush tells WriteArcPath to skip the stroke or
			// the fill.
			WriteArcPath(false, rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle, pen, brush);
		}

		void IGraphicsEx.PaintPath(Brush brush, Pen pen, GraphicsPath path)
		{
			if (IsTransparentBrush(brush))
			{
				brush = null;
			}

			if (IsPenInvisible(pen))
			{
				pen = null;
			}

			WriteGraphicsPath(path, pen, brush);
		}

		void IGraphicsEx.DrawCurve(Pen pen, Point[] points, int offset, int numberOfSegments, float tension)
		{
			if (!IsPenInvisible(pen))
			{
				// The whole points array goes to WriteQuadraticPath as an open, unfilled path.
				WriteQuadraticPath(points, false, pen, null);
			}
		}

		void IGraphicsEx.DrawImage(Image image, float x, float y)
		{
			int width = image.Width;
			int height = image.Height;
			// The source is the whole image at its natural size, so nothing is cropped. WriteImage
			// rasterizes it only if it is a Metafile.
			WriteImage(image, new RectangleF(x, y, width, height), 0F, 0F, width, height, GraphicsUnit.Pixel, null, null);
		}

		void IGraphicsEx.DrawImage(Image image, int x, int y)
		{
			int width = image.Width;
			int height = image.Height;
			WriteImage(image, new RectangleF(x, y, width, height), 0F, 0F, width, height, GraphicsUnit.Pixel, null, null);
		}

		void IGraphicsEx.DrawImage(Image image, RectangleF rect)
		{
			WriteImage(image, rect, 0F, 0F, image.Width, image.Height, GraphicsUnit.Pixel, null, null);
		}

		void IGraphicsEx.DrawImage(Image image, float x, float y, RectangleF region)
		{
			float width = region.Width;
			float height = region.Height;
			// The region supplies both the source offset and the size, and the destination keeps
			// that size, so the crop is drawn unscaled at (x, y).
			WriteImage(image, new RectangleF(x, y, width, height), region.X, region.Y, width, height, GraphicsUnit.Pixel, null, null);
		}

		void IGraphicsEx.DrawImage(Image image, int x, int y, Rectangle region)
		{
			float width = region.Width;
			float height = region.Height;
			WriteImage(image, new RectangleF(x, y, width, height), region.X, region.Y, width, height, GraphicsUnit.Pixel, null, null);
		}

		void IGraphicsEx.DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			WriteImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttrs, null);
		}

		void IGraphicsEx.DrawImage(Image image, RectangleF destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			WriteImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttrs, null);
		}

		void IGraphicsEx.DrawImage(Image image, RectangleF destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs, string parameters)
		{
			WriteImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttrs, parameters);
		}

		void IGraphicsEx.DrawImage(Image image, RectangleF destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
		{
			WriteImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, null, null);
		}

		private void WriteImage(Image image, RectangleF destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs, string parameters)
		{
			// The destination size is truncated, so a width of 10.7 gives 10.
			int targetWidth = (int)destRect.Width;
			int targetHeight = (int)destRect.Height;

			// For hash 42 and source 0,0,100,50 the key is "42:0,0,100,50". Destination size,
			// attributes and parameters are not in the key, so a later call with the same source
			// reuses the first definition and its width and height.
			string key = string.Format("{0}:{1},{2},{3},{4}", image.GetHashCode(), srcX, srcY, srcWidth, srcHeight);
			string value;
			bool isNewImage = false;
			bool isBitmap = false;
			bool hasFilter = false;

			if (!imageCache.TryGetValue(key, out value))
			{
				isNewImage = true;
				// With clipIdPrefix "c" and a counter of 3, the id is "_cImg3".
				value = string.Format("_{1}Img{0}", imageCounter++, clipIdPrefix);

				if (string.IsNullOrEmpty(parameters))
				{
					// Metafiles, cropped sources and attribute-adjusted images are redrawn into a
					// bitmap of the target size. That scales the image and applies the attributes
					// before encoding.
					if ((image is Metafile) || (srcWidth != image.Width) || (srcHeight != image.Height) || (srcX != 0F) || (srcY != 0F) || (imageAttrs != null))
					{
						Bitmap bitmap = new Bitmap(targetWidth, targetHeight);
						Graphics bitmapGraphics = Graphics.FromImage(bitmap);
						bitmapGraphics.FillRectangle(Brushes.Transparent, 0, 0, targetWidth, targetHeight);
						bitmapGraphics.DrawImage(image, new Rectangle(0, 0, targetWidth, targetHeight), srcX, srcY, srcWidth, srcHeight, GraphicsUnit.Pixel, imageAttrs != null ? imageAttrs.Attributes : null);
						bitmapGraphics.Dispose();
						// The local image now refers to the temporary bitmap. isBitmap makes sure
						// only this bitmap, and never the caller's image, is disposed at the end.
						image = bitmap;
						isBitmap = true;
					}
				}

				imageCache.Add(key, value);
			}
			else if ((imageAttrs != null) && (imageAttrs.Matrix != null))
			{
				// A cache hit reuses the filter written with the first definition.
				hasFilter = imageCache.ContainsKey(key + "|filter");
			}

			if (isNewImage)
			{
				// Each new definition gets its own defs wrapper, written just before its first
				// use.
				writer.WriteStartElement("defs");
				writer.WriteStartElement("image");
				writer.WriteAttributeString("id", value);
				writer.WriteAttributeString("width", targetWidth.ToString());
				writer.WriteAttributeString("height", targetHeight.ToString());
				writer.WriteStartAttribute("xlink", "href", null);

				if (string.IsNullOrEmpty(parameters))
				{
					writer.WriteString("data:;base64,");

					using (MemoryStream stream = new MemoryStream())
					{
						image.Save(stream, ImageFormat.Png);

						stream.Position = 0;
						// GetBuffer can be longer than the data written, so only stream.Length
						// bytes are encoded.
						byte[] buffer = stream.GetBuffer();
						string base64String = Convert.ToBase64String(buffer, 0, (int)stream.Length);

						writer.WriteString(base64String);
					}
				}
				else if (parameters.Contains("~"))
				{
					// A parameter containing "~" is treated as an application-relative virtual
					// path and resolved to an absolute URL.
					writer.WriteString(VirtualPathUtility.ToAbsolute(parameters));
				}
				else
				{
					writer.WriteString(parameters);
				}

				writer.WriteEndAttribute();
				writer.WriteEndElement();
				writer.WriteEndElement();

				// Without parameters, the attributes were already applied while drawing the bitmap
				// above. So a color-matrix filter is only written for images referenced by URL.
				if ((imageAttrs != null) && (imageAttrs.Matrix != null) && !string.IsNullOrEmpty(parameters))
				{
					hasFilter = true;
					// This marker entry lets later cache hits for the same key find and reuse the
					// filter.
					imageCache.Add(key + "|filter", value);

					writer.WriteStartElement("filter");
					writer.WriteAttributeString("id", value + "filter");

					writer.WriteStartElement("feColorMatrix");
					writer.WriteAttributeString("type", "matrix");

					StringBuilder matrixValues = new StringBuilder();
					// Four rows of five values give the 20 numbers feColorMatrix expects. Matrix
					// is read as [col, row], so each output row gathers one column of Matrix.
					for (int row = 0; row < 4; row++)
					{
						for (int col = 0; col < 5; col++)
						{
							// Values are appended with invariant formatting, so a decimal point is
							// always used.
							matrixValues.Append(imageAttrs.Matrix[col, row].ToString(CultureInfo.InvariantCulture));
							matrixValues.Append(" ");
						}
					}
					writer.WriteAttributeString("values", matrixValues.ToString());

					writer.WriteEndElement();
					writer.WriteEndElement();
				}
			}

			writer.WriteStartElement("use");
			// The use element only places the definition. Its width and height come from the defs
			// image.
			writer.WriteAttributeString("x", destRect.X.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("y", destRect.Y.ToString(CultureInfo.InvariantCulture));
			writer.WriteAttributeString("xlink", "href", null, "#" + value);

			if (hasFilter)
			{
				writer.WriteAttributeString("filter", string.Format("url(#{0}filter)", value));
			}

			writer.WriteEndElement();

			if (isBitmap)
			{
				image.Dispose();
			}
		}

		SmoothFlags IGraphicsEx.Smooth
		{
			get
			{
				return smoothFlags;
			}

			set
			{
				smoothFlags = value;
			}
		}

		GraphicsRegion IGraphicsEx.CreateRegion(RectangleF rect)
		{
			return new ClipRegion(rect);
		}

		GraphicsRegion IGraphicsEx.CreateRegion(GraphicsPath path)
		{
			return new ClipRegion(path);
		}

		GraphicsRegion IGraphicsEx.Clip
		{
			get
			{
				return clipRegion;
			}

			set
			{
				// A region that is not a ClipRegion throws InvalidCastException here.
				clipRegion = (ClipRegion)value;

				if (clipRegion != null)
				{
					RectangleF bounds = clipRegion.GetBounds();

					// Non-empty bounds win over a path. A null region, or one with neither bounds
					// nor path, clears the clip with Rectangle.Empty.
					if (!bounds.IsEmpty)
					{
						SetClipBounds(clipRegion.GetBounds());
						return;
					}

					if (clipRegion.GetPath() != null)
					{
						SetClipPath(clipRegion.GetPath());
						return;
					}
				}

				SetClipBounds(Rectangle.Empty);
			}
		}

		void IGraphicsEx.MultiplyTransform(Matrix matrix, MatrixOrder order)
		{
			// The flag is set before the matrix is applied to graphics and is not reset by this
			// method.
			isCapturing = true;
			graphics.MultiplyTransform(matrix, order);
		}
	}
}
