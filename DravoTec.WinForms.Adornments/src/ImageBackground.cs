using System;
using System.Drawing;
using System.Drawing.Imaging;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using System.ComponentModel;

namespace DravoTec.WinForms.Adornments
{
    /// <summary>
    /// Represents a background that displays an image.
    /// </summary>
    [TypeConverter(typeof(InstanceDescriptorConverter))]
    public class ImageBackground : MarshalByRefObject, IAdornment, IPersistable, IBackgroundAdornment
    {
        private ImageMode Style;
        private Image Bitmap;
        private Rectangle GrayAreaRect;
        private IAdornmentHost IHost;
        private Color backgroundColor;
        private PixelFormat pixelFormat;

        ///<summary>Initializes a new instance of the <see cref="ImageBackground"/> Class.</summary>
        public ImageBackground()
        {
        }

        ///<summary>Initializes a new instance of the <see cref="ImageBackground"/> Class by specifying its image path.</summary>
        ///<param name="path">The file path of the image.</param>
        public ImageBackground(string path)
        {
            // The image is loaded through the Image setter, so pixelFormat is set at the same time.
            Image = Image.FromFile(path);
        }

        ///<summary>Initializes a new instance of the <see cref="ImageBackground"/> Class by specifying its image.</summary>
        ///<param name="image">The image to be displayed.</param>
        public ImageBackground(Image image)
        {
            Image = image;
        }

        ///<summary>Serializes or de-serializes this adornment.</summary>
        ///<param name="saving"><b>true</b> to serialize data to the persister, <b>false</b> to de-serialize data 
        ///from the persister.</param>
        ///<param name="persister">The persister to serialize data to.</param>
        void IPersistable.Serialize(bool saving, IPersistBase persister)
        {
            // Stretch is the default passed to the persister, matching the DefaultValue on Mode.
            Style = (ImageMode)persister.Serialize("Mode", Style, ImageMode.Stretch);
            persister.Serialize("Image", ref this.Bitmap);
            persister.Serialize("BackColor", ref this.backgroundColor);

            if(!saving) {
                // pixelFormat caches the pixel format so Draw can test for alpha without querying the
                // image. It is refreshed here only when loading.
                this.pixelFormat = (Bitmap == null) ? PixelFormat.Undefined : this.Bitmap.PixelFormat;
            }
        }

        /// <summary>
        /// Displays this component's info.
        /// </summary>
        /// <returns>A <see cref="String"/> representing the object.</returns>
        public override string ToString()
        {
            return "Image";
        }

        void IDisposable.Dispose()
        {
            // Dispose releases the image this object holds, including one passed in by a caller.
            if(Bitmap != null) {
                Bitmap.Dispose();
            }
        }

        private Rectangle GetRemains(Size image, Point currentPoint, Rectangle area, int x, int y)
        {
            // The source rectangle runs from currentPoint to the image's far corner, then is cut
            // so it ends at the area's right and bottom edges. For example, a 200x100 image with
            // currentPoint (50,20) gives 150x80 before the cut. When nothing is left horizontally
            // or vertically, Rectangle.Empty is returned.
            Rectangle curRec = new Rectangle(currentPoint.X, currentPoint.Y, image.Width - currentPoint.X, image.Height - currentPoint.Y);

            if(curRec.Width <= 0 || curRec.Height <= 0) {
                return Rectangle.Empty;
            }

            if(x + curRec.Width > area.Right) {
                curRec.Width = area.Right - x;
            }

            if(y + curRec.Height > area.Bottom) {
                curRec.Height = area.Bottom - y;
            }

            return curRec;
        }

        // fills the area with the back color, or with the given color when no back color is set
        private void FillBackground(IGraphicsEx gx, Rectangle Rect, Color clrBorder)
		{
            // An empty BackColor means "not set", and the color supplied by the caller is used
            // instead.
            Color clrFrom = !this.backgroundColor.IsEmpty? this.backgroundColor: clrBorder;
			using (SolidBrush br = new SolidBrush(clrFrom))
				gx.FillRectangle(br, Rect);
        }

