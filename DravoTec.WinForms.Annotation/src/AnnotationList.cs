/*
 * Keeps an ordered list of annotation objects drawn over a container's plot area, and handles
 * their layout, painting, selection, z-order, grouping, clipboard transfer and mouse-driven moving
 * and resizing. LayoutAnnotations runs once per paint pass: it shifts objects kept relative to the
 * client origin into place, applies anchor rules when the client or plot rectangle has changed,
 * draws the objects, and draws handles for selected ones. The selection list holds the subset of
 * objects that editing methods act on, and ActiveObject is tracked separately. Mouse handling is a
 * down, move, release sequence that shares AnchorPoint, LastPoint, HitState, HoveredObject and the
 * drag flags. Deltas are measured from the press point, and changes are committed only on release.
 */
#region Imports

using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using DravoTec.WinForms;
using DravoTec.WinForms.Annotation;
using DravoTec.WinForms.Internal;

#endregion

namespace DravoTec.WinForms.Annotation
{
    public class AnnotationList : AnnotationListBase, IPersistable
    {
        #region Private Members

        /// <summary>
        /// When non-null, the list is in creation mode: the mouse shows a cross cursor, and
        /// cancelling a drag deletes the selection instead of putting it back.
        /// </summary>
        internal Type AnnotationType;
        /// <summary>
        /// Default fill and border colours for objects made by CreateObject. SetPaletteColor
        /// updates them.
        /// </summary>
        internal Color FillColor;
        internal Color BorderColor;
        /// <summary>
        /// Gates the drawing of selection handles in LayoutAnnotations. It is separate from
        /// base.isDirty, which the editing methods set.
        /// </summary>
        internal bool IsDirty;
        internal Point AnchorPoint;
        internal Point LastPoint;
        /// <summary>
        /// Result of the last hit test. The low four bits pick the cursor, and the Move, Select,
        /// Activate, Multi and Capture flags steer the mouse handlers.
        /// </summary>
        internal HitFlag HitState;
        internal AnnotationObject HoveredObject;

        /// <summary>
        /// Union of the bounds of objects drawn in a partial paint. It is reset at the start of
        /// every layout pass.
        /// </summary>
        Rectangle paintedBounds;
        Cursor[] cursors;
        /// <summary>
        /// Selection bounds at mouse-down, invalidated when a drag is committed so that the old
        /// position is repainted.
        /// </summary>
        Rectangle dragStartBounds;
        bool isDragging,
             isMouseDown;
        /// <summary>
        /// Client and plot rectangles from the last non-paintBefore layout pass, with the plot area
        /// stored relative to the client origin. Anchor adjustment compares against them, and they
        /// are persisted.
        /// </summary>
        Rectangle lastPlotArea;
        Rectangle lastClientRect;
        /// <summary>
        /// Position of the object being laid out within the full list. It counts objects that are
        /// skipped because of their PaintBefore setting too, and it is -1 before the first one.
        /// </summary>
        int currentIndex;
        internal SelectionList Selection;
        internal AnnotationObject ActiveObject;
        internal AttachMode AttachDefault;

        #endregion //Private Members

        #region Constructor, Dispose

        public AnnotationList(Annotations annotations)
            : base(annotations)
        {
            FillColor = Color.Transparent;
            BorderColor = Color.Black;

            ActiveObject = null;
            HoveredObject = null;
            isMouseDown = false;

            AnnotationType = null;
            // Indexed by the low four bits of HitState, so the order of entries must match the
            // hit-flag values.
            cursors = new Cursor[8];
            cursors[0] = Cursors.Arrow;
            cursors[1] = Cursors.SizeAll;
            cursors[2] = Cursors.SizeWE;
            cursors[3] = Cursors.SizeNS;
            cursors[4] = Cursors.SizeNWSE;
            cursors[5] = Cursors.SizeNESW;
            cursors[6] = Cursors.Cross;
            cursors[7] = Cursors.IBeam;

            Selection = new SelectionList(annotations);
            paintedBounds = Rectangle.Empty;
            // New objects attach by point unless this is changed before CreateObject runs.
            AttachDefault = AttachMode.Point;
            IsDirty = false;
        }

