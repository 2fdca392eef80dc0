/*
 * Draws a scrollable legend for a statistics chart as a docked bar, with one row per study showing
 * an optional check square, the study text and, optionally, a right-aligned value for the selected
 * series. Layout is computed lazily: events and property setters only set needsLayout, and the
 * next best-size request or paint runs CalculateLayout to measure every study. UpdateScrollBar
 * then compares that content height with the space available and creates or drops an embedded
 * scroll bar. Paint, hit testing and mouse handling all share the scroll offset, scrollPosition
 * times visibleHeight. Three persisted properties live in a PropertyManager at slots 0, 1 and 2,
 * in PropertyNames order.
 */
namespace DravoTec.WinForms.Statistical
{
    using DravoTec.WinForms;
    using DravoTec.WinForms.Adornments.Internal;
    using DravoTec.WinForms.Internal;
    using SysaVo.WinForms.Internal;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class LegendBox : DockableBar, SysaVo.WinForms.Internal.IPropertyManagerContainer, IDisposable, SysaVo.WinForms.Internal.IPersistable, DravoTec.WinForms.Internal.IHitTestElement, SysaVo.WinForms.Internal.IHotSpot, SysaVo.WinForms.Internal.ICommandContext, DravoTec.WinForms.Internal.IScrollBarContainer, DravoTec.WinForms.Internal.IDockableBarMouse
    {
        private const int ScrollStateContents = 0x40000;
        private const int PrintingMask = 0x3000;
        private const ElementColor BarElementColor = (ElementColor) 14;
        private const ElementColor ScrollBarElementColor = (ElementColor) 4;
        private const ElementColor TextElementColor = (ElementColor) 13;
        private const DockArea LegendDock = (DockArea) 2;
        private const DockBorder InitialBorder = (DockBorder) 0;
        private const DockBorder LegendDockBorder = (DockBorder) 1;
        private const EmbeddedScrollBar.Flags ScrollBarStyle = (EmbeddedScrollBar.Flags) 6;
        private const BarEvent LayoutChangedEvent = (BarEvent) 2;
        private const BarEvent RefreshEvent = (BarEvent) 3;
        private const BarEvent BestSizeEvent = (BarEvent) 4;
        private const DrawTextStyles TextStyles = (DrawTextStyles) 768;
        private const HitType LegendHitType = (HitType) 12;

        /// <summary>
        /// Order matters: each name's index is the slot number passed to the property manager's
        /// Get, Set, Reset, IsSet and ShouldSerialize calls below.
        /// </summary>
        private static readonly string[] PropertyNames = new string[] { "TextColor", "ShowValues", "ScrollPosition" };
        private IAmbient ambient;
        private Statistics statistics;
        private Color textColor;
        /// <summary>
        /// Set by any change that affects measurement, and cleared only at the end of a
        /// CalculateLayout run that gets past its early returns.
        /// </summary>
        private bool needsLayout;
        /// <summary>
        /// The client rectangle from the last paint, which HitTestStudy and PaintScrollBar reuse
        /// between paints.
        /// </summary>
        private Rectangle clientRect;
        private Bitmap checkBitmap;
        /// <summary>
        /// Row pitch in pixels, one and a half font heights; for example, a 12-pixel font gives 18.
        /// </summary>
        private int rowHeight;
        private PropertyManager propertyManager = new PropertyManager(PropertyNames, new int[0]);
        /// <summary>
        /// Measured size of all rows from the last layout, before any scroll bar width is added.
        /// </summary>
        private int contentWidth;
        private int contentHeight;
        /// <summary>
        /// Persisted scroll state; it is multiplied by visibleHeight to give the pixel offset of
        /// the first row.
        /// </summary>
        private double scrollPosition;
        /// <summary>
        /// Zero means no scroll bar; otherwise this is the client height minus one, and paint and
        /// hit testing use it to scale the scroll offset.
        /// </summary>
        private int visibleHeight;
        private double pageRatio;
        private bool showValues;
        /// <summary>
        /// Exists only while the content is taller than the client area, so a null check stands for
        /// "not scrolling" in the mouse handlers.
        /// </summary>
        private EmbeddedScrollBar scrollBar;

        [CLSCompliant(false)]
        protected override void ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
        {
            // This object's state is written at the given level and index, and the base class then
            // writes at the next level down. RestorePropertyManagers must read back in the same
            // order.
            this.propertyManager.SaveState(savedPropertyManagers, level, index);
            base.ResolveNestedProperties(savedPropertyManagers, level + 1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
            // The flags from the base are widened with this manager's own, so the caller sees a
            // change at either level.
            isAnyPropertySet |= this.propertyManager.IsAnySet;
            isAnyPropertyDirty |= this.propertyManager.IsAnyDirty;
        }

        [CLSCompliant(false)]
        protected override void RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
        {
            // Mirrors ResolveNestedProperties: this manager is restored first, then the base at
            // level + 1, index 0.
            this.propertyManager.RestoreFromState(savedPropertyManagers, level, index);
            base.RestorePropertyManagers(savedPropertyManagers, level + 1, 0, reverseOperations);
        }

        protected override void ResetDirty()
        {
            base.ResetDirty();
            this.propertyManager.ResetDirty();
        }

        protected override void MakeSetDirty()
        {
            base.MakeSetDirty();
            this.propertyManager.MakeSetDirty();
        }

        [CLSCompliant(false)]
        protected override void Save(SysaVo.WinForms.Internal.IPersistWriter writer)
        {
            base.Save(writer);
            this.propertyManager.Save(writer);
            // Only this bit decides whether scroll state is persisted. Colour and value display
            // are written whenever their slot asks for it.
            int contents = (int) writer.FileContents;
            if (this.propertyManager.ShouldSerialize(writer, 0))
            {
                writer.Write("TextColor", this.textColor);
            }
            if (this.propertyManager.ShouldSerialize(writer, 1))
            {
                writer.Write("ShowValues", this.showValues);
            }
            if (((contents & ScrollStateContents) != 0) && this.propertyManager.ShouldSerialize(writer, 2))
            {
                writer.Write("ScrollPosition", this.scrollPosition);
            }
        }

        [CLSCompliant(false)]
        protected override void Load(SysaVo.WinForms.Internal.IPersistReader reader)
        {
            base.Load(reader);
            this.propertyManager.Load(reader);
            // When the reader style's low bit is clear, any property not found in the stream is
            // reset to its default instead of keeping its current value.
            bool resetMissing = (((int) reader.Style) & 1) == 0;
            int contents = (int) reader.FileContents;
            bool found = false;
            if (this.propertyManager.ShouldSerialize(reader, 0))
            {
                Color color = default(Color);
                found = reader.Read("TextColor", ref color);
                if (found)
                {
                    this.textColor = this.propertyManager.Set<Color>(color, 0);
                }
            }
            if (resetMissing && !found)
            {
                this.ResetTextColor();
            }
            // found is cleared before each property, so a hit on the previous property cannot stop
            // the reset of this one.
            found = false;
            if (this.propertyManager.ShouldSerialize(reader, 1))
            {
                bool show = false;
                found = reader.Read("ShowValues", ref show);
                if (found)
                {
                    this.showValues = this.propertyManager.Set<bool>(show, 1);
                }
            }
            if (resetMissing && !found)
            {
                this.ResetShowValues();
            }
            // Without the scroll-state bit, the scroll position is neither read nor reset and
            // keeps its current value.
            if ((contents & ScrollStateContents) != 0)
            {
                found = false;
                if (this.propertyManager.ShouldSerialize(reader, 2))
                {
                    double position = 0.0;
                    found = reader.Read("ScrollPosition", ref position);
                    if (found)
                    {
                        this.scrollPosition = this.propertyManager.Set<double>(position, 2);
                    }
                }
                if (resetMissing && !found)
                {
                    this.ResetScrollPosition();
                }
            }
        }

        /// <summary>
        /// Designer serialization hook: the colour is saved only when it has been set explicitly in
        /// slot 0.
        /// </summary>
        private bool ShouldSerializeTextColor()
        {
            return this.propertyManager.IsSet(0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTextColor()
        {
            // Color.Empty is stored as the reset value. The TextColor getter then gets its result
            // from the property manager, with GetDefaultTextColor passed in as the default source.
            this.textColor = this.propertyManager.Reset<Color>(0, Color.Empty);
        }

        private bool ShouldSerializeShowValues()
        {
            return this.propertyManager.IsSet(1);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetShowValues()
        {
            // Values are shown by default, which matches the constructor and the
            // DefaultValue(true) attribute.
            this.showValues = this.propertyManager.Reset<bool>(1, true);
        }

        private bool ShouldSerializeScrollPosition()
        {
            return this.propertyManager.IsSet(2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetScrollPosition()
        {
            this.scrollPosition = this.propertyManager.Reset<double>(2, 0.0);
        }

        /// <summary>
        /// Sets the bar defaults and loads the check mark bitmap from a resource stored next to the
        /// Statistics type. Making white transparent lets the study colour square show through the
        /// check.
        /// </summary>
        public LegendBox() : base(BarElementColor)
        {
            // Starts stale, so the first size request or paint measures the studies.
            this.needsLayout = true;
            this.showValues = true;
            base.PlotAreaOnly = false;
            base.Dock = LegendDock;
            base.Border = InitialBorder;
            base.ExternalGap = 12;
            this.checkBitmap = new Bitmap(typeof(Statistics), "res.check.bmp");
            this.checkBitmap.MakeTransparent(Color.White);
            base.ZOrder = 5;
        }

        /// <summary>
        /// Used when the legend is created for a known statistics object. The public constructor
        /// leaves statistics and ambient unset until Attach is called.
        /// </summary>
        internal LegendBox(Statistics statistics) : this()
        {
            this.Attach(statistics);
        }

        internal void Attach(Statistics statistics)
        {
            this.statistics = statistics;
            // The ambient supplies the font and element colours. While it is null, Font returns
            // null and CalculateLayout does nothing.
            this.ambient = statistics.Ambient;
        }

        internal void RedrawLegend()
        {
            // Repaints the whole client area. This only redraws; callers that changed measurements
            // also set needsLayout first.
            base.Repaint(((IDockableBar) this).ClientRectangle);
        }

        public void Dispose()
        {
            if (this.checkBitmap != null)
            {
                this.checkBitmap.Dispose();
                this.checkBitmap = null;
            }
        }

        /// <summary>
        /// Measures every study to get contentWidth and contentHeight. Rows with neither a value
        /// nor a check square count toward textOnlyWidth only. The other rows form two columns:
        /// label, which is text plus check plus indent plus a one-font-height gap, and value.
        /// </summary>
        private void CalculateLayout(SysaVo.WinForms.Internal.IGraphicsEx graphics, ref Rectangle bounds, bool printing)
        {
            if (this.ambient == null)
            {
                return;
            }
            if (this.statistics.Studies == null)
            {
                return;
            }
            int totalHeight = 0;
            bool ownsGraphics;
            IGraphicsEx gx = graphics;
            // Borrows the caller's graphics when one is given. Otherwise it creates one and
            // disposes it after measuring.
            if (gx == null)
            {
                gx = base.CreateGraphics();
                ownsGraphics = true;
            }
            else
            {
                ownsGraphics = false;
            }
            Font font = this.Font;
            Font boldFont = new Font(font, FontStyle.Bold);
            // For example, a 12-pixel font gives 18-pixel rows, so five studies give a
            // contentHeight of 90.
            this.rowHeight = (font.Height * 3) / 2;
            int height = font.Height;
            int labelWidth = 0;
            int valueWidth = 0;
            int textOnlyWidth = 0;
            int selectedSeries = this.statistics.SelectedSeries;
            using (IEnumerator<Study> enumerator = this.statistics.Studies.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IStudy current = enumerator.Current;
                    Font studyFont = current.Bold ? boldFont : font;
                    int indent = current.Indented ? height : 0;
                    // A check square, one font height wide, is reserved for studies that are
                    // interactive or visible, which matches the square PaintClient draws.
                    int checkWidth = (current.Interactive || current.Visible) ? height : 0;
                    Size size = gx.MeasureString(current.Text, studyFont, 0, false).ToSize();
                    double max = (double) ((Axis) this.statistics.Chart.AxisY).Max;
                    // digits is the integer part of log10 of the Y axis maximum, or 3 below 1. For
                    // example, a maximum of 5000 gives 3, and 50 gives 1.
                    int digits = (max < 1.0) ? 3 : ((int) Math.Log10(max));
                    string value = this.showValues ? current.GetValue(selectedSeries) : null;
                    if ((value == null) && (checkWidth == 0))
                    {
                        textOnlyWidth = Math.Max(textOnlyWidth, size.Width + indent);
                    }
                    else
                    {
                        // A value made only of blanks is measured as zeros, with digits extra
                        // characters. For example, three spaces with a maximum of 5000 are
                        // measured as "000000", which reserves width for values that are not
                        // filled in yet.
                        if (((value != null) && (value.Length > 0)) && (value.Trim().Length == 0))
                        {
                            value = new string('0', value.Length + digits);
                        }
                        Size valueSize = (value != null) ? gx.MeasureString(value, studyFont, 0, false).ToSize() : new Size(0, 0);
                        labelWidth = Math.Max(labelWidth, ((size.Width + checkWidth) + indent) + height);
                        valueWidth = Math.Max(valueWidth, valueSize.Width);
                    }
                    totalHeight += this.rowHeight;
                }
            }
            boldFont.Dispose();
            if (ownsGraphics)
            {
                ((IDisposable) gx).Dispose();
            }
            // For example, a label column of 80, a value column of 40 and text-only rows of up to
            // 100 give a width of 120.
            this.contentWidth = Math.Max(labelWidth + valueWidth, textOnlyWidth);
            this.contentHeight = totalHeight;
            this.needsLayout = false;
        }

        /// <summary>
        /// Returns the extra width the scroll bar needs: 8 when scrolling is required, otherwise 0.
        /// For example, a content height of 180 in a 101-pixel box gives visibleHeight 100 and
        /// pageRatio about 0.556, with a small step of one tenth of the page.
        /// </summary>
        private int UpdateScrollBar(ref Rectangle bounds)
        {
            if ((this.contentHeight > bounds.Height) && (bounds.Height != 0))
            {
                this.visibleHeight = bounds.Height - 1;
                this.pageRatio = ((double) this.visibleHeight) / ((double) this.contentHeight);
                if (this.scrollBar == null)
                {
                    this.scrollBar = new EmbeddedScrollBar(this);
                }
                // The stored position is pushed to the bar before Initialize, so a reused or newly
                // created bar starts where the last scroll or load left it.
                this.scrollBar.Position = this.scrollPosition;
                this.scrollBar.Initialize(this.visibleHeight, this.pageRatio, this.pageRatio / 10.0, ScrollBarStyle);
                return 8;
            }
            // When everything fits, or the height is zero, the scroll state is reset and the bar
            // is dropped, so an old offset cannot hide the first rows.
            this.ResetScrollPosition();
            this.visibleHeight = 0;
            this.scrollBar = null;
            return 0;
        }

        /// <summary>
        /// Callback from the embedded scroll bar: the new position is stored through the property
        /// setter, so it counts as set, and the legend is redrawn.
        /// </summary>
        void IScrollBarContainer.UpdateScrollPosition(EmbeddedScrollBar bar)
        {
            this.ScrollPosition = bar.Position;
            this.RedrawLegend();
        }

        protected override int OnBarEvent(BarEvent barEvent, object param)
        {
            switch (barEvent)
            {
                // The layout becomes stale only when the parameter is true. A false value leaves
                // the current measurements in place.
                case LayoutChangedEvent:
                    if ((bool) param)
                    {
                        this.needsLayout = true;
                    }
                    break;

                case RefreshEvent:
                    this.needsLayout = true;
                    // For this event the parameter is an int; a non-zero value also repaints at
                    // once.
                    if (((int) param) != 0)
                    {
                        this.RedrawLegend();
                    }
                    break;

                case BestSizeEvent:
                {
                    DravoTec.WinForms.Internal.BarBestSize size = (DravoTec.WinForms.Internal.BarBestSize) param;
                    // Width comes from the total rectangle and height from the space available, so
                    // the decision to add a scroll bar depends on the height the frame can offer.
                    Rectangle rectangle = new Rectangle(0, 0, size.rTotal.Width, size.sizeAvail.Height);
                    if (this.needsLayout)
                    {
                        this.CalculateLayout(null, ref rectangle, size.printing);
                    }
                    // Reports the content width plus the scroll bar width, and the full content
                    // height, even when it is taller than the space available.
                    size.size.Width = this.contentWidth + this.UpdateScrollBar(ref rectangle);
                    size.size.Height = this.contentHeight;
                    break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Paints one row per study, in the order of the collection, starting from the client top
        /// shifted up by the scroll offset. It returns false when there are no studies or no chart,
        /// before any drawing.
        /// </summary>
        protected override bool PaintClient(PaintBar paint, ref PaintInfo paintInfo)
        {
            if (this.statistics.Studies == null)
            {
                return false;
            }
            if (this.statistics.Chart == null)
            {
                return false;
            }
            IGraphicsEx gx = paintInfo.gx;
            this.ambient.PrepareGraphics(gx);
            // Any bit of PrintingMask in the paint flags counts as printing. The flag is passed to
            // CalculateLayout.
            bool printing = (((int) paint) & PrintingMask) != 0;
            if (this.needsLayout)
            {
                this.CalculateLayout(paintInfo.gx, ref paintInfo.rClient, printing);
            }
            this.clientRect = paintInfo.rClient;
            Font font = this.Font;
            Font font2 = new Font(font, FontStyle.Bold);
            int height = font.Height;
            Rectangle rOrg = this.clientRect;
            // Trims a third of a font height from the top and the bottom as padding.
            rOrg.Inflate(0, -height / 3);
            if (this.visibleHeight != 0)
            {
                rOrg.Width -= 8;
            }
            int num2 = (font.Height * 3) / 2;
            // First row top: for example, rOrg.Y of 4, a position of 0.25 and a visibleHeight of
            // 100 give -21, so rows above the client area are drawn clipped out.
            int num3 = rOrg.Y - ((int) (this.scrollPosition * this.visibleHeight));
            Color textColor = this.TextColor;
            DravoTec.WinForms.Internal.DrawText text = new DravoTec.WinForms.Internal.DrawText(textColor, StringAlignment.Near, StringAlignment.Near, TextStyles);
            DravoTec.WinForms.Internal.DrawText text2 = new DravoTec.WinForms.Internal.DrawText(textColor, StringAlignment.Far, StringAlignment.Near, TextStyles);
            Pen pen = new Pen(textColor);
            int selectedSeries = this.statistics.SelectedSeries;
            using (IEnumerator<Study> enumerator = this.statistics.Studies.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    IStudy current = enumerator.Current;
                    int num6 = rOrg.X;
                    if (current.Indented)
                    {
                        num6 += height;
                    }
                    bool interactive = current.Interactive;
                    bool visible = current.Visible;
                    if (interactive || visible)
                    {
                        // A visible study gets a square filled with its colour, and the check
                        // image on top only if it is also interactive. An interactive but hidden
                        // study gets just the empty outline.
                        if (visible)
                        {
                            Brush brush = new SolidBrush(current.Color);
                            gx.PaintRectangle(brush, (Pen) null, num6, num3 + 1, height - 2, height - 2);
                            brush.Dispose();
                            if (interactive)
                            {
                                gx.DrawImage(this.checkBitmap, new RectangleF((float) num6, (float) (num3 + 1), (float) (height - 2), (float) (height - 2)));
                            }
                        }
                        gx.PaintRectangle((Brush) null, pen, num6, num3 + 1, height - 2, height - 2);
                        // The text then starts one font height to the right, matching the
                        // checkWidth reserved in CalculateLayout.
                        num6 += height;
                    }
                    Font font3 = current.Bold ? font2 : font;
                    text.DrawString(gx, font3, current.Text, new Point(num6, num3));
                    if (this.showValues)
                    {
                        string text3 = current.GetValue(selectedSeries);
                        // Values are right-aligned to the trimmed right edge, moved a further 8
                        // pixels left while a scroll bar exists.
                        int margin = (this.scrollBar != null) ? 8 : 0;
                        text2.DrawString(gx, font3, text3, new Point(rOrg.Right - margin, num3));
                    }
                    // Steps by one and a half font heights, the same pitch as rowHeight, so
                    // HitTestStudy can map y back to a row.
                    num3 += num2;
                }
            }
            pen.Dispose();
            font2.Dispose();
            text.Dispose();
            text2.Dispose();
            // A non-zero visibleHeight means UpdateScrollBar created the bar, so scrollBar is not
            // null here.
            if (this.visibleHeight != 0)
            {
                this.PaintScrollBar(gx, false);
            }
            return true;
        }

        private void PaintScrollBar(SysaVo.WinForms.Internal.IGraphicsEx graphics, bool printing)
        {
            IGraphicsEx gx = graphics;
            // An 8-pixel strip spanning the full client height, 3 pixels in from the right edge.
            Rectangle rect = new Rectangle((this.clientRect.Right - 8) - 3, this.clientRect.Top, 8, this.clientRect.Height);
            this.scrollBar.Paint(gx, base.BackColor, ((IDisplayAmbient) this.ambient).GetElementColor(ScrollBarElementColor), ref rect);
        }

        protected override int DefaultZOrder
        {
            get
            {
                return 10;
            }
        }

        HitType IHitTestElement.HitType
        {
            get
            {
                return LegendHitType;
            }
        }

        object IHitTestElement.Context
        {
            get
            {
                return null;
            }
        }

        int SysaVo.WinForms.Internal.ICommandContext.GetCommandMenu(out string menuName)
        {
            menuName = string.Empty;
            return -1;
        }

        void SysaVo.WinForms.Internal.ICommandContext.OnCommandEvent(object sender, SysaVo.WinForms.Internal.CommandsEventArgs e, ref bool handled)
        {
        }

        string SysaVo.WinForms.Internal.IHotSpot.ID
        {
            get
            {
                // The ID is the result of the statistics object's o() with "L" appended.
                return (this.statistics.o() + "L");
            }
        }

        SysaVo.WinForms.Internal.ILink SysaVo.WinForms.Internal.IHotSpot.Link
        {
            get
            {
                return null;
            }
        }

        string SysaVo.WinForms.Internal.IHotSpot.Title
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Maps a point to the study whose check square is under it, or returns null. The row index
        /// is computed as (y + scrollPosition × visibleHeight) / rowHeight. For example, y 40,
        /// position 0.25, visibleHeight 100 and rowHeight 18 give (40 + 25) / 18, which is row 3.
        /// </summary>
        private IStudy HitTestStudy(int x, int y)
        {
            y -= this.clientRect.Y;
            x -= this.clientRect.X;
            int num = (int) ((y + (this.scrollPosition * this.visibleHeight)) / ((double) this.rowHeight));
            if (num >= this.statistics.Studies.Count)
            {
                return null;
            }
            IStudy study = this.statistics.Studies[num];
            // For an indented study, the square is one font height in, so a hit needs x strictly
            // between one and two font heights.
            if (study.Indented)
            {
                if ((x < (this.Font.Height * 2)) && (x > this.Font.Height))
                {
                    return study;
                }
                return null;
            }
            // For a study that is not indented, only the first font height of the row counts as a
            // hit.
            if (x >= this.Font.Height)
            {
                return null;
            }
            return study;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // The scroll bar gets the first chance at the click, and a press it handles is not
            // also taken as a study toggle.
            if ((this.scrollBar != null) && this.scrollBar.OnMouseDown(e.X, e.Y))
            {
                return;
            }
            IStudy study = this.HitTestStudy(e.X, e.Y);
            if ((study != null) && study.Interactive)
            {
                // Only interactive studies toggle. The change is reported to the statistics object
                // before the repaint.
                study.Visible = !study.Visible;
                this.statistics.OnStudyChanged(new StudyChangedEventArgs((Study) study));
                this.RedrawLegend();
            }
        }

        /// <summary>
        /// Move and up events are passed on only while a scroll bar exists, so the bar can track a
        /// drag it started.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.scrollBar != null)
            {
                this.scrollBar.OnMouseMove(e.X, e.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.scrollBar != null)
            {
                this.scrollBar.OnMouseUp();
            }
        }

        protected override void OnCancel()
        {
            // Cancelling stops a scroll bar drag in progress. Otherwise it does nothing.
            if ((this.scrollBar != null) && this.scrollBar.IsTracking())
            {
                this.scrollBar.EndTrack();
                return;
            }
        }

        /// <summary>
        /// Marks the layout stale for the next size request or paint, and repaints now only when
        /// asked.
        /// </summary>
        internal void UpdateLayout(bool redraw)
        {
            this.needsLayout = true;
            if (redraw)
            {
                this.RedrawLegend();
            }
        }

        protected override DockBorder DefaultDockBorder
        {
            get
            {
                return LegendDockBorder;
            }
        }

        protected override DockArea DefaultDock
        {
            get
            {
                return LegendDock;
            }
        }

        [DefaultValue(0)]
        private double ScrollPosition
        {
            get
            {
                return this.scrollPosition;
            }
            set
            {
                this.scrollPosition = this.propertyManager.Set<double>(value, 2);
            }
        }

        public override string ToString()
        {
            return "Legend Box";
        }

        [NotifyParentProperty(true)]
        public Font Font
        {
            get
            {
                // No ambient means no font. Setting the font without an ambient is ignored.
                if (this.ambient == null)
                {
                    return null;
                }
                return ((IDisplayAmbient) this.ambient).AmbientFont;
            }
            set
            {
                if (this.ambient != null)
                {
                    ((Control) (Chart) (object) this.ambient).Font = value;
                    this.UpdateLayout(true);
                    base.RecalcFrameLayout(true);
                }
            }
        }

        [NotifyParentProperty(true)]
        public Color TextColor
        {
            get
            {
                // The stored colour is passed with slot 0 and GetDefaultTextColor as the fallback
                // source, so the default follows the ambient's text element colour.
                return this.propertyManager.Get<Color>(this.textColor, 0, new PropertyManager.GetValueDelegate<Color>(this.GetDefaultTextColor));
            }
            set
            {
                this.textColor = this.propertyManager.Set<Color>(value, 0);
                // A colour change does not affect measurement, so a repaint is enough.
                this.RedrawLegend();
            }
        }

        [DefaultValue(true), Browsable(false), NotifyParentProperty(true)]
        public bool ShowValues
        {
            get
            {
                return this.showValues;
            }
            set
            {
                // Showing or hiding values changes the value column width, so both the legend
                // layout and the frame layout are recomputed.
                this.showValues = this.propertyManager.Set<bool>(value, 1);
                this.UpdateLayout(true);
                base.RecalcFrameLayout(true);
            }
        }

        /// <summary>
        /// Asks the base to recompute the frame layout without marking the legend's own
        /// measurements stale.
        /// </summary>
        public void SizeToFit()
        {
            base.RecalcFrameLayout(true);
        }

        /// <summary>
        /// Casts the ambient for its element colour, so it is only valid after Attach.
        /// </summary>
        private Color GetDefaultTextColor()
        {
            return ((IDisplayAmbient) this.ambient).GetElementColor(TextElementColor);
        }

        /// <summary>
        /// Three constants whose values, 0 to 2, are the same as the property slot indices used
        /// above.
        /// </summary>
        private static class LegendConstants
        {
            public const int FirstFlag = 0;
            public const int SecondFlag = 1;
            public const int ThirdFlag = 2;
        }
    }
}