        // the main function to draw the background
        AdornmentFlags IAdornment.Draw(AdornmentItem aitem, IGraphicsEx gx, ref Rectangle r, ref AdornmentInfo ainfo, ref PaintInfo paintInfo)
        {
            // An explicit back color in ainfo wins. Otherwise the host's ambient background color
            // is used.
            Color clrFrom = ainfo.clrBack;
            
            if(clrFrom.IsEmpty) {
                clrFrom = ((IAmbientDisplay)ainfo.host.FrameAmbient).GetElementColor(ElementColor.Background);
            }

            // With no image, only the backing color is painted.
            if(this.Bitmap == null) {
                FillBackground(gx, r, clrFrom);
                // NoAutoRegion is returned on every path.
                return AdornmentFlags.NoAutoRegion;
            }
            
            // GrayAreaRect holds the frame from the last RecalcLayout. Until a layout has run it
            // is empty and the image is placed in r itself.
            Rectangle destRegion = this.GrayAreaRect.IsEmpty ? r : this.GrayAreaRect;
            Point ptOffset = ainfo.ptOffset;

            // Without IgnoreOffset the placement is shifted back by the scroll offset. With
            // IgnoreOffset, the frame placement is kept only for the plot area; other bars use r.
            if((paintInfo.paintBar & PaintBarInfo.IgnoreOffset) == 0) {
                destRegion.Offset(-ptOffset.X, -ptOffset.Y);
            } else if((paintInfo.paintBar & PaintBarInfo.PlotArea) == 0) {
                destRegion = r;
            }

            Size szBmp = this.Bitmap.Size;
            Rectangle targetRect = default(Rectangle);
            int screenX = destRegion.X;
            int screenY = destRegion.Y;

            ImageMode fStyle = this.Style;
            // Metafiles are never faded. A watermark of a metafile is drawn stretched, because the
            // faded path below copies a source rectangle measured in pixels.
            if(fStyle == ImageMode.Watermark && this.Bitmap is Metafile) {
                fStyle = ImageMode.Stretch;
            }

            switch(fStyle) {
            case ImageMode.Stretch:
                // Transparent images need the background drawn first
                if((this.pixelFormat & (PixelFormat.Alpha | PixelFormat.PAlpha)) != 0) {
                    FillBackground(gx, r, clrFrom);
                }
                // The clip keeps a stretched image from spilling outside r when destRegion is
                // larger. It is cleared afterwards so later drawing on gx is not limited to r.
                SysaVo.WebForms.Internal.GraphicsRegion rgnClip = gx.CreateRegion(r);
                gx.Clip = rgnClip;
                gx.DrawImage(this.Bitmap, destRegion);
                // reset the clip
                gx.Clip = null;
                rgnClip.Dispose();
                break;
            case ImageMode.Clipped:
                FillBackground(gx, r, clrFrom);
                targetRect = GetRemains(szBmp, ptOffset, r, r.X, r.Y);

                // A plot-area draw that honours the offset takes its source origin from r's
                // location, not from the offset.
                if((paintInfo.paintBar & PaintBarInfo.PlotArea) != 0 && (paintInfo.paintBar & PaintBarInfo.IgnoreOffset) == 0) {
                    targetRect.Location = r.Location;
                }

                gx.DrawImage(this.Bitmap, r.X, r.Y, targetRect);
                break;
            case ImageMode.Center:
            case ImageMode.Watermark:
                FillBackground(gx, r, clrFrom);
                // Centring splits the leftover space evenly. A 300-wide region and a 100-wide
                // image give screenX = X + 100. An image larger than the region gives a negative
                // offset, which the checks below crop.
                screenX = destRegion.X + (destRegion.Width - szBmp.Width) / 2;
                screenY = destRegion.Y + (destRegion.Height - szBmp.Height) / 2;
                targetRect = new Rectangle(0, 0, szBmp.Width, szBmp.Height);

                // The right and bottom edges are trimmed before the left and top ones, so both
                // trims subtract from the full image size.
                if(screenX + targetRect.Width > r.Right) {
                    targetRect.Width = r.Right - screenX;
                }

                if(screenY + targetRect.Height > r.Bottom) {
                    targetRect.Height = r.Bottom - screenY;
                }

                // When the centred image starts left of r, that many source columns are skipped
                // and the draw starts at r.X. For example, screenX = 10 with r.X = 30 skips 20
                // columns and narrows the width by 20.
                if(screenX < r.X) {
                    targetRect.Width -= r.X - screenX;
                    targetRect.X = r.X - screenX;
                    screenX = r.X;
                }

                if(screenY < r.Y) {
                    targetRect.Height -= r.Y - screenY;
                    targetRect.Y = r.Y - screenY;
                    screenY = r.Y;
                }

                if(fStyle == ImageMode.Center) {
                    gx.DrawImage(this.Bitmap, screenX, screenY, targetRect);
                } else {
                    FillBackground(gx, r, clrFrom);
                    ImageAttributes am = new ImageAttributes();
                    ColorMatrix matrix = new ColorMatrix();

                    // Matrix33 scales the alpha channel, so the watermark is drawn at 40% opacity
                    // over the backing fill.
                    matrix.Matrix33 = 0.40f;
                    am.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    gx.DrawImage(Bitmap, new Rectangle(screenX, screenY, targetRect.Width, targetRect.Height), targetRect.X, targetRect.Y, targetRect.Width, targetRect.Height, GraphicsUnit.Pixel, am);
                }
                break;
            case ImageMode.Tile:
                // Transparent images need the background drawn first
                if((this.pixelFormat & (PixelFormat.Alpha | PixelFormat.PAlpha)) != 0) {
                    FillBackground(gx, r, clrFrom);
                }
			    Point ptStart = r.Location;
                if((paintInfo.paintBar & PaintBarInfo.IgnoreOffset) == 0) {
                    ptStart.Offset(ptOffset);
                }

                // The tile phase comes from the start point modulo the image size. For example,
                // with ptStart.Y = 250 and an image 100 high, the first strip begins at image row
                // 50 and is 50 pixels tall.
                targetRect.Y = ptStart.Y % szBmp.Height;
                int ty = r.Top;
                while(ty < r.Bottom) {
                    targetRect.X = ptStart.X % szBmp.Width;
                    targetRect.Height = szBmp.Height - targetRect.Y;
                    // The last strip is cut so no tile draws past r.Bottom.
                    if(ty + targetRect.Height > r.Bottom) {
                        targetRect.Height = r.Bottom - ty;
                    }

                    int tx = r.Left;
                    while(tx < r.Right) {
                        targetRect.Width = szBmp.Width - targetRect.X;
                        if(tx + targetRect.Width > r.Right) {
                            targetRect.Width = r.Right - tx;
                        }

                        gx.DrawImage(this.Bitmap, tx, ty, targetRect);

                        // Only the first tile in a row starts partway into the image. Every later
                        // tile starts at image column 0 and advances tx by the width just drawn.
                        targetRect.X = 0;
                        tx += targetRect.Width;
                    }

                    // Likewise, every row after the first starts at image row 0.
                    targetRect.Y = 0;
                    ty += targetRect.Height;
                }
                break;
            }

			return AdornmentFlags.NoAutoRegion;
        }

