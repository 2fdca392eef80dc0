/*
 * Holds a chart's panes, keeps the pane at index 0 as a permanent "Default" pane, and runs the
 * pane pass of layout, axis painting, display and mouse hit-testing. LayoutPanes sums the fixed
 * axis extents and proportions of the visible panes, then hands out the remaining height in
 * proportion. ResolveAxisPaint and FindUIObject give each pane its own copy of the caller's axis
 * rectangles and union each result back into the caller's array. FindTrackAt finds the gap between
 * two neighbouring panes and returns a PaneBoundaryTrack, which moves proportion from one pane to
 * the other as the mouse is dragged while keeping their sum unchanged.
 */
namespace DravoTec.WinForms
{
    using System;
    using System.Drawing;
    using System.ComponentModel.Design.Serialization;
    using DravoTec.WinForms.Internal;

    /// <summary>
    /// Collection of panes.
    /// </summary>
    public sealed class PaneCollection : RequiresAmbientCollection,
        IListPersist, ICollectionEditable, IDisposable
    {
        internal PaneCollection(IAmbient ambient, bool createDefault)
            : base(ambient, true, RepaintFlags.RepositionPanes |
                    RepaintFlags.RepositionAxes |
                    RepaintFlags.RepositionObjects |
                    RepaintFlags.RedrawContents |
                    RepaintFlags.RedrawAxes |
                    RepaintFlags.RedrawFocus)
        {
            // The default pane is added through base.Add, so it skips the Index checks that the
            // public Add applies.
            if (createDefault)
            {
                base.Add(NewItem());
            }
        }

        /// <summary>
        /// This overload always creates the default pane.
        /// </summary>
        internal PaneCollection(IAmbient ambient) : this(ambient, true) {}

        #region IListPersist Members

        int IListPersist.GetIndexes(out string[] names)
        {
            // Items are persisted with a single index dimension, named "index".
            names = new string[] { "index" };
            return 1;
        }

        void IListPersist.SetItem(int[] indexes, object value)
        {
            // The indexes are ignored, and the value goes through the public Add, so a pane whose
            // Index is 0 replaces the default pane instead of being appended.
            Add((Pane)value);
        }

        void IListPersist.EnumeratedItemToIndex(object value, out int[] indexes, out object context)
        {
            if (value != null)
            {
                indexes = new int[] { ((Pane)value).Index };
                context = value;
            }
            else
            {
                // A null item maps to index 0 with no context.
                indexes = new int[1];
                context = null;
            }
        }

        object IListPersist.ItemFromIndex(int[] indexes)
        {
            int i = indexes[0];
            // Appends panes until the requested index exists: with Count 1 and index 3, three
            // panes are added before this[3] is returned.
            while (i >= Count)
            {
                Add(new Pane());
            }
            return (Pane)this[i];
        }

        #endregion IListPersist Members

        void IDisposable.Dispose()
        {
            // Disposes each pane but leaves them in the collection.
            foreach (Pane pane in this)
                ((IDisposable)pane).Dispose();
        }

        #region ICollectionEditable Members

        void ICollectionEditable.EndEdit()
        {
            Chart editedChart = (Chart)Ambient;
            foreach (SeriesAttributes sa in editedChart.Series)
            {
                // Any series whose pane is no longer in the collection after editing has its Pane
                // reset to null.
                if (IndexOf(sa.Pane) == -1)
                {
                    sa.Pane = null;
                }
            }
        }

        #endregion ICollectionEditable Members

        /// <summary>
        /// Called to create a new object.
        /// </summary>
        protected override object NewItem()
        {
            return new Pane(Ambient);
        }

        /// <summary>
        /// Arranges the bounds of all panes.
        /// </summary>
        /// <param name="g">Graphics which will draw.</param>
        internal void ArrangeBounds(ScaleInfoBase aInfo, IGraphicsEx g, RepaintFlags flags, ref Rectangle rcBasis)
        {
            Rectangle rc = rcBasis;
            // Each pane starts from a fresh copy of rcBasis, so one pane's axis painting does not
            // shift the next pane's starting rectangle.
            foreach (Pane pane in this)
            {
                Rectangle rc3d = rcBasis;
                pane.PaintAxes(aInfo, g, flags, ref rc3d);
                // Each field is maximised separately: with basis {0,0,100,100}, results
                // {10,0,90,100} and {0,20,100,80} give {10,20,100,100}, and width and height never
                // drop below the basis.
                rc.X = Math.Max(rc.X, rc3d.X);
                rc.Y = Math.Max(rc.Y, rc3d.Y);
                rc.Width = Math.Max(rc.Width, rc3d.Width);
                rc.Height = Math.Max(rc.Height, rc3d.Height);
            }
            ChartHelpers.CopyRectangle(out rcBasis, ref rc);
        }

        internal void LayoutPanes(ScaleInfoBase aInfo, IGraphicsEx g, int imageWidth, int imageHeight)
        {
            double sumP = 0;
            int sumF = 0, y = 0;
            bool first = true;
            int avail;
            foreach (Pane pane in this)
            {
                // The first pass covers only visible panes: it sums their fixed axis extents and
                // proportions, and passes first as true for the first visible pane only.
                if (pane.Visible)
                {
                    pane.UpdateTitleDock(aInfo);
                    sumF += pane.MeasureAxisExtent(g, first);
                    sumP += pane.Proportion;
                    first = false;
                }
            }
            // avail is the height left for proportional sharing after the fixed extents are taken
            // out.
            avail = imageHeight - sumF;
            if (imageHeight > 0)
            {
                // p is the proportion not yet allocated: with visible proportions 1 and 3, the
                // first pane is called with p=4 and the second with p=3. y and sumF are passed by
                // ref, so they carry running totals from one pane to the next.
                double p = sumP;
                foreach (Pane pane in this)
                {
                    if (pane.Visible)
                    {
                        pane.ComputeOffsets(avail, p, sumP, ref y, ref sumF);
                        p -= pane.Proportion;
                    }
                }
            }
            else
            {
                // With no positive height, offsets are reset for every pane, hidden ones included.
                foreach (Pane pane in this)
                {
                    pane.ResetOffsets();
                }
            }
            // Axes are painted with offsets for every pane, whether visible or not.
            foreach (Pane pane in this)
            {
                pane.PaintAxesWithOffsets(aInfo, g, imageWidth, imageHeight);
            }
        }

        internal AxisPaint ResolveAxisPaint(GalleryPaintMark g, Rectangle[] rcAxes, AxisPaint flags)
        {
            // The original rectangles are copied first because UnionEach enlarges rcAxes as the
            // loop runs, while every pane must start from the unenlarged rectangles.
            Rectangle[] rcTranslatedTemp = (Rectangle[])rcAxes.Clone();
            Rectangle[] r = new Rectangle[rcAxes.Length];
            AxisPaint res = AxisPaint.None;
            foreach (Pane pane in this)
            {
                rcTranslatedTemp.CopyTo(r, 0);
                // The flags from all panes are OR-ed together.
                res |= pane.ResolveAxisPaint(g, r, flags);
                ChartHelpers.UnionEach(rcAxes, r);
            }
            return res;
        }

        internal void Display(GalleryPaintMark g, IAdornment adornment, bool behind)
        {
            foreach (Pane pane in this)
            {
                pane.PaintPane(g, adornment, behind);
            }
        }

        internal IUIObject FindUIObject(GalleryPaintMark g, Rectangle[] rcAxes, int imageWidth, int imageHeight, bool hover)
        {
            // The same copy-and-union pattern as ResolveAxisPaint, except it stops at the first
            // pane that reports a hit, so rcAxes only includes the panes tested before it.
            Rectangle[] rcTranslatedTemp = (Rectangle[])rcAxes.Clone();
            Rectangle[] r = new Rectangle[rcAxes.Length];
            IUIObject result = null;
            foreach (Pane pane in this)
            {
                rcTranslatedTemp.CopyTo(r, 0);
                result = pane.HitTest(g, r, imageWidth, imageHeight, hover);
                if(result != null)
                {
                    return result;
                }
                ChartHelpers.UnionEach(rcAxes, r);
            }
            return null;
        }

        internal PaneBoundaryTrack FindTrackAt(int x, int y)
        {
            // Returns null outside the chart area or inside any pane, so only a point in a gap
            // between panes can start a boundary drag.
            if (!Ambient.ScaleInfo.m_rcChart.Contains(x, y))
                return null;

            bool horizontal = Ambient.ScaleInfo.m_bHorizontal;
            Pane previous = null;
            foreach (Pane pane in this)
            {
                Rectangle rc = pane.BoundingRectangle;
                if (rc.Contains(x, y))
                    return null;

                if (previous != null)
                {
                    if (horizontal)
                    {
                        // Horizontal layout: the gap belongs to the first pane after the first one
                        // that starts right of x while y lies strictly within that pane's vertical
                        // span. It is tracked against the pane just before it in collection order.
                        if (rc.X > x && y > rc.Y && y < rc.Bottom)
                            return new PaneBoundaryTrack(previous, pane, horizontal);
                    }
                    else
                    {
                        // Vertical layout: the same test with the axes swapped, using a pane that
                        // starts below y while x lies within its horizontal span.
                        if (rc.Y > y && x > rc.X && x < rc.Right)
                            return new PaneBoundaryTrack(previous, pane, horizontal);
                    }
                }

                previous = pane;
            }

            return null;
        }

        #region Public Members

        ///<summary>
        ///Returns a string that represents the collection.
        ///</summary>
        public override string ToString()
        {
            return "Panes";
        }

        ///<summary>
        ///Gets the pane at the specified index.
        ///</summary>
        public Pane this[int index]
        {
            get
            {
                return (Pane)base[index];
            }
        }

        /// <summary>
        /// Find the pane hit by a given location of the mouse.
        /// </summary>
        /// <param name="x">Horizontal coordinate of mouse in 0-Chart space</param>
        /// <param name="y">Vertical coordinate of mouse in 0-Chart space</param>
        /// <returns>Pane found, or null if mouse not over a pane</returns>
        public Pane HitTest(int x, int y)
        {
            // Returns the first pane in collection order whose bounding rectangle contains the
            // point.
            foreach (Pane pane in this)
            {
                Rectangle rc = pane.BoundingRectangle;
                if (rc.Contains(x, y))
                    return pane;
            }

            return null;
        }

        ///<summary>
        ///Clears the collection and initializes it with the Default pane.
        ///</summary>
        public override void Clear()
        {
            // Slot 0 is kept across Clear, so the collection is left holding just the default
            // pane.
            Pane ns = this[0];
            base.Clear();
            base.Add(ns);
        }

        ///<summary>
        ///Removes an pane from the collection at the specified index position.
        ///</summary>
        public override void RemoveAt(int index)
        {
            // Requests to remove index 0 are ignored, so the default pane cannot be removed this
            // way.
            if (index != 0)
                base.RemoveAt(index);
        }

        ///<summary>
        /// Adds an array of panes to the collection.
        ///</summary>
        public void AddRange(Pane[] items)
        {
            foreach (Pane item in items)
                Add(item);
        }

        ///<summary>
        ///Adds a new pane to the collection.
        ///</summary>
        public void Add(Pane pane)
        {
            // A pane whose Index is 0 replaces the default pane instead of being appended.
            if (pane.Index != 0)
                base.Add(pane);
            else
                base[0] = pane;
        }

        ///<summary>
        ///Inserts an pane into the collection at the desired index.
        ///</summary>
        public void Insert(int index, Pane pane)
        {
            if (index == 0)
                index = 1;	// never placed before "Default" pane

            base.Insert(index, pane);
        }

        ///<summary>
        ///Copies the elements of the collection to an array, starting at the specified index.
        ///</summary>
        public void CopyTo(Pane[] items, int index)
        {
            base.CopyTo(items, index);
        }

        ///<summary>
        ///Removes a pane from the collection.
        ///</summary>
        public void Remove(Pane pane)
        {
            // A pane whose Index is 0 is never removed.
            if (pane.Index != 0)
                base.Remove(pane);
        }
        #endregion
    }

