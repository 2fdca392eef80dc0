using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// This helper class implements the web handler for the some common functions of SysaVo command controls.
	/// </summary>

	public static class CommandImageHttpHandlerHelper
	{
		/// <summary>
		/// Renders the image named by the "image" query value into a PNG response that clients and
		/// proxies may cache. Any failure ends with status 400 and no image body.
		/// </summary>
		public static void ProcessRequest(HttpContext context, Type defaultResourceType, string commandResourceName, int commandImageSize)
		{
			#region Get query params

			// Obtain the base object
			HttpRequest Request = context.Request;
			HttpResponse Response = context.Response;

			// Get the querystring values
			string fileName = Request.QueryString["image"];
			string culture = Request.QueryString["culture"];

			#endregion

			Bitmap ReturnBitmap = null;
			Graphics DrawingContext = null;

            try
            {
                // These two names are reserved. Both images are 7-pixel-wide cells of one strip:
                // the check is the cell at x=0 and the arrow is the cell at x=7.
                if (fileName == "_arrow_" || fileName == "_check_")
                {
                    #region ... Draw arrow or check

                    // An arrow or check image is requested; both come from the same strip

                    Bitmap TriangleBitmap = new Bitmap(typeof(Command), "Commands.Check.png");

                    int left = fileName == "_arrow_" ? 1 : 0;

                    // Create a new rect of the correct size
                    ReturnBitmap = new Bitmap(7, TriangleBitmap.Height);

                    // Create a context to work with
                    DrawingContext = Graphics.FromImage(ReturnBitmap);

                    // Draw the selected part of the strip into the new rect!
                    DrawingContext.DrawImage(TriangleBitmap,
                                                0, 0,
                                                new Rectangle(7 * left, 0, 7, TriangleBitmap.Height),
                                                GraphicsUnit.Pixel);

                    // Dispose of the original bitmap
                    TriangleBitmap.Dispose();

                    #endregion
                }

                else if (fileName == "scrollUp" || fileName == "scrollDown")
                {
                    #region ... Draw scroll up/down

                    // The scroll up/down image is requested
                    // Create a new rect of the correct size
                    ReturnBitmap = new Bitmap(18, 9);

                    // Create a context to work with
                    DrawingContext = Graphics.FromImage(ReturnBitmap);

                    // The strip holds two 18-pixel cells. scrollUp is copied from x=0 and
                    // scrollDown from x=18, giving an 18x9 result.
                    Bitmap ScrollUpDownBitmap = new Bitmap(typeof(Command), "UI.Res.ScrollUpDown.png");

                    // Draw the row of arrows into the new rect!
                    DrawingContext.DrawImage(ScrollUpDownBitmap,
                                                0, 0,
                                                new Rectangle(18 * (fileName == "scrollDown" ? 1 : 0), 0, 18, ScrollUpDownBitmap.Height),
                                                GraphicsUnit.Pixel);

                    // Dispose of the original bitmap
                    ScrollUpDownBitmap.Dispose();

                    #endregion
                }

                else
                {
                    #region ... Draw generic image

                    int iconOffset = 0;
                    Stream memStream = null;
                    Type assembly = defaultResourceType;
                    Image fileBitmap;

                    // Create a new rect of the correct size
                    ReturnBitmap = new Bitmap(commandImageSize, commandImageSize);

                    // Create a context to work with
                    DrawingContext = Graphics.FromImage(ReturnBitmap);

                    // Image names come in the form "ImageName,TypeName" for embedded image resources,
                    // otherwise they are a sprite index into the command resources

                    int separator = fileName.IndexOf(",");

                    // In the "Name,TypeName" form, the type after the comma only selects the
                    // assembly and namespace to search. A type name that cannot be resolved ends
                    // in the catch.
                    if (separator != -1)
                    {
                        assembly = Type.GetType(fileName.Substring(separator + 1));

                        fileName = fileName.Substring(0, separator);

                        // The "Ajax.Cmd.<name>.png" resource is tried first. The fallback appends
                        // no ".png", so there the name must carry its own extension.
                        memStream = assembly.Assembly.GetManifestResourceStream("Ajax.Cmd." + fileName + ".png");

                        if (memStream == null)
                        {
                            // Fall back to a resource in the type's namespace
                            memStream = assembly.Assembly.GetManifestResourceStream(assembly.Namespace + "." + fileName);
                        }

                        Bitmap externalBitmap;

                        // If neither lookup finds a resource, this constructor throws and the
                        // request ends as a 400.
                        externalBitmap = new Bitmap(memStream);
                        externalBitmap.Tag = fileName;

                        fileBitmap = externalBitmap;
                    }
                    else
                    {
                        // A bare name is a zero-based sprite index, and the cell starts at index
                        // times size. For example, index 3 with size 16 copies pixels 48 to 63. A
                        // null or non-numeric name throws and yields a 400.
                        iconOffset = Int32.Parse(fileName);

                        ResourceManager resources = new ResourceManager(assembly.Namespace + "." + commandResourceName, assembly.Assembly);

                        // When no culture is given, the current UI culture is used. An unknown
                        // culture name throws and yields a 400.
                        resources.GetResourceSet(culture == null ? System.Globalization.CultureInfo.CurrentUICulture : new System.Globalization.CultureInfo(culture), true, true);

                        fileBitmap = (Image)resources.GetObject("Image");
                    }

                    // Draw the correct sprite into the new rect!
                    DrawingContext.DrawImage(fileBitmap,
                                                0, 0,
                                                    new Rectangle(iconOffset * commandImageSize, 0,
                                                        commandImageSize, commandImageSize), GraphicsUnit.Pixel);

                    // Dispose of the original bitmap
                    fileBitmap.Dispose();

                    // A bitmap built from a stream needs that stream open for as long as it is
                    // used, so the stream is closed only after drawing and disposal.
                    if (memStream != null)
                    {
                        memStream.Close();
                    }

                    #endregion
                }

                #region Output PNG

                // Vary the cached output by all parameters
                Response.Cache.VaryByParams["*"] = true;

                // Stop the cache adding an extra star
                Response.Cache.SetOmitVaryStar(true);

                // Make the image public cachable
                Response.Cache.SetCacheability(HttpCacheability.Public);

                // Create an expiry date 364 days from now
                Response.Cache.SetExpires(DateTime.Now.AddDays(364));

                // Stop the cache from expiring before the expiry date
                Response.Cache.SetValidUntilExpires(true);

                // PNG content-type
                Response.ContentType = "image/png";

                // Render the image into memory
                MemoryStream MemStream = new MemoryStream();

                // The PNG encoder needs a seekable stream, which the response stream is not, so
                // the image is buffered in memory first.
                ReturnBitmap.Save(MemStream, System.Drawing.Imaging.ImageFormat.Png);

                // Move to the start of the content
                MemStream.Seek(0, System.IO.SeekOrigin.Begin);

                // Write memory data to browser
                MemStream.WriteTo(Response.OutputStream);

                // Close memory stream to escape memory leaks!
                MemStream.Close();

                #endregion
            }
            catch (Exception err)
            {
                TraceManager.TraceEvent(System.Diagnostics.TraceEventType.Error, err, "Error obtaining Command image");

                Response.StatusCode = 400;
            }
            finally
            {
                // Close rect resource, if its still open
                ReturnBitmap.Dispose();

                DrawingContext.Dispose();
            }
		}

		/// <summary>
		/// Build the URL to call this web service and retrieve an image.
		/// </summary>
		/// <param name="method">The name of the method to dispatch.</param>
		/// <param name="image">The image name for the call.</param>
		/// <param name="culture">The culture into which to localize the image.</param>
		/// <returns>The URL for this call.</returns>

		public static string BuildUrl(string method, string image, string culture)
		{
			// The culture is left out of the URL when null or empty, so the handler falls back to
			// the current UI culture.
			return string.IsNullOrEmpty(culture)
				? DispatcherHttpHandler.BuildUrl(method, new[] {
					new KeyValuePair<string, string>("image", image) })
				: DispatcherHttpHandler.BuildUrl(method, new[] {
					new KeyValuePair<string, string>("image", image),
					new KeyValuePair<string, string>("culture", culture) });
		}
	}
}