        void IAdornment.RecalcLayout(AdornmentItem aitem, ref Rectangle rInfo, ref Rectangle rFrame, int depthAxisPosition)
        {
            // Only the frame rectangle is kept. Draw uses it as the image placement.
            this.GrayAreaRect = rFrame;
        }

        void IAdornment.GetInternalOffset(IAdornment offsetter, DockArea dockArea, out int iOffsetX, out int iOffsetY)
        {
            iOffsetX = iOffsetY = 0;
        }

        AdornmentFlags IAdornment.Flags
        {
            get { return AdornmentFlags.Default; }
        }

        IAdornmentHost IAdornment.Host
        {
            get { return IHost; }
            set { IHost = value; }
        }

        Color IAdornment.Color
        {
	        get { return Color.Transparent; }
	        set {}
        }

        /// <summary>
        /// Gets or sets the AssemblyName and is only used for desinger purposes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public string AssemblyName
        {
            get { return GetType().Assembly.GetName().Name; }
            set { }
        }

        ///<summary>Gets or sets the image display mode (as <see cref="ImageMode"/>).</summary>
        [NotifyParentProperty(true)]
        [DefaultValue(ImageMode.Stretch)]
        [EldevexDescription("ImageBackground.Mode")]
        public ImageMode Mode
        {
            get { return this.Style; }
            set
            {
                // Each property change asks the host, when one is attached, to redraw. Without a
                // host, the change takes effect at the next draw.
                this.Style = value;
                if(IHost != null) {
                    IHost.OnAdornmentDirty(false, false);
                }
            }
        }

