/*
 * Implements an abstract bar that docks to one edge of a frame and shows itself through a
 * DockableBarHost control. Property setters only mark pending work in bit flags (dock change,
 * title and adornment remeasure, size recalculation) and ask the ambient for a relayout. The work
 * itself is done later, when the frame calls RecalcLayout and CalculateLayout cuts the bar's strip
 * out of the remaining frame rectangle, or when Paint runs. Paint works out the margins, gaps and
 * titles, then hands the inner rectangle to the derived class's PaintClient. A nesting counter,
 * ignoreLayout, keeps relayout requests from reaching the ambient while the bar is being set up,
 * loaded or moved.
 */
namespace DravoTec.WinForms
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using GraphicsRegion = SysaVo.WebForms.Internal.GraphicsRegion;

    /// <summary>
    /// Derived classes supply PaintClient, OnBarEvent, DefaultDock and DefaultDockBorder, and may
    /// override GetCompactDisplaySizeAndLayout. The bar also acts as the frame ambient for its own
    /// titles: display queries are passed on to its own ambient, and margin changes come back
    /// through UpdateMargin.
    /// </summary>
    public abstract class DockableBar : Internal.IDockableBar, ITipProvider, Internal.IRequiresFrameAmbient, Internal.IFrameAmbient, IDisposable
    {
        /// <summary>
        /// The Windows Forms control that puts the bar on screen. It is created in the constructor,
        /// moved by RecalcLayout and disposed in Dispose.
        /// </summary>
        private DockableBarHost host;
        /// <summary>
        /// Set by SetAmbient. Paint, IsSerializing, GetElementColor and the gap conversions use it
        /// without checking it, so SetAmbient must have run before they are called.
        /// </summary>
        private Internal.IFrameAmbient ambient;
        /// <summary>
        /// Set by AddToFrame. While it is null, IgnoreResize reports true and CreatePaintInfo
        /// leaves the adornment unset.
        /// </summary>
        private Internal.IFrame frame;
        private Internal.AmbientColor backColor;
        private DockArea dock;
        private DockBorder border;
        private bool visible;
        private bool autoSize;
        /// <summary>
        /// Width and height hold the outer size, margins included, because SetSize adds the
        /// margins. The value -1 means no explicit size was loaded.
        /// </summary>
        private int width;
        private int height;
        private TitleCollection titles;
        /// <summary>
        /// Nesting counter, raised and lowered in pairs. While it is nonzero, RecalcFrameLayout
        /// does not ask the ambient for a relayout and IgnoreResize reports true.
        /// </summary>
        private int ignoreLayout;
        /// <summary>
        /// Per-side thickness of the adornment, computed by RecalcAdornmentMargins.
        /// </summary>
        private Internal.RECT adornmentMargin;
        /// <summary>
        /// Per-side space taken by the titles, computed by RecalcTitlesLayout.
        /// </summary>
        private Internal.RECT titlesMargin;
        /// <summary>
        /// Extent measured by MeasureTitles. It sets the smallest width in best-size layout and in
        /// horizontal compact layout.
        /// </summary>
        private int titlesExtent;
        /// <summary>
        /// Outer rectangle of the bar in frame coordinates, written by CalculateLayout and by
        /// SetSize.
        /// </summary>
        private Rectangle bounds;
        private Rectangle clientRect;
        /// <summary>
        /// Area left for content after margins, plot margins, compact layout and gaps are taken
        /// off. Paint stores it and ContainsPoint tests against it.
        /// </summary>
        private Rectangle paintRect;
        private Internal.BarFlags flags;
        /// <summary>
        /// Holds the pending-work bits (DockChanged, TitlesLayoutPending, AdornmentLayoutPending,
        /// SizePending) together with the Dragging and ParentVisible bits.
        /// </summary>
        private Internal.BarState state;
        /// <summary>
        /// Kept in logical units and turned into pixels through the ambient's LogicalToPhysical
        /// each time it is used.
        /// </summary>
        private int externalGap;
        private Size internalGap;
        /// <summary>
        /// Overlap between the bar and the frame background, taken from the adornment's layout
        /// rectangle. CalculateLayout subtracts it when it shrinks the background rectangle, so the
        /// background keeps this many pixels under the bar.
        /// </summary>
        private int adornmentGap;
        private int zOrder;
        /// <summary>
        /// Client location from the last layout. Adornments get it as ptOffset when they draw in
        /// plot logical positions.
        /// </summary>
        private Point plotOffset;
        private EventHandler visibleChanged;

        [Browsable(false)]
        public event EventHandler VisibleChanged
        {
            // MethodImplOptions.Synchronized locks the instance for the add and remove accessors,
            // so handlers added or removed at the same time are not lost.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.visibleChanged = (EventHandler) Delegate.Combine(this.visibleChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.visibleChanged = (EventHandler) Delegate.Remove(this.visibleChanged, value);
            }
        }

        /// <summary>
        /// ignoreLayout is held at 1 while the defaults are set and the host is created, so nothing
        /// they trigger requests a frame relayout.
        /// </summary>
        protected DockableBar(Internal.ElementColor backColor)
        {
            this.ignoreLayout = 1;
            this.InitializeDefaults(backColor);
            this.host = new DockableBarHost(this);
            this.ignoreLayout = 0;
        }

        /// <summary>
        /// The ambient is passed with an "as" cast, so the host gets null when the ambient does not
        /// implement IChartConfig.
        /// </summary>
        private void UpdateAmbientHandler()
        {
            this.host.SetAmbientHandler(this.Ambient as IChartConfig);
        }

        /// <summary>
        /// The properties are read or written first. When loading with the MSbuildCreate flag, any
        /// explicit width or height is then applied again through SetSize, with layout suppressed.
        /// SetSize also turns AutoSize off.
        /// </summary>
        protected void Serialize(bool saving, Internal.IPersistBase persistence)
        {
            this.SerializeProperties(saving, persistence);
            if (!saving)
            {
                this.ignoreLayout++;
                if ((persistence.Flags & Internal.PersFlags.MSbuildCreate) != 0)
                {
                    // A loaded width of 120 with horizontal margins of 4 and 4 becomes
                    // bounds.Width 128, and width is stored as 128.
                    if (this.width >= 0)
                    {
                        this.SetSize(this.width, true);
                    }
                    if (this.height >= 0)
                    {
                        this.SetSize(this.height, false);
                    }
                }
                this.ignoreLayout--;
            }
        }

        /// <summary>
        /// Wraps a Graphics made by the host. RecalcTitlesLayout disposes the wrapper when it
        /// created it itself.
        /// </summary>
        protected IGraphicsEx CreateGraphics()
        {
            return new GraphicsEx(this.host.CreateGraphics());
        }

        protected internal Control Control
        {
            get
            {
                return this.host;
            }
        }

        protected void Repaint(Rectangle r)
        {
            this.host.Invalidate(r);
        }

        protected void ResetMouseEventArgs()
        {
            this.host.ResetMouseState();
        }

        /// <summary>
        /// Takes a client extent and stores the outer extent. Setting AutoSize to false first turns
        /// content sizing off and clears SizePending, so the next layout keeps this size. Example:
        /// value 50 and vertical margins of 3 and 3 give bounds.Height 56 and height 56.
        /// </summary>
        private void SetSize(int value, bool isWidth)
        {
            this.AutoSize = false;
            Size size = this.GetMarginSize();
            if (isWidth)
            {
                this.bounds.Width = value + size.Width;
                this.width = this.bounds.Width;
            }
            else
            {
                this.bounds.Height = value + size.Height;
                this.height = this.bounds.Height;
            }
        }

        /// <summary>
        /// Reads and writes only the Dragging bit of state.
        /// </summary>
        protected bool Capture
        {
            get
            {
                return ((this.state & Internal.BarState.Dragging) != 0);
            }
            set
            {
                if (value)
                {
                    this.state |= Internal.BarState.Dragging;
                }
                else
                {
                    this.state &= ~Internal.BarState.Dragging;
                }
            }
        }

        /// <summary>
        /// Every rectangle starts as the host's client rectangle. The adornment is filled in only
        /// once a frame is attached. The external colour is copied from the background colour, and
        /// the plot offset and border are added.
        /// </summary>
        private Internal.PaintInfo CreatePaintInfo(IGraphicsEx gx)
        {
            Internal.PaintInfo paintInfo = new Internal.PaintInfo();
            paintInfo.gx = gx;
            paintInfo.r = paintInfo.rAll = paintInfo.rClient = this.host.ClientRectangle;
            if (this.frame != null)
            {
                paintInfo.adornment = this.frame.GetAdornmentInfo(ref paintInfo.adornmentInfo);
            }
            paintInfo.adornmentInfo.clrExternal = paintInfo.adornmentInfo.clrBack;
            paintInfo.adornmentInfo.ptOffset = this.plotOffset;
            paintInfo.adornmentInfo.dockBorder = this.border;
            return paintInfo;
        }

        /// <summary>
        /// Borders other than Internal are painted by the adornment host's background painter. An
        /// Internal border is filled with the bar's BackColor instead.
        /// </summary>
        internal void PaintBackground(IGraphicsEx gx, Rectangle rect)
        {
            Internal.PaintInfo paintInfo = this.CreatePaintInfo(gx);
            paintInfo.r = rect;
            if (this.border != DockBorder.Internal)
            {
                paintInfo.adornmentInfo.host.PaintBackground(ref paintInfo, ref paintInfo.r, this.border);
            }
            else
            {
                ChartHelpers.FillBackground(ref paintInfo, ref paintInfo.r, paintInfo.adornmentBack, this.BackColor);
            }
        }

        /// <summary>
        /// Builds paint info against the host's client rectangle and runs the full Paint sequence.
        /// </summary>
        internal void PaintInternal(IGraphicsEx gx, Internal.PaintBar paintBar)
        {
            Internal.PaintInfo paintInfo = this.CreatePaintInfo(gx);
            this.Paint(paintBar, ref paintInfo);
        }

        internal Rectangle DisplayRectangle
        {
            get
            {
                return this.host.DisplayRectangle;
            }
        }

        /// <summary>
        /// Returns or replaces the outer bounds from layout, not the host control's rectangle.
        /// </summary>
        internal Rectangle DisplayRectangleWithBorders
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.bounds = value;
            }
        }

        /// <summary>
        /// Returns false only when layout is not suppressed, a size recalculation is pending, a
        /// frame is attached and the frame's own layout counter is zero. Every other case reports
        /// true.
        /// </summary>
        internal bool IgnoreResize
        {
            get
            {
                if (this.ignoreLayout != 0)
                {
                    return true;
                }
                if ((this.state & Internal.BarState.SizePending) == 0)
                {
                    return true;
                }
                if (this.frame == null)
                {
                    return true;
                }
                return (this.frame.IgnoreLayout != 0);
            }
        }

        protected string GetId()
        {
            return null;
        }

        /// <summary>
        /// Computes the layout, then moves the host to the client rectangle unless the NoVisible
        /// flag is set. When the size came from content (flag true), ignoreLayout is raised around
        /// SetBounds, so IgnoreResize reports true while the host is resized.
        /// </summary>
        void Internal.IDockableBar.RecalcLayout(Internal.BarLayoutEventArgs args)
        {
            bool flag = this.CalculateLayout(args, this.bounds.Size);
            if ((args.m_flags & Internal.LayoutFlag.NoVisible) == 0)
            {
                if (flag)
                {
                    this.ignoreLayout++;
                }
                this.host.SetBounds(args.m_rectLastBarClient.X, args.m_rectLastBarClient.Y, args.m_rectLastBarClient.Width, args.m_rectLastBarClient.Height);
                if (flag)
                {
                    this.ignoreLayout--;
                }
                this.Repaint();
            }
        }

        bool Internal.IDockableBar.Paint(Internal.PaintBar paintBar, ref Internal.PaintInfo paintInfo)
        {
            return this.Paint(paintBar, ref paintInfo);
        }

        /// <summary>
        /// A pass with neither PrintOnly nor NotPrint always paints. A pass with either bit paints
        /// only bars that lack the InteractiveOnly flag.
        /// </summary>
        bool Internal.IDockableBar.PaintTest(Internal.PaintBar paintBar)
        {
            if ((paintBar & (Internal.PaintBar.PrintOnly | Internal.PaintBar.NotPrint)) == 0)
            {
                return true;
            }
            if ((this.flags & Internal.BarFlags.InteractiveOnly) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// SetDoubleBuffer and ParentVisible unbox param to bool, so they need a boxed bool there;
        /// a null param throws. Repaint invalidates the host. ShowContextMenu and every other event
        /// go to the derived class's OnBarEvent, whose return value is passed back.
        /// </summary>
        int Internal.IDockableBar.BarEvent(Internal.BarEvent barEvent, object param)
        {
            switch (barEvent)
            {
                case Internal.BarEvent.SetDoubleBuffer:
                    this.host.SetDoubleBuffered((bool) param);
                    return 0;

                case Internal.BarEvent.ShowContextMenu:
                    return this.OnBarEvent(barEvent, param);

                case Internal.BarEvent.ParentVisible:
                    if ((bool) param)
                    {
                        this.state |= Internal.BarState.ParentVisible;
                    }
                    else
                    {
                        this.state &= ~Internal.BarState.ParentVisible;
                    }
                    return 0;
            }
            if (barEvent == Internal.BarEvent.Repaint)
            {
                this.Repaint();
                return 0;
            }
            return this.OnBarEvent(barEvent, param);
        }

        /// <summary>
        /// Both branches test the point against paintRect, the content area stored by the last
        /// Paint, in the same coordinates Paint used.
        /// </summary>
        internal bool ContainsPoint(int x, int y)
        {
            if (this.Compact)
            {
                return this.paintRect.Contains(x, y);
            }
            return this.paintRect.Contains(x, y);
        }

        /// <summary>
        /// Gets paint info whose rClient is the area inside the titles. Its return value becomes
        /// the result of Paint.
        /// </summary>
        protected abstract bool PaintClient(Internal.PaintBar paint, ref Internal.PaintInfo paintInfo);
        /// <summary>
        /// The result matters for some events. A nonzero result for ChangeDock becomes the bar's
        /// thickness across the dock edge. For BestSize, param is a BarBestSize whose size the
        /// handler is expected to write.
        /// </summary>
        protected abstract int OnBarEvent(Internal.BarEvent barEvent, object param);

        object Internal.IDockableBar.Control
        {
            get
            {
                return this.host;
            }
        }

        /// <summary>
        /// Returns no hit element for any point.
        /// </summary>
        Internal.IHitTestElement Internal.IHitTest.HitTest(int x, int y)
        {
            return null;
        }

        /// <summary>
        /// The bar offers no tooltips: CheckMouse returns false and GetToolTip returns null.
        /// </summary>
        bool ITipProvider.CheckMouse()
        {
            return false;
        }

        string ITipProvider.GetToolTip(Point point)
        {
            return null;
        }

        /// <summary>
        /// The setter always updates the host and raises VisibleChanged, even when the value is
        /// unchanged. SetAmbient relies on this to push the stored value to the host.
        /// </summary>
        [Internal.EldevexDescription("DockableBar.Visible"), NotifyParentProperty(true)]
        public virtual bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
                this.host.Visible = this.visible;
                this.OnVisibleChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Setting true marks adornment and size work pending and asks for a relayout. Setting
        /// false clears SizePending, so the next layout keeps the explicit size.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoSize
        {
            get
            {
                return this.autoSize;
            }
            set
            {
                this.autoSize = value;
                if (value)
                {
                    this.RecalcFrameLayout(true);
                }
                else
                {
                    this.state &= ~Internal.BarState.SizePending;
                }
            }
        }

        /// <summary>
        /// The getter reads the host control's width, which changes only when RecalcLayout moves
        /// the host. The setter stores a client extent plus margins and then requests a relayout.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Width
        {
            get
            {
                return this.host.Width;
            }
            set
            {
                this.SetSize(value, true);
                this.RecalcFrameLayout(false);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Height
        {
            get
            {
                return this.host.Height;
            }
            set
            {
                this.SetSize(value, false);
                this.RecalcFrameLayout(false);
            }
        }

        /// <summary>
        /// Marks the dock change, the title remeasure and the adornment remeasure as pending. The
        /// next CalculateLayout then asks the derived class for the thickness at the new dock and
        /// recomputes the margins.
        /// </summary>
        [NotifyParentProperty(true), Internal.EldevexDescription("DockableBar.DockArea")]
        public DockArea Dock
        {
            get
            {
                return this.dock;
            }
            set
            {
                this.dock = value;
                this.state |= (Internal.BarState.DockChanged | Internal.BarState.TitlesLayoutPending) | Internal.BarState.AdornmentLayoutPending;
                this.RecalcFrameLayout(true);
            }
        }

        protected internal void Repaint()
        {
            this.host.Invalidate();
        }

        void IDisposable.Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.titles != null)
            {
                ((IDisposable) this.titles).Dispose();
            }
            this.host.Dispose();
        }

        /// <summary>
        /// Starts hidden at the top dock with the New flag. DockChanged and AdornmentLayoutPending
        /// are set, so the first layout runs dock handling and adornment measuring. The border
        /// keeps the enum's default value.
        /// </summary>
        private void InitializeDefaults(Internal.ElementColor color)
        {
            this.visible = false;
            this.flags = Internal.BarFlags.New;
            this.dock = DockArea.Top;
            this.state = Internal.BarState.DockChanged | Internal.BarState.AdornmentLayoutPending;
            this.bounds = new Rectangle();
            this.backColor = new Internal.AmbientColor(color);
        }

        /// <summary>
        /// Clears the New flag on both load and save. Titles are serialized only for bars with
        /// SupportTitles, and AutoSize defaults to true.
        /// </summary>
        private void SerializeProperties(bool saving, Internal.IPersistBase persistence)
        {
            this.flags &= ~Internal.BarFlags.New;
            persistence.Serialize("Visible", ref this.visible, this.DefaultVisible);
            persistence.Serialize("ZOrder", ref this.zOrder, this.zOrder);
            this.backColor.Serialize("BackColor", persistence);
            this.dock = (DockArea) persistence.Serialize("Dock", this.dock, this.DefaultDock);
            this.border = (DockBorder) persistence.Serialize("DockBorder", this.border, this.DefaultDockBorder);
            if ((this.flags & Internal.BarFlags.SupportTitles) != 0)
            {
                this.titles = (TitleCollection) persistence.Serialize("Titles", this.titles, "TitleCollection", Internal.ObjFlags.CreateDefault);
            }
            persistence.Serialize("AutoSize", ref this.autoSize, true);
            bool created = (persistence.Flags & Internal.PersFlags.MSbuildCreate) != 0;
            // Before a created, auto-sized bar is loaded, width and height are reset to -1. If the
            // stream holds no sizes, they stay -1 and auto sizing survives.
            if (created && !saving && this.autoSize)
            {
                this.width = this.height = -1;
            }
            // The sizes are skipped only when a created bar is being saved with AutoSize on, so
            // auto-sized bars write no fixed size in that mode.
            if (!created || !saving || !this.autoSize)
            {
                persistence.Serialize("Width", ref this.width, -1);
                persistence.Serialize("Height", ref this.height, -1);
            }
            if (!saving)
            {
                // On a created load, any stored width or height other than -1 turns AutoSize off.
                // A bar that is not auto-sized then drops any pending size recalculation.
                if (created && ((this.width != -1) || (this.height != -1)))
                {
                    this.autoSize = false;
                }
                if (!this.autoSize)
                {
                    this.state &= ~Internal.BarState.SizePending;
                }
                // UpdateFlags recomputes CompactPaint and the pending bits from the loaded border
                // and flags. The titles are then linked back to this bar as their frame ambient.
                this.UpdateFlags();
                Internal.AmbientUtils.SetFrameAmbient(this.titles, this);
            }
        }

        /// <summary>
        /// Fills the adornment info and calls the adornment's Draw. When paintBack is false the
        /// background is transparent and bNoBack is set. bNoAdornment is set when the pass lacks
        /// the Adornment bit. The dock is passed as an integer in nParam.
        /// </summary>
        private void DrawAdornment(Internal.PaintBar paintBar, Internal.AdornmentItem item, ref Rectangle rect, ref Internal.PaintInfo paintInfo, bool paintBack)
        {
            Internal.IAdornment adornment = paintInfo.adornment;
            Internal.IAdornment adornmentBack = paintInfo.adornmentInfo.adornmentBack;
            if (paintBack)
            {
                paintInfo.adornmentInfo.clrBack = this.BackColor;
            }
            else
            {
                paintInfo.adornmentInfo.clrBack = Color.Transparent;
                paintInfo.adornmentInfo.bNoBack = true;
            }
            paintInfo.adornmentInfo.bNoAdornment = (paintBar & Internal.PaintBar.Adornment) == 0;
            paintInfo.adornmentInfo.dockBorder = this.border;
            // The plot offset is used only for a non-client pass drawn in plot logical positions.
            // Every other pass draws at offset zero.
            if (((paintInfo.paintBar & Internal.PaintBar.Client) == 0) && ((paintInfo.paintBar & Internal.PaintBar.UsePlotLogicalPos) != 0))
            {
                paintInfo.adornmentInfo.ptOffset = this.plotOffset;
            }
            else
            {
                paintInfo.adornmentInfo.ptOffset = new Point(0, 0);
            }
            paintInfo.adornmentInfo.nParam = (int) this.dock;
            if (adornment != null)
            {
                adornment.Draw(item, paintInfo.gx, ref rect, ref paintInfo.adornmentInfo, ref paintInfo);
            }
            // adornmentBack is saved before Draw and written back after it, so anything Draw
            // stores there through the ref does not outlive this call.
            paintInfo.adornmentInfo.adornmentBack = adornmentBack;
        }

        /// <summary>
        /// Adds the adornment and title margins on each axis. Example: adornment margins left 2 and
        /// right 2 with titles left 10 and right 0 give a width of 14.
        /// </summary>
        private Size GetMarginSize()
        {
            return new Size((((this.adornmentMargin.left + this.adornmentMargin.right) + this.titlesMargin.left) + this.titlesMargin.right), ((this.adornmentMargin.top + this.adornmentMargin.bottom) + this.titlesMargin.top) + this.titlesMargin.bottom);
        }

        /// <summary>
        /// Clears the pending bit first. It measures the titles with the given Graphics, or with a
        /// temporary one that it disposes. The X, Y, Width and Height of the deflate rectangle are
        /// read as the left, top, right and bottom thicknesses. With no titles the margins become
        /// zero.
        /// </summary>
        private void RecalcTitlesLayout(IGraphicsEx gx)
        {
            this.state &= ~Internal.BarState.TitlesLayoutPending;
            if (this.titles != null)
            {
                Rectangle deflate = new Rectangle(0, 0, 0, 0);
                bool flag = false;
                if (gx == null)
                {
                    gx = this.CreateGraphics();
                    flag = true;
                }
                this.titlesExtent = this.titles.MeasureTitles(gx, Internal.RepaintFlags.AllProperties, ref deflate);
                if (flag)
                {
                    ((IDisposable) gx).Dispose();
                }
                this.titlesMargin.left = deflate.X;
                this.titlesMargin.top = deflate.Y;
                this.titlesMargin.right = deflate.Width;
                this.titlesMargin.bottom = deflate.Height;
            }
            else
            {
                this.titlesMargin = new Internal.RECT(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Clears the pending bit, then asks the adornment for its inset. With DockBorder.None no
        /// layout is asked for and the margins stay zero. CompactPaint selects the Inner item
        /// instead of Frame. The adornment's InternalLine flag is copied into the bar's flags.
        /// </summary>
        private void RecalcAdornmentMargins(Internal.IAdornment adornment)
        {
            this.state &= ~Internal.BarState.AdornmentLayoutPending;
            if (adornment != null)
            {
                Rectangle deflate = new Rectangle(0, 0, 0, 0);
                Rectangle r = deflate;
                if (this.border != DockBorder.None)
                {
                    Internal.AdornmentItem item = ((this.flags & Internal.BarFlags.CompactPaint) != 0) ? Internal.AdornmentItem.Inner : Internal.AdornmentItem.Frame;
                    adornment.RecalcLayout(item, ref deflate, ref r, (int) this.dock);
                }
                if ((adornment.Flags & Internal.AdornmentFlags.InternalLine) != 0)
                {
                    this.flags |= Internal.BarFlags.InternalLine;
                }
                else
                {
                    this.flags &= ~Internal.BarFlags.InternalLine;
                }
                this.adornmentMargin.left = deflate.X;
                this.adornmentMargin.top = deflate.Y;
                // The adornment writes Width and Height as negative total shrink, so the right
                // thickness is the total minus the left. Example: X 3 and Width -7 give left 3 and
                // right 4.
                this.adornmentMargin.right = -deflate.Width - deflate.X;
                this.adornmentMargin.bottom = -deflate.Height - deflate.Y;
                // The gap comes from the second rectangle across the dock axis. For a dock value
                // on none of the four sides, adornmentGap keeps its old value.
                if (this.IsVertical)
                {
                    this.adornmentGap = -r.Width;
                }
                else if (this.IsHorizontal)
                {
                    this.adornmentGap = -r.Height;
                }
            }
            else
            {
                this.adornmentMargin = new Internal.RECT(0, 0, 0, 0);
                this.flags &= ~Internal.BarFlags.InternalLine;
            }
        }

        /// <summary>
        /// Shrinks by the title margins, and by the adornment margins as well when includeAdornment
        /// is true.
        /// </summary>
        internal void DeflateRect(ref Rectangle rect, bool includeAdornment)
        {
            if (includeAdornment)
            {
                this.adornmentMargin.DeflateRectangle(ref rect);
            }
            this.titlesMargin.DeflateRectangle(ref rect);
        }

        /// <summary>
        /// CompactPaint is set when the border is not Internal and either Compact or PlotAreaOnly
        /// is set. The adornment is marked for remeasuring because CompactPaint changes which
        /// adornment item is measured. Auto-sized bars are also marked for a size recalculation.
        /// </summary>
        private void UpdateFlags()
        {
            if ((this.border != DockBorder.Internal) && ((this.flags & (Internal.BarFlags.Compact | Internal.BarFlags.PlotAreaOnly)) != 0))
            {
                this.flags |= Internal.BarFlags.CompactPaint;
            }
            else
            {
                this.flags &= ~Internal.BarFlags.CompactPaint;
            }
            this.state |= Internal.BarState.AdornmentLayoutPending;
            if (this.autoSize)
            {
                this.state |= Internal.BarState.SizePending;
            }
        }

        internal Rectangle ClientRectangle
        {
            get
            {
                return this.clientRect;
            }
        }

        /// <summary>
        /// Computes the bar's size, places it in args.m_rect, and shrinks args.m_rect (and the
        /// background rectangle when m_bCalcDraw is set) by the bar's thickness, so the next bar or
        /// the plot gets the rest. Returns true when the size came from content sizing.
        /// </summary>
        private bool CalculateLayout(Internal.BarLayoutEventArgs args, Size size)
        {
            int result = 0;
            bool flag = false;
            bool horizontal = this.IsHorizontal;
            bool vertical = this.IsVertical;
            bool sizeToContent = this.autoSize;
            if ((this.state & Internal.BarState.DockChanged) != 0)
            {
                this.state &= ~Internal.BarState.DockChanged;
                result = this.OnBarEvent(Internal.BarEvent.ChangeDock, null);
                // After a dock change, a zero result from ChangeDock with AutoSize off falls back
                // to the stored size across the dock edge. A stored size of 0 switches to content
                // sizing.
                if (!this.autoSize && (result == 0))
                {
                    if (horizontal)
                    {
                        if (this.height != 0)
                        {
                            size.Height = this.height;
                        }
                        else
                        {
                            sizeToContent = true;
                        }
                    }
                    else if (vertical)
                    {
                        if (this.width != 0)
                        {
                            size.Width = this.width;
                        }
                        else
                        {
                            sizeToContent = true;
                        }
                    }
                }
            }
            if (args.m_bCalcDraw && (this.border != DockBorder.Internal))
            {
                args.RecalcAdornmentLayout();
            }
            Size margins = this.GetMarginSize();
            // Along the dock edge the bar always takes the full available length. Across it, a
            // nonzero ChangeDock result wins. Otherwise an explicit size is turned into a client
            // extent by removing the margins; step 740 adds them back.
            if (horizontal)
            {
                size.Width = args.m_rect.Width;
                if (result != 0)
                {
                    size.Height = result;
                }
                else if (!sizeToContent)
                {
                    size.Height -= margins.Height;
                }
            }
            else if (vertical)
            {
                size.Height = args.m_rect.Height;
                if (result != 0)
                {
                    size.Width = result;
                }
                else if (!sizeToContent)
                {
                    size.Width -= margins.Width;
                }
            }
            Internal.IAdornment adornment = args.m_adornment;
            if ((args.m_flags & Internal.LayoutFlag.FullLayout) != 0)
            {
                this.state |= Internal.BarState.AdornmentLayoutPending;
            }
            if (sizeToContent)
            {
                this.state |= Internal.BarState.SizePending;
            }
            // Margins are recomputed before they are read again, because FullLayout, a dock change
            // or UpdateFlags may have marked them stale.
            if ((this.state & Internal.BarState.AdornmentLayoutPending) != 0)
            {
                this.RecalcAdornmentMargins(adornment);
            }
            if ((this.state & Internal.BarState.TitlesLayoutPending) != 0)
            {
                this.RecalcTitlesLayout(args.graphics);
            }
            margins = this.GetMarginSize();
            // Best-size path. The derived class gets the available client size: the full length
            // minus the ambient's plot margins when PlotAreaOnly is set, minus the bar's own
            // margins. The width it returns is raised to at least titlesExtent.
            if ((this.state & Internal.BarState.SizePending) != 0)
            {
                this.state &= ~Internal.BarState.SizePending;
                Internal.BarBestSize bsize = new Internal.BarBestSize();
                bsize.rTotal = args.m_rect;
                Size marginLeftTop = new Size(0, 0);
                Size marginRightBottom = new Size(0, 0);
                if (((this.flags & Internal.BarFlags.PlotAreaOnly) != 0) && (this.ambient != null))
                {
                    this.ambient.GetMargins(ref marginLeftTop, ref marginRightBottom);
                }
                bsize.nCurrDockPos = bsize.nDockPos = this.dock;
                if (horizontal)
                {
                    bsize.size = new Size(size.Width - marginLeftTop.Width - marginRightBottom.Width, size.Height);
                }
                else if (vertical)
                {
                    bsize.size = new Size(size.Width, size.Height - marginLeftTop.Height - marginRightBottom.Height);
                }
                bsize.size.Width -= margins.Width;
                bsize.size.Height -= margins.Height;
                bsize.sizeAvail = bsize.size;
                bsize.Graphics = args.graphics;
                bsize.printing = (args.m_flags & Internal.LayoutFlag.Print) != 0;
                this.OnBarEvent(Internal.BarEvent.BestSize, bsize);
                bsize.size.Width = Math.Max(bsize.size.Width, this.titlesExtent);
                int gap = ((Internal.IAmbientDisplay) this.ambient).LogicalToPhysical(this.externalGap);
                // The outer thickness is the best size plus the margins plus the gap in pixels.
                // Example: best height 20, margins 6 and a gap that converts to 4 give 30.
                if (horizontal)
                {
                    size.Height = (bsize.size.Height + margins.Height) + gap;
                }
                else if (vertical)
                {
                    size.Width = (bsize.size.Width + margins.Width) + gap;
                }
                flag = true;
            }
            else if (sizeToContent)
            {
                flag = true;
            }
            else if (horizontal)
            {
                size.Height += margins.Height;
            }
            else if (vertical)
            {
                size.Width += margins.Width;
            }
            // The bar never exceeds the space that is still available.
            size.Width = Math.Min(size.Width, args.m_rect.Width);
            size.Height = Math.Min(size.Height, args.m_rect.Height);
            args.m_rectLastBarClient.Size = size;
            int x = args.m_rect.X;
            int y = args.m_rect.Y;
            // A Bottom bar sits at the bottom edge of the available rectangle. A Top bar takes the
            // top strip and moves the rectangle's origin down.
            if (horizontal)
            {
                int extent = size.Height;
                int backEdge;
                if (this.dock == DockArea.Bottom)
                {
                    y = args.m_rect.Bottom - extent;
                    backEdge = args.m_rect.Y - args.m_rectBack.Y;
                }
                else
                {
                    backEdge = args.m_rectBack.Bottom;
                    args.m_rect.Y += extent;
                    if (args.m_bCalcDraw)
                    {
                        // With InternalLine, the background edge is lined up with the remaining
                        // rectangle. Otherwise the background shrinks by the thickness minus
                        // adornmentGap. Example: thickness 30 and gap 2 shrink it by 28.
                        if ((this.flags & Internal.BarFlags.InternalLine) != 0)
                        {
                            args.m_rectBack.Y = args.m_rect.Y;
                        }
                        else
                        {
                            args.m_rectBack.Y += extent - this.adornmentGap;
                        }
                    }
                }
                args.m_rect.Height -= extent;
                if (args.m_bCalcDraw)
                {
                    // For Top, backEdge keeps the old bottom of the background fixed. For Bottom,
                    // the height makes the background end exactly where the remaining rectangle
                    // ends.
                    if ((this.flags & Internal.BarFlags.InternalLine) != 0)
                    {
                        if (this.dock == DockArea.Top)
                        {
                            args.m_rectBack.Height = backEdge - args.m_rectBack.Y;
                        }
                        else
                        {
                            args.m_rectBack.Height = args.m_rect.Height + backEdge;
                        }
                    }
                    else
                    {
                        args.m_rectBack.Height -= extent - this.adornmentGap;
                    }
                }
            }
            else if (vertical)
            {
                int extent = size.Width;
                int backEdge;
                if (this.dock == DockArea.Right)
                {
                    x = args.m_rect.Right - extent;
                    backEdge = args.m_rect.X - args.m_rectBack.X;
                }
                else
                {
                    backEdge = args.m_rectBack.Right;
                    args.m_rect.X += extent;
                    if (args.m_bCalcDraw)
                    {
                        if ((this.flags & Internal.BarFlags.InternalLine) != 0)
                        {
                            args.m_rectBack.X = args.m_rect.X;
                        }
                        else
                        {
                            args.m_rectBack.X += extent - this.adornmentGap;
                        }
                    }
                }
                args.m_rect.Width -= extent;
                if (args.m_bCalcDraw)
                {
                    if ((this.flags & Internal.BarFlags.InternalLine) != 0)
                    {
                        if (this.dock == DockArea.Left)
                        {
                            args.m_rectBack.Width = backEdge - args.m_rectBack.X;
                        }
                        else
                        {
                            args.m_rectBack.Width = args.m_rect.Width + backEdge;
                        }
                    }
                    else
                    {
                        args.m_rectBack.Width -= extent - this.adornmentGap;
                    }
                }
            }
            int clientX = x;
            int clientY = y;
            // With an Internal border the adornment lies inside the bar, so the client rectangle
            // is moved in from the outer rectangle by the adornment margins.
            if (this.border == DockBorder.Internal)
            {
                args.m_rectLastBarClient.Height -= this.adornmentMargin.top + this.adornmentMargin.bottom;
                args.m_rectLastBarClient.Width -= this.adornmentMargin.left + this.adornmentMargin.right;
                clientY += this.adornmentMargin.top;
                clientX += this.adornmentMargin.left;
            }
            args.m_rectLastBar.Location = new Point(x, y);
            args.m_rectLastBar.Size = size;
            args.m_rectLastBarClient.Location = new Point(clientX, clientY);
            // The result is stored as the bar's bounds, client rectangle and plot offset, which
            // later Paint, ClientRectangle and adornment drawing use.
            this.bounds.Location = args.m_rectLastBar.Location;
            this.bounds.Size = size;
            this.clientRect = args.m_rectLastBarClient;
            this.plotOffset = args.m_rectLastBarClient.Location;
            return flag;
        }

        /// <summary>
        /// With bNeedAutoSize on an auto-sized bar, adornment and size work are marked pending. The
        /// ambient is asked for a relayout only when one is attached and layout is not suppressed;
        /// otherwise the pending bits wait for the next layout.
        /// </summary>
        protected internal void RecalcFrameLayout(bool bNeedAutoSize)
        {
            if (bNeedAutoSize && this.autoSize)
            {
                this.state |= (Internal.BarState.AdornmentLayoutPending | Internal.BarState.SizePending);
            }
            if ((this.ambient != null) && (this.ignoreLayout == 0))
            {
                ((Internal.IAmbientDisplay) this.ambient).RecalcLayout();
            }
        }

        protected internal Internal.BarFlags Flags
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
            }
        }

        internal Internal.BarState State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
            }
        }

        /// <summary>
        /// The getter, also exposed through IDockableBar.ExternalGap, reports the gap only when
        /// CompactPaint is set. CalculateLayout and Paint read the field directly.
        /// </summary>
        protected int ExternalGap
        {
            get
            {
                if ((this.flags & (Internal.BarFlags.CompactPaint)) == 0)
                {
                    return 0;
                }
                return this.externalGap;
            }
            set
            {
                this.externalGap = value;
            }
        }

        protected Size InternalGap
        {
            get
            {
                return this.internalGap;
            }
            set
            {
                this.internalGap = value;
            }
        }

        /// <summary>
        /// The setter updates CompactPaint and the pending bits through UpdateFlags and then
        /// repaints. It does not request a frame relayout itself.
        /// </summary>
        protected bool Compact
        {
            get
            {
                return ((this.flags & Internal.BarFlags.Compact) != 0);
            }
            set
            {
                if (value)
                {
                    this.flags |= Internal.BarFlags.Compact;
                }
                else
                {
                    this.flags &= ~Internal.BarFlags.Compact;
                }
                this.UpdateFlags();
                this.Repaint();
            }
        }

        /// <summary>
        /// The collection is created on first access and linked to this bar as its frame ambient,
        /// so its margin changes arrive through UpdateMargin.
        /// </summary>
        protected TitleCollection Titles
        {
            get
            {
                if (this.titles == null)
                {
                    this.titles = new TitleCollection();
                    Internal.AmbientUtils.SetFrameAmbient(this.titles, this);
                }
                return this.titles;
            }
        }

        protected internal Internal.IAmbientDisplay Ambient
        {
            get
            {
                return this.ambient;
            }
        }

        /// <summary>
        /// The setter recomputes the flags and requests a relayout with auto sizing, because the
        /// plot margins change the available length.
        /// </summary>
        protected bool PlotAreaOnly
        {
            get
            {
                return ((this.flags & Internal.BarFlags.PlotAreaOnly) != 0);
            }
            set
            {
                if (value)
                {
                    this.flags |= Internal.BarFlags.PlotAreaOnly;
                }
                else
                {
                    this.flags &= ~Internal.BarFlags.PlotAreaOnly;
                }
                this.UpdateFlags();
                this.RecalcFrameLayout(true);
            }
        }

        /// <summary>
        /// Paints the bar for one pass described by paintBar and returns the derived PaintClient's
        /// result. It returns true for a frame-only pass and false while the ambient is
        /// serializing. On return, paintInfo.r excludes the bar's strip.
        /// </summary>
        protected bool Paint(Internal.PaintBar paintBar, ref Internal.PaintInfo paintInfo)
        {
            if (this.ambient.IsSerializing)
            {
                return false;
            }
            Rectangle savedRect = paintInfo.r;
            GraphicsRegion oldClip = null;
            GraphicsRegion newClip = null;
            // With UseBarRectangle the pass paints at the layout bounds. The caller's rectangle is
            // restored before the final shrink.
            if ((paintBar & Internal.PaintBar.UseBarRectangle) != 0)
            {
                paintInfo.r = this.bounds;
            }
            // A pass in plot logical positions without Client only paints backgrounds. Any other
            // pass draws the Internal frame and, without the Client bit, stops right after it.
            bool paintFrame = ((paintBar & Internal.PaintBar.UsePlotLogicalPos) == 0) || ((paintBar & Internal.PaintBar.Client) != 0);
            bool paintBack = (paintBar & Internal.PaintBar.Background) != 0;
            bool external = this.border == DockBorder.External;
            bool paintHostBack = false;
            if (paintBack && ((paintBar & Internal.PaintBar.Client) == 0))
            {
                // The host background is needed behind a non-client pass when the border is not
                // Internal, or when BackColor is not fully opaque.
                paintHostBack = (this.border != DockBorder.Internal) || (this.BackColor.A != 255);
            }
            if (paintFrame)
            {
                if ((this.border == DockBorder.Internal) && ((paintBar & Internal.PaintBar.Adornment) != 0))
                {
                    Rectangle rectangle = paintInfo.r;
                    this.DrawAdornment(paintBar, Internal.AdornmentItem.Frame, ref rectangle, ref paintInfo, paintBack);
                }
                if ((paintBar & Internal.PaintBar.Client) == 0)
                {
                    return true;
                }
            }
            else if (paintHostBack)
            {
                paintInfo.adornmentInfo.host.PaintBackground(ref paintInfo, ref paintInfo.r, this.border);
            }
            paintInfo.adornmentBack = null;
            if (paintBack && !external)
            {
                ChartHelpers.FillBackground(ref paintInfo, ref paintInfo.r, paintInfo.adornmentBack, this.BackColor);
            }
            bool horizontal = this.IsHorizontal;
            bool vertical = this.IsVertical;
            Internal.IAdornment adornment = paintInfo.adornment;
            if ((this.state & Internal.BarState.AdornmentLayoutPending) != 0)
            {
                this.RecalcAdornmentMargins(adornment);
            }
            if ((this.state & Internal.BarState.TitlesLayoutPending) != 0)
            {
                this.RecalcTitlesLayout(paintInfo.gx);
            }
            Size size = new Size(0, 0);
            Size size2 = new Size(0, 0);
            Rectangle r = paintInfo.r;
            if (((paintBar & Internal.PaintBar.Client) != 0) && (this.border == DockBorder.Internal))
            {
                this.adornmentMargin.DeflateRectangle(ref r);
            }
            // With PlotAreaOnly, the content is lined up with the plot by removing the ambient's
            // margins along the dock edge.
            if (((this.flags & Internal.BarFlags.PlotAreaOnly) != 0) && (this.ambient != null))
            {
                this.ambient.GetMargins(ref size, ref size2);
                if (horizontal)
                {
                    r.X += size.Width;
                    r.Width -= size.Width + size2.Width;
                }
                else if (vertical)
                {
                    r.Y += size.Height;
                    r.Height -= size.Height + size2.Height;
                }
            }
            // The title margins, plus the adornment margins for an External border, are removed
            // only along the dock edge here. They are added back after paintRect is stored, to
            // give the area that titles and the Inner adornment use.
            size.Width = this.titlesMargin.left;
            size.Height = this.titlesMargin.top;
            size2.Width = this.titlesMargin.right;
            size2.Height = this.titlesMargin.bottom;
            if (external)
            {
                size.Width += this.adornmentMargin.left;
                size.Height += this.adornmentMargin.top;
                size2.Width += this.adornmentMargin.right;
                size2.Height += this.adornmentMargin.bottom;
            }
            if (horizontal)
            {
                r.X += size.Width;
                r.Width -= size.Width + size2.Width;
            }
            else if (vertical)
            {
                r.Y += size.Height;
                r.Height -= size.Height + size2.Height;
            }
            if ((this.flags & Internal.BarFlags.Compact) != 0)
            {
                this.ApplyCompactLayout(paintInfo.gx, this.dock, ref r);
            }
            // The gap is taken across the dock edge. A non-External border splits it, with half on
            // each side. An External border puts the whole gap on the side facing the rest of the
            // frame. Example: gap 6, non-External, horizontal: height -6 and Y +3.
            if (this.externalGap != 0)
            {
                int gap = ((Internal.IAmbientDisplay) this.ambient).LogicalToPhysical(this.externalGap);
                int offset = external ? gap : (gap / 2);
                if (horizontal)
                {
                    r.Height -= gap;
                    if (!external || (this.dock == DockArea.Bottom))
                    {
                        r.Y += offset;
                    }
                }
                else if (vertical)
                {
                    r.Width -= gap;
                    if (!external || (this.dock == DockArea.Right))
                    {
                        r.X += offset;
                    }
                }
            }
            this.paintRect = r;
            if (horizontal)
            {
                r.X -= size.Width;
                r.Width += size.Width + size2.Width;
            }
            else if (vertical)
            {
                r.Y -= size.Height;
                r.Height += size.Height + size2.Height;
            }
            if (external)
            {
                this.DrawAdornment(paintBar, Internal.AdornmentItem.Inner, ref r, ref paintInfo, paintBack);
            }
            this.OnBarEvent(Internal.BarEvent.PrepareGraphics, paintInfo.gx);
            // A client pass is clipped to the pass rectangle. The old clip is put back and both
            // regions are disposed after PaintClient.
            if ((paintBar & Internal.PaintBar.Client) != 0)
            {
                Graphics graphics = paintInfo.gx.Graphics;
                if (graphics != null)
                {
                    oldClip = paintInfo.gx.Clip;
                    newClip = paintInfo.gx.CreateRegion(paintInfo.r);
                    paintInfo.gx.Clip = newClip;
                }
            }
            // Titles are painted into the border strips between r and r reduced by the title
            // margins, and the inner rectangle becomes the client area.
            if (this.titles != null)
            {
                Rectangle rectangle3 = r;
                this.titlesMargin.DeflateRectangle(ref rectangle3);
                Rectangle[] titleRects = ChartHelpers.GetBorderRectangles(ref r, ref rectangle3, 0);
                this.titles.PaintTitles(new GalleryPaintMark(paintInfo.gx), titleRects);
                r = rectangle3;
            }
            paintInfo.rClient = r;
            bool result = this.PaintClient(paintBar, ref paintInfo);
            if (newClip != null)
            {
                paintInfo.gx.Clip = oldClip;
                if (oldClip != null)
                {
                    oldClip.Dispose();
                }
                newClip.Dispose();
            }
            if ((paintBar & Internal.PaintBar.UseBarRectangle) != 0)
            {
                paintInfo.r = savedRect;
            }
            // Removes the bar's outer thickness from the caller's rectangle, moving its origin for
            // Top and Left. Example: a Top bar 30 high gives Y +30 and Height -30.
            if (this.IsHorizontal)
            {
                int num = this.bounds.Height;
                if (this.dock == DockArea.Top)
                {
                    paintInfo.r.Y += num;
                }
                paintInfo.r.Height -= num;
            }
            else if (this.IsVertical)
            {
                int num = this.bounds.Width;
                if (this.dock == DockArea.Left)
                {
                    paintInfo.r.X += num;
                }
                paintInfo.r.Width -= num;
            }
            return result;
        }

        /// <summary>
        /// Asks the derived class for a compact size and alignment, then shrinks rect to that
        /// extent along the dock edge. A horizontal extent is at least titlesExtent. If the extent
        /// does not fit, rect is left unchanged. Near keeps the start.
        /// </summary>
        private void ApplyCompactLayout(IGraphicsEx gx, DockArea dockArea, ref Rectangle rect)
        {
            ContentLayout layout;
            Size compactDisplaySizeAndLayout = this.GetCompactDisplaySizeAndLayout(gx, rect, out layout);
            bool horizontal = ChartHelpers.IsHorizontalDock(dockArea);
            int extent;
            int end;
            if (horizontal)
            {
                extent = Math.Max(compactDisplaySizeAndLayout.Width, this.titlesExtent);
                if (extent > rect.Width)
                {
                    return;
                }
                end = rect.Right;
                rect.Width = extent;
            }
            else
            {
                extent = compactDisplaySizeAndLayout.Height;
                if (extent > rect.Height)
                {
                    return;
                }
                end = rect.Bottom;
                rect.Height = extent;
            }
            switch (layout)
            {
                case ContentLayout.Center:
                    if (horizontal)
                    {
                        // Centering rounds up. Example: X 10, end 110 and extent 41 give X += (100
                        // - 41 + 1) / 2 = 30, so X becomes 40.
                        rect.X += ((end - rect.X) - extent + 1) / 2;
                    }
                    else
                    {
                        rect.Y += ((end - rect.Y) - extent + 1) / 2;
                    }
                    break;

                case ContentLayout.Far:
                    if (horizontal)
                    {
                        rect.X = end - extent;
                    }
                    else
                    {
                        rect.Y = end - extent;
                    }
                    break;
            }
        }

        /// <summary>
        /// Exposes the suppression counter. The constructor, Serialize, RecalcLayout and AddToFrame
        /// raise and lower it in pairs.
        /// </summary>
        protected int IgnoreLayout
        {
            get
            {
                return this.ignoreLayout;
            }
            set
            {
                this.ignoreLayout = value;
            }
        }

        protected Rectangle PaintRectangle
        {
            get
            {
                return this.paintRect;
            }
        }

        /// <summary>
        /// Stores the frame, then sends Init to the derived class with layout suppressed, so
        /// relayouts triggered during Init do not reach the ambient.
        /// </summary>
        void Internal.IDockableBar.AddToFrame(Internal.IFrame newFrame)
        {
            this.ignoreLayout++;
            this.frame = newFrame;
            this.OnBarEvent(Internal.BarEvent.Init, null);
            this.ignoreLayout--;
        }

        int Internal.IDockableBar.ExternalGap
        {
            get
            {
                return this.ExternalGap;
            }
        }

        Internal.IFrame Internal.IDockableBar.Frame
        {
            get
            {
                return this.frame;
            }
        }

        /// <summary>
        /// Only Left and Right count as vertical and only Top and Bottom as horizontal. For any
        /// other DockArea value, both are false and layout and paint skip all dock-specific sizing.
        /// </summary>
        internal bool IsVertical
        {
            get
            {
                if (this.dock != DockArea.Left)
                {
                    return (this.dock == DockArea.Right);
                }
                return true;
            }
        }
        internal bool IsHorizontal
        {
            get
            {
                if (this.dock != DockArea.Top)
                {
                    return (this.dock == DockArea.Bottom);
                }
                return true;
            }
        }

        /// <summary>
        /// Stores the ambient, assigns Visible to itself to push the stored value to the host and
        /// raise VisibleChanged, then gives the host its handler.
        /// </summary>
        void Internal.IRequiresFrameAmbient.SetAmbient(Internal.IFrameAmbient newAmbient)
        {
            this.ambient = newAmbient;
            this.Visible = this.visible;
            this.UpdateAmbientHandler();
        }

        /// <summary>
        /// Passes the ambient's font on, or returns null when no ambient is attached.
        /// </summary>
        Font Internal.IAmbientDisplay.AmbientFont
        {
            get
            {
                if (this.ambient != null)
                {
                    return ((Internal.IAmbientDisplay) this.ambient).AmbientFont;
                }
                return null;
            }
        }

        void Internal.IAmbientDisplay.Repaint()
        {
            this.Repaint();
        }

        Color Internal.IAmbientDisplay.GetElementColor(Internal.ElementColor element)
        {
            return ((Internal.IAmbientDisplay) this.ambient).GetElementColor(element);
        }

        int Internal.IAmbientDisplay.LogicalToPhysical(int value)
        {
            return ((Internal.IAmbientDisplay) this.ambient).LogicalToPhysical(value);
        }

        /// <summary>
        /// Context menu requests from children are ignored.
        /// </summary>
        void Internal.IAmbientDisplay.ShowContextMenu(Point point, Internal.IUIObject obj, bool keyboard)
        {
        }

        /// <summary>
        /// Called back by the titles. When all properties changed, the titles are marked for
        /// remeasuring, auto-sized bars are marked for a size recalculation, a relayout is
        /// requested and the derived class gets ChangeClient. A repaint follows in every case.
        /// </summary>
        void Internal.IFrameAmbient.UpdateMargin(Internal.RepaintFlags repaintFlags)
        {
            if ((repaintFlags & Internal.RepaintFlags.AllProperties) != 0)
            {
                this.state |= Internal.BarState.TitlesLayoutPending;
                if (this.autoSize)
                {
                    this.state |= Internal.BarState.SizePending;
                }
                this.RecalcFrameLayout(true);
                this.OnBarEvent(Internal.BarEvent.ChangeClient, true);
            }
            this.Repaint();
        }

        /// <summary>
        /// Children of the bar get zero plot margins on every side.
        /// </summary>
        void Internal.IFrameAmbient.GetMargins(ref Size leftTop, ref Size rightBottom)
        {
            leftTop.Width = leftTop.Height = 0;
            rightBottom.Width = rightBottom.Height = 0;
        }

        bool Internal.IFrameAmbient.IsSerializing
        {
            get
            {
                return this.ambient.IsSerializing;
            }
        }

        /// <summary>
        /// Passes the request to the ambient without checking ignoreLayout, unlike
        /// RecalcFrameLayout.
        /// </summary>
        void Internal.IAmbientDisplay.RecalcLayout()
        {
            if (this.ambient != null)
            {
                ((Internal.IAmbientDisplay) this.ambient).RecalcLayout();
            }
        }

        /// <summary>
        /// Gives the default used when Visible is serialized and by ShouldSerializeVisible.
        /// </summary>
        protected virtual bool DefaultVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// With this default, compact layout shrinks a horizontal bar's extent to titlesExtent and
        /// a vertical bar's extent to zero, aligned near.
        /// </summary>
        protected virtual Size GetCompactDisplaySizeAndLayout(IGraphicsEx gx, Rectangle r, out ContentLayout layout)
        {
            layout = ContentLayout.Near;
            return Size.Empty;
        }

        /// <summary>
        /// The AmbientColor wrapper resolves the colour against the ambient. The setter repaints
        /// but does not relayout.
        /// </summary>
        [NotifyParentProperty(true), Internal.EldevexDescription("DockableBar.BackColor")]
        public Color BackColor
        {
            get
            {
                return this.backColor.Get(this.ambient);
            }
            set
            {
                this.backColor.Set(value);
                this.Repaint();
            }
        }

        /// <summary>
        /// The setter recomputes the flags and requests a relayout with auto sizing, because the
        /// border decides CompactPaint, which adornment item is measured and where the client area
        /// lies.
        /// </summary>
        [Internal.EldevexDescription("DockableBar.Border"), NotifyParentProperty(true)]
        public DockBorder Border
        {
            get
            {
                return this.border;
            }
            set
            {
                this.border = value;
                this.UpdateFlags();
                this.RecalcFrameLayout(true);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ZOrder
        {
            get
            {
                return this.zOrder;
            }
            set
            {
                this.zOrder = value;
                this.RecalcFrameLayout(true);
            }
        }

        /// <summary>
        /// Designer hook: BackColor is serialized only when it is not taken from the ambient.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            return !this.backColor.IsFromAmbient;
        }

        /// <summary>
        /// Goes through the BackColor setter, so the bar repaints.
        /// </summary>
        public void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisible()
        {
            return (this.visible != this.DefaultVisible);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBorder()
        {
            return (this.Border != this.DefaultDockBorder);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDock()
        {
            return (this.Dock != this.DefaultDock);
        }

        /// <summary>
        /// Raises VisibleChanged with the bar as sender when there are subscribers.
        /// </summary>
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (this.visibleChanged != null)
            {
                this.visibleChanged(this, e);
            }
        }

        /// <summary>
        /// Used as the default when the border is serialized and by ShouldSerializeBorder.
        /// </summary>
        protected abstract DockBorder DefaultDockBorder { get; }

        /// <summary>
        /// Used as the default when the dock is serialized and by ShouldSerializeDock.
        /// </summary>
        protected abstract DockArea DefaultDock { get; }
    }
}
