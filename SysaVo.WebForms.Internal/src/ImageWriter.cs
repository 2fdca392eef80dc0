/*
 * Turns a server control's drawing into an encoded bitmap and writes the matching img tag.
 * InitInstance loads the Quality setting. CreateGraphics supplies the drawing surface, wrapped in
 * the image map when one is required. StartStream begins the map, and EndStream ends it, encodes
 * the bitmap to the stream and writes the tag. The surface gx and imageMap are kept between these
 * calls; once imageMap is set to null it stays null for this instance, and Clone returns a fresh
 * instance with a new map.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.UI;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Writer for server controls that generate image output.
	/// </summary>
	internal class ImageWriter: IOutputWriter
	{

		public ImageWriter(ImageFormat format, string mime, string defaultFileExtension, string type)
		{
			this.Format = format;
			this.MimeType = mime;
			this.Extension = defaultFileExtension;
			this.WriterType = type;
			this.imageMap = new ImageMap();
		}

		OutputWriterFlags IOutputWriter.Flags {
			get {
				return OutputWriterFlags.MoveStream | OutputWriterFlags.Paint | OutputWriterFlags.ImageMap
					| OutputWriterFlags.BuiltIn | OutputWriterFlags.AjaxUI | OutputWriterFlags.Cloneable;
			}
		}

		string IOutputWriter.Mime {
			get {
				return MimeType;
			}
		}

		string IOutputWriter.FileExtension {
			get {
				return Extension;
			}
		}

		/// <summary>
		/// Writers are not chained here: the getter always returns null and assignments are
		/// ignored.
		/// </summary>
		IOutputWriter IOutputWriter.NextWriter {
			get {
				return null;
			}
			set {
				// Do nothing.
			}
		}

		string IOutputWriter.Type {
			get {
				return WriterType;
			}
		}

		protected IGraphicsExImage GetGraphics()
		{
			return gx;
		}

		void IOutputWriter.OnPreRender()
		{
			// Do nothing.
		}

		IGraphicsEx IOutputWriter.CreateGraphics(OutputInfo oi)
		{
			// A surface passed in oi.gx is reused; otherwise a new one is made at the control's
			// pixel size. Either way it is kept in gx for WriteImage.
			Size size = oi.serverControl.SizeInPixels;
			gx = oi.gx;
			if (gx == null)
				gx = GraphicsEx.CreateForImage(size);

			// Without an image map writer or without the RequiresImageMap flag, the flag is
			// cleared on oi so StartStream and WriteImageTag also skip the map.
			if (oi.imageMapWriter == null || (oi.flags & OutputInfoFlags.RequiresImageMap) == 0) {
				oi.flags &= ~OutputInfoFlags.RequiresImageMap;
				imageMap = null;
			}

			// When a map is kept, the caller draws on the map, which is given gx as its underlying
			// surface.
			if (imageMap != null) {
				imageMap.UnderlyingGraphics = gx;
				return imageMap;
			}

			return gx;
		}

		IOutputWriter IOutputWriter.InitInstance(IServerControl sc)
		{
			imageMap.InitInstance(sc as IMapHost);
			LoadSettings(sc);
			return this;
		}

		IOutputWriter IOutputWriter.Clone()
		{
			// The clone copies format, MIME type, extension and type, but gets a new map, no
			// surface and a quality of 0 until its own InitInstance reads the settings.
			return new ImageWriter(Format, MimeType, Extension, WriterType);
		}

		string IOutputWriter.ScriptSufix {
			get {
				return "Image";
			}
		}

		void IOutputWriter.StartStream(Stream stream, OutputInfo oi)
		{
			if ((oi.flags & OutputInfoFlags.RequiresImageMap) == 0)
				imageMap = null;

			if (imageMap != null)
				imageMap.Begin(oi);
		}

		void IOutputWriter.EndStream(Stream stream, OutputInfo oi)
		{
			if (imageMap != null)
				imageMap.End(oi);

			WriteImage(stream, oi);
			WriteImageTag(oi);
		}

		protected virtual void WriteImage(Stream stream, OutputInfo oi)
		{
			if (gx == null)
				return;
			if (stream == null)
				return;

			// Only JPEG gets encoder parameters. For example, a quality of 80 gives counter 1 and
			// a single Quality=80 parameter; a quality of 0, or any other format, leaves counter 0
			// and falls through to the plain save with Format.
			EncoderParameter[] parms = null;
			int counter = 0;
			if (Format == ImageFormat.Jpeg) {
				int q = quality;
				if (q != 0)
					counter++;
				if (counter != 0) {
					int n = 0;
					parms = new EncoderParameter[counter];
					if (q != 0)
						parms[n++] = new EncoderParameter(Encoder.Quality, (long)q);
				}
			}

			if (counter != 0) {
				EncoderParameters encoderParams = new EncoderParameters(counter);
				encoderParams.Param = parms;
				// The encoder whose MIME type matches is found once and cached in codecInfo; if
				// none matches, codecInfo stays null.
				if (codecInfo == null) {
					foreach (ImageCodecInfo ici in ImageCodecInfo.GetImageEncoders()) {
						if (ici.MimeType == MimeType) {
							codecInfo = ici;
							break;
						}
					}
				}
				gx.SaveImage(stream, codecInfo, encoderParams);
				return;
			}

			gx.SaveImage(stream, Format);
		}

		/// <summary>
		/// With an image map, usemap points to "#" plus controlId plus "Map", and border defaults
		/// to 0 unless the user already set one; user attributes are rendered after the writer's
		/// own.
		/// </summary>
		protected virtual void WriteImageTag(OutputInfo info)
		{
			HtmlTextWriter writer = info.tagWriter;
			if (writer == null)
				return;

			writer.WriteBeginTag("img");
			writer.WriteAttribute("id", info.controlId);
			writer.WriteAttribute("src", info.contentUrl, true);
			if ((info.flags & OutputInfoFlags.RequiresImageMap) != 0) {
				writer.WriteAttribute("usemap", "#" + info.controlId + "Map");
				if (info.userAttributes["border"] == null)
					writer.WriteAttribute("border", "0");
			}
			info.userAttributes.Render(writer);
			info.tagWriter.WriteLine(" />");
		}

		protected virtual void LoadSettings(IServerControl sc)
		{
			IPersistReader cr = sc.GetConfigReader("ImageWriter");

			// A quality of 0 means WriteImage adds no encoder parameter.
			cr.Read("Quality", ref quality);

			cr.Dispose();
		}

		protected readonly ImageFormat Format;
		protected readonly string MimeType;
		protected readonly string Extension;
		protected readonly string WriterType;
		private ImageCodecInfo codecInfo = null;
		private ImageMap imageMap;
		private int quality;
		private IGraphicsExImage gx;
	}
}
