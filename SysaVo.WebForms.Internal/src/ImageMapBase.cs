/*
 * Collects clickable regions while shapes are drawn and writes them out as an HTML image map.
 * Drawing code calls the protected Add* methods between Begin and End. Each call records a MapArea
 * tagged with CurrentObject, the paint host captured in Begin and the current Origin, and areas
 * added while CurrentObject is null are dropped. End walks the recorded areas newest first and
 * writes one area element per shape, with coordinates shifted by the stored offset. It asks the
 * area's host for a hot spot, which supplies the link, event handlers and behaviors. With the
 * DelayedRendering flag, Begin and End both skip all of this, so no area stack exists then.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Web.UI;
using System.Drawing.Drawing2D;
using System.Text;
using SysaVo.WebForms.Internal.Ajax;
using System.Globalization;
using SysaVo.WebForms.Internal;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal {

    [CLSCompliant(false)]
    public abstract class ImageMapBase {

        #region Fields
        protected enum MapAreaShape {
            Rect,
            Polygon,
            Circle,
            Line
        }

        /// <summary>
        /// One recorded region. For Rect, Left/Top/Right/Bottom are the edges; for Line they are
        /// the two endpoints; for Circle, Left/Top is the centre and Right the radius. Polygons use
        /// Points or PointsF, and End prefers Points when both are set.
        /// </summary>
        protected sealed class MapArea {
            public MapAreaShape Shape;
            public int Left, Top, Right, Bottom;
            public Point[] Points;
            public PointF[] PointsF;
            public object Target;
            public IPaintDCHost Host;
            /// <summary>
            /// Snapshot of Origin when the area was added, added to every coordinate at render
            /// time, so later Origin changes do not move areas already recorded.
            /// </summary>
            public Point Offset;
        }

        private IPaintDCHost  dcHost, ownerHost;
        private Stack<MapArea> items;
        /// <summary>
        /// lastHotSpot and ownerHost are the cache key for ProcessMapArea; the four fields below
        /// hold the hot spot, link, URL and target built for that key.
        /// </summary>
        private object  lastHotSpot;
        private string  lastUrl, lastTarget;
        private ILink lastLink;
        private IHotSpot lastHS;
        /// <summary>
        /// Reused buffer for polygon coordinate strings; End clears it before each polygon.
        /// </summary>
        private StringBuilder polyStr;
        private Point orig;
        private IMapHost owner;
        /// <summary>
        /// In output coordinates; only AddPolygon clips against it, and an empty rectangle turns
        /// clipping off.
        /// </summary>
        private Rectangle clipRect;
        private HtmlTextWriter output;

        private string controlId;

        private ICollection stack;
        private float flatness;
        private IPaintDCHost curHost;
        private object curObj;
        #endregion

        protected Rectangle ClippingRectangle {
            get {
                return clipRect;
            }
            set {
                clipRect = value;
            }
        }

        protected HtmlTextWriter Output {
            get {
                return output;
            }
            private set {
                output = value;
            }
        }

        protected string ControlId {
            get {
                return controlId;
            }
            private set {
                controlId = value;
            }
        }

        protected ICollection Stack {
            get {
                return stack;
            }
            private set {
                stack = value;
            }
        }

        /// <summary>
        /// Tolerance handed to GraphicsPath.Flatten in AddPath; larger values give fewer, coarser
        /// polygon vertices. Begin resets it to 10.
        /// </summary>
        public float Flatness {
            get {
                return flatness;
            }
            set {
                flatness = value;
            }
        }

        public IPaintDCHost CurrentHost {
            get {
                return curHost;
            }
            set {
                curHost = value;
            }
        }

        public object CurrentObject {
            get {
                return curObj;
            }
            set {
                curObj = value;
            }
        }

        public ImageMapBase() {
        }

        public virtual void InitInstance(IMapHost host) {
            owner = host;
        }

        /// <summary>
        /// The area is only kept when CurrentObject is set, but it is returned either way so
        /// callers can fill in its fields without checking. A discarded area simply never reaches
        /// End.
        /// </summary>
        protected MapArea AddItem(MapAreaShape shape) {
            MapArea item = new MapArea();
            if (CurrentObject != null)
                items.Push(item);
            item.Shape = shape;
            item.Target = CurrentObject;
            item.Host = dcHost;
            item.Offset = this.orig; 
            return item;
        }

        /// <summary>
        /// Width and height become right and bottom edges: (10, 20, 30, 40) gives edges 10, 20, 40,
        /// 60.
        /// </summary>
        protected void AddRect(int x, int y, int w, int h) {
            MapArea i = AddItem(MapAreaShape.Rect);
            i.Left = x; i.Top = y; i.Right = x + w; i.Bottom = y + h;
        }

        /// <summary>
        /// Each value is truncated toward zero separately, so (1.9, 0, 2.9, 0) becomes x 1 and
        /// width 2, giving a right edge of 3 rather than 4.
        /// </summary>
        protected void AddRect(float x, float y, float w, float h) {
            AddRect((int)x, (int)y, (int)w, (int)h);
        }

        /// <summary>
        /// Stores endpoints, not a size; End widens the line into a thin polygon when it renders
        /// it.
        /// </summary>
        protected void AddLine(int x, int y, int x2, int y2) {
            MapArea i = AddItem(MapAreaShape.Line);
            i.Left = x; i.Top = y; i.Right = x2; i.Bottom = y2;
        }

        protected void AddLine(float x, float y, float x2, float y2) {
            AddLine((int)x, (int)y, (int)x2, (int)y2);
        }

        protected void AddRects(Rectangle[] rects) {
            foreach (Rectangle r in rects)
                AddRect(r.X, r.Y, r.Width, r.Height);
        }

        /// <summary>
        /// Nothing is recorded when clipping leaves one point or fewer. Without a clipping
        /// rectangle the points are accepted unchanged.
        /// </summary>
        protected void AddPolygon(Point[] pt) {
            MapArea i;
            Point[] original = pt;
            if (PointsIntersect(ref pt)) {
                i = AddItem(MapAreaShape.Polygon);
                // A different array came back from the clipper, so it is stored directly;
                // otherwise a copy is stored so later changes to the caller's array do not reach
                // the area.
                if (pt != original) {
                    i.Points = pt;
                } else {
                    i.Points = new Point[pt.Length];
                    pt.CopyTo(i.Points, 0);
                }
            }
        }

        /// <summary>
        /// Copies the points and records them without clipping, unlike AddPolygon.
        /// </summary>
        protected void AddPolygonF(PointF[] ptf) {
            MapArea i;
            i = AddItem(MapAreaShape.Polygon);
            i.PointsF = new PointF[ptf.Length];
            ptf.CopyTo(i.PointsF, 0);
        }    

        protected void AddPath(GraphicsPath path) {

            if (path.PointCount == 0)
                return;

            // Flattening happens on a copy so the caller's path keeps its curves. The identity
            // matrix leaves coordinates as they are and only turns curves into line segments
            // within Flatness.
            using(GraphicsPath p = new GraphicsPath(path.PathPoints, path.PathTypes)) {
                using(Matrix m = new Matrix()) {
                    p.Flatten(m, Flatness);
                    AddPolygonF(p.PathPoints);
                }
            }
        }


        /// <summary>
        /// Only square bounds produce a circle; other sizes record nothing. The centre and radius
        /// use integer halves: x 10, y 20, w = h = 9 gives radius 4 and centre (14, 24).
        /// </summary>
        protected void AddCircle(int x, int y, int w, int h) {
            MapArea i;
            if (w == h) {
                i = AddItem(MapAreaShape.Circle);
                int rad = w / 2;
                i.Left = x + rad; i.Top = y + rad; i.Right = rad;
            }
        }

        protected void AddCircle(float x, float y, float w, float h) {
            AddCircle((int)x, (int)y, (int)w, (int)h);
        }

        /// <summary>
        /// Called once before drawing. Resets Flatness and Origin, and unless rendering is delayed
        /// creates the area stack and buffer and writes the opening map tag, whose id and name are
        /// the control id plus "Map".
        /// </summary>
        public void Begin(OutputInfo info) {
            Output = info.imageMapWriter;
            ControlId = info.controlId;
            Flatness = 10;
            orig = new Point(0, 0);

            if ((info.flags & OutputInfoFlags.DelayedRendering) != 0)
                return;

            items = new Stack<MapArea>();
            polyStr = new StringBuilder();
            // Becomes the Host of every area added afterwards, and ProcessMapArea asks it for hot
            // spots.
            dcHost = this.owner as IPaintDCHost;

            // In a streamlined response only the area elements are written, without the
            // surrounding map element.
            if (!owner.StreamlineResponse) {
                string name = ControlId + "Map";
                Output.WriteBeginTag("map");
                Output.WriteAttribute("id", name);
                Output.WriteAttribute("name", name);
                Output.WriteAttribute("aria-hidden", "true");
                Output.WriteLine('>');
            }
        }

        /// <summary>
        /// Renders every recorded area and closes the map element. It returns early when Begin
        /// never set an output writer or rendering is delayed.
        /// </summary>
        public void End(OutputInfo info) {
            if (Output == null)
                return;

            if ((info.flags & OutputInfoFlags.DelayedRendering) != 0)
                return;

            // Clearing the cache key makes the first area rebuild its hot spot instead of reusing
            // one left from an earlier pass.
            this.lastHotSpot = null;
            ownerHost = null;

            // Enumerating a Stack yields the newest area first, so shapes drawn later come earlier
            // in the map, and a browser matches the first area containing the pointer.
            foreach (MapArea item in items) {
                Point[] p;
                int index;
                PointF[] pf;
                switch (item.Shape) {
                    case MapAreaShape.Polygon:
                        if (item.Points != null) {
                            p = item.Points;
                            index = 0;

                            polyStr.Length = 0;
                            while (index < p.Length) {
                                polyStr.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},", p[index].X + item.Offset.X, p[index].Y + item.Offset.Y);
                                index += 1;
                            }
                            // Drops the trailing comma left by the loop, so two points give
                            // "1,2,3,4".
                            polyStr.Length -= 1;
                            RenderRect(item, "poly", polyStr.ToString());
                            break;
                        }

                        pf = item.PointsF;
                        index = 0;

                        polyStr.Length = 0;
                        while (index < pf.Length) {
                            // Float points are truncated to int before the offset is added, so 3.8
                            // with offset 10 gives 13.
                            polyStr.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},", (int)pf[index].X + item.Offset.X, (int)pf[index].Y + item.Offset.Y);
                            index += 1;
                        }
                        polyStr.Length -= 1;
                        RenderRect(item, "poly", polyStr.ToString());
                        break;

                    case MapAreaShape.Rect:
                        RenderRect(item, "rect", 
                            string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", item.Left + item.Offset.X, item.Top + item.Offset.Y, item.Right + item.Offset.X, item.Bottom + item.Offset.Y));
                        break;

                    case MapAreaShape.Circle:
                        RenderRect(item, "circle", 
                            string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", item.Left + item.Offset.X, item.Top + item.Offset.Y, item.Right));
                        break;

                    case MapAreaShape.Line:
                        RenderRect(item);
                        break;
                }
            }

            if (!owner.StreamlineResponse) {
                Output.WriteEndTag("map");
                Output.WriteLine();
            }
        }

        /// <summary>
        /// Clips pts in place via ref and reports whether enough of the polygon is left to keep.
        /// </summary>
        private bool PointsIntersect(ref Point[] pts) {
            if (this.ClippingRectangle.IsEmpty)
                return true;

            Rectangle clip = this.ClippingRectangle;
            // Areas are stored relative to Origin, so the clip rectangle is shifted the opposite
            // way into the same local coordinates before clipping.
            clip.Offset(-this.orig.X, -this.orig.Y);
            pts = PolygonClipper.ClipPolygon(pts, clip);
            return pts.Length > 1;
        }

        /// <summary>
        /// Decides whether an area is worth writing: a non-empty link, a hot spot id, a hot spot
        /// with behavior, or a title when tool tips are on. Anything else would be an area with no
        /// effect.
        /// </summary>
        private bool HasLink(ILink link, IHotSpot hs) {
            if (link != null && !link.IsEmpty)
                return true;

            if (hs == null)
                return false;

            if (hs.ID != null)
                return true;

            if (hs is IHotSpotWithBehavior)
                return true;

            if (owner.ToolTips)
                return hs.Title != null;

            return false;
        }

        /// <summary>
        /// Writes one area element for the current item, after ProcessMapArea has refreshed the
        /// cached hot spot. A null shape leaves out the shape and coords attributes.
        /// </summary>
        private void RenderRect(MapArea item, string shape, string coords) {
            if (!ProcessMapArea(item))
                return;

            if (!HasLink(lastLink, lastHS))
                return;

            Output.WriteBeginTag("area");
            Output.WriteAttribute("aria-hidden", "true");

            if (shape != null) {
                Output.WriteAttribute("shape", shape);
                Output.WriteAttribute("coords", coords);
            }

            // A null URL writes no link attribute at all, an empty URL writes nohref, and any
            // other URL writes href plus the target when one is set.
            if (this.lastUrl != null) {
                if (this.lastUrl.Length == 0) {
                    Output.WriteAttribute("nohref", "nohref");
                } else {
                    Output.WriteAttribute("href", this.lastUrl);

                    if (this.lastTarget != null)
                        Output.WriteAttribute("target", this.lastTarget);
                }
            }

            if (this.lastLink != null) {
                RenderAttr(this.lastLink.OnClick, "onclick", this.lastLink);
                RenderAttr(this.lastLink.OnMouseDown, "onmousedown", this.lastLink);
                RenderAttr(this.lastLink.OnMouseUp, "onmouseup", this.lastLink);
                RenderAttr(this.lastLink.OnMouseOver, "onmouseover", this.lastLink);
                RenderAttr(this.lastLink.OnMouseOut, "onmouseout", this.lastLink);
                RenderAttr(this.lastLink.OnContextMenu, "oncontextmenu", this.lastLink);
            }

            // Passes the host's context menu and tool tip settings along with the hot spot so
            // AjaxBehavior can add its own attributes.
            if (this.lastHS != null)
                AjaxBehavior.Render(Output, this.lastHS, owner.ContextMenus, owner.ToolTips);

            Output.WriteLine(" />");
        }

        /// <summary>
        /// Builds a hot spot only when the target object or host differs from the previous area's,
        /// so runs of areas for the same object share one BuildHotSpot call. Returns false only
        /// when a freshly built hot spot is null.
        /// </summary>
        protected bool ProcessMapArea(MapArea area) {

            if((lastHotSpot != area.Target) || (ownerHost != area.Host)) {
                lastHotSpot = area.Target;
                ownerHost = area.Host;

                lastHS = ownerHost.BuildHotSpot(lastHotSpot);

                if(lastHS != null) {
                    ILink link = lastHS.Link;
                    lastLink = link;
                    if(link != null) {
                        lastUrl = link.FinalUrl;
                        lastTarget = link.Target;
                    } else {
                        lastUrl = null;
                    }
                } else {
                    lastUrl = null;
                    lastLink = null;
                    // Later areas with the same key skip the rebuild and return true, but HasLink
                    // then sees a null link and hot spot, so they are still not written.
                    return false;
                }
            }

            return true;
        }

        protected string LastUrl {
            get {
                return lastUrl;
            }
        }

        protected IHotSpot LastHotSpot {
            get {
                return lastHS;
            }
        }

        /// <summary>
        /// Null handlers are skipped; others go through the link's macro expansion before being
        /// written.
        /// </summary>
        private void RenderAttr(string url, string attr, ILink link) {
            if (url != null)
                Output.WriteAttribute(attr, link.ExpandMacrosIfNeeded(url));
        }

        /// <summary>
        /// Turns a line into a four-point polygon band so it can be hit in an image map, which has
        /// no line shape.
        /// </summary>
        private void RenderRect(MapArea item) {
            int x1, y1, x2, y2, dx, dy;
            Point[] pts;

            const int extent = 1;

            x1 = item.Left + item.Offset.X;
            y1 = item.Top + item.Offset.Y;
            x2 = item.Right + item.Offset.X;
            y2 = item.Bottom + item.Offset.Y;

            dx = Math.Abs(x1 - x2);
            dy = Math.Abs(y1 - y2);
            // Integer division makes extent / 2 zero, so the half-width is always 2 and the band 4
            // pixels wide.
            int real_extent = Math.Max(extent / 2, 2);

            pts = new Point[4];
            // The band widens across the line's main direction. From (0,0) to (100,10), dx is 100
            // and dy 10, so it widens vertically: (0,-2), (0,2), (100,12), (100,8).
            if (dx < dy) {
                pts[0].X = x1 - real_extent;
                pts[0].Y = y1;
                pts[1].X = x1 + real_extent;
                pts[1].Y = y1;
                pts[2].X = x2 + real_extent;
                pts[2].Y = y2;
                pts[3].X = x2 - real_extent;
                pts[3].Y = y2;
            } else {
                pts[0].X = x1;
                pts[0].Y = y1 - real_extent;
                pts[1].X = x1;
                pts[1].Y = y1 + real_extent;
                pts[2].X = x2;
                pts[2].Y = y2 + real_extent;
                pts[3].X = x2;
                pts[3].Y = y2 - real_extent;
            }

            RenderRect(item, "poly", 
                string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7}", pts[0].X, pts[0].Y, pts[1].X, pts[1].Y, pts[2].X, pts[2].Y, pts[3].X, pts[3].Y));
        }

        /// <summary>
        /// Rotates one point about ptCenter. dy is measured upward so the rotation works in y-up
        /// terms, and the result is converted back to screen y-down coordinates.
        /// </summary>
        private static PointF CalculateRotationPoint(float x, float y, PointF ptCenter, double sin, double cos) {
            float xfinal, yfinal, dx, dy;

            // extract center poisitons
            dx = x - ptCenter.X;
            dy = ptCenter.Y - y;

            // recover new coordinates
            xfinal = ptCenter.X + (float)(dx * cos - dy * sin);
            yfinal = ptCenter.Y - (float)(dy * cos + dx * sin);
            return new PointF(xfinal, yfinal);
        }

        /// <summary>
        /// Negating the angle makes positive angles turn clockwise on screen. At 90 degrees sin is
        /// -1 and cos 0, so a corner 10 right of the centre moves to 10 below it. The rotated
        /// corners are recorded without clipping.
        /// </summary>
        protected void RotateRect(RectangleF r, PointF ptCenter, float angle) {
            double theta = -angle * Math.PI / 180.0;
            double sin = Math.Sin(theta);
            double cos = Math.Cos(theta);
            PointF[] pointsFinal;

            pointsFinal = new PointF[4];
            pointsFinal[0] = CalculateRotationPoint(r.Left, r.Top, ptCenter, sin, cos);
            pointsFinal[1] = CalculateRotationPoint(r.Right, r.Top, ptCenter, sin, cos);
            pointsFinal[2] = CalculateRotationPoint(r.Right, r.Bottom, ptCenter, sin, cos);
            pointsFinal[3] = CalculateRotationPoint(r.Left, r.Bottom, ptCenter, sin, cos);

            AddPolygonF(pointsFinal);
        }

        /// <summary>
        /// Offset stamped onto each area added afterwards and subtracted from the clipping
        /// rectangle when polygons are clipped.
        /// </summary>
        protected Point Origin {
            get {
                return orig;
            }
            set {
                orig = value;
            }
        }
    }
}
