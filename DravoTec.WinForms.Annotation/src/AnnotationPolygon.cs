/*
 * Keeps a polygon annotation as an array of points, where only the first numVertex entries are
 * live and the array may be longer while it grows. The user draws it point by point:
 * HitTestCoordinates adds a point on each click, ResizeBy drags the newest point, and a committed
 * resize ends the drawing and trims the array. Once drawn, a selected polygon shows one handle per
 * vertex, and HitTest picks which vertex later ResizeBy calls move. Move, rotate, flip and resize
 * change the points in place and then update BaseBounds, either through calcBounds or through the
 * base class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms;
using DravoTec.WinForms.Annotation;

namespace DravoTec.WinForms.Annotation
{
    /// <summary>
    /// The Annotation for polygon
    /// </summary>
    public sealed class AnnotationPolygon: AnnotationObject
    {
        /// <summary>
        /// Side in pixels of each square vertex handle. InsertVertex also uses it as the step by
        /// which the array grows.
        /// </summary>
        const int BOXSIZE = 4;
        const HitFlag VERTEX_HIT = (HitFlag)2630;
        const ObjFlags VERTICES_FLAGS = ObjFlags.RequestUI;

        /// <summary>
        /// Count of live points in vertices; entries past it are spare room.
        /// </summary>
        int		numVertex;
        /// <summary>
        /// Index of the vertex that ResizeBy moves, or -1 before any vertex has been hit or added.
        /// </summary>
        int		switch_on_vertex;
        /// <summary>
        /// Position of the dragged vertex when the drag began; ResizeBy adds the total offset to
        /// it.
        /// </summary>
        Point	last_point;
        /// <summary>
        /// True while the polygon is still being drawn point by point.
        /// </summary>
        bool	first;
        int		numVertexAlloc;
        bool	polyClosed;
        Point[]	vertices;
        Point[]	saved_points;

        /// <summary>
        /// Constructs an Annotation Polygon
        /// </summary>
        public AnnotationPolygon()
        {
            switch_on_vertex = -1;
            numVertex		 =	0;
            vertices		 =	null;
            numVertexAlloc	 =	0;
            polyClosed		 =	true;
        }
    
        /// <summary>
        /// Constructs an Annotation Polygon from an array of Points
        /// </summary>
        /// <param name="points">Points to construct the initial polygon with</param>
        public AnnotationPolygon(Point[] points): this()
        {
            Vertices = points;
        }

        /// <summary>
        /// Only a visible, selected polygon that is not being drawn can be hit, and only when
        /// Permissions has Kind1. A point inside a vertex handle selects that vertex for ResizeBy
        /// and returns VERTEX_HIT.
        /// </summary>
        internal override HitFlag HitTest(Point p)
        {
            int i;
            if (!IsVisible)
                return HitFlag.NoHit;
            if (!Selected || first)
                return HitFlag.NoHit;
            if ((Permissions&Kind.Kind1) == Kind.Kind1)
            {
                for (i=0; i<numVertex; ++i)
                {
                    Rectangle rb = new Rectangle(vertices[i].X-BOXSIZE/2, vertices[i].Y-BOXSIZE/2,
                        BOXSIZE, BOXSIZE);
                    if (rb.Contains(p))
                    {
                        switch_on_vertex = i;
                        last_point = vertices[i];
                        return VERTEX_HIT;
                    }
                }
            }
            return HitFlag.NoHit;
        }

        internal override void PaintHandles(IGraphicsEx gx)
        {
            int i;

            // No handles are painted while the polygon is being drawn.
            if (!first)
                for (i=0; i<numVertex; ++i)
                {
                    Rectangle rb = new Rectangle(vertices[i].X-BOXSIZE/2, vertices[i].Y-BOXSIZE/2,
                        BOXSIZE, BOXSIZE);
                    gx.FillRectangle(Brushes.Black, rb);
                }
        }

        internal override void MoveBy(int dx, int dy, bool commit, bool reAttach)
        {
            Rectangle bounds = BaseBounds;
            Rectangle reference = ReferenceBounds;
            // dx and dy are taken from the current offset of BaseBounds from ReferenceBounds. For
            // example, with bounds.Left 15, reference.Left 10 and dx 8, every X grows by 3.
            int last = bounds.Left - reference.Left;
            int last_y = bounds.Top - reference.Top;

            if (vertices != null)
            {
                int i;

                for (i=0; i<numVertex; ++i)
                {
                    vertices[i].X += dx - last;
                    vertices[i].Y += dy - last_y;
                }
            }
            base.MoveBy(dx, dy, commit, reAttach);

        }

        internal override HitFlag HitTestCoordinates(int x, int y)
        {
            last_point.X = x;
            last_point.Y = y;
            // On the first click the point is added twice, so the first vertex stays fixed and the
            // second follows the mouse. Later clicks add one point, which becomes the new dragged
            // vertex.
            InsertVertex(numVertex, x, y);
            if (numVertex == 1)
                InsertVertex(numVertex, x, y);

            switch_on_vertex = numVertex - 1;
            RecalcBounds();
            return HitFlag.Capture;
        }

        // we hit in some direction, lets resize the selected vertex
        internal override void ResizeBy(int dx, int dy, bool commit, HitFlag hit, bool reAttach)
        {
            // An empty polygon means the user is drawing it point by point. Until a committed resize
            // ends the drawing, handles, hit testing and the closing edge are suppressed.
            if (numVertex == 0) // we are just starting
                first = true;
            if (switch_on_vertex < 0)
                return;

            // The vertex is rebuilt from its starting position, so dx and dy are totals since the
            // drag began and do not build up over repeated calls.
            vertices[switch_on_vertex] = last_point;
            if ((hit&HitFlag.SizeUp) == HitFlag.SizeUp)
                vertices[switch_on_vertex].Y += dy;
            if ((hit&HitFlag.SizeDown) == HitFlag.SizeDown)
                vertices[switch_on_vertex].Y += dy;
            if ((hit&HitFlag.SizeLeft) == HitFlag.SizeLeft)
                vertices[switch_on_vertex].X += dx;
            if ((hit&HitFlag.SizeRight) == HitFlag.SizeRight)
                vertices[switch_on_vertex].X += dx;

            if (commit)
            {
                if (first)
                {
                    first = false;
                    // The last vertex, which was still following the mouse, is dropped. The array
                    // is then shrunk to the exact count, because IntPaint passes the whole array
                    // to FillPolygon and DrawPolygon.
                    numVertex--;
                    numVertexAlloc = numVertex;

                    Point[] tmp;
                    tmp = new Point[numVertexAlloc];
                    System.Array.Copy(vertices, 0, tmp, 0, numVertex);
                    vertices = tmp;
                }

                calcBounds();
                CommitBounds(reAttach);
            }
        }

        internal override void RotateAround(bool clockWise, Point center)
        {
            if (center.IsEmpty)
            {
                Rectangle r = BaseBounds;
                // The default centre is the middle of the bounds, rounded up. For example, Left 10
                // and Right 21 give X 16.
                center.X = (r.Left+r.Right+1) / 2;
                center.Y = (r.Top+r.Bottom+1) / 2;
            }
            for (int i = 0; i < numVertex; ++i)
            {
                Point p = vertices[i];
                // This is a quarter turn about center. For example, with center (10,10), the point
                // (12,10) becomes (10,8), and it returns to (12,10) when clockWise is set.
                vertices[i].X = center.X +(clockWise ? -(p.Y - center.Y) : p.Y-center.Y);
                vertices[i].Y = center.Y -(clockWise ? -(p.X - center.X) : p.X-center.X);
            }
            RefreshBounds();
        }

        internal override void FlipAround(bool horizontal, int axis)
        {
            // The base class flips first, then the points are mirrored.
            base.FlipAround(horizontal, axis);
            Point zero = Point.Empty;
            if (axis < 0)
            {
                Rectangle r = BaseBounds;
                // With no axis, the polygon mirrors about the centre of its bounds. Like the axis
                // a group passes, zero holds twice the centre, and the mirrored coordinate is zero
                // minus the old one.
                zero.X = r.Left+r.Right;
                zero.Y = r.Top+r.Bottom;
            }
            else
                zero.X = zero.Y = axis;
            // For example, bounds with Left 10 and Right 30 give zero.X 40, so a vertex at X 12
            // moves to X 28.
            for (int i = 0; i < numVertex; ++i)
            {
                if (horizontal)
                    vertices[i].Y = zero.Y - vertices[i].Y;
                else
                    vertices[i].X = zero.X - vertices[i].X;
            }
        }

        /// <summary>
        /// Number of vertices of this Annotation
        /// </summary>
        public int NumVertex
        {
            get
            {
                return numVertex;
            }
        }

        /// <summary>
        /// A Point array for vertices of this Annotation
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.ICollection Vertices
        {
            get
            {
                // Returns the internal array itself. While drawing, it can be longer than
                // NumVertex, and the extra entries are not vertices.
                return vertices;
            }
            set
            {
                // The collection is copied into a new array of exactly its size, so the count and
                // the capacity match.
                vertices 		= new Point[value.Count];
                value.CopyTo(vertices,0);
                numVertexAlloc	= numVertex 		= vertices.Length;

                RecalcBounds();
            }
        }
        /// <summary>
        /// Recalculates the bounds (bounding rectangle) of the Annotation
        /// Handy when the underly coordinates are modified directly
        /// </summary>
        public void RecalcBounds()
        {
            // calcBounds sets BaseBounds from the points, and RefreshBounds then updates the rest.
            calcBounds();
            RefreshBounds();
        }
        
        /// <summary>
        /// Tests whether polygon is closed (connects beginning and end by a line)
        /// </summary>
        public bool Closed
        {
            get
            {
                return polyClosed;
            }
            set
            {
                polyClosed = value;
            }
        }

        protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
        {
            int i;

            // At least two points are needed to draw anything.
            if (numVertex <= 1) return;

            if (first)
            {
                // While drawing, only the edge from the previous vertex to the one under the mouse
                // is painted.
                gx.DrawLine(OutlinePen, vertices[switch_on_vertex-1].X, vertices[switch_on_vertex-1].Y,
                    vertices[switch_on_vertex].X, vertices[switch_on_vertex].Y);
                return;
            }

            if (polyClosed && numVertex > 2)
            {
                gx.FillPolygon(FillBrush, vertices);
                gx.DrawPolygon(OutlinePen, vertices);
                return;
            }

            // An open polygon, or one with two points, is drawn as separate segments and has no
            // closing edge.
            int numSegments = numVertex-1;
            for (i=0; i<numSegments; ++i)
            {
                gx.DrawLine(OutlinePen, vertices[i].X, vertices[i].Y,
                    vertices[i+1].X, vertices[i+1].Y);
            }
        }

        internal override void DrawReversibleOutline(IGraphicsEx gx)
        {
            Point pt=Point.Empty, pt2=Point.Empty;
            int end = numVertex-1;

            Control c = (Control)ContainerHost.Window;
            // Each segment is turned into screen coordinates and clipped to the control's client
            // area on screen. The lines are reversible, so drawing the same outline a second time
            // removes it.
            Rectangle windowRectangle = c.RectangleToScreen(c.ClientRectangle);
            Color colBack = c.BackColor;
            for (int i=0; i<end; ++i)
            {
                pt = c.PointToScreen(vertices[i]);
                pt2 = c.PointToScreen(vertices[i+1]);
                if (GeometryHelper.ClipLine(ref pt, ref pt2, ref windowRectangle))
                    ControlPaint.DrawReversibleLine(pt, pt2, colBack);
            }

            // The closing edge from the last vertex back to the first is added only for a finished
            // closed polygon with more than two points.
            if (polyClosed && numVertex > 2 && !first)
            {
                pt = c.PointToScreen(vertices[end]);
                pt2 = c.PointToScreen(vertices[0]);
                if (GeometryHelper.ClipLine(ref pt, ref pt2, ref windowRectangle))
                    ControlPaint.DrawReversibleLine(pt, pt2, colBack);
            }
        }

        internal override bool ResizeTo(Point multiplier, Point divisor)
        {
            Rectangle oldBounds = BaseBounds;
            // The base class decides whether the polygon is scaled. When it is, the old points are
            // kept in saved_points so that RestoreBounds can put them back.
            bool oldrev = base.ResizeTo(multiplier, divisor);

            if (vertices != null)
            {
                if (oldrev)
                {
                    saved_points = new Point[vertices.Length];
                    vertices.CopyTo(saved_points, 0);

                    for (int vertex = 0; vertex < numVertex; ++vertex)
                    {
                        // Multiplying before dividing keeps integer precision. divisor must have
                        // nonzero X and Y. For example, X 30 with multiplier 100 and divisor 200 gives 15.
                        vertices[vertex].X = vertices[vertex].X * multiplier.X / divisor.X;
                        vertices[vertex].Y = vertices[vertex].Y * multiplier.Y / divisor.Y;
                    }
                }
                else if (AttachState != 0)
                {
                    // When no scaling happens but AttachState is set, the points move by however
                    // far the base call shifted BaseBounds.
                    for (int vertex = 0; vertex < numVertex; ++vertex)
                    {
                        vertices [vertex].X = vertices [vertex].X - oldBounds.X + BaseBounds.X;
                        vertices [vertex].Y = vertices [vertex].Y - oldBounds.Y + BaseBounds.Y;
                    }
                }
            }
        
            return oldrev;
        }

        internal override void RestoreBounds()
        {
            // After a scaling ResizeTo, the saved points replace the scaled ones. Otherwise the
            // polygon moves back to SavedBounds by the gap between the saved and the displayed
            // position.
            if (null != saved_points)
            {
                base.RestoreBounds();
                vertices = saved_points;
            }
            else
            {
                Rectangle saved = SavedBounds;
                Rectangle display = DisplayBounds;
                MoveBy(saved.X - display.X, saved.Y - display.Y, true, false);
            }
            // The saved points are cleared so that a later restore cannot reuse them.
            saved_points = null;
        }
        
        internal void InsertVertex(int index, int x, int y)
        {
            // An index inside the count overwrites that point and inserts nothing. An index past
            // the count raises the count to index+1, and any points skipped over stay at (0,0).
            if (index >= numVertex)
            { // more room
                numVertex = index + 1;
                if (numVertex > numVertexAlloc)
                {
                    Point [] tmp;
                    int oldsz = numVertexAlloc;
                    // Capacity is rounded up to a multiple of BOXSIZE. For example, a count of 5
                    // gives room for 8 points.
                    numVertexAlloc = (numVertex + BOXSIZE - 1) / BOXSIZE * BOXSIZE;
                    if (vertices == null)
                        vertices = new Point[numVertexAlloc];
                    else
                    {
                        tmp = new Point[numVertexAlloc];
                        System.Array.Copy(vertices, 0, tmp, 0, oldsz);
                        vertices = tmp;
                    }
                }
            }
            if (vertices != null)
            {
                vertices[index].X = x;
                vertices[index].Y = y;
            }
        }
        // recalculates bounding rectangle
        void calcBounds()
        {
            int j;
            int bbox_x, bbox_x2, bbox_y, bbox_y2;

            // The bounds cover the smallest and largest X and Y of the live points. For example,
            // (2,5) and (8,1) give Left 2, Top 1, Right 8, Bottom 5. With no points, BaseBounds is
            // left unchanged.
            if (vertices != null && numVertex > 0)
            {
                bbox_x = bbox_x2 = vertices[0].X;
                bbox_y = bbox_y2 = vertices[0].Y;
                for (j=1; j<numVertex; ++j)
                {
                    bbox_x  = Math.Min(bbox_x,  vertices[j].X);
                    bbox_x2 = Math.Max(bbox_x2, vertices[j].X);
                    bbox_y  = Math.Min(bbox_y,  vertices[j].Y);
                    bbox_y2 = Math.Max(bbox_y2, vertices[j].Y);
                }
                BaseBounds = Rectangle.FromLTRB(bbox_x, bbox_y, bbox_x2, bbox_y2);
            }
        }

        protected override void Serialize(bool saving, IPersistBase pers)
        {
            // Closed is handled first, with true as its default.
            pers.Serialize("Closed", ref polyClosed, true);
            if (!saving)
                vertices = new Point[0];
            vertices = (Point[])pers.Serialize("Vertices", vertices, (string)null, VERTICES_FLAGS);
            if (!saving)
                numVertexAlloc = numVertex = vertices.Length;
            base.Serialize(saving, pers);
        }
    }
}
