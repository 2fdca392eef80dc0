/*
 * Draws a control border from a bundled set of bitmap parts: corner pieces, tiled edges, inner
 * separators for docked bars, and optional colour fills around and inside the frame. Each border
 * type is loaded once from embedded resources and stored in a static per-type table, so every
 * instance of that type shares one skin. Each instance keeps its own painter state (colour and
 * ambient). Hosts call RecalcLayout to size the outer frame, docked items and data area, then call
 * Draw with the same item kinds. Drawing the External item records the background rectangle in
 * AdornmentInfo.rBack, and the docked Adornment items later read and shrink it, so External must
 * be drawn first. Painting for a shared type runs under that type's mutex.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Globalization;
using System.Threading;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
    /// <summary>
    /// An adornment that presents a border made up from image files
    /// </summary>
	[TypeConverter(typeof(ImageBorderTypeConverter))]
    public sealed class ImageBorder : MarshalByRefObject, IAdornment, IPersistable, IBorderAdornment
	{
        /// <summary>
        /// Name of the border image inside a .resources file; the file-name constructor passes it
        /// to the skin it builds.
        /// </summary>
        internal const string BorderImageFileName = "border01.bmp";
        internal const string MaskImageFileName = "mask01.bmp";
        internal const string MaskExtImageFileName = "maskExt01.bmp";

        /// <summary>
        /// Bit tested in PaintInfo.paintBar. When it is set, each border row and side strip is
        /// painted into an off-screen bitmap first, then copied to the target in one DrawImage
        /// call.
        /// </summary>
        private const int BufferedPaint = 256;

        /// <summary>
        /// Per-instance painter state taken from the skin via GetState; it holds the base colour
        /// and ambient, and does the measuring and drawing of parts.
        /// </summary>
        private AdornmentPainter m_hookups;
        private Adornment m_skin;

        /// <summary>
        /// True when m_skin comes from the shared static table, so Dispose must leave it alive for
        /// other instances; false for a skin built privately from a file.
        /// </summary>
        private bool m_external;
        private ImageBorderType m_type;

        private IAdornmentHost m_host;
        /// <summary>
        /// Index of this border type in g_adornments, used to find the shared mutex; -1 for
        /// file-loaded borders, which then paint without locking.
        /// </summary>
        private int m_idx;

        // statics
        private static readonly BorderTypeInfo[] g_adornments;
        /// <summary>
        /// When true, Load stores newly built skins in the static table, and Draw locks that
        /// entry's mutex while painting.
        /// </summary>
        private static bool g_useThreads;
		/// <summary>
		/// Builds one table entry per ImageBorderType value, indexed by the enum's integer value.
		/// The enum must therefore run contiguously from zero and have at least 20 members, or the
		/// remapping below goes out of range. Each entry's Type names the resource set it is loaded
		/// from: several indices are pointed at the Arch, Solid or Rounded sets, so those types
		/// read their layout from a shared resource set while still passing their own name as the
		/// image name.
		/// </summary>
		static ImageBorder()
		{
		    g_useThreads = true;
            int nAdornments = System.Enum.GetValues(typeof(ImageBorderType)).Length;
            g_adornments = new BorderTypeInfo[nAdornments];
            for (int i = 0; i < nAdornments; i++)
                g_adornments[i].Type = (ImageBorderType)i;

            g_adornments[3].Type = 
                g_adornments[4].Type =
                g_adornments[5].Type = ImageBorderType.Arch;

            g_adornments[7].Type =
                g_adornments[8].Type =
                g_adornments[9].Type =
                g_adornments[10].Type =
                g_adornments[11].Type =
                g_adornments[12].Type =
                g_adornments[13].Type = ImageBorderType.Solid;

            g_adornments[17].Type =
                g_adornments[18].Type =
                g_adornments[19].Type = ImageBorderType.Rounded;
		}

        /// <summary>
        /// The default type is RoundedShadow, matching the DefaultValue on Type and the default
        /// passed in Serialize.
        /// </summary>
        public ImageBorder() : this(ImageBorderType.RoundedShadow) { }
        public override string ToString()
        {
            return "Image Skin";
        }

		/// <summary>
		/// The same code path reads and writes: pb.Serialize returns the stored value when reading,
		/// or the current one when writing. When reading, Load then rebuilds the skin for the new
		/// type. Load first copies BaseColor out of the old state, so the colour just read in
		/// survives the reload.
		/// </summary>
		void IPersistable.Serialize(bool bWrite, IPersistBase pb)
		{
            m_type = (ImageBorderType)pb.Serialize(
                "Type", m_type, ImageBorderType.RoundedShadow);
            pb.Serialize("Color", ref m_hookups.BaseColor);

            if (!bWrite)
            {
                Load(m_type, true);
            }
		}

		/// <summary>
		/// An empty colour leaves the skin's own colour in place; only a non-empty colour is passed
		/// to SetColor.
		/// </summary>
		public ImageBorder(ImageBorderType type) : this(type, Color.Empty) { }
		public ImageBorder(ImageBorderType type, Color color)
		{
            Load(type, false);
            if (!color.IsEmpty)
                m_hookups.SetColor(color);
        }

        /// <summary>
        /// Only a path ending in ".resources" (compared in lower case) produces a skin; any other
        /// extension leaves skin null and throws. The text file named after the resource file (e.g.
        /// "frame.resources" gives "frame.txt") is passed to StockBorderAdornment together with the
        /// image name. The resource file is disposed once the skin is built, and the skin is owned
        /// by this instance (m_external false).
        /// </summary>
        public ImageBorder(string fileName)
        {
            m_idx = -1;
            Adornment skin = null;

            string p = Path.GetExtension(fileName).ToLower(CultureInfo.CurrentCulture);
            m_external = false;
            if (p == ".resources")
            {
                ResourceFile res = new ResourceFile(null, fileName);
                skin = new StockBorderAdornment(res, null, res, BorderImageFileName, Path.GetFileNameWithoutExtension(fileName) + ".txt", null);
                res.Dispose();
            }

            if (skin == null)
                throw new Exception();

            m_hookups = skin.GetState();
            m_skin = skin;
        }

        /// <summary>
        /// Releases the per-instance images, and disposes the skin only when this instance owns it;
        /// cached skins stay alive for other instances of the same type.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            m_hookups.ReleaseImages();
            if (!m_external)
                m_skin.Dispose();
        }

        /// <summary>
        /// Switches this instance to another border type. Colour and ambient are captured from the
        /// old state before release disposes it, then restored on the new state. A cached skin is
        /// reused; otherwise one is built from resources named "Res." plus the entry's mapped type.
        /// When border.txt names a custom layout, layout is read from that provider and images from
        /// the original one. The initial call from the constructor passes release false, since no
        /// state exists yet.
        /// </summary>
        private void Load(ImageBorderType type, bool release)
        {
            string custom = null;

            Adornment skin = null;
            BorderTypeInfo li;

            int n = (int)type;
            Color clr = Color.Empty;
            IFrameAmbient fa = null;

            if (m_hookups != null)
            {
                clr = m_hookups.BaseColor;
                fa = m_hookups.Ambient;
            }

            if (release)
                ((IDisposable)this).Dispose();

            m_type = type;
            m_idx = n;
            li = g_adornments[n];

            // Reading li.Skin before building is not done under the entry's mutex.
            if (li.Skin != null)
            {
                skin = li.Skin;
            }
            else
            {
                // The image name is the requested type, even when li.Type points at a shared
                // resource set.
                string resName = type.ToString();
                IResourceProvider res = new ResourceFile("Res.", li.Type.ToString());
                IResourceProvider resImages = res;

                Adornment.ReadFlags(res, "border.txt", out custom);
                if (!String.IsNullOrEmpty(custom))
                    res = BorderHelper.OpenCustom(res, custom);

                skin = new StockBorderAdornment(res, null, resImages, resName, null, null);
                if (g_useThreads)
                    g_adornments[n].SetSkin(skin);

                // Both providers are disposed once the skin is built; the custom one is disposed
                // separately only when OpenCustom returned a different object.
                resImages.Dispose();
                if (res != resImages)
                    res.Dispose();
            }

            m_hookups = skin.GetState();
            m_skin = skin;
            // Skins from this path are treated as shared, so Dispose will not destroy them, even
            // when g_useThreads is false and the skin was not stored.
            m_external = true;

            if (!clr.IsEmpty)
                m_hookups.BaseColor = clr;

            m_hookups.Ambient = fa;
            // The new skin may use different colour-group flags, so the host's ambient element
            // info is refreshed.
            OnFrameAmbientChanged();
        }

        [EldevexDescription("ImageBorder.Color")]
        [NotifyParentProperty(true)]
        public Color Color
        {
            get { return m_hookups.GetColor(); }
            // The host, if attached, is told to redraw with both flags false; changing Type passes
            // true, true instead.
            set
            {
                m_hookups.SetColor(value);
                if (m_host != null)
                    m_host.OnAdornmentDirty(false, false);
            }
        }

        [EldevexDescription("ImageBorder.Type")]
        [NotifyParentProperty(true)]
        [DefaultValue(ImageBorderType.RoundedShadow)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ImageBorderType Type
        {
            get { return m_type; }
            set
            {
                // Setting the same type does nothing, which avoids a needless reload and host
                // notification.
                if (m_type == value)
                    return;

                Load(value, true);

                if (m_host != null)
                    m_host.OnAdornmentDirty(true, true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IBorderPainter GetPainter(Color colorExternal)
        {
            // Applies the caller's external colour to the shared state before returning it, so the
            // painter reflects that colour.
            m_hookups.ApplyColor(m_skin, colorExternal);
            return m_hookups;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor()
        {
            // Designer serialisation hook: Color is written only when a base colour has been set.
            return !m_hookups.BaseColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAssemblyName()
        {
            // AssemblyName is never written by the designer; its setter ignores input.
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetColor()
        {
            Color = Color.Empty;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AssemblyName
        {
            // Returns the simple name of the assembly that defines ImageBorder.
            get { return GetType().Assembly.GetName().Name; }
            set { }
        }

        /// <summary>
        /// Standalone drawing entry point. bNoBack is set so DrawExternal skips background fills
        /// and paints only the frame and outer colour. The wrapper's Graphics is cleared
        /// afterwards, detaching the caller's Graphics from it once drawing is done.
        /// </summary>
        public void Draw(Graphics g, Rectangle r, Color clrExternal)
		{
			GraphicsEx gx = new GraphicsEx(g);
			AdornmentInfo info = new AdornmentInfo();
			info.bNoBack = true;
			info.clrExternal = clrExternal;

			PaintInfo pi = new PaintInfo();
			pi.adornment = this;
			pi.gx = gx;
			pi.adornmentInfo = info;

			((IAdornment)this).Draw(AdornmentItem.External, gx, ref r, ref info, ref pi);

			gx.Graphics = null;
		}

		/// <summary>
		/// Smoothing is switched off while parts are drawn and the caller's setting is restored
		/// afterwards. For shared types, the mutex of this type's table entry is held for the whole
		/// paint and released in finally, even if drawing throws. External draws the frame,
		/// Adornment draws a docked separator whose dock side travels in info.nParam, and Data
		/// draws the inner rectangle only for skins flagged InternalRect. Every call returns
		/// RedrawOnUpdate.
		/// </summary>
		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx g,
			ref Rectangle r, ref AdornmentInfo info, ref PaintInfo pi)
		{
            SmoothFlags sf = g.Smooth;
            g.Smooth = default(SmoothFlags);

            Mutex mutex = null;
            if (g_useThreads && m_idx != -1)
            {
                mutex = g_adornments[m_idx].Mutex;
                if (mutex != null)
                    mutex.WaitOne();
            }

            try
            {
                switch (item)
                {
                    case AdornmentItem.External:
                        DrawExternal(ref info, ref pi, ref r, true);
                        break;

                    case AdornmentItem.Adornment:
                        DrawInternalBorders(ref pi, ref r, (DockArea)info.nParam, ref info);
                        break;

                    case AdornmentItem.Data:
                        if ((m_skin.Flags & PainterFlags.InternalRect) != 0)
                            DrawRectangle(ref pi, ref r, ref info);
                        break;
                }
            }
            finally
            {
                if (mutex != null)
                    mutex.ReleaseMutex();
            }

            g.Smooth = sf;
            return AdornmentFlags.RedrawOnUpdate;
		}

		/// <summary>
		/// Computes layout in the same three item kinds as Draw. For External, rInternal becomes r
		/// inset by the skin margin only when the skin lacks MaskExternal. TryPaint runs when
		/// nParam is zero for unmasked skins, or nonzero for masked ones. The skin's entries are
		/// drawn against the host during this step as well.
		/// </summary>
		void IAdornment.RecalcLayout(
			AdornmentItem item, ref Rectangle r, ref Rectangle rInternal,
			int nParam)
		{
			switch (item)
			{
				case AdornmentItem.External:
					if (m_host != null && m_skin.Entries != null)
					{
						AdornmentElementRenderer[] entries = m_skin.Entries;
						for (int i = 0; i < entries.Length; i++)
						{
							AdornmentElementRenderer entry = entries[i];
							entry.Draw(m_host);
						}
					}

					if ((m_skin.Flags & PainterFlags.MaskExternal) == 0)
					{
						rInternal = m_hookups.Inset(ref r, ref m_skin.Margin);
						if (nParam == 0)
							m_hookups.TryPaint(ref r, true, m_skin);
					}
					else if (nParam != 0)
					{
						m_hookups.TryPaint(ref r, true, m_skin);
					}
					break;

				case AdornmentItem.Adornment:
                    RecalcAdornmentRect(ref r, ref rInternal, (DockArea)nParam);
					break;

				case AdornmentItem.Data:
					if ((m_skin.Flags & PainterFlags.InternalRect) != 0)
						RecalcExtraRect(ref r);
					break;
			}
		}

		/// <summary>
		/// Vertical docks take offset and size from the top and bottom text margins; horizontal
		/// docks take them from the left and right margins. The skin's rectangles act as four edge
		/// amounts: X left, Y top, Width right, Height bottom.
		/// </summary>
		void IAdornment.GetInternalOffset(IAdornment adorn, DockArea dock,
			out int offs, out int size)
		{
			if (BorderHelper.IsVertical(dock))
			{
				offs = m_skin.TextMargin.Top;
				size = m_skin.TextMargin.Height;
			}
			else
			{
				offs = m_skin.TextMargin.Left;
				size = m_skin.TextMargin.Width;
			}
		}

		/// <summary>
		/// Every result includes External. MaskExternal is set on the result when the skin's
		/// MaskExternal flag is clear, so the two flags are inverted; InternalLine and AdvancedDib
		/// are copied as they are.
		/// </summary>
		AdornmentFlags IAdornment.Flags
		{
			get
			{
                AdornmentFlags flags = AdornmentFlags.External;
                if ((m_skin.Flags & PainterFlags.MaskExternal) == 0)
					flags |= AdornmentFlags.MaskExternal;
				if ((m_skin.Flags & PainterFlags.InternalLine) != 0)
					flags |= AdornmentFlags.InternalLine;
                if ((m_skin.Flags & PainterFlags.AdvancedDib) != 0)
					flags |= AdornmentFlags.AdvancedDib;

				return flags;
			}
		}

		/// <summary>
		/// The setter reads value.FrameAmbient, so the host assigned must be non-null. The host's
		/// ambient becomes the painter's ambient, and the element info is refreshed.
		/// </summary>
		IAdornmentHost IAdornment.Host
		{
			get { return m_host; }
			set
			{
				m_host = value;
				m_hookups.Ambient = value.FrameAmbient;
				OnFrameAmbientChanged();
			}
		}

        /// <summary>
        /// The host receives the skin's ColorSource only when both ColorGroups bits are set;
        /// otherwise it receives a default ElementColor. Without a host nothing is sent.
        /// </summary>
        private void OnFrameAmbientChanged()
        {
            ElementColor ec = default(ElementColor);
            if (m_host != null)
            {
                if ((m_skin.Flags & (PainterFlags.ColorGroups0 | PainterFlags.ColorGroups1)) ==
                    (PainterFlags.ColorGroups0 | PainterFlags.ColorGroups1))
                {
                    ec = m_skin.ColorSource;
                }

                m_host.SetElementInfo(AdornmentElement.Ambient, ec);
            }
        }

        /// <summary>
        /// Draws one horizontal row: first corner, tiled middle, last corner. The middle width is
        /// r.Width minus both corner widths. Bottom rows are aligned to their lower edge at
        /// bpi.RowTop and are never placed above bpi.TopHeight. For example, with RowTop 200 and a
        /// 12-pixel corner, the corner is drawn at Y 188. heightFirst is the first part's height,
        /// or the tallest part's height when buffered; heightLast is the last part's height.
        /// </summary>
        private void DrawGroupRow(ref PaintInfo pi, ref Rectangle r, ref BorderPaintInfo bpi,
            BorderPart partFirst, BorderPart partMiddle, BorderPart partLast,
            out int heightFirst, out int heightLast)
        {
            Size szFirst = m_hookups.MeasurePart(partFirst);
            Size szMiddle = m_hookups.MeasurePart(partMiddle);
            Size szLast = m_hookups.MeasurePart(partLast);
            bool bottom = (partFirst & BorderPart.BottomSide) != 0;
            int widthFirst = szFirst.Width;
            int height = szFirst.Height;
            int top = bpi.RowTop;
            Rectangle rPart = new Rectangle(r.Left, top, widthFirst, height);
            int minTop = bpi.TopHeight;
            Bitmap bmp = null;
            IGraphicsEx gxOld = null;
            Point ptTarget = rPart.Location;

            // Buffered mode draws at the bitmap origin. The bitmap is as tall as the tallest part,
            // and top becomes that height, so bottom parts still align to its lower edge. For
            // example, heights 12, 10 and 14 give a 14-pixel bitmap with the first corner at Y 2.
            if (((int)pi.paintBar & BufferedPaint) != 0)
            {
                height = Math.Max(Math.Max(szFirst.Height, szMiddle.Height), szLast.Height);
                bmp = new Bitmap(r.Width, height);
                gxOld = pi.gx;
                Graphics gBmp = Graphics.FromImage(bmp);
                pi.gx = new GraphicsEx(gBmp);
                rPart.X = 0;
                rPart.Y = 0;
                top = height;
                minTop = 0;
            }

            if (bottom)
                rPart.Y = Math.Max(top - szFirst.Height, minTop);

            m_hookups.Draw(pi.gx, partFirst, ref rPart);
            rPart.Offset(widthFirst, 0);
            rPart.Width = r.Width - widthFirst - szLast.Width;
            rPart.Height = szMiddle.Height;

            if (bottom)
                rPart.Y = Math.Max(top - szMiddle.Height, minTop);

            // Bottom rows tile from the content's bottom amount and top rows from its top amount,
            // so the pattern stays anchored to the matching content edge.
            int tileOffset = bottom ? m_skin.ContentBounds.Height : m_skin.ContentBounds.Top;
            m_hookups.DrawTiled(pi.gx, partMiddle, ref rPart, tileOffset, true);
            rPart.X = rPart.Right;
            rPart.Size = szLast;

            if (bottom)
                rPart.Y = Math.Max(top - szLast.Height, minTop);

            m_hookups.Draw(pi.gx, partLast, ref rPart);
            heightFirst = height;
            heightLast = szLast.Height;

            // With TrackCorners set, the widest corners seen so far are kept in bpi, for callers
            // that fill the area inside the frame.
            if ((bpi.Flags & BorderFlags.TrackCorners) != 0)
            {
                bpi.LeftCornerWidth = Math.Max(bpi.LeftCornerWidth, widthFirst);
                bpi.RightCornerWidth = Math.Max(bpi.RightCornerWidth, szLast.Width);
            }

            // Copies the bitmap back. For bottom rows, the target is raised by the bitmap height
            // so the bitmap's lower edge lands on RowTop: 200 minus 14 gives Y 186. The temporary
            // wrapper and bitmap are then disposed, and the caller's wrapper is restored.
            if (gxOld != null)
            {
                if (bottom)
                    ptTarget.Y -= height;

                gxOld.DrawImage(bmp, ptTarget.X, ptTarget.Y);
                ((IDisposable)pi.gx).Dispose();
                pi.gx = gxOld;
                bmp.Dispose();
            }
        }

        /// <summary>
        /// Tiles one vertical side part down r. Right-side parts receive the outer right edge in
        /// r.X and are moved left by their own width, so they sit inside the frame. When r.Height
        /// is zero or less, nothing is drawn. In every case the part's measured height is returned;
        /// DrawGroups adds it to the side extent.
        /// </summary>
        private int DrawGroup(ref PaintInfo pi, ref Rectangle r, int top, BorderPart part, ref BorderPaintInfo bpi)
        {
            Size sz = m_hookups.MeasurePart(part);

            if (r.Height > 0)
            {
                int tileOffset;
                // The left edge tiles from the content's left amount, and the right edge from its
                // right amount.
                if (part == BorderPart.Left)
                    tileOffset = m_skin.ContentBounds.Left;
                else
                    tileOffset = m_skin.ContentBounds.Width;

                if ((part & BorderPart.RightSide) != 0)
                    r.X -= sz.Width;

                r.Width = sz.Width;
                Bitmap bmp = null;
                IGraphicsEx gxOld = null;
                Point ptTarget = r.Location;

                // Buffered mode paints the strip into a bitmap of the part's width and the strip's
                // height at the origin, then copies it to the strip's original location.
                if (((int)pi.paintBar & BufferedPaint) != 0)
                {
                    bmp = new Bitmap(sz.Width, r.Height);
                    gxOld = pi.gx;
                    Graphics gBmp = Graphics.FromImage(bmp);
                    pi.gx = new GraphicsEx(gBmp);
                    r.X = 0;
                    r.Y = 0;
                }

                m_hookups.DrawTiled(pi.gx, part, ref r, tileOffset, false);

                if (gxOld != null)
                {
                    gxOld.DrawImage(bmp, ptTarget.X, ptTarget.Y);
                    ((IDisposable)pi.gx).Dispose();
                    pi.gx = gxOld;
                    bmp.Dispose();
                }
            }

            return sz.Height;
        }

        private void DrawGroups(ref PaintInfo pi, ref Rectangle rExternal, ref BorderPaintInfo r)
        {
            int nOffs0, nLeft, nRight;
            Rectangle rExternal1 = new Rectangle(0, 0, 0, 0);

            // Shrinks the frame by the skin's inset first, so rows and sides are laid out inside
            // it. Then the top row is drawn, and TopHeight is set to the taller of its two
            // corners.
            m_hookups.ApplyInset(ref rExternal, m_skin);

            // top row
            DrawGroupRow(ref pi, ref rExternal, ref r, r.TopLeft, r.Top, r.TopRight, out nLeft, out nRight);
            r.TopHeight = Math.Max(nLeft, nRight);

            // The left strip starts below the top-left corner and stops above the bottom-left
            // corner. For example, with a frame at Y 0 and 100 high, a 10-pixel top-left corner
            // and an 8-pixel bottom-left corner give a strip at Y 10 that is 82 high.
            rExternal1.X = rExternal.Left;
            rExternal1.Y = rExternal.Top + nLeft;
            rExternal1.Height = rExternal.Height - (nLeft + m_hookups.MeasurePart(r.BottomLeft).Height);
            // do first group
            nOffs0 = DrawGroup(ref pi, ref rExternal1, nLeft, r.Left, ref r);

            // The right strip is measured from the right corners and starts at the frame's right
            // edge; DrawGroup moves it inward by the part width.
            rExternal1.X = rExternal.Right;
            rExternal1.Y = rExternal.Top + nRight;
            rExternal1.Height = rExternal.Height - (nRight + m_hookups.MeasurePart(r.BottomRight).Height);
            // do second group
            DrawGroup(ref pi, ref rExternal1, nLeft, r.Right, ref r);

            // SideExtent becomes the top-left corner height plus the left part's height. RowTop
            // moves to the frame bottom so the bottom row aligns upward from there; the TopHeight
            // just recorded keeps that row below the top row.
            nLeft += nOffs0;
            r.SideExtent = nLeft;
            r.RowTop = rExternal.Bottom;

            // bottom row
            DrawGroupRow(ref pi, ref rExternal, ref r, r.BottomLeft, r.Bottom, r.BottomRight, out nLeft, out nRight);
            r.BottomHeight = Math.Max(nLeft, nRight);
        }

        /// <summary>
        /// Paints the outer frame into r and leaves r set to the inset frame. For GradientList
        /// skins, the layout's frame rectangles are first filled with a linear gradient across the
        /// whole outer rectangle. It runs from the base colour (or the ambient colour of
        /// ColorSource when none is set) to the ambient colour of GradientColor. The ambient must
        /// implement IAmbientDisplay for this path.
        /// </summary>
        private void DrawExternal(ref AdornmentInfo info, ref PaintInfo pi, ref Rectangle r, bool drawEntries)
        {
            Rectangle rOuter = r;
            IGraphicsEx gx = pi.gx;

            if ((m_skin.Flags & PainterFlags.GradientList) != 0)
            {
                Rectangle[] rs = m_hookups.LayoutParts(m_skin.Frames, r);
                if (rs != null)
                {
                    Color clr0, clr1;
                    if (m_hookups.BaseColor.IsEmpty)
                        clr0 = ((IAmbientDisplay)m_hookups.Ambient).GetElementColor(m_skin.ColorSource);
                    else
                        clr0 = m_hookups.BaseColor;

                    clr1 = ((IAmbientDisplay)m_hookups.Ambient).GetElementColor(m_skin.GradientColor);

                    Brush br = new LinearGradientBrush(rOuter, clr0, clr1, m_skin.GradientMode);
                    pi.gx.FillRectangles(br, rs);
                    br.Dispose();
                }
            }

            m_hookups.ApplyColor(m_skin, info.clrExternal);
            m_hookups.ApplyInset(ref r, m_skin);
            // nW and nH are how much the inset shrank the frame; the right and bottom fills below
            // are widened by them, so the outer colour also covers the inset area.
            int nW = rOuter.Width - r.Width;
            int nH = rOuter.Height - r.Height;

            // Unless the external colour is Transparent, strips are filled along each edge where
            // OuterBounds has a nonzero amount. For example, a 50-high outer rectangle shrunk to
            // 48 gives nH 2; with a bottom amount of 3, the bottom strip starts 5 above the bottom
            // and is 5 high.
            if (info.clrExternal != Color.Transparent)
            {
                Brush brush = new SolidBrush(info.clrExternal);
                Rectangle rMask = m_skin.OuterBounds;
                Rectangle rFill;

                if (rMask.Top != 0)
                {
                    rFill = new Rectangle(rOuter.Left, rOuter.Top, rOuter.Width, rMask.Top);
                    gx.FillRectangle(brush, rFill);
                }

                if (rMask.Left != 0)
                {
                    rFill = new Rectangle(rOuter.Left, rOuter.Top, rMask.Left, rOuter.Height);
                    gx.FillRectangle(brush, rFill);
                }

                if (rMask.Height != 0)
                {
                    rFill = new Rectangle(rOuter.Left, rOuter.Bottom - rMask.Height - nH, rOuter.Width, rMask.Height + nH);
                    gx.FillRectangle(brush, rFill);
                }

                if (rMask.Width != 0)
                {
                    rFill = new Rectangle(rOuter.Right - rMask.Width - nW, rOuter.Top, rMask.Width + nW, rOuter.Height);
                    gx.FillRectangle(brush, rFill);
                }

                brush.Dispose();

                if ((m_skin.Flags & PainterFlags.ExternalCorners) != 0)
                    m_hookups.Paint(ref pi, ref rOuter);
            }

            // rIn is the background area inside the margin. It is filled unless bNoBack is set,
            // and stored in info.rBack for the docked-item pass.
            Rectangle rIn = m_hookups.Inset(ref r, ref m_skin.Margin);
            if (!info.bNoBack)
            {
                // When the two background adornments are the same, one fill is done. Otherwise the
                // item's background is drawn when the back colour is not fully opaque, then the
                // painter's background when it is not fully transparent; a partly transparent
                // colour gets both.
                if (info.adornmentBack == pi.adornmentBack)
                {
                    BorderHelper.FillBackground(ref pi, ref rIn, pi.adornmentBack, info.clrBack);
                }
                else
                {
                    if (info.clrBack.A != 255)
                        BorderHelper.FillBackground(ref pi, ref rIn, info.adornmentBack, info.clrBack);

                    if (info.clrBack.A != 0)
                        BorderHelper.FillBackground(ref pi, ref rIn, pi.adornmentBack, info.clrBack);
                }
            }

            info.rBack = rIn;

            // The outer frame uses the eight outer parts with no flags, so DrawGroups does not
            // track corner widths here.
            BorderPaintInfo rect = new BorderPaintInfo();
            rect.Flags = default(BorderFlags);
            rect.SideExtent = 0;
            rect.RowTop = r.Top;
            rect.BackColor = info.clrBack;
            rect.ExternalColor = info.clrExternal;
            rect.TopLeft = BorderPart.TopLeft;
            rect.Top = BorderPart.Top;
            rect.TopRight = BorderPart.TopRight;
            rect.BottomLeft = BorderPart.BottomLeft;
            rect.Bottom = BorderPart.Bottom;
            rect.BottomRight = BorderPart.BottomRight;
            rect.Left = BorderPart.Left;
            rect.Right = BorderPart.Right;
            DrawGroups(ref pi, ref r, ref rect);

            // The skin's entries are drawn relative to the inset frame only when drawEntries is
            // set and the item has a host. The masked docked path passes false so they are not
            // drawn twice.
            if (drawEntries && info.host != null && m_skin.Entries != null)
            {
                AdornmentElementRenderer[] entries = m_skin.Entries;
                for (int i = 0; i < entries.Length; i++)
                {
                    AdornmentElementRenderer entry = entries[i];
                    entry.DrawWithOffset(info.host, pi.gx, ref r);
                }
            }

            m_hookups.TryPaint(ref r, false, m_skin);
        }

        /// <summary>
        /// Draws the divider between a docked item and the rest of the frame. For masked skins, a
        /// strip of BorderWidth (vertical docks) or ShadowWidth (horizontal docks) is cut from r on
        /// the side facing the content and filled with the external colour; a full external frame
        /// is then drawn in the rest of r, and the method returns.
        /// </summary>
        private void DrawInternalBorders(ref PaintInfo pi, ref Rectangle r, DockArea dockArea, ref AdornmentInfo info)
        {
            int size, pos, resize;
            Rectangle rBorder;

            if ((m_skin.Flags & PainterFlags.MaskExternal) != 0)
            {
                Rectangle rStrip;
                if (BorderHelper.IsVertical(dockArea))
                {
                    size = m_skin.BorderWidth;
                    r.Width -= size;
                    if (dockArea == DockArea.Right)
                    {
                        pos = r.X;
                        r.X += size;
                    }
                    else
                    {
                        pos = r.Right;
                    }

                    rStrip = new Rectangle(pos, r.Y, size, r.Height);
                }
                else
                {
                    size = m_skin.ShadowWidth;
                    r.Height -= size;
                    if (dockArea == DockArea.Bottom)
                    {
                        pos = r.Y;
                        r.Y += size;
                    }
                    else
                    {
                        pos = r.Bottom;
                    }

                    rStrip = new Rectangle(r.X, pos, r.Width, size);
                }

                BorderHelper.FillBackground(ref pi, ref rStrip, null, info.clrExternal);
                DrawExternal(ref info, ref pi, ref r, false);
                return;
            }

            // For unmasked skins, info.rBack must already hold the background from the External
            // pass. The docked band's area is taken from its side of rBack, and rBack shrinks by
            // that amount plus the shadow offset, so later docked items and the content see only
            // the remaining background.
            rBorder = info.rBack;
            if (BorderHelper.IsVertical(dockArea))
            {
                if (dockArea == DockArea.Left)
                {
                    if ((m_skin.Flags & PainterFlags.InternalLine) != 0)
                    {
                        rBorder.Width = r.Left - rBorder.Left + r.Width;
                        resize = rBorder.Width;
                    }
                    else
                    {
                        rBorder.Width = rBorder.Left - r.Left + r.Width;
                        rBorder.Width += m_skin.LabelPadding.Left;
                        resize = rBorder.Width + m_skin.ShadowOffset.Left;
                    }

                    // Left and top docks move rBack's start past the band; every dock then reduces
                    // its size by the same amount.
                    info.rBack.X += resize;
                }
                else
                {
                    // For right docks, the band runs from r's left edge to rBack's right edge,
                    // less the right label padding, and is placed flush with rBack's right side.
                    rBorder.Width = rBorder.Right - r.Right + r.Width - m_skin.LabelPadding.Width;
                    rBorder.X = info.rBack.Right - rBorder.Width;
                    resize = rBorder.Width + m_skin.ShadowOffset.Width;
                }

                info.rBack.Width -= resize;
            }
            else
            {
                if (dockArea == DockArea.Top)
                {
                    if ((m_skin.Flags & PainterFlags.InternalLine) != 0)
                    {
                        rBorder.Height = r.Top - rBorder.Top + r.Height;
                        resize = rBorder.Height;
                    }
                    else
                    {
                        rBorder.Height = rBorder.Top - r.Top + r.Height;
                        rBorder.Height += m_skin.LabelPadding.Top;
                        resize = rBorder.Height + m_skin.ShadowOffset.Top;
                    }

                    info.rBack.Y += resize;
                }
                else
                {
                    rBorder.Height = rBorder.Bottom - r.Bottom + r.Height - m_skin.LabelPadding.Height;
                    rBorder.Y = info.rBack.Bottom - rBorder.Height;
                    resize = rBorder.Height + m_skin.ShadowOffset.Height;
                }

                info.rBack.Height -= resize;
            }

            if (!info.bNoBack)
                BorderHelper.FillBackground(ref pi, ref rBorder, pi.adornmentBack, info.clrBack);

            // The separator is drawn from end cap, tiled middle and end cap. It extends past r by
            // the text margins on vertical docks, or by the padding on horizontal docks. For
            // example, r.Height 100 with top and bottom margins 4 and 6 and caps 10 and 12 high
            // gives a middle 88 high.
            rBorder = r;
            if (BorderHelper.IsVertical(dockArea))
            {
                if (!info.bNoAdornment)
                {
                    Size szTop = m_hookups.MeasurePart(BorderPart.VertTop);
                    Size szBottom = m_hookups.MeasurePart(BorderPart.VertBottom);

                    // Left docks put the separator at r's right edge, inset by BorderWidth; right
                    // docks offset it from r's left edge by the left text margin.
                    if (dockArea == DockArea.Left)
                        rBorder.X = rBorder.Right - m_skin.BorderWidth;
                    else
                        rBorder.X += m_skin.TextMargin.Left;

                    rBorder.Y -= m_skin.TextMargin.Top;
                    rBorder.Size = szTop;
                    m_hookups.Draw(pi.gx, BorderPart.VertTop, ref rBorder);
                    rBorder.Y += szTop.Height;
                    rBorder.Height = r.Height + m_skin.TextMargin.Top + m_skin.TextMargin.Height - (szTop.Height + szBottom.Height);
                    Size szMiddle = m_hookups.MeasurePart(BorderPart.VertMiddle);
                    rBorder.Width = szMiddle.Width;
                    m_hookups.DrawTiled(pi.gx, BorderPart.VertMiddle, ref rBorder, m_skin.ContentBounds.Left, false);
                    rBorder.Y = r.Bottom - szBottom.Height + m_skin.TextMargin.Height;
                    rBorder.Size = szBottom;
                    m_hookups.Draw(pi.gx, BorderPart.VertBottom, ref rBorder);
                }

                // r then shrinks by the right text margin, and moves over for right docks, so the
                // caller gets the docked item's content area without the separator.
                int offset = m_skin.TextMargin.Width;
                if (dockArea == DockArea.Right)
                    r.X += offset;

                r.Width -= offset;
            }
            else
            {
                if (!info.bNoAdornment)
                {
                    Size szLeft = m_hookups.MeasurePart(BorderPart.HorzLeft);
                    Size szRight = m_hookups.MeasurePart(BorderPart.HorzRight);

                    // Top docks put the separator at r's bottom edge, inset by ShadowWidth; bottom
                    // docks offset it downward by the top padding.
                    if (dockArea == DockArea.Top)
                        rBorder.Y = rBorder.Bottom - m_skin.ShadowWidth;
                    else
                        rBorder.Y += m_skin.Padding.Top;

                    rBorder.X -= m_skin.Padding.Left;
                    rBorder.Size = szLeft;
                    m_hookups.Draw(pi.gx, BorderPart.HorzLeft, ref rBorder);
                    rBorder.X += szLeft.Width;
                    rBorder.Width = r.Width + m_skin.Padding.Left + m_skin.Padding.Width - (szLeft.Width + szRight.Width);
                    Size szMiddle = m_hookups.MeasurePart(BorderPart.HorzMiddle);
                    rBorder.Height = szMiddle.Height;
                    m_hookups.DrawTiled(pi.gx, BorderPart.HorzMiddle, ref rBorder, m_skin.ContentBounds.Left, true);
                    rBorder.X = r.Right - szRight.Width + m_skin.Padding.Width;
                    rBorder.Size = szRight;
                    m_hookups.Draw(pi.gx, BorderPart.HorzRight, ref rBorder);
                }

                // The bottom padding amount is removed from r's height, and r moves down for
                // bottom docks, matching the size RecalcAdornmentRect reserved.
                int offset = m_skin.Padding.Height;
                if (dockArea == DockArea.Bottom)
                    r.Y += offset;

                r.Height -= offset;
            }
        }

        /// <summary>
        /// Draws the inner data rectangle. When the painter state carries its own border adornment,
        /// drawing is delegated to it with the state's colour standing in as external colour, and
        /// the caller's colour is restored afterwards. Otherwise the inner corners are used, with
        /// dedicated inner sides for InternalRectExtra skins or the separator middles for other
        /// skins. The area is filled only when the back colour differs from the external colour and
        /// is not Transparent. Finally r is shrunk to the clip area.
        /// </summary>
        private void DrawRectangle(ref PaintInfo pi, ref Rectangle r, ref AdornmentInfo info)
        {
            BorderPart partTop, partLeft, partRight, partBottom;
            BorderPaintInfo rr;
            bool bFill;

            IAdornment border = m_hookups.Border;
            if (border != null)
            {
                Color clrOld = info.clrExternal;
                info.clrExternal = m_hookups.GetColor();
                border.Draw(AdornmentItem.External, pi.gx, ref r, ref info, ref pi);
                info.clrExternal = clrOld;
                return;
            }

            m_hookups.ApplyInset(ref r, m_skin);

            if ((m_skin.Flags & PainterFlags.InternalRectExtra) != 0)
            {
                partTop = BorderPart.InnerTop;
                partLeft = BorderPart.InnerLeft;
                partRight = BorderPart.InnerRight;
                partBottom = BorderPart.InnerBottom;
            }
            else
            {
                partTop = BorderPart.HorzMiddle;
                partLeft = BorderPart.VertMiddle;
                partRight = BorderPart.VertMiddle;
                partBottom = BorderPart.HorzMiddle;
            }

            rr = new BorderPaintInfo();
            rr.Flags = BorderFlags.Internal;

            if (info.clrBack != info.clrExternal)
                bFill = info.clrBack != Color.Transparent;
            else
                bFill = false;

            if (bFill)
                rr.Flags = rr.Flags | BorderFlags.TrackCorners;

            rr.SideExtent = 0;
            rr.RowTop = r.Top;
            rr.BackColor = info.clrBack;
            rr.ExternalColor = info.clrExternal;
            rr.TopLeft = BorderPart.InnerTopLeft;
            rr.Top = partTop;
            rr.TopRight = BorderPart.InnerTopRight;
            rr.BottomLeft = BorderPart.InnerBottomLeft;
            rr.Bottom = partBottom;
            rr.BottomRight = BorderPart.InnerBottomRight;
            rr.Left = partLeft;
            rr.Right = partRight;

            if (bFill)
            {
                Rectangle[] rs = m_hookups.LayoutParts(m_skin.Borders, r);
                if (rs != null)
                {
                    Brush br = new SolidBrush(info.clrBack);
                    pi.gx.FillRectangles(br, rs);
                    br.Dispose();
                }
            }

            DrawGroups(ref pi, ref r, ref rr);
            RecalcExtraRect(ref r);
        }

        /// <summary>
        /// Turns r into the data content area: a delegated border lays out its External item in r,
        /// with the inner rectangle copy discarded; otherwise r is inset by the skin's ClipBounds
        /// amounts.
        /// </summary>
        private void RecalcExtraRect(ref Rectangle r)
        {
            IAdornment border = m_hookups.Border;
            if (border != null)
            {
                Rectangle rExtra = r;
                border.RecalcLayout(AdornmentItem.External, ref r, ref rExtra, 0);
                return;
            }

            r = m_hookups.Inset(ref r, ref m_skin.ClipBounds);
        }

        /// <summary>
        /// Reserves space for a docked item using the same amounts DrawInternalBorders paints:
        /// BorderWidth or ShadowWidth for masked skins, otherwise the right text margin or the
        /// bottom padding. Right and bottom docks shift r by that size and rInternal by the
        /// matching shadow offset. For example, a right dock with r.X 0, width 200, size 6 and
        /// shadow 3 gives r.X 6 and width 194, and rInternal moves and shrinks by 3.
        /// </summary>
        private void RecalcAdornmentRect(ref Rectangle r, ref Rectangle rInternal, DockArea dockArea)
        {
            int size;
            int offset = 0;
            bool masked = (m_skin.Flags & PainterFlags.MaskExternal) != 0;

            if (masked)
                m_hookups.TryPaint(ref r, true, m_skin);

            if (BorderHelper.IsVertical(dockArea))
            {
                if (masked)
                    size = m_skin.BorderWidth;
                else
                    size = m_skin.TextMargin.Width;

                if (dockArea == DockArea.Right)
                {
                    offset = m_skin.ShadowOffset.Width;
                    r.X += size;
                    rInternal.X += offset;
                }
                else
                {
                    offset = m_skin.ShadowOffset.Left;
                }

                r.Width -= size;
                rInternal.Width -= offset;
            }
            else
            {
                if (masked)
                    size = m_skin.ShadowWidth;
                else
                    size = m_skin.Padding.Height;

                if (dockArea == DockArea.Bottom)
                {
                    offset = m_skin.ShadowOffset.Height;
                    r.Y += size;
                    rInternal.Y += offset;
                }
                else
                {
                    offset = m_skin.ShadowOffset.Top;
                }

                r.Height -= size;
                rInternal.Height -= offset;
            }
        }
    }
}