    /// <summary>
    /// Handles tracking of the separation between panes.
    /// </summary>
    internal class PaneBoundaryTrack : IUIObjectTrack
    {
        /// <summary>
        /// first and second are the two neighbouring panes whose shared boundary is being dragged.
        /// </summary>
        Pane first;
        Pane second;
        Rectangle bounds;
        /// <summary>
        /// The two panes' combined proportion is fixed when the track is created and is preserved
        /// on every move.
        /// </summary>
        double totalProportion;
        bool horizontal;

        internal PaneBoundaryTrack(Pane firstPane, Pane secondPane, bool horizontal)
        {
            first = firstPane;
            second = secondPane;
            this.totalProportion = first.Proportion + second.Proportion;
            // Drag positions are mapped onto the union of both panes, captured once when the track
            // is created.
            bounds = Rectangle.Union(firstPane.BoundingRectangle, secondPane.BoundingRectangle);
            this.horizontal = horizontal;
        }

        #region IUIObject Members

        HitType IHitTestElement.HitType
        {
            // Apart from tracking, the IUIObject members are inert: no hit type, context, strings,
            // values, command menu (-1) or command handling.
            get { return HitType.None; }
        }

        object IHitTestElement.ContextData
        {
            get { return null; }
        }

        string IUIObject.GetString(UIString nString)
        {
            return null;
        }