        public AnnotationList() : this(null)
        {
        }

        #endregion //Constructor, Dispose

        #region Properties

        /// <summary>
        /// Null when no Annotations owner is set. Most methods below dereference it without a
        /// check, so they need an owner.
        /// </summary>
        private IContainerX Container
        {
            get
            {
                return (this.Annotations != null) ? this.Annotations.Container : null;
            }
        }

        internal override Annotations Annotations
        {
            get
            {
                return base.Annotations;
            }

            // Keeps the selection list pointed at the same owner as the list.
            set
            {
                base.Annotations = value;
                Selection.Annotations = value;
            }
        }

        public int CurrentObjectIndex
        {
            get
            {
                return currentIndex;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Draws the objects whose PaintBefore matches paintBefore. An empty clientRect means a
        /// full paint with no clipping or visibility checks. A zero DPI argument makes the logical
        /// and screen DPI equal, so no scaling takes place. Otherwise the screen DPI is read from a
        /// fresh container Graphics, and the arguments act as the logical DPI.
        /// </summary>
        internal void LayoutAnnotations(IGraphicsEx gx, Rectangle clientRect, bool skipHandles, bool paintBefore, int dpiX, int dpiY)
        {
            Rectangle bounds, visible, plotArea, area, oldArea, client, plot, newArea, oldClient, oldPlot;
            int logicalDpiX, logicalDpiY, screenDpiX, screenDpiY;
            Point dpi, screenDpi;
            bool fullPaint;
            GraphicsRegion oldClip;
            GraphicsRegion plotClip;
            bool clientChanged, plotChanged;

            if (dpiX == 0 || dpiY == 0)
            {
                screenDpiX = logicalDpiX = (int)gx.Graphics.DpiX;
                screenDpiY = logicalDpiY = (int)gx.Graphics.DpiY;
            }
            else
            {
                Graphics graphics = Container.CreateGraphics();
                screenDpiX = (int)graphics.DpiX;
                screenDpiY = (int)graphics.DpiY;

                logicalDpiX = dpiX;
                logicalDpiY = dpiY;
                graphics.Dispose();
            }

            dpi = new Point(logicalDpiX, logicalDpiY);
            screenDpi = new Point(screenDpiX, screenDpiY);

            // Reset here so paintedBounds covers only this pass.
            paintedBounds = Rectangle.Empty;
            fullPaint = clientRect.IsEmpty;
            plotArea = Container.PlotArea;

            oldClip = gx.Clip;
            plotClip = gx.CreateRegion(plotArea);

            // With no stored client rectangle (the first pass), both flags stay false and no
            // anchor adjustment happens.
            clientChanged = !lastClientRect.IsEmpty && !clientRect.Equals(lastClientRect);
            plotChanged = !lastClientRect.IsEmpty && !plotArea.Equals(lastClientRect);

            client = clientRect;
            plot = plotArea;
            oldClient = lastClientRect;
            oldPlot = lastPlotArea;
            // The scaled copies are used only to position objects. The unscaled plotArea and
            // clientRect are still used for clipping and visibility.
            GeometryHelper.ScaleRectangle(ref client, screenDpi, dpi);
            GeometryHelper.ScaleRectangle(ref plot, screenDpi, dpi);
            GeometryHelper.ScaleRectangle(ref oldClient, screenDpi, dpi);
            GeometryHelper.ScaleRectangle(ref oldPlot, screenDpi, dpi);

            currentIndex = -1;
            IEnumerator enumerator = GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    AnnotationObject obj = (AnnotationObject)enumerator.Current;
                    currentIndex++;

                    if (obj.PaintBefore != paintBefore)
                    {
                        continue;
                    }

                    // STRETCH/SHRINK TO PLOT AREA
                    // /////////////////////////////////////////////////////////////////
                    bool plotAreaOnly = obj.PlotAreaOnly;

                    // Objects limited to the plot area are placed relative to the plot rectangle,
                    // taken relative to the client origin. The other objects use the whole client
                    // rectangle.
                    if (plotAreaOnly)
                    {
                        area = plotArea;
                        newArea = plot;
                        newArea.Offset(-client.X, -client.Y);
                        oldArea = oldPlot;
                    }
                    else
                    {
                        area = clientRect;
                        newArea = client;
                        oldArea = oldClient;
                    }

                    bool changed = plotAreaOnly ? plotChanged : clientChanged;

                    // AttachState 0 objects store coordinates relative to the client origin. They
                    // are adjusted here and shifted into absolute position for drawing, then
                    // shifted back at the end of the iteration.
                    if (obj.AttachState == 0)
                    {
                        AnchorStyles anchor = obj.Anchor;

                        if (changed)
                        {
                            // With no anchor, the object keeps its centred offset. For example, a
                            // width going from 200 to 300 moves Left by 50.
                            if (anchor == AnchorStyles.None)
                            {
                                obj.Top += (newArea.Height - oldArea.Height) / 2;
                                obj.Left += (newArea.Width - oldArea.Width) / 2;
                            }
                            else
                            {
                                // Right-only anchoring moves the object by the full width change,
                                // 100 in that example. With Left as well, the object widens by 100
                                // instead.
                                if ((anchor & AnchorStyles.Right) != 0)
                                {
                                    if ((anchor & AnchorStyles.Left) != 0)
                                    {
                                        obj.Width += newArea.Width - oldArea.Width;
                                    }
                                    else
                                    {
                                        obj.Left += newArea.Width - oldArea.Width;
                                    }
                                }

                                if ((anchor & AnchorStyles.Bottom) != 0)
                                {
                                    if ((anchor & AnchorStyles.Top) != 0)
                                    {
                                        obj.Height += newArea.Height - oldArea.Height;
                                    }
                                    else
                                    {
                                        obj.Top += newArea.Height - oldArea.Height;
                                    }
                                }

                                // Inside the plot area, a left or top anchor also follows any move
                                // of the plot origin.
                                if (plotAreaOnly)
                                {
                                    if ((anchor & AnchorStyles.Left) != 0)
                                    {
                                        obj.Left += newArea.Left - oldArea.Left;
                                    }

                                    if ((anchor & AnchorStyles.Top) != 0)
                                    {
                                        obj.Top += newArea.Top - oldArea.Top;
                                    }
                                }
                            }
                        }

                        obj.MoveBy(client.Left, client.Top);
                    }

                    // The object may be resized temporarily for the DPI ratio. The returned flag
                    // says whether RestoreBounds must undo that after drawing.
                    bool resized = obj.ResizeTo(dpi, screenDpi);

                    // DRAW
                    // /////////////////////////////////////////////////////////////////
                    if (fullPaint)
                    {
                        obj.PaintObject(gx);
                    }
                    else
                    {
                        bounds = obj.Bounds;
                        paintedBounds = Rectangle.Union(paintedBounds, bounds);

                        // Clipping to the plot region is applied only around this object's draw,
                        // and the previous clip is restored right after.
                        if (plotAreaOnly)
                        {
                            gx.Clip = plotClip;
                        }

                        // Objects whose bounds do not overlap the relevant area are skipped, which
                        // saves drawing in partial paints.
                        visible = Rectangle.Intersect(area, bounds);
                        if (!GeometryHelper.IsDegenerate(visible))
                        {
                            obj.PaintObject(gx);
                        }

                        if (plotAreaOnly)
                        {
                            gx.Clip = oldClip;
                        }
                    }

                    if (resized)
                    {
                        obj.RestoreBounds();
                    }

                    if (obj.AttachState == 0)
                    {
                        // Moves the object back to client-relative coordinates, so that the next
                        // pass can apply its offset again.
                        obj.MoveBy(-client.X, -client.Y);
                    }
                }
            }
            finally
            {
                // Disposes the enumerator if it supports it, so the loop behaves like a foreach
                // even when the loop body throws.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            if (oldClip != null)
            {
                oldClip.Dispose();
            }
            plotClip.Dispose();

            // The paintBefore pass draws no handles and does not update the stored rectangles.
            // Only the other pass records the sizes that the next anchor adjustment compares
            // against.
            if (paintBefore)
            {
                return;
            }

            if (IsDirty && !skipHandles)
            {
                foreach (AnnotationObject selected in Selection)
                {
                    if (fullPaint)
                    {
                        selected.PaintHandles(gx);
                    }
                    else
                    {
                        bounds = selected.Bounds;
                        // Handles are drawn only for selected objects that overlap the client
                        // rectangle, and only in a partial paint.
                        visible = Rectangle.Intersect(clientRect, bounds);
                        if (!GeometryHelper.IsDegenerate(visible))
                        {
                            selected.PaintHandles(gx);
                        }
                    }
                }
            }

            // The plot area is stored relative to the client origin, matching the newArea computed
            // for plot-only objects above.
            plotArea.Offset(-clientRect.X, -clientRect.Y);
            lastPlotArea = plotArea;
            lastClientRect = clientRect;
        }

        /// <summary>
        /// Creates an instance of type through its public parameterless constructor. It returns
        /// null when the type is null or has no such constructor. An instance that is not an
        /// AnnotationObject makes the cast throw. The new object is added to the list, attached
        /// with AttachDefault, placed at (x, y) and sized by (width, height) with every resize flag
        /// except Activate, and then given the current default colours.
        /// </summary>
        internal AnnotationObject CreateObject(Type type, int x, int y, int width, int height)
        {
            AnnotationObject obj = null;

            if (type == null)
            {
                return null;
            }

            ConstructorInfo info = type.GetConstructor(new Type[] { });
            if (info == null)
            {
                return null;
            }

            object val = info.Invoke(BindingFlags.Default, null, new object[] { }, CultureInfo.CurrentCulture);

            obj = (AnnotationObject)val;
            if (obj == null)
            {
                return null;
            }

            Add(obj);
            obj.SetAttach(AttachDefault, null);
            base.isDirty = true;
            obj.MoveBy(x, y, true);
            obj.ResizeBy(width, height, true, HitFlag.All & ~HitFlag.Activate);

            obj.Color = FillColor;
            obj.Border.Color = BorderColor;
            return obj;
        }

        /// <summary>
        /// True only when more than one object is selected.
        /// </summary>
        internal bool HasMultipleSelected()
        {
            if (!HasSelectedObjects())
            {
                return false;
            }
            else
            {
                return (Selection.Count > 1);
            }
        }

        /// <summary>
        /// Returns false for an empty selection or for more than one selected object. A single
        /// object decides for itself through CanUngroup.
        /// </summary>
        internal bool CanUngroupSelection()
        {
            if (!HasSelectedObjects())
            {
                return false;
            }

            if (HasMultipleSelected())
            {
                return false;
            }

            // Only a single selected object can be ungrouped, and only if it allows it.
            return Selection[0].CanUngroup();
        }

        /// <summary>
        /// The refresh argument has no effect here.
        /// </summary>
        internal void ClearSelection(bool refresh)
        {
            Selection.Deselect();
        }

        internal Rectangle GetSelectionBounds()
        {
            return this.Selection.GetBounds();
        }

        internal bool HasSelectedObjects()
        {
            return (this.Selection.Count != 0);
        }

        /// <summary>
        /// Selecting null with multi off deselects every object and clears the active object.
        /// </summary>
        internal void ClearActiveObject()
        {
            SelectObject(null, false, false);
        }

        /// <summary>
        /// Notifies the old active object before the new one, so at most one object is told it is
        /// selected at any time.
        /// </summary>
        internal void SetActiveObject(AnnotationObject obj)
        {
            if (ActiveObject != null)
            {
                ActiveObject.OnSelectedChanged(false);
            }

            ActiveObject = obj;

            if (ActiveObject != null)
            {
                ActiveObject.OnSelectedChanged(true);
            }
        }

        /// <summary>
        /// Moves every selected object. With commit false, the change is a preview during a drag.
        /// </summary>
        internal void MoveSelection(int dx, int dy, bool commit)
        {
            base.isDirty = true;
            Selection.MoveBy(dx, dy, commit, true);
        }

        /// <summary>
        /// Returns false when nothing is selected. A hovered object that is being deleted is
        /// forgotten so that later mouse handling does not act on it. Every object still in
        /// Selection is removed from the list, and the selection is then emptied.
        /// </summary>
        internal bool DeleteSelected()
        {
            if (!HasSelectedObjects())
            {
                return false;
            }

            base.isDirty = true;

            if (HoveredObject != null && HoveredObject.IsSelected())
            {
                HitState = HitFlag.NoHit;
                HoveredObject = null;
            }

            this.ClearSelection(true);
            foreach (AnnotationObject obj in this.Selection)
            {
                Remove(obj);
            }

            Selection.Clear();
            return true;
        }

        /// <summary>
        /// Resizes every selected object. The flags say which edges or handles are being dragged.
        /// </summary>
        internal void ResizeSelectionWithFlags(int dx, int dy, bool commit, HitFlag flags)
        {
            base.isDirty = true;
            Selection.ResizeBy(dx, dy, commit, flags);
        }

        /// <summary>
        /// Members are collected in list order, so the group keeps their relative z-order. After
        /// the originals are removed, the group is added at the end of the list, which puts it on
        /// top, and it becomes the only selected object.
        /// </summary>
        internal void GroupSelected()
        {
            if (!HasMultipleSelected())
            {
                return;
            }

            base.isDirty = true;

            AnnotationGroup annotationGroup = new AnnotationGroup();
            foreach (AnnotationObject obj in this)
            {
                if (obj.IsSelected())
                {
                    annotationGroup.AddAnnotation(obj);
                }
            }
            annotationGroup.RecalcBounds();

            this.DeleteSelected();
            Add(annotationGroup);
            this.SelectObject(annotationGroup, false, false);
        }

        /// <summary>
        /// Replaces the selected group with its members. The members are put into the selection,
        /// the group is removed from the underlying list, and AddSelectionToList appends the
        /// members at the end of the list, selected.
        /// </summary>
        internal void UngroupSelected()
        {
            if (!this.CanUngroupSelection())
            {
                return;
            }

            base.isDirty = true;

            this.ClearSelection(true);

            // CanUngroupSelection has already checked that exactly one object is selected. The cast
            // assumes it is a group.
            AnnotationGroup annotationGroup = (AnnotationGroup)Selection[0];
            this.ClearActiveObject();
            foreach (AnnotationObject obj in annotationGroup.Members)
            {
                Selection.Add(obj);
            }
            List.Remove(annotationGroup);

            this.ClearSelection(true);
            this.AddSelectionToList(true);
            this.ClearSelection(true);
        }

        /// <summary>
        /// Rebuilds the list with the unselected objects first, in their old order, followed by the
        /// selected ones. Because later objects are drawn later, this puts the selection on top.
        /// Selected objects keep selection order, not their earlier list order.
        /// </summary>
        internal void BringToFront()
        {
            ArrayList arrayList = new ArrayList(base.Count);

            foreach (AnnotationObject obj in List)
            {
                if (!Selection.Contains(obj))
                {
                    arrayList.Add(obj);
                }
            }

            this.List.Clear();

            foreach (object obj in arrayList)
            {
                this.List.Add(obj);
            }

            foreach (object obj in Selection)
            {
                List.Add(obj);
            }

            this.ClearSelection(false);
        }

        /// <summary>
        /// The mirror of BringToFront: the selected objects go first, so they are drawn first and
        /// end up beneath the others.
        /// </summary>
        internal void SendToBack()
        {
            ArrayList arrayList = new ArrayList(base.Count);

            foreach (AnnotationObject obj in List)
            {
                if (!Selection.Contains(obj))
                {
                    arrayList.Add(obj);
                }
            }

            this.List.Clear();

            foreach (object obj in Selection)
            {
                this.List.Add(obj);
            }
            foreach (object obj in arrayList)
            {
                List.Add(obj);
            }

            this.ClearSelection(false);
        }

        /// <summary>
        /// Takes colour index from the container palette and applies it to the fill or the border
        /// of the selection. It also stores it as the default for objects created later.
        /// </summary>
        internal void SetPaletteColor(int index, bool fill)
        {
            base.isDirty = true;

            Color color = Container.GetPaletteColors()[index];

            if (fill)
            {
                FillColor = color;
                Selection.SetAttribute(StdAttr.Color, 0, color);
            }
            else
            {
                BorderColor = color;
                Selection.SetAttribute(StdAttr.BorderColor, 0, color);
            }
            ClearSelection(true);
        }

        /// <summary>
        /// Selected objects are tested first, from last to first, with HitTest, so their handles
        /// win over objects above them. Then every object is tested from the top of the z-order
        /// down, with HitTestPixels. hitState receives each tested result, so a miss leaves the
        /// value from the last test.
        /// </summary>
        internal AnnotationObject HitTestSelectedFirst(Point point, ref HitFlag hitState)
        {
            for (int i = Selection.Count - 1; i >= 0; i--)
            {
                AnnotationObject candidate = Selection[i];
                HitFlag hitFlag = candidate.HitTest(point);
                hitState = hitFlag;
                if (hitFlag > HitFlag.NoHit)
                {
                    return candidate;
                }
            }

            for (int i = Count - 1; i >= 0; i--)
            {
                AnnotationObject candidate = this[i];
                HitFlag hitFlag = candidate.HitTestPixels(point);
                hitState = hitFlag;
                if (hitFlag > HitFlag.NoHit)
                {
                    return candidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the selection to a memory stream with the container's binary writer and places it
        /// on the clipboard wrapped in a StreamRewinder. Passing false means the data is not kept
        /// after the application exits. Clipboard failures are ignored.
        /// </summary>
        internal void CopySelection()
        {
            Stream stream = new MemoryStream();

            IPersistBase clipboardPersist = this.Container.CreateBinaryWriter(stream);
            clipboardPersist.Serialize("Selection", Selection, null, ObjFlags.IndirectRef);

            try { Clipboard.SetDataObject(new StreamRewinder(stream), false); }
            catch { }
        }

        /// <summary>
        /// Reads back a StreamRewinder placed by CopySelection. It returns quietly if the clipboard
        /// cannot be read or holds something else. The deserialised list replaces Selection, so it
        /// must be re-linked to the owner before use.
        /// </summary>
        internal void PasteSelection()
        {
            object clipboardData = null;
            StreamRewinder rewinder = null;
            IPersistBase clipboardPersist;

            try { clipboardData = Clipboard.GetDataObject().GetData(typeof(StreamRewinder)); }
            catch { return; }

            rewinder = clipboardData as StreamRewinder;
            if (rewinder == null)
            {
                return;
            }

            clipboardPersist = this.Container.CreateBinaryReader(rewinder.Rewind());

            this.ClearActiveObject();

            Selection = (SelectionList)clipboardPersist.Serialize("Selection", Selection, null, ObjFlags.IndirectRef);
            Selection.Annotations = Annotations;

            foreach (AnnotationObject aobj in Selection)
            {
                Add(aobj);
                // Each pasted object is offset by 10 pixels in x and y so that it does not cover
                // the object it was copied from.
                aobj.MoveBy(10, 10, true);
                aobj.SetSelected(true);
            }
        }

        /// <summary>
        /// Returns false only when obj is already selected and keepIfSelected is set. Otherwise,
        /// with multi set, an already selected obj is toggled off. Without multi, the selection is
        /// first cleared and obj becomes the only selected object. A null obj just clears the
        /// selection.
        /// </summary>
        internal bool SelectObject(AnnotationObject obj, bool multi, bool keepIfSelected)
        {
            bool wasSelected;
            AnnotationObject target;

            if (obj == null)
            {
                wasSelected = false;
                target = null;
            }
            else
            {
                target = obj;
                wasSelected = target.IsSelected();
            }

            if (wasSelected && keepIfSelected)
            {
                return false;
            }

            // CLEAN-UP
            // /////////////////////////////////////////////////
            if (obj != ActiveObject)
            {
                this.SetActiveObject(null);
            }

            if (wasSelected && multi)
            {
                if (Selection.Contains(obj))
                {
                    Selection.Remove(obj);
                }
                target.SetSelected(false);
                return true;
            }

            // SELECT ONLY ONE
            // /////////////////////////////////////////////////
            if (!multi)
            {
                foreach (AnnotationObject selected in Selection)
                {
                    selected.SetSelected(false);
                }
                Selection.Clear();
            }

            // ADD TO SELECTION
            // /////////////////////////////////////////////////
            if (target == null)
            {
                return true;
            }

            Selection.Add(target);
            target.SetSelected(true);
            return true;
        }

        /// <summary>
        /// Appends every selected object to the list, optionally marking it selected.
        /// UngroupSelected uses this to put group members back into the list.
        /// </summary>
        internal void AddSelectionToList(bool select)
        {
            base.isDirty = true;

            IEnumerator enumerator = Selection.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    AnnotationObject obj = (AnnotationObject)enumerator.Current;
                    if (select)
                    {
                        obj.SetSelected(true);
                    }
                    Add(obj);
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    ((IDisposable)enumerator).Dispose();
                }
            }
        }

        /// <summary>
        /// Returns false when nothing was hovered on the last move. Selecting with keepIfSelected
        /// means a press on an already selected object keeps the multi-selection, so it can be
        /// dragged as a whole. The Multi bit is cleared so that the release does not toggle that
        /// object off. A press that activates an object returns before drag state is set up, so no
        /// drag follows.
        /// </summary>
        internal bool HandleMouseDown(Point point, bool multi)
        {
            //OBJECT CLICKED ON
            if (HoveredObject == null)
            {
                return false;
            }

            if ((HitState & HitFlag.Select) == HitFlag.Select)
            {
                if (!SelectObject(HoveredObject, multi, true))
                {
                    HitState &= ~HitFlag.Multi;
                }
            }

            if ((HitState & HitFlag.Activate) == HitFlag.Activate)
            {
                this.SetActiveObject(HoveredObject);
                return true;
            }

            if (multi)
            {
                HitState |= HitFlag.Multi;
            }

            // Drag state is recorded here. Move and resize deltas are measured from AnchorPoint,
            // and dragStartBounds is invalidated on commit.
            isMouseDown = true;
            isDragging = false;
            AnchorPoint = point;
            LastPoint = point;
            dragStartBounds = GetSelectionBounds();
            return true;
        }

        /// <summary>
        /// Without a pressed button, this only updates the cursor, HoveredObject and HitState.
        /// While the button is held, the selection is previewed at the total offset from
        /// AnchorPoint.
        /// </summary>
        internal bool HandleMouseMove(Point point, bool keepAspect)
        {
            GraphicsEx gx = null;
            Size delta = Size.Empty;
            Control window = (Control)Container.Window;

            if (!isMouseDown)
            {
                if (AnnotationType != null)
                {
                    window.Cursor = Cursors.Cross;
                    return true;
                }

                AnnotationObject hovered = this.HitTestSelectedFirst(point, ref HitState);
                HoveredObject = hovered;
                if (hovered == null)
                {
                    window.Cursor = Cursors.Arrow;
                    return false;
                }

                window.Cursor = cursors[(int)HitState & 15];
                return true;
            }

            window.Cursor = cursors[(int)HitState & 15];
            // With both Capture and Move set, the hovered object is left to handle the move
            // itself, and nothing is previewed.
            if ((HitState & (HitFlag.Capture | HitFlag.Move)) == (HitFlag.Capture | HitFlag.Move))
            {
                return true;
            }

            if (point.X == LastPoint.X && point.Y == LastPoint.Y)
            {
                return true;
            }

            gx = new GraphicsEx(Container.CreateGraphics());
            // On a drag already under way, the selection is drawn once before the change, and it
            // is drawn again after the change.
            if (isDragging)
            {
                Selection.DrawSafe(gx);
            }

            ComputeResizeSize(ref delta, point, HitState, keepAspect);
            if ((HitState & HitFlag.Move) == HitFlag.Move)
            {
                MoveSelection(delta.Width, delta.Height, false);
            }
            else
            {
                ResizeSelectionWithFlags(delta.Width, delta.Height, false, HitState);
            }

            Selection.DrawSafe(gx);
            gx.Dispose();
            isDragging = true;
            LastPoint = point;
            return true;
        }

        /// <summary>
        /// A normal release, which commits the drag.
        /// </summary>
        internal bool HandleMouseUp(Point point, bool keepAspect)
        {
            return HandleMouseRelease(point, keepAspect, false);
        }

        /// <summary>
        /// Returns false when no press is being tracked, or when Capture is set, which leaves
        /// isMouseDown set. A press without movement counts as a click and is applied through
        /// SelectObject. A cancelled drag goes back to zero offset, or in creation mode deletes the
        /// selection.
        /// </summary>
        internal bool HandleMouseRelease(Point point, bool keepAspect, bool cancel)
        {
            Size delta = new Size();
            GraphicsEx gx = null;

            if (!isMouseDown)
            {
                return false;
            }

            if ((HitState & HitFlag.Capture) == HitFlag.Capture)
            {
                return false;
            }

            isMouseDown = false;

            if (!isDragging)
            {
                SelectObject(HoveredObject, (HitState & HitFlag.Multi) == HitFlag.Multi, (HitState & HitFlag.Select) == HitFlag.Select);
                return true;
            }

            if (cancel)
            {
                gx = new GraphicsEx(Container.CreateGraphics());
                Selection.DrawSafe(gx);
                gx.Dispose();

                if (AnnotationType == null)
                {
                    MoveSelection(0, 0, true);
                }
                else
                {
                    DeleteSelected();
                }
                return true;
            }

            delta.Width = 0;
            delta.Height = 0;
            // The final delta is recomputed from the release point, so it does not depend on how
            // many move events arrived.
            ComputeResizeSize(ref delta, point, HitState, keepAspect);

            if ((HitState & HitFlag.Move) == HitFlag.Move)
            {
                MoveSelection(delta.Width, delta.Height, true);
            }
            else
            {
                ResizeSelectionWithFlags(delta.Width, delta.Height, true, HitState);
            }

            ClearSelection(false);
            // Invalidates the start-of-drag area so that the old position of the selection is
            // repainted.
            Container.Invalidate(dragStartBounds);
            return true;
        }

        /// <summary>
        /// Sets size to the offset from AnchorPoint to point. With keepAspect, the smaller axis is
        /// ruled by the larger one, and the HitState field decides which rule applies. For example,
        /// an offset of (30, -10) becomes (30, 0) for a move, which locks it to one axis, and (30,
        /// 30) for a resize. When both axes are equal, the Height rules.
        /// </summary>
        internal void ComputeResizeSize(ref Size size, Point point, HitFlag hitFlag, bool keepAspect)
        {
            size.Width = point.X - AnchorPoint.X;
            size.Height = point.Y - AnchorPoint.Y;

            // KEEP ASPECT RATIO
            // /////////////////////////////////
            if (!keepAspect)
            {
                return;
            }

            int a = Math.Abs(size.Width);
            int b = Math.Abs(size.Height);

            if (a > b)
            {
                if ((HitState & HitFlag.Move) != 0)
                {
                    size.Height = 0;
                }
                else
                {
                    size.Height = size.Width;
                }
            }
            else
            {
                if ((HitState & HitFlag.Move) != 0)
                {
                    size.Width = 0;
                }
                else
                {
                    size.Width = size.Height;
                }
            }
        }

        #endregion //Methods

        #region Serialization

        /// <summary>
        /// Saves or loads the last client and plot rectangles under the keys "Paint" and "Draw".
        /// After a load, the first layout pass can then adjust anchors against the sizes that were
        /// saved.
        /// </summary>
        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            GeometryHelper.SerializeRectangle(saving, persist, "Paint", ref lastClientRect);
            GeometryHelper.SerializeRectangle(saving, persist, "Draw", ref lastPlotArea);
        }

        #endregion

        #region Notification Clear

        protected override void OnClear()
        {
            base.OnClear();
        }

        #endregion
    }
}
