/*
 * Draws a rectangular edge around chart frames, docked bars and internal areas. The public
 * SimpleBorderType is turned into BorderCoreType bits and BorderCoreFlag side masks, which
 * SimpleBorderCore uses to paint edges and shrink rectangles. A host set through IAdornment.Host
 * supplies a fallback line color and is notified when a property changes. RecalcLayout and the
 * interface Draw apply the same side-mask adjustments so reserved space matches painted space, and
 * GetInternalOffset reports edge depth so a neighbouring bar can stretch across this border.
 */
using System;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms;

using System.ComponentModel;
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
    /// <summary>
    /// Simple border for charts
    /// </summary>
    [TypeConverter(typeof(SimpleBorderConverter))]
    public sealed class SimpleBorder : MarshalByRefObject, IAdornment, IPersistable, IBorderAdornment
    {
        /// <summary>
        /// Selected style; when it is None, Draw skips all edge painting and RecalcLayout leaves
        /// the rectangle untouched.
        /// </summary>
        SimpleBorderType   m_type;
        /// <summary>
        /// Explicit color; Color.Empty defers to the host's Line1 color, or failing that to the
        /// caller's external color at draw time.
        /// </summary>
        Color              m_clr;
        /// <summary>
        /// When true, Internal items are painted with only the opposite chamfer, swapping light and
        /// dark sides.
        /// </summary>
        bool               m_internalOpposite;

        /// <summary>
        /// Null until a host assigns itself; while null, the Color getter returns the stored value
        /// and the setters notify nobody.
        /// </summary>
        IAdornmentHost     m_host;

        /// <summary>
        /// Constructs edge style, defaults to SimpleBorderType.Color
        /// </summary>
        public SimpleBorder()
            : this(SimpleBorderType.Color) {
        }

        /// <summary>
        /// Constructs edge style with given edge type, and color overrides
        /// </summary>
        /// <param name="type">Edge type</param>
        /// <param name="clr">Edge color</param>
        public SimpleBorder(SimpleBorderType type, Color clr) {
            // An empty clr is kept as is, so the color stays resolved lazily by the Color getter.
            m_type = type;
            m_clr = clr;
        }

        /// <summary>
        /// Constructs edge style with given edge type
        /// </summary>
        /// <param name="type">Edge type</param>
        public SimpleBorder(SimpleBorderType type)
            : this(type, System.Drawing.Color.Empty) {
        }

        #region IAdornment Members

        void IPersistable.Serialize(bool save, IPersistBase serializer) {
            // The same three calls serve the load and save paths: m_type takes back the returned
            // value, while the other two fields are updated by reference. The trailing arguments
            // are the defaults for Type and InternalOpposite.
            m_type = (SimpleBorderType)serializer.Serialize("Type", m_type, SimpleBorderType.Color);
            serializer.Serialize("Color", ref m_clr);
            serializer.Serialize("InternalOpposite", ref m_internalOpposite, false);
        }

        AdornmentFlags IAdornment.Flags {
            get {
                // Types whose enum value is at or below Light also report External. Types above it
                // report only Outer.
                return m_type > SimpleBorderType.Light ? AdornmentFlags.Outer : (AdornmentFlags.Outer | AdornmentFlags.External);
            }
        }

        IAdornmentHost IAdornment.Host {
            get {
                return m_host;
            }
            set {
                m_host = value;
            }
        }

        void IAdornment.GetInternalOffset(IAdornment adornmentOutside, DockArea dockArea, out int nX1, out int nX2) {
            // Edge depth equals the number of layers present. For example, a type carrying both
            // Outer and Inner bits gives n = 2.
            BorderCoreType ct = GetBorderType();
            int n = 0;
            if ((ct & BorderCoreType.Outer) != 0) {
                n++;
            }
            if ((ct & BorderCoreType.Inner) != 0) {
                n++;
            }
            nX1 = n;
            nX2 = n;
            // When BorderHelper.IsFarSide is true for the dock area, the trailing offset is one
            // less. For example, n = 2 gives nX1 = 2 and nX2 = 1.
            if (BorderHelper.IsFarSide(dockArea))
                nX2--;
        }

        /// <summary>
        /// Draws the border in the given rectangle.
        /// </summary>
        /// <param name="g">Current graphics device</param>
        /// <param name="r">Rectangle to lay out the edge in</param>
        /// <param name="clrExternal">External rendering color</param>
        public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle r, System.Drawing.Color clrExternal) {
            // Wraps the caller's Graphics so the shared IAdornment.Draw path, which works on
            // IGraphicsEx, can be reused for standalone frame painting.
            GraphicsEx gx = new GraphicsEx(g);
            AdornmentInfo info = new AdornmentInfo();
            info.clrExternal = clrExternal;
            // With bNoBack set, the background fill at the end of IAdornment.Draw runs only when
            // the hasBack test and the paint bar bit both hold.
            info.bNoBack = true;
            PaintInfo pi = new PaintInfo();
            pi.adornment = this;
            pi.gx = gx;
            ((IAdornment)this).Draw(AdornmentItem.Frame, gx, ref r, ref info, ref pi);
            // Detaches the caller's Graphics from the wrapper once painting is done.
            gx.Graphics = null;
        }

        /// <summary>
        /// Paints one adornment item, then optionally fills the background. Frame items draw all
        /// four sides. Bar items paint a thin strip along the docked side and remove it from rc.
        /// Internal items may draw a double chamfer.
        /// </summary>
        AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle rc, ref AdornmentInfo info, ref PaintInfo pi) {
            if (m_type != SimpleBorderType.None) {
                // For this adornment the dock area travels in the generic nParam field.
                DockArea dockArea = (DockArea)info.nParam;
                BorderCoreFlag flags = GetFlags(item, dockArea);
                BorderCoreType type = GetBorderType();
                // The Color getter already substitutes the host color; if that is still empty, the
                // external color passed in is used instead.
                Color color = Color;

                if (color.IsEmpty) {
                    color = info.clrExternal;
                }

                switch (item) {
                    case AdornmentItem.Frame:
                        SimpleBorderCore.DrawEdge(gx, ref rc, type, flags, color, false);
                        break;

                    case AdornmentItem.Bar: {
                        Rectangle rcCalc = new Rectangle(0, 0, 0, 0);
                        Rectangle rcPaint = rc;
                        bool extend = true;

                        // Etched and Bump combinations, and flat types, keep only one of the two
                        // parallel sides, so a bar shows a single line. Etched and Bump also turn
                        // off stretching across the outer adornment. Other three-dimensional types
                        // instead get Swap.
                        if ((type == (BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter)) || (type == (BorderCoreType.SunkenInner | BorderCoreType.RaisedOuter))) {
                            extend = false;
                            flags &= ~(BorderCoreFlag.Right | BorderCoreFlag.Bottom);
                        } else if ((type & BorderCoreType.Flat) == 0) {
                            flags |= BorderCoreFlag.Swap;
                        } else {
                            flags &= ~(BorderCoreFlag.Right | BorderCoreFlag.Bottom);
                        }

                        // CalcEdge shrinks an empty rectangle by the edge thickness, leaving
                        // negative sizes. For example, a two-pixel horizontal shrink yields Width
                        // = -2, so nWidth = 2.
                        SimpleBorderCore.CalcEdge(ref rcCalc, type, flags, true);
                        int nWidth = -rcCalc.Width;
                        int nHeight = -rcCalc.Height;

                        // A vertical bar is nWidth wide. When docked Left it sits against the
                        // right end of rc, otherwise against the left end, and horizontal bars
                        // follow the same pattern with Top.
                        if (BorderHelper.IsVertical(dockArea)) {
                            if (dockArea == DockArea.Left)
                                rcPaint.X = rcPaint.Right - nWidth;
                            rcPaint.Width = nWidth;
                        } else {
                            if (dockArea == DockArea.Top)
                                rcPaint.Y = rcPaint.Bottom - nHeight;
                            rcPaint.Height = nHeight;
                        }

                        // Stretches the strip over the outer adornment's edge depth. For example,
                        // nX1 = 2 and nX2 = 1 on a vertical bar move Y up by 2 and grow Height by
                        // 3.
                        if (info.adornmentOutside != null && extend) {
                            int nX1, nX2;
                            info.adornmentOutside.GetInternalOffset(this, dockArea, out nX1, out nX2);
                            if (BorderHelper.IsVertical(dockArea)) {
                                rcPaint.Y -= nX1;
                                rcPaint.Height += nX1 + nX2;
                            } else {
                                rcPaint.X -= nX1;
                                rcPaint.Width += nX1 + nX2;
                            }
                        }

                        SimpleBorderCore.DrawEdge(gx, ref rcPaint, type, flags, color, false);

                        // Removes the painted strip from rc. With a Right dock the strip was at
                        // the left end, so X advances; with a Left dock it was at the right end,
                        // so only Width shrinks.
                        if (BorderHelper.IsVertical(dockArea)) {
                            if (dockArea == DockArea.Right)
                                rc.X += nWidth;
                            rc.Width -= nWidth;
                        } else {
                            if (dockArea == DockArea.Bottom)
                                rc.Y += nHeight;
                            rc.Height -= nHeight;
                        }
                        break;
                    }

                    case AdornmentItem.Internal: {
                        // With InternalOpposite set, only the opposite chamfer is drawn. Otherwise
                        // non-flat types draw the opposite chamfer first and the normal one inside
                        // it, while flat types draw once.
                        BorderCoreType opposite = GetOppositeType();
                        if (m_internalOpposite) {
                            type = opposite;
                        } else if ((type & BorderCoreType.Flat) == 0) {
                            SimpleBorderCore.DrawEdge(gx, ref rc, opposite, flags, color, false);
                        }
                        SimpleBorderCore.DrawEdge(gx, ref rc, type, flags, color, false);
                        break;
                    }
                }
            }

            // A background counts only for external docking, when its color differs from the
            // external color and is not transparent.
            bool hasBack = info.dockBorder == DockBorder.External && info.clrBack != info.clrExternal && info.clrBack != Color.Transparent;

            // This fill runs even when the type is None, because it sits outside the type check.
            if (!info.bNoBack || (hasBack && ((int)pi.paintBar & 4) != 0))
                BorderHelper.FillBackground(ref pi, ref rc, pi.adornmentBack, info.clrBack);

            // The same flag is returned for every item and type.
            return AdornmentFlags.Invisisble;
        }
        
        /// <summary>
        /// Shrinks rc by the space Draw will use for this item. It must mirror the side masks and
        /// the number of edges that Draw paints.
        /// </summary>
        void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle rc, ref Rectangle rcRelative, int nParam) {
            if (m_type == SimpleBorderType.None)
                return;

            DockArea dockArea = (DockArea)nParam;
            BorderCoreFlag flags = GetFlags(item, dockArea);
            BorderCoreType type = GetBorderType();
            Rectangle rcOriginal = rc;

            if (item == AdornmentItem.Bar) {
                // Repeats Draw's rule for Etched, Bump and flat types, dropping Right and Bottom.
                // The Swap flag Draw adds for other types is not applied here.
                if ((type == (BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter)) || (type == (BorderCoreType.SunkenInner | BorderCoreType.RaisedOuter)) || ((type & BorderCoreType.Flat) != 0))
                    flags &= ~(BorderCoreFlag.Right | BorderCoreFlag.Bottom);
            }

            SimpleBorderCore.CalcEdge(ref rc, type, flags, true);

            if (item == AdornmentItem.Bar) {
                // For Left and Top docks the strip lies at the far end, so the original near
                // coordinate is restored and only the size reduction remains.
                if (dockArea == DockArea.Left) {
                    rc.X = rcOriginal.X;
                    return;
                }
                if (dockArea == DockArea.Top) {
                    rc.Y = rcOriginal.Y;
                    return;
                }
            } else if (item == AdornmentItem.Internal) {
                // Non-flat Internal items without InternalOpposite are drawn twice in Draw, so the
                // rectangle is shrunk a second time.
                if (!m_internalOpposite && (type & BorderCoreType.Flat) == 0)
                    SimpleBorderCore.CalcEdge(ref rc, type, flags, true);
            }
        }

        #endregion

        /// <summary>
        /// The object holds no unmanaged resources, so there is nothing to release.
        /// </summary>
        void IDisposable.Dispose() {
        }

        /// <summary>
        /// Provides text for IDE
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            return "Simple Border";
        }

        /// <summary>
        /// Gets/Sets a name of a current assembly. Shouldn't ever be serialized (for private usage)
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AssemblyName {
            get {
                // Returns the simple name of the assembly declaring the runtime type. Assigned
                // values are ignored.
                return GetType().Assembly.GetName().Name;
            }
            set {
            }
        }

        /// <summary>
        /// Sets/Gets the color of the border.
        /// </summary>
        [EldevexDescription("SimpleBorder.Color")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [NotifyParentProperty(true)]
        public Color Color {
            get {
                // The host's Line1 element color applies only while no explicit color is stored.
                if (m_host != null && m_clr.IsEmpty) {
                    return ((IAmbientDisplay)m_host.FrameAmbient).GetElementColor(ElementColor.Line1);
                } else {
                    return m_clr;
                }
            }
            set {
                m_clr = value;
                if (m_host != null) {
                    // Passes false for both arguments, unlike Type and InternalOpposite, which
                    // pass true.
                    m_host.OnAdornmentDirty(false, false);
                }
            }
        }

        /// <summary>
        /// Sets/Gets the type of the border.
        /// </summary>
        [NotifyParentProperty(true)]
        [EldevexDescription("SimpleBorder.Type")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(SimpleBorderType.Color)]
        public SimpleBorderType Type {
            get {
                return m_type;
            }
            set {
                m_type = value;
                if (m_host != null) {
                    // A style change can alter edge depth, so the host is told with both arguments
                    // true.
                    m_host.OnAdornmentDirty(true, true);
                }
            }
        }

        /// <summary>
        /// If set to true, the dark edge of the chamfer becomes light and vice-versa
        /// </summary>
        [EldevexDescription("SimpleBorder.InternalOpposite")]
        [DefaultValue(false)]
        public bool InternalOpposite {
            get {
                return m_internalOpposite;
            }
            set {
                m_internalOpposite = value;
                if (m_host != null) {
                    m_host.OnAdornmentDirty(true, true);
                }
            }
        }

        /// <summary>
        /// Determines whether the Color property should be serialized
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor() {
            // Only an explicit color is persisted, so a color taken from the host is never written
            // out.
            return !m_clr.IsEmpty;
        }

        /// <summary>
        /// A Bar docked Left or Right gets only the left and right sides, and one docked Top or
        /// Bottom gets only the top and bottom sides. Any other dock area, and every non-bar item,
        /// gets all four sides plus Adjust.
        /// </summary>
        BorderCoreFlag GetFlags(AdornmentItem item, DockArea dockArea) {    
            BorderCoreFlag flags;
            if (item == AdornmentItem.Bar) {
                switch (dockArea) {
                    case DockArea.Left:
                    case DockArea.Right:
                        flags = BorderCoreFlag.Left | BorderCoreFlag.Right | BorderCoreFlag.Adjust;
                        break;
                    case DockArea.Top:
                    case DockArea.Bottom:
                        flags = BorderCoreFlag.Top | BorderCoreFlag.Bottom | BorderCoreFlag.Adjust;
                        break;
                    default:
                        flags = BorderCoreFlag.Top | BorderCoreFlag.Left | BorderCoreFlag.Right | BorderCoreFlag.Bottom | BorderCoreFlag.Adjust;
                        break;
                }
            } else {
                flags = BorderCoreFlag.Top | BorderCoreFlag.Left | BorderCoreFlag.Right | BorderCoreFlag.Bottom | BorderCoreFlag.Adjust;
            }
            return flags;
        }

        /// <summary>
        /// Maps the public style onto BorderCoreType bits. Raised and Sunken combine two layers of
        /// one kind, while Etched and Bump mix them. Any unlisted value returns 0, the same as
        /// None.
        /// </summary>
        BorderCoreType GetBorderType() {
            switch (m_type) {
                case SimpleBorderType.None:
                    return 0;
                case SimpleBorderType.Color:
                    return BorderCoreType.Outer | BorderCoreType.Flat;
                case SimpleBorderType.Dark:
                    return BorderCoreType.DarkOuter;
                case SimpleBorderType.Light:
                    return BorderCoreType.LightOuter;
                case SimpleBorderType.SunkenOuter:
                    return BorderCoreType.SunkenOuter;
                case SimpleBorderType.SunkenInner:
                    return BorderCoreType.SunkenInner;
                case SimpleBorderType.RaisedOuter:
                    return BorderCoreType.RaisedOuter;
                case SimpleBorderType.RaisedInner:
                    return BorderCoreType.RaisedInner;
                case SimpleBorderType.Raised:
                    return BorderCoreType.RaisedInner | BorderCoreType.RaisedOuter;
                case SimpleBorderType.Etched:
                    return BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter;
                case SimpleBorderType.Bump:
                    return BorderCoreType.SunkenInner | BorderCoreType.RaisedOuter;
                case SimpleBorderType.Sunken:
                    return BorderCoreType.SunkenInner | BorderCoreType.SunkenOuter;
            }
            return 0;
        }

        /// <summary>
        /// Swaps raised and sunken layers, so Raised maps to Sunken and back. Color, Dark, Light,
        /// Etched and Bump map to themselves, so InternalOpposite draws those styles unchanged.
        /// </summary>
        BorderCoreType GetOppositeType() {
            switch (m_type) {
                case SimpleBorderType.None:
                    return 0;
                case SimpleBorderType.Color:
                    return BorderCoreType.Outer | BorderCoreType.Flat;
                case SimpleBorderType.Dark:
                    return BorderCoreType.DarkOuter;
                case SimpleBorderType.Light:
                    return BorderCoreType.LightOuter;
                case SimpleBorderType.SunkenOuter:
                    return BorderCoreType.RaisedOuter;
                case SimpleBorderType.SunkenInner:
                    return BorderCoreType.RaisedInner;
                case SimpleBorderType.RaisedOuter:
                    return BorderCoreType.SunkenOuter;
                case SimpleBorderType.RaisedInner:
                    return BorderCoreType.SunkenInner;
                case SimpleBorderType.Raised:
                    return BorderCoreType.SunkenInner | BorderCoreType.SunkenOuter;
                case SimpleBorderType.Etched:
                    return BorderCoreType.RaisedInner | BorderCoreType.SunkenOuter;
                case SimpleBorderType.Bump:
                    return BorderCoreType.SunkenInner | BorderCoreType.RaisedOuter;
                case SimpleBorderType.Sunken:
                    return BorderCoreType.RaisedInner | BorderCoreType.RaisedOuter;
            }
            return 0;
        }
    }
}