        ///<summary>Gets or sets the image to display.</summary>
        [NotifyParentProperty(true)]
        [DefaultValue(null)]
        [EldevexDescription("ImageBackground.Image")]
        public Image Image
        {
            get { return this.Bitmap; }
            set
            {
                this.Bitmap = value;
                // pixelFormat must stay in step with the image, because Draw's alpha test reads pixelFormat, not the
                // image.
                this.pixelFormat = Bitmap==null? PixelFormat.Undefined: Bitmap.PixelFormat;
                if(IHost != null) {
                    IHost.OnAdornmentDirty(false, false);
                }
            }
        }

        ///<summary>Gets or sets the back color.</summary>
        [NotifyParentProperty(true)]
        [EldevexDescription("ImageBackground.BackColor")]
        public Color BackColor
        {
            get { return this.backgroundColor; }
            set
            {
                this.backgroundColor = value;
                if(IHost != null) {
                    IHost.OnAdornmentDirty(false, false);
                }
            }
        }

        /// <summary>
        /// Draws this adornment.
        /// </summary>
        /// <param name="g"><see cref="Graphics"/> to draw with.</param>
        /// <param name="r"><see cref="Rectangle"/> to draw on.</param>
        /// <param name="clrExternal"><see cref="Color"/> to use if <see cref="Image"/> is not defined.</param>
        public void Draw(Graphics g, Rectangle r, Color clrExternal)
        {
            GraphicsEx gx = new GraphicsEx(g);

            AdornmentInfo ainfo = new AdornmentInfo();
            // Without a host there is no ambient background, so the external color is the back
            // color of this host-independent draw path (the fill when there is no image).
            ainfo.clrExternal = clrExternal;
            ainfo.clrBack = clrExternal;

            PaintInfo paintInfo = new PaintInfo();
            paintInfo.adornment = this;
            paintInfo.gx = gx;

            ((IAdornment)this).Draw(AdornmentItem.Frame, gx, ref r, ref ainfo, ref paintInfo);

            // The caller owns g. The wrapper's reference to it is cleared once drawing is done.
            gx.Graphics = null;
        }

        /// <summary>
        /// Indicates whether the <see cref="BackColor"/> property should be persisted.
        /// </summary>
        /// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Only a set color is persisted. Empty is the unset state that ResetBackColor
            // restores.
            return !this.backgroundColor.IsEmpty;
        }

        /// <summary>
        /// This method is called by the Forms designer to reset the <see cref="BackColor"/> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }

        /// <summary>
        /// Indicates whether the <see cref="AssemblyName"/> property should be persisted.
        /// </summary>
        /// <returns><b>true</b> if the property should be persisted; otherwise, <b>false</b>.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAssemblyName()
        {
            // AssemblyName exists for the designer and is never persisted.
            return false;
        }
    }
}