        object IUIObject.GetValue(UIValue nValue)
        {
            return null;
        }

        int IUIObject.GetCommandMenu()
        {
            return -1;
        }

        void IUIObject.OnCommandEvent(object objSender, CommandsEventArgs command, ref bool changed)
        {
        }

        #endregion IUIObject Members

        bool IUIObject.MouseTrack(int x, int y)
        {
            return true;
        }

        UITrackDirection IUIObjectTrack.BeginMouseTrack(int x, int y)
        {
            // Reports Horizontal as the direction regardless of the horizontal field.
            return UITrackDirection.Horizontal;
        }

        void IUIObjectTrack.MouseTracking(int x, int y)
        {
            double P = 0.0;
            if (this.horizontal)
            {
                // The coordinate is clamped to the span of bounds before it is converted into a
                // share of the proportion.
                if (x < bounds.X)
                {
                    x = bounds.X;
                }
                if (x > bounds.Right)
                {
                    x = bounds.Right;
                }
                // Moving right gives the first pane less: with total 2, X 0 and Width 200, x=50
                // gives P = 2 - 50*2/200 = 1.5.
                P = this.totalProportion - ((x - bounds.X) * this.totalProportion) / (double)bounds.Width;
            }
            else
            {
                if (y < bounds.Y)
                {
                    y = bounds.Y;
                }
                if (y > bounds.Bottom)
                {
                    y = bounds.Bottom;
                }
                // Moving down gives the first pane more: with total 2, y a quarter of the way down
                // gives P = 0.5.
                P = (y - bounds.Y) * this.totalProportion / (double)bounds.Height;
            }
            // Keeps each pane at 1% or more of the total: with total 2, P is limited to
            // 0.02..1.98.
            P = Math.Min(Math.Max(P, this.totalProportion * 0.01), this.totalProportion * 0.99);
            first.Proportion = P;
            // The second pane gets the remainder, so the sum of the two stays at totalProportion.
            second.Proportion = this.totalProportion - first.Proportion;
        }

        void IUIObjectTrack.EndMouseTrack(int x, int y)
        {
        }
    }
}
