/*
 * Projects chart geometry given as Point3D values onto a 2D IGraphicsEx surface, and draws shaded
 * boxes, trapezoids, cylinders, cones, pyramids, spheres and pie slices with it. Transform is the
 * core of the projection. In rotated mode it centres a point on (centerX, centerY), rotates it
 * through the shared Attributes3D, shrinks it by perspective over the z range, then scales and
 * offsets it. Otherwise it applies a fixed shear, and when the attributes are disabled Project
 * just drops z. SelectView has to run before rotated projection, because it sets the centre,
 * scale, offset and z range that Transform and ApplyPerspective read. SelectColor then builds
 * cached pens and brushes, which the shape methods pick per face from surface normals, and
 * ReleaseGraphics (called from SelectColor, EndPaint and Dispose) disposes them again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    internal sealed class Renderer3D : IEngine3D, IDisposable
    {
        /// <summary>
        /// Shear factors of the non-rotated projection: Transform moves x right and y up by about
        /// 0.354 of z, and IsVisible scales direction x and y by the same amounts.
        /// </summary>
        internal const double IsometricScaleX = 0.35355;
        internal const double IsometricScaleY = 0.35355;
        /// <summary>
        /// Upper bound on polygon sides; ComputePolygon clamps to it and Pyramid sizes its vertex
        /// buffers with it.
        /// </summary>
        private const int MaxSides = 32;
        /// <summary>
        /// Shared settings read on every projection and colour choice: the enabled and rotated
        /// switches, angles, perspective, shadow mode and the Rotate routine itself.
        /// </summary>
        private Attributes3D attributes;
        /// <summary>
        /// Rotation pivot in device coordinates, the middle of the rectangle last passed to
        /// SelectView; Transform moves points relative to it before rotating.
        /// </summary>
        private int centerX;
        private int centerY;
        /// <summary>
        /// Fit factors set by SelectView and applied by ApplyScale after rotation; SelectView caps
        /// them at 1, so fitting only ever shrinks the view.
        /// </summary>
        private double scaleX;
        private double scaleY;
        /// <summary>
        /// Translation added last in rotated mode, chosen by SelectView so the scaled box is
        /// centred in the selected rectangle.
        /// </summary>
        private int offsetX;
        private int offsetY;
        /// <summary>
        /// Smallest and largest transformed z of the eight box corners seen in SelectView;
        /// ApplyPerspective maps a z inside this range onto its shrink factor.
        /// </summary>
        private int maxZ;
        private int minZ;
        /// <summary>
        /// Colour from the last SelectColor call; gradients, pyramid face shading, spheres and pie
        /// slices derive their shades from it.
        /// </summary>
        private Color color;
        /// <summary>
        /// Cached face brushes and pens built by SelectColor and disposed by ReleaseGraphics. Which
        /// of them exist depends on the enabled, shadow and rotation settings, and a null one makes
        /// the drawing methods fall back to the caller's brush with borderPen.
        /// </summary>
        private Brush frontBrush;
        private Brush topBrush;
        private Brush sideBrush;
        private Pen shadowPen;
        private Pen highlightPen;
        private Pen borderPen;
        private Pen topPen;
        private Pen sidePen;
        private Pen frontPen;
        /// <summary>
        /// Device-space pen position left by MoveTo3D and advanced by each LineTo3D.
        /// </summary>
        private Point currentPoint;
        /// <summary>
        /// Blend reused by GetGradientBrush, built on first use and never disposed, as Blend is not
        /// disposable.
        /// </summary>
        private Blend gradientBlend;

        /// <summary>
        /// Builds a renderer whose attributes have zero angles and are neither rotated nor enabled,
        /// so Project simply returns x and y unchanged.
        /// </summary>
        internal static Renderer3D CreateDefault()
        {
            Attributes3D defaultAttributes = new Attributes3D(null);
            Renderer3D renderer = new Renderer3D(defaultAttributes);
            defaultAttributes.AngleX = 0;
            defaultAttributes.AngleY = 0;
            defaultAttributes.Rotated = false;
            defaultAttributes.Enabled = false;
            return renderer;
        }

        public Renderer3D(Attributes3D attributes)
        {
            this.attributes = attributes;
            // Neutral scale: doubles default to 0, so without these assignments ApplyScale would
            // collapse every point before the first SelectView.
            this.scaleX = 1d;
            this.scaleY = 1d;
        }

        /// <summary>
        /// Disposes only the cached pens and brushes; the next SelectColor builds new ones.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.ReleaseGraphics();
        }

        /// <summary>
        /// Read-only pass-throughs of the shared attributes for callers that hold only the
        /// IEngine3D interface.
        /// </summary>
        int IEngine3D.AngleX
        {
            get { return this.attributes.AngleX; }
        }

        int IEngine3D.AngleY
        {
            get { return this.attributes.AngleY; }
        }

        bool IEngine3D.Rotated
        {
            get { return this.attributes.Rotated; }
        }

        Shadow IEngine3D.Shadow
        {
            get { return this.attributes.Shadow; }
        }

        // Transforms a point from object space into device coordinates
        public Point Project(ref Point3D p)
        {
            // With 3D off, x and y pass straight through and z is dropped.
            if (!this.attributes.Enabled)
                return new Point(p.x, p.y);
            // Works on a copy because Point3D is a value type, so the caller's point is not
            // altered even though it is passed by ref.
            Point3D res = p;
            this.Transform(ref res);
            return new Point(res.x, res.y);
        } // Project

        /// <summary>
        /// Projects the first n entries; n may be smaller than the array but not larger, or the
        /// index goes out of range.
        /// </summary>
        public Point[] ProjectPoints(Point3D[] p, int n)
        {
            Point[] res = new Point[n];
            for (int i = 0; i < n; i++)
                res[i] = this.Project(ref p[i]);
            return res;
        } // ProjectPoints

        public void Transform(ref Point3D p)
        {
            // Rotated mode moves the point so the view centre is the origin with y pointing up,
            // rotates and perspective-shrinks it there, then moves it back with y pointing down.
            // Perspective has to run while the centre sits at the origin, because it scales x and
            // y toward zero.
            if (this.attributes.Rotated)
            {
                p.x -= this.centerX;
                p.y = this.centerY - p.y;

                this.attributes.Rotate(ref p);

                this.ApplyPerspective(ref p);

                p.x += this.centerX;
                p.y = this.centerY - p.y;

                // Scale is applied after the centre is added back, so the centre itself is scaled
                // too; the offset chosen by SelectView brings the result back into the selected
                // rectangle.
                this.ApplyScale(ref p);

                p.x += this.offsetX;
                p.y += this.offsetY;
                return;
            }
            // Non-rotated shear. Both scale constants are equal, so the z term added below is zero
            // and z keeps its value, while x moves right and y up by (int)(z * 0.35355). Example:
            // (10, 20, 40) becomes (24, 6, 40).
            int z = p.z;
            p.z += (int)(-p.x * IsometricScaleX + p.x * IsometricScaleY);
            p.x += (int)(z * IsometricScaleX);
            p.y -= (int)(z * IsometricScaleY);
        } // Transform

        /// <summary>
        /// Does nothing; view set-up happens in SelectView.
        /// </summary>
        public void Resize(ref RECT max, int xmin, int ymin, int zmin)
        {
        }

        // Sets up the view so that the cube spanned by the selected rectangle
        // and the z range fits into the selected rectangle.
        public void SelectView(ref RECT total, ref RECT selected, int zmin, int zmax)
        {
            // Holds the eight corners of the box spanned by the selected rectangle and zmin..zmax:
            // entries 0 to 3 lie on the top edge, and 4 to 7 are the same corners at the bottom.
            Point3D[] p = new Point3D[8];
            double factorX = 0d;
            double factorY = 0d;
            // Scale and offset are reset first so the Transform calls below measure the raw
            // rotated projection instead of compounding the previous view's fit.
            this.scaleX = this.scaleY = 1d;
            this.offsetX = this.offsetY = 0;
            // The centre becomes the rotation pivot, so the box turns around the middle of the
            // selected rectangle.
            this.centerX = (selected.right + selected.left) / 2;
            this.centerY = (selected.top + selected.bottom) / 2;

            p[0].x = p[1].x = selected.left;
            p[0].y = p[1].y = p[2].y = p[3].y = selected.top;
            p[0].z = p[3].z = zmin;
            p[1].z = p[2].z = zmax;
            p[2].x = p[3].x = selected.right;
            for (int pointIndex = 4; pointIndex < 8; pointIndex++)
            {
                p[pointIndex].x = p[pointIndex - 4].x;
                p[pointIndex].z = p[pointIndex - 4].z;
                p[pointIndex].y = selected.bottom;
            }

            // The first corner seeds the x, y and z ranges; the loop widens them with the other
            // seven.
            this.Transform(ref p[0]);
            this.maxZ = this.minZ = p[0].z;
            int xMin = p[0].x;
            int xMax = p[0].x;
            int yMin = p[0].y;
            int yMax = p[0].y;
            for (int pointIndex = 1; pointIndex < 8; pointIndex++)
            {
                this.Transform(ref p[pointIndex]);
                if (p[pointIndex].x > xMax)
                    xMax = p[pointIndex].x;
                else if (p[pointIndex].x < xMin)
                    xMin = p[pointIndex].x;
                if (p[pointIndex].y > yMax)
                    yMax = p[pointIndex].y;
                else if (p[pointIndex].y < yMin)
                    yMin = p[pointIndex].y;
                if (p[pointIndex].z > this.maxZ)
                    this.maxZ = p[pointIndex].z;
                else if (p[pointIndex].z < this.minZ)
                    this.minZ = p[pointIndex].z;
            }

            // A factor stays 0 when all projected corners share one coordinate, and ApplyScale
            // then maps every point to 0 on that axis before the offset is added.
            if (xMin != xMax)
                factorX = (double)selected.Width / (double)(xMax - xMin);
            if (yMin != yMax)
                factorY = (double)selected.Height / (double)(yMax - yMin);

            // Capped at 1 so the view only shrinks to fit. Example: a selected width of 200 with a
            // projected span of 250 gives 0.8, while a span of 100 would give 2 and is cut to 1.
            factorX = Math.Min(factorX, 1d);
            factorY = Math.Min(factorY, 1d);
            // The bounds are scaled the same way every later point will be, so the offsets can
            // centre the scaled box.
            xMin = (int)(factorX * xMin);
            xMax = (int)(factorX * xMax);
            yMin = (int)(factorY * yMin);
            yMax = (int)(factorY * yMax);
            // Offsets centre the scaled bounds in the selected rectangle. Example: left 0, right
            // 200, scaled xMin 10 and xMax 210 give (0 - 10 + 200 - 210) / 2 = -10, which moves
            // the box to 0..200.
            this.offsetX = (selected.left - xMin + selected.right - xMax) / 2;
            this.offsetY = (selected.bottom - yMax + selected.top - yMin) / 2;
            this.scaleX = factorX;
            this.scaleY = factorY;
        } // SelectView

        // Returns a flag whether the direction given by x, y, z is visible.
        public bool IsVisible(int x, int y, int z, out Point3D p)
        {
            // Treats (x, y, z) as a direction: it is rotated and perspective-shrunk without
            // centring, scaling or offset, and counts as facing the viewer when the resulting z is
            // negative.
            if (this.attributes.Rotated)
            {
                p.x = x;
                p.y = y;
                p.z = z;
                this.attributes.Rotate(ref p);
                this.ApplyPerspective(ref p);
            }
            else
            {
                // Fixed non-rotated rule, using integer division. Examples: (50, 0, 0) gives z =
                // -25 (visible); (0, -50, 0) gives z = 37 (hidden, since -150 / 4 truncates to
                // -37); (0, 0, -50) gives z = -50 (visible).
                p.x = (int)(x * IsometricScaleX);
                p.y = (int)(y * IsometricScaleY);
                p.z = -x / 2 + z - y * 3 / 4;
            }
            return p.z < 0;
        } // IsVisible

        // Returns a flag whether a plane with vertices m[] is visible
        public bool IsPlaneVisible(ref Point3D[] m, out Point3D norm)
        {
            // Only the first three vertices are transformed, into a scratch array, so m itself is
            // left unchanged and the face is treated as flat.
            Point3D[] tm = new Point3D[3];
            for (int pointIndex = 0; pointIndex < 3; pointIndex++)
            {
                tm[pointIndex] = m[pointIndex];
                this.Transform(ref tm[pointIndex]);
            }
            // Normal of the transformed triangle, built from cross-product terms. Its sign follows
            // the winding of the three vertices, so callers must list vertices in a consistent
            // order; the face counts as visible when the z component is negative.
            norm.x = tm[0].y * (tm[1].z - tm[2].z) + tm[1].y * (tm[2].z - tm[0].z) + tm[2].y * (tm[0].z - tm[1].z);
            norm.y = tm[0].z * (tm[1].x - tm[2].x) + tm[1].z * (tm[2].x - tm[0].x) + tm[2].z * (tm[0].x - tm[1].x);
            norm.z = tm[0].x * (tm[2].y - tm[1].y) + tm[1].x * (tm[0].y - tm[2].y) + tm[2].x * (tm[1].y - tm[0].y);

            return (norm.z < 0);
        } // IsPlaneVisible

        /// <summary>
        /// Nothing to prepare; EndPaint releases the objects SelectColor created.
        /// </summary>
        public void BeginPaint()
        {
        } // BeginPaint

        public void EndPaint()
        {
            this.ReleaseGraphics();
        } // EndPaint

        public void SelectColor(IGraphicsEx g, Brush def, Color c, BorderEffect eff)
        {
            // Pens and brushes from any earlier colour are disposed first, so every call starts
            // with all caches null.
            this.color = c;
            this.ReleaseGraphics();
            // borderPen always exists after this call: made from the default brush when one is
            // given, otherwise a plain pen in c.
            if (def == null)
                this.borderPen = new Pen(c);
            else
                this.borderPen = ChartHelpers.CreatePenFromBrush(def);

            // With 3D off, only the raised border effect needs extra pens: shade0 for the shadow
            // edge and shade2 for the highlight. Face brushes stay null, so faces fall back to the
            // caller's brush.
            if (!this.attributes.Enabled)
            {
                if (eff != BorderEffect.Raised)
                    return;
                Color shade0, shade1, shade2, shade3;
                ChartHelpers.GetFourShades(c, out shade0, out shade1, out shade2, out shade3);
                this.shadowPen = new Pen(shade0);
                this.highlightPen = new Pen(shade2);
                return;
            }

            // Shadow at its default value gives a single flat side colour; topBrush and frontBrush
            // stay null, so Plane and Trapezoid use the caller's brush for those faces.
            if (this.attributes.Shadow == default(Shadow))
            {
                // painting without shadows
                this.sideBrush = new SolidBrush(c);
                this.sidePen = ChartHelpers.CreatePenFromBrush(this.sideBrush);
                return;
            }

            // In a rotated view with non-fixed shadow, each face's brightness comes from a
            // direction of length 50 for that face: +x for the side, -y for the top and -z for the
            // front. IsVisible gives the z of that direction, and the colour is scaled by (|z| +
            // 50) / 100. Example: z = -30 gives 80%, so red 200 becomes 160; z = 70 gives 120%, so
            // FromArgbClamped receives 240.
            if (this.attributes.Shadow != Shadow.Fixed && this.attributes.Rotated)
            {
                int R = c.R;
                int G = c.G;
                int B = c.B;
                int A = c.A;
                Point3D p;
                this.IsVisible(50, 0, 0, out p);
                p.z = Math.Abs(p.z) + 50;
                this.sideBrush = new SolidBrush(ChartHelpers.FromArgbClamped(A, R * p.z / 100, G * p.z / 100, B * p.z / 100));
                this.IsVisible(0, -50, 0, out p);
                p.z = Math.Abs(p.z) + 50;
                this.topBrush = new SolidBrush(ChartHelpers.FromArgbClamped(A, R * p.z / 100, G * p.z / 100, B * p.z / 100));
                this.IsVisible(0, 0, -50, out p);
                p.z = Math.Abs(p.z) + 50;
                this.frontBrush = new SolidBrush(ChartHelpers.FromArgbClamped(A, R * p.z / 100, G * p.z / 100, B * p.z / 100));
                // frontPen is created only in this branch; elsewhere frontBrush is null and front
                // faces use the caller's brush with borderPen.
                this.frontPen = ChartHelpers.CreatePenFromBrush(this.frontBrush);
            }
            else
            {
                // Fixed shadow or non-rotated view: the two shades from GetShadeColors go to the
                // top (c1) and the sides (c2), and no front brush is made.
                Color c1, c2;
                ChartHelpers.GetShadeColors(c, out c1, out c2);
                this.sideBrush = new SolidBrush(c2);
                this.topBrush = new SolidBrush(c1);
            }
            // Both shaded branches reach these lines, so sidePen and topPen always match the
            // brushes just built.
            this.sidePen = ChartHelpers.CreatePenFromBrush(this.sideBrush);
            this.topPen = ChartHelpers.CreatePenFromBrush(this.topBrush);
        } // SelectColor

        public void Plane(IGraphicsEx g, Point3D[] m, int nm, Brush back, Pen fore)
        {
            Brush b;
            Pen frg;
            // No top brush means no per-face shading was set up, so the caller's brush and
            // borderPen are used.
            if (this.topBrush == null)
            {
                b = back;
                frg = this.borderPen;
            }
            else
            {
                Point3D v;
                // The face's normal picks the shade: positive z gets the side colour; otherwise
                // negative x gets the front colour, and anything else the top colour. Only the
                // normal is used here, not the return value.
                this.IsPlaneVisible(ref m, out v);
                if (v.z > 0)
                {
                    b = this.sideBrush;
                    frg = this.sidePen;
                }
                else if (v.x < 0)
                {
                    b = this.frontBrush;
                    frg = this.frontPen;
                }
                else
                {
                    b = this.topBrush;
                    frg = this.topPen;
                }
                // The chosen cache can be empty (frontBrush outside rotated shading), so the
                // caller's brush is used instead.
                if (b == null)
                {
                    b = back;
                    frg = this.borderPen;
                }
            }
            // fore is passed on as the edge pen; default(Face) gives a border effect value of 0.
            this.DrawFace(g, m, nm, b, frg, fore, default(Face));
        }

        public void Polygon3D(IGraphicsEx g, Point3D[] pnt, int numVertices, Brush brush, Pen pen)
        {
            // Projects and draws in one step; brush or pen may be null to skip the fill or the
            // outline.
            Point[] pm = this.ProjectPoints(pnt, numVertices);
            if (brush != null)
                g.FillPolygon(brush, pm);
            if (pen != null)
                g.DrawPolygonBorder(pen, pm);
        } // Polygon3D

        public void DrawFace(IGraphicsEx g, Point3D[] pnt, int numVertices, Brush back, Pen pen, Pen edgePen, Face eff)
        {
            Point[] s = new Point[numVertices];
            // The border effect is taken from the low 16 bits of eff.
            BorderEffect borderType = (BorderEffect)((int)eff & 65535);
            // device space
            for (int vertexIndex = 0; vertexIndex < numVertices; vertexIndex++)
                s[vertexIndex] = this.Project(ref pnt[vertexIndex]);

            // The face is outlined in its own pen only when bit 0 of g.Smooth is set.
            if (back != null)
            {
                g.FillPolygon(back, s);
                if (pen != null && ((int)g.Smooth & 1) != 0)
                    g.DrawPolygonBorder(pen, s);
            }

            // For any effect other than raised, the face is outlined with edgePen (if given) and
            // drawing stops.
            if (borderType != BorderEffect.Raised)
            {
                if (edgePen != null)
                    g.DrawPolygonBorder(edgePen, s);
                return;
            }

            // Raised: only the first edge, s[0] to s[1], gets a highlight, shifted one pixel right
            // and down, and only when s[0] is not above s[1]. Without a highlightPen nothing more
            // is drawn.
            if (this.highlightPen == null)
                return;

            Point[] temp = new Point[2];
            temp[0] = s[0];
            temp[1] = s[1];
            if (s[0].Y >= s[1].Y)
            {
                temp[0].Offset(1, 1);
                temp[1].Offset(1, 1);
                g.DrawPolygonBorder(this.highlightPen, temp);
            }
        } // DrawFace

        /// <summary>
        /// Projects both endpoints independently; the current point used by MoveTo3D and LineTo3D
        /// is not changed.
        /// </summary>
        public void DrawLine(IGraphicsEx g, Pen pen, int x0, int y0, int z0, int x1, int y1, int z1)
        {
            Point3D p0 = new Point3D(x0, y0, z0);
            Point start = this.Project(ref p0);
            Point3D p1 = new Point3D(x1, y1, z1);
            Point end = this.Project(ref p1);
            g.DrawLine(pen, start.X, start.Y, end.X, end.Y);
        }

        public void MoveTo3D(IGraphicsEx g, int x, int y, int z)
        {
            Point3D p = new Point3D(x, y, z);
            // Stores the projected point rather than the 3D one, so later changes to the view do
            // not move it.
            this.currentPoint = this.Project(ref p);
        } // MoveTo3D

        public void LineTo3D(IGraphicsEx g, Pen pen, int x, int y, int z)
        {
            Point3D p = new Point3D(x, y, z);
            Point p2 = this.Project(ref p);
            // Draws from the stored point and then advances it, so repeated calls draw a connected
            // polyline.
            g.DrawLine(pen, this.currentPoint.X, this.currentPoint.Y, p2.X, p2.Y);
            this.currentPoint = p2;
        } // LineTo3D

        // Draws a rectangle without depth
        private void DrawFlatRectangle(IGraphicsEx g, ref Point3D p0, ref Point3D p1, Brush back, Pen pen, Face eff, Flag3D flags, BorderEffect borderType)
        {
            // Orders the corners so width and height are never negative, whatever order the caller
            // passed them in.
            int top = p0.y;
            int bottom = p1.y;
            if (p1.y < p0.y)
                ChartHelpers.Swap(ref top, ref bottom);
            int left = p0.x;
            int right = p1.x;
            if (p1.x < p0.x)
                ChartHelpers.Swap(ref left, ref right);

            int width = right - left;
            int height = bottom - top;

            if (back != null)
                g.FillRectangle(back, left, top, width, height);

            // The shadow effect is a hatched strip drawn beside the filled rectangle, before any
            // border.
            if (borderType == BorderEffect.Shadow)
                DrawShadowBand(g, left, top, width, height, (flags & Flag3D.Horizontal) != 0);

            // A transparent pen means no border at all, including the raised edges.
            if (pen != null && pen.Color == Color.Transparent)
                return;

            // Raised: highlight lines run one pixel inside the top edge (and the left edge when
            // Face.Left is set), and shadow lines along the right and bottom edges. A zero width
            // or height draws neither.
            if (borderType == BorderEffect.Raised)
            {
                if (width != 0 && height != 0 && this.highlightPen != null && p0.x != p1.x)
                {
                    if ((eff & Face.Left) != 0)
                        g.DrawLine(this.highlightPen, left + 1, top + 1, left + 1, bottom);
                    g.DrawLine(this.highlightPen, left + 1, top + 1, right, top + 1);
                }
                if (width != 0 && height != 0 && this.shadowPen != null)
                {
                    g.DrawLine(this.shadowPen, right, top + 1, right, bottom);
                    g.DrawLine(this.shadowPen, left, bottom, right, bottom);
                }
                return;
            }

            // CubeExactBorder trims one pixel from the height of horizontal shapes, or from the
            // width of vertical ones, before outlining.
            if ((flags & Flag3D.Horizontal) != 0)
            {
                if ((flags & Flag3D.CubeExactBorder) != 0 && height != 0)
                    height--;
            }
            else if ((flags & Flag3D.CubeExactBorder) != 0 && width != 0)
            {
                width--;
            }

            if (pen == null)
                return;

            // A zero height or width is drawn as a single line instead of a rectangle.
            if (height == 0)
            {
                g.DrawLine(pen, left, top, left + width, top);
                return;
            }
            if (width == 0)
            {
                g.DrawLine(pen, left, top, left, top + height);
                return;
            }
            g.DrawRectangle(pen, left, top, width, height);
        } // DrawFlatRectangle

        public void Cuboid(IGraphicsEx g, Point3D p0, Point3D p1, Brush back, Pen pen, Brush colorBrush, Face eff, Flag3D flags)
        {
            // A box is a trapezoid whose top and bottom edges have no offset.
            this.Trapezoid(g, p0, p1, back, pen, colorBrush, eff, flags, 0, 0);
        }

        public void Trapezoid(IGraphicsEx g, Point3D p0, Point3D p1, Brush back, Pen pen, Brush colorBrush, Face eff, Flag3D flags, int topOffset, int bottomOffset)
        {
            Point3D[] p = new Point3D[4];
            // Border effect from the low 16 bits of eff, read before the horizontal case rewrites
            // eff.
            BorderEffect borderType = (BorderEffect)((int)eff & 65535);
            bool bordersAdded = false;

            // For horizontal shapes eff is rebuilt with some of its bits moved two places up or
            // down, while the bits outside the masks are kept.
            if ((flags & Flag3D.Horizontal) != 0)
                eff = (Face)((int)(eff & (Face)(-3932161)) | (int)eff >> 2 & 786432 | (int)eff << 2 & 3145728);

            // After these swaps p0 holds the smaller x and z. y is handled separately, because the
            // offsets tie both y values together.
            if (p0.x > p1.x)
                ChartHelpers.Swap(ref p0.x, ref p1.x);
            if (p0.z > p1.z)
                ChartHelpers.Swap(ref p0.z, ref p1.z);

            // If either edge runs upward, the y values are exchanged and the offsets negated and
            // swapped, so they describe the same shape. Example: p0.y = 100 and p1.y = 20 with no
            // offsets become p0.y = 20 and p1.y = 100.
            if (p0.y > p1.y + topOffset || p0.y + bottomOffset > p1.y)
            {
                int temp = p0.y;
                p0.y = p1.y + topOffset;
                p1.y = temp + bottomOffset;
                temp = topOffset;
                topOffset = -bottomOffset;
                bottomOffset = -temp;
            }

            // With 3D off, a plain box without offsets or the NoSideBorders flag is drawn as a
            // flat rectangle.
            if (!this.attributes.Enabled && (topOffset | bottomOffset) == 0 && (eff & Face.NoSideBorders) == 0)
            {
                this.DrawFlatRectangle(g, ref p0, ref p1, back, pen, eff, flags, borderType);
                return;
            }

            // Front outline corners: the left edge runs from p0.y down to leftBottomY, and the
            // right edge from rightTopY down to p1.y. Example: p0.y = 0, p1.y = 100, topOffset 10
            // and bottomOffset 20 give rightTopY 20 and leftBottomY 110; with no offsets both
            // equal the box edges.
            int leftBottomY = p1.y + topOffset;
            int rightTopY = p0.y + bottomOffset;
            Pen leftPen = pen;
            Pen rightPen = pen;
            // With 3D off some eff bits are cleared, and a raised border uses the highlight pen on
            // the left and the shadow pen on the right.
            if (!this.attributes.Enabled)
            {
                eff &= (Face)(-4063233);
                if (borderType == BorderEffect.Raised)
                {
                    leftPen = this.highlightPen;
                    rightPen = this.shadowPen;
                }
            }

            bool topDrawn = false;
            bool bottomDrawn = false;
            Brush sideFill = this.sideBrush;
            Pen sideOutline = this.sidePen;
            Brush topFill = this.topBrush;
            Pen topOutline = this.topPen;
            Pen colorPen;
            // A colour brush replaces the top fill of vertical shapes, or the side fill of
            // horizontal ones; its pen is created here and disposed at the end.
            if (colorBrush != null)
            {
                colorPen = ChartHelpers.CreatePenFromBrush(colorBrush);
                if ((flags & Flag3D.Horizontal) == 0)
                {
                    topFill = colorBrush;
                    topOutline = colorPen;
                }
                else
                {
                    sideFill = colorBrush;
                    sideOutline = colorPen;
                }
            }
            else
            {
                colorPen = null;
            }

            Pen edgePen;
            // NoSideBorders hides the outlines of the front, top and bottom faces; the side faces
            // below use rightPen regardless.
            if ((eff & Face.NoSideBorders) == 0)
                edgePen = rightPen;
            else
                edgePen = Pens.Transparent;

            // nearZ and farZ say which z plane faces the viewer, for the edge lines drawn later;
            // they swap when the back face is the visible one.
            int nearZ = p0.z;
            int farZ = p1.z;
            Brush fill;
            Pen outline;
            Point3D normal;

            // front and back faces
            if (p0.x != p1.x)
            {
                // Front and back faces exist only when the width is nonzero. They use frontBrush
                // when SelectColor made one, otherwise the caller's brush and borderPen.
                if (this.frontBrush == null)
                {
                    fill = back;
                    outline = this.borderPen;
                }
                else
                {
                    fill = this.frontBrush;
                    outline = this.frontPen;
                }
                p[0].x = p[3].x = p0.x;
                p[1].x = p[2].x = p1.x;
                p[0].y = p0.y;
                p[1].y = rightTopY;
                p[2].y = p1.y;
                p[3].y = leftBottomY;
                // Front and back share the same x-y corners and differ only in z, so they wind
                // alike: the front is drawn for a normal z that is zero or negative, the back for
                // a positive one.
                if ((eff & Face.Front) != 0)
                {
                    for (int i = 0; i < 4; i++)
                        p[i].z = p0.z;
                    this.IsPlaneVisible(ref p, out normal);
                    if (normal.z <= 0)
                        this.DrawFace(g, p, 4, fill, outline, edgePen, eff);
                }
                if ((eff & Face.Back) != 0)
                {
                    for (int i = 0; i < 4; i++)
                        p[i].z = p1.z;
                    this.IsPlaneVisible(ref p, out normal);
                    if (normal.z > 0)
                    {
                        this.DrawFace(g, p, 4, fill, outline, edgePen, eff);
                        // The back face is visible, so the far plane becomes the near one for the
                        // edge lines.
                        nearZ = p1.z;
                        farZ = p0.z;
                    }
                }
            }

            // top and bottom faces
            if (this.attributes.Enabled && p0.z != p1.z && (p0.x != p1.x || p0.y != rightTopY || p1.y != leftBottomY))
            {
                // Top and bottom faces need depth and a front outline that is not a single point.
                // The top spans p0.y to rightTopY, the bottom leftBottomY to p1.y.
                if (topFill == null)
                {
                    fill = back;
                    outline = this.borderPen;
                }
                else
                {
                    fill = topFill;
                    outline = topOutline;
                }
                p[0].x = p[1].x = p0.x;
                p[2].x = p[3].x = p1.x;
                if ((eff & Face.Top) != 0)
                {
                    p[0].z = p[3].z = p0.z;
                    p[1].z = p[2].z = p1.z;
                    p[0].y = p[1].y = p0.y;
                    p[2].y = p[3].y = rightTopY;
                    if (this.IsPlaneVisible(ref p, out normal))
                    {
                        // Recorded so the border section also draws the far edge of the top.
                        topDrawn = true;
                        this.DrawFace(g, p, 4, fill, outline, edgePen, eff);
                    }
                }
                if ((eff & Face.Bottom) != 0)
                {
                    // The bottom lists its z values in the opposite order to the top, reversing
                    // its winding, so IsPlaneVisible accepts it when it is seen from below.
                    p[0].z = p[3].z = p1.z;
                    p[1].z = p[2].z = p0.z;
                    p[0].y = p[1].y = leftBottomY;
                    p[2].y = p[3].y = p1.y;
                    if (this.IsPlaneVisible(ref p, out normal))
                    {
                        bottomDrawn = true;
                        this.DrawFace(g, p, 4, fill, outline, edgePen, eff);
                    }
                }
            }

            // Side faces always take rightPen as their edge pen, even under NoSideBorders.
            edgePen = rightPen;

            // right and left faces
            if (this.attributes.Enabled && p0.z != p1.z)
            {
                // Side faces: the right one at p1.x from rightTopY to p1.y, the left one at p0.x
                // from p0.y to leftBottomY, both spanning the depth.
                if (sideFill == null)
                {
                    fill = back;
                    outline = this.borderPen;
                }
                else
                {
                    fill = sideFill;
                    outline = sideOutline;
                }
                p[0].z = p[3].z = p0.z;
                p[1].z = p[2].z = p1.z;
                if ((eff & Face.Right) != 0)
                {
                    for (int i = 0; i < 4; i++)
                        p[i].x = p1.x;
                    p[0].y = p[1].y = rightTopY;
                    p[2].y = p[3].y = p1.y;
                    if (this.IsPlaneVisible(ref p, out normal))
                    {
                        this.DrawFace(g, p, 4, fill, outline, edgePen, eff);
                        // Once the right face is drawn, eff is masked, so later tests of eff see
                        // the changed bits.
                        eff &= (Face)(-67108865);
                    }
                }
                if ((eff & Face.Left) != 0)
                {
                    for (int i = 0; i < 4; i++)
                        p[i].x = p0.x;
                    p[0].y = p[1].y = p0.y;
                    p[2].y = p[3].y = leftBottomY;
                    // The left and right faces list their vertices in the same order but face
                    // opposite ways, so the left face uses the opposite sign test (normal z
                    // positive).
                    this.IsPlaneVisible(ref p, out normal);
                    if (normal.z > 0)
                    {
                        this.DrawFace(g, p, 4, fill, outline, edgePen, eff);
                        eff &= (Face)(-33554433);
                    }
                }
            }

            // With 3D off, a raised border is drawn as explicit edge lines; bordersAdded marks
            // this so the left edge gets pixel corrections.
            if (!this.attributes.Enabled && borderType == BorderEffect.Raised)
            {
                eff |= Face.NoSideBorders;
                bordersAdded = true;
            }

            if ((eff & Face.NoSideBorders) != 0)
            {
                // Under NoSideBorders the outline is drawn as lines: the top and bottom edges in
                // the near plane, plus the far ones when the top or bottom face was drawn.
                if (rightPen != null)
                {
                    if (topDrawn)
                    {
                        this.MoveTo3D(g, p1.x, rightTopY, farZ);
                        this.LineTo3D(g, rightPen, p0.x, p0.y, farZ);
                    }
                    this.MoveTo3D(g, p1.x, rightTopY, nearZ);
                    this.LineTo3D(g, rightPen, p0.x, p0.y, nearZ);
                    if (bottomDrawn)
                    {
                        this.MoveTo3D(g, p1.x, p1.y, farZ);
                        this.LineTo3D(g, rightPen, p0.x, leftBottomY, farZ);
                    }
                    this.MoveTo3D(g, p1.x, p1.y, nearZ);
                    this.LineTo3D(g, rightPen, p0.x, leftBottomY, nearZ);
                }

                if ((eff & Face.LeftBorder) != 0 && leftPen != null)
                {
                    int shiftX;
                    int shiftTop;
                    int shiftBottom;
                    // For raised flat boxes the left edge moves one pixel right, and its ends are
                    // pulled in according to the integer slope of the top and bottom edges.
                    // Example: with no offsets both slopes are 0, so the edge runs from
                    // leftBottomY - 1 up to p0.y + 1; a top slope of (0 - 20) / 10 = -2 gives
                    // shiftTop -5, so the edge ends at p0.y + 5.
                    if (bordersAdded && p1.x != p0.x)
                    {
                        shiftX = 1;
                        int slope = (p0.y - rightTopY) / (p1.x - p0.x);
                        if (slope >= 0)
                            shiftTop = slope - 1;
                        else
                            shiftTop = -3 + slope;
                        slope = (p1.y - leftBottomY) / (p1.x - p0.x);
                        if (slope < 0)
                            shiftBottom = slope / 2;
                        else if (slope > 0)
                            shiftBottom = slope - 1;
                        else
                            shiftBottom = -1;
                    }
                    else
                    {
                        shiftX = shiftBottom = shiftTop = 0;
                    }

                    // The left edge starts at the far bottom corner when the bottom face was
                    // drawn, climbs the near plane, and ends in the far plane when the top was
                    // drawn.
                    if (bottomDrawn)
                    {
                        this.MoveTo3D(g, p0.x, leftBottomY, farZ);
                        this.LineTo3D(g, leftPen, p0.x, leftBottomY, nearZ);
                    }
                    else
                    {
                        this.MoveTo3D(g, p0.x + shiftX, leftBottomY + shiftBottom, nearZ);
                    }
                    this.LineTo3D(g, leftPen, p0.x + shiftX, p0.y - shiftTop, nearZ);
                    if (topDrawn)
                        this.LineTo3D(g, leftPen, p0.x, p0.y - shiftTop, farZ);
                }

                // The right edge follows the same path at p1.x, without pixel shifts.
                if ((eff & Face.RightBorder) != 0 && rightPen != null)
                {
                    if (bottomDrawn)
                    {
                        this.MoveTo3D(g, p1.x, p1.y, farZ);
                        this.LineTo3D(g, rightPen, p1.x, p1.y, nearZ);
                    }
                    else
                    {
                        this.MoveTo3D(g, p1.x, p1.y, nearZ);
                    }
                    this.LineTo3D(g, rightPen, p1.x, rightTopY, nearZ);
                    if (topDrawn)
                        this.LineTo3D(g, rightPen, p1.x, rightTopY, farZ);
                }
            }

            // Disposes the pen made from colorBrush; the brush itself belongs to the caller.
            if (colorBrush != null)
                colorPen.Dispose();
        } // Trapezoid

        /// <summary>
        /// Does nothing; no background is painted here.
        /// </summary>
        public void EraseBkgnd(IGraphicsEx g, Color back)
        {
        } // EraseBkgnd

        // Rotates a point by 90 degrees around (x, y)
        private static void RotatePoint(ref Point3D p, int x, int y)
        {
            // Quarter turn about (x, y) that keeps z. Example: around (0, 0), the point (10, 0)
            // becomes (0, 10), and (0, 10) becomes (-10, 0).
            int oldX = p.x;
            int oldY = p.y;
            p.x = x + (y - oldY);
            p.y = y - (x - oldX);
        } // RotatePoint

        /// <summary>
        /// Same quarter turn for device points.
        /// </summary>
        private static void RotatePoint(ref Point p, int x, int y)
        {
            int oldX = p.X;
            int oldY = p.Y;
            p.X = x + (y - oldY);
            p.Y = y - (x - oldX);
        } // RotatePoint

        internal void ApplyPerspective(ref Point3D p)
        {
            // No perspective when it is 0 or when the z range from SelectView is empty; the second
            // check also avoids dividing by zero.
            if (this.attributes.Perspective == 0)
                return;
            if (this.maxZ - this.minZ == 0)
                return;
            // The shrink factor falls linearly from 1 at minZ to 1 - Perspective/200 at maxZ.
            // Example: Perspective 50 and z = maxZ give 0.75, so (40, 20) becomes (30, 15). Points
            // are pulled toward the origin, which Transform has moved to the view centre.
            double perspective = this.attributes.Perspective / 200d;
            double factor = 1d - (p.z - this.minZ) * perspective / (this.maxZ - this.minZ);
            p.x = (int)(p.x * factor);
            p.y = (int)(p.y * factor);
        } // ApplyPerspective

        internal void ApplyScale(ref Point3D p)
        {
            // Truncates toward zero after scaling, like the other projection steps.
            p.x = (int)(p.x * this.scaleX);
            p.y = (int)(p.y * this.scaleY);
        } // ApplyScale

        // Releases graphical objects
        internal void ReleaseGraphics()
        {
            // Each cached object is disposed and set to null, so a second call does nothing, and
            // the drawing methods' null checks treat the object as absent.
            if (this.borderPen != null)
            {
                this.borderPen.Dispose();
                this.borderPen = null;
            }

            if (this.sidePen != null)
            {
                this.sidePen.Dispose();
                this.sidePen = null;
            }

            if (this.topPen != null)
            {
                this.topPen.Dispose();
                this.topPen = null;
            }

            if (this.frontPen != null)
            {
                this.frontPen.Dispose();
                this.frontPen = null;
            }

            if (this.shadowPen != null)
            {
                this.shadowPen.Dispose();
                this.shadowPen = null;
            }

            if (this.highlightPen != null)
            {
                this.highlightPen.Dispose();
                this.highlightPen = null;
            }

            if (this.topBrush != null)
            {
                this.topBrush.Dispose();
                this.topBrush = null;
            }

            if (this.frontBrush != null)
            {
                this.frontBrush.Dispose();
                this.frontBrush = null;
            }

            if (this.sideBrush != null)
            {
                this.sideBrush.Dispose();
                this.sideBrush = null;
            }
        } // ReleaseGraphics

        // Clips the polygon c[] to the band between minY and maxY, storing the
        // result in t[]. Returns the number of points stored.
        internal static int ClipPolygon(Point3D[] c, Point3D[] t, int minY, int maxY, int n)
        {
            // If every vertex has y below minY, or every vertex has y above maxY, the polygon
            // misses the band and nothing is stored.
            bool allBelow = true;
            bool allAbove = true;
            for (int i = 0; i < n; i++)
            {
                if (c[i].y >= minY)
                    allBelow = false;
                if (c[i].y <= maxY)
                    allAbove = false;
            }
            if (allBelow || allAbove)
                return 0;

            // t needs room for up to two points per input vertex: vertices inside the band are
            // copied, and outside ones are replaced by where their two edges cross the band edge.
            int count = 0;
            for (int i = 0; i < n; i++)
            {
                if (c[i].y <= maxY && c[i].y >= minY)
                {
                    t[count].x = c[i].x;
                    t[count].y = c[i].y;
                    t[count].z = c[i].z;
                    count++;
                    continue;
                }

                // An outside vertex is clamped to the band edge it lies beyond. Each of its two
                // edges yields a crossing at that y, kept only when its x and z lie within that
                // edge's own range.
                int y = c[i].y > maxY ? maxY : minY;
                int previous = i - 1;
                if (previous < 0)
                    previous = n - 1;
                int next = (i + 1) % n;

                // Horizontal edges are skipped, which also avoids dividing by zero.
                if (c[i].y - c[previous].y != 0)
                {
                    // Integer interpolation along the edge. Example: previous (0, 0, 0), current
                    // (10, 20, 0) and maxY 10 give x = 10 * 10 / 20 = 5, so the point stored is
                    // (5, 10, 0).
                    t[count].x = (y - c[previous].y) * (c[i].x - c[previous].x) / (c[i].y - c[previous].y) + c[previous].x;
                    t[count].y = y;
                    t[count].z = (y - c[previous].y) * (c[i].z - c[previous].z) / (c[i].y - c[previous].y) + c[previous].z;
                    if (IsBetween(t[count].x, c[previous].x, c[i].x) && IsBetween(t[count].z, c[previous].z, c[i].z))
                        count++;
                }

                if (c[i].y - c[next].y != 0)
                {
                    t[count].x = (y - c[next].y) * (c[i].x - c[next].x) / (c[i].y - c[next].y) + c[next].x;
                    t[count].y = y;
                    t[count].z = (y - c[next].y) * (c[i].z - c[next].z) / (c[i].y - c[next].y) + c[next].z;
                    if (IsBetween(t[count].x, c[next].x, c[i].x) && IsBetween(t[count].z, c[next].z, c[i].z))
                        count++;
                }
            }
            return count;
        } // ClipPolygon

        /// <summary>
        /// Inclusive range test that works whichever of a and b is larger.
        /// </summary>
        private static bool IsBetween(int value, int a, int b)
        {
            return (value >= a && value <= b) || (value >= b && value <= a);
        }

        private static void DrawShadowBand(IGraphicsEx g, int x, int y, int width, int height, bool horizontal)
        {
            // Half-tone strip three pixels thick, in two shades of semi-transparent black. It sits
            // to the right of a vertical rectangle, starting 3 pixels down, or under a horizontal
            // one, stopping 3 pixels short.
            HatchBrush hatch = new HatchBrush(HatchStyle.Percent50, Color.FromArgb(64, 0, 0, 0), Color.FromArgb(128, 0, 0, 0));
            if (!horizontal)
                g.FillRectangle(hatch, x + width, y + 3, 3, height - 3);
            else
                g.FillRectangle(hatch, x, y + height, width - 3, 3);
            hatch.Dispose();
        } // DrawShadowBand

        /// <summary>
        /// A cylinder is the round solid with no taper.
        /// </summary>
        public void Cylinder(IGraphicsEx g, Point3D p0, Point3D p1, Brush brush, Pen pen, Brush colorBrush, Face eff, Flag3D flags)
        {
            this.DrawRoundSolid(g, p0, p1, brush, pen, colorBrush, false, eff, flags, 0, 0);
        }

        public void Cone(IGraphicsEx g, Point3D p0, Point3D p1, Brush brush, Pen pen, Brush colorBrush, Face eff, Flag3D flags, int topOffset, int bottomOffset)
        {
            this.DrawRoundSolid(g, p0, p1, brush, pen, colorBrush, true, eff, flags, topOffset, bottomOffset);
        }

        private void DrawRoundSolid(IGraphicsEx g, Point3D p0, Point3D p1, Brush brush, Pen pen, Brush colorBrush, bool cone, Face eff, Flag3D flags, int topOffset, int bottomOffset)
        {
            // Outline corners of the solid in 3D; cones get inset corners at their narrow end.
            bool horizontal = (flags & Flag3D.Horizontal) != 0;
            Point3D[] outline = ComputeOutline(ref p0, ref p1, topOffset, bottomOffset, horizontal, cone);

            // With 3D off, a flat rectangle or polygon is drawn instead.
            if (!this.attributes.Enabled)
            {
                this.DrawFlatRound(g, ref p0, ref p1, brush, pen, horizontal, cone, outline);
                return;
            }

            // A cone is pointed when its narrow end shrinks to the apex: either there is no top
            // offset, or the difference of the offsets equals the solid's length along its axis.
            bool pointed = cone && (topOffset == 0 || (horizontal ? topOffset - bottomOffset == p1.x - p0.x : topOffset - bottomOffset == p1.y - p0.y));
            bool shaded = this.topBrush != null && (eff & Face.NoShadows) == 0;

            // The silhouette is built in one path: half of one cap ellipse, then the other cap's
            // half traced back, closed into the body outline.
            GraphicsPath path = new GraphicsPath();
            Rectangle frontRect;
            Rectangle sideRect;
            // Each cap comes as three projected corners plus the unprojected rectangle its ellipse
            // is laid out in; AddEllipseArc maps one onto the other.
            Point[] front = this.GetFrontFace(outline, horizontal, out frontRect);
            Point[] side = this.GetSideFace(outline, horizontal, out sideRect);

            // The arc start comes from the rotation angles in rotated mode and from fixed angles
            // otherwise, then is converted by EllipseAngleAtPoint for the cap's half sizes; a 180
            // degree sweep covers half the ellipse.
            float startAngle;
            if (this.attributes.Rotated)
                startAngle = horizontal ? (float)this.attributes.CombinedAngle : -this.attributes.AngleY;
            else
                startAngle = horizontal ? 112.5f : -22.5f;
            startAngle = (float)GeometryHelper.EllipseAngleAtPoint(startAngle, frontRect.Width / 2, frontRect.Height / 2, horizontal);
            float sweepAngle = 180f;

            if (cone)
                this.AdjustConeArc(p0, p1, topOffset, bottomOffset, front, horizontal, ref startAngle, ref sweepAngle);

            Point gradientStart;
            Point gradientEnd;
            Matrix frontMatrix = AddEllipseArc(path, frontRect, front, startAngle, sweepAngle, out gradientStart, out gradientEnd);
            Matrix sideMatrix = null;
            // A pointed cone has no far cap, so a zero-length line at the apex closes the figure
            // there.
            if (pointed)
            {
                path.AddLine(side[0], side[0]);
            }
            else
            {
                Point sideStart;
                Point sideEnd;
                // The second arc runs backward (start + sweep, sweep negated), so the path travels
                // back along the other cap.
                sideMatrix = AddEllipseArc(path, sideRect, side, startAngle + sweepAngle, -sweepAngle, out sideStart, out sideEnd);
            }
            path.CloseFigure();

            // The gradient endpoints start as corners of the path bounds and are then set to run
            // across the body: horizontally for vertical solids, vertically for non-rotated
            // horizontal ones, and perpendicular to the projected x axis for rotated horizontal
            // ones.
            if (horizontal)
            {
                if (this.attributes.Rotated)
                {
                    Point3D leftPoint3D = new Point3D(p0.x, p0.y, p0.z);
                    Point3D rightPoint3D = new Point3D(p1.x, p0.y, p0.z);
                    Point leftPoint = this.Project(ref leftPoint3D);
                    Point rightPoint = this.Project(ref rightPoint3D);
                    // Uses the angle of the projected x axis, and the bounds diagonal as the
                    // gradient length; the start is placed that far from the end, at right angles
                    // to the axis.
                    float angle = (float)Math.Atan2((double)(-(rightPoint.Y - leftPoint.Y)), (double)(rightPoint.X - leftPoint.X));
                    double distance = Math.Sqrt((double)((gradientEnd.Y - gradientStart.Y) * (gradientEnd.Y - gradientStart.Y) + (gradientEnd.X - gradientStart.X) * (gradientEnd.X - gradientStart.X)));
                    gradientStart.X = (int)(gradientEnd.X + distance * Math.Sin((double)(-angle)));
                    gradientStart.Y = (int)(gradientEnd.Y - distance * Math.Cos((double)(-angle)));
                }
                else
                {
                    gradientEnd.X = gradientStart.X;
                }
            }
            else
            {
                gradientEnd.Y = gradientStart.Y;
            }

            // The body is filled only when at least one of the front, back, right or left face
            // flags is set. A gradient brush made here is disposed afterwards; the caller's brush
            // is not.
            if ((eff & (Face.Front | Face.Back | Face.Right | Face.Left)) != 0)
            {
                Brush fill = this.GetGradientBrush(gradientStart, gradientEnd, brush);
                g.FillPath(fill, path);
                if (pen != null)
                    g.DrawPath(pen, path);
                if (fill != brush)
                    fill.Dispose();
            }
            path.Dispose();

            // The axis direction (+x or +y, negated when the solid is reversed) decides which end
            // faces the viewer: if IsVisible returns true the side cap may be drawn, otherwise the
            // front cap.
            bool reversed = horizontal ? p0.x > p1.x : p0.y > p1.y;
            Point3D normal;
            bool sideVisible;
            if (horizontal)
                sideVisible = this.IsVisible(reversed ? -100 : 100, 0, 0, out normal);
            else
                sideVisible = this.IsVisible(0, reversed ? -100 : 100, 0, out normal);

            // The eff bit that enables each cap swaps with the reversed direction.
            Face sideCap = (Face)(reversed ? 2097152 : 1048576);
            Face frontCap = (Face)(reversed ? 1048576 : 2097152);

            // When the axis direction's z is 0 the caps are seen edge-on, and neither is drawn.
            if (normal.z != 0)
            {
                // Caps use the colour brush or the top brush when shading is on, otherwise the
                // caller's brush.
                Brush capBrush = shaded ? (colorBrush != null ? colorBrush : this.topBrush) : brush;
                if (sideVisible)
                {
                    if ((eff & sideCap) != 0 && !pointed)
                        DrawTransformedEllipse(g, sideMatrix, capBrush, pen, sideRect);
                }
                else if ((eff & frontCap) != 0)
                {
                    DrawTransformedEllipse(g, frontMatrix, capBrush, pen, frontRect);
                }
            }

            // The matrices returned by AddEllipseArc are owned here and disposed; either may be
            // null.
            if (frontMatrix != null)
                frontMatrix.Dispose();
            if (sideMatrix != null)
                sideMatrix.Dispose();
        } // DrawRoundSolid

        private static Point3D[] ComputeOutline(ref Point3D p0, ref Point3D p1, int topOffset, int bottomOffset, bool horizontal, bool cone)
        {
            Point3D[] result;
            int topInsetX = 0;
            int bottomInsetX = 0;
            int topInsetZ = 0;
            int bottomInsetZ = 0;

            // Cones taper across both the width (y for horizontal, x for vertical) and the depth.
            // Without a top offset the narrow end is inset by half the size on each side,
            // collapsing onto the centre line; otherwise MulDiv derives the insets at each end
            // from the offsets, the half sizes and the length.
            if (cone)
            {
                int halfWidth = horizontal ? (p1.y - p0.y) / 2 : (p1.x - p0.x) / 2;
                int halfDepth = (p1.z - p0.z) / 2;
                if (topOffset != 0)
                {
                    int length = horizontal ? p1.x - p0.x : p1.y - p0.y;
                    topInsetZ = ChartHelpers.MulDiv(bottomOffset + length, halfDepth, topOffset);
                    bottomInsetZ = ChartHelpers.MulDiv(bottomOffset, halfDepth, topOffset);
                    topInsetX = ChartHelpers.MulDiv(bottomOffset + length, halfWidth, topOffset);
                    bottomInsetX = ChartHelpers.MulDiv(bottomOffset, halfWidth, topOffset);
                }
                else
                {
                    topInsetZ = halfDepth;
                    topInsetX = halfWidth;
                }
            }

            // Horizontal: corners 0 and 3 lie at p0.x with the bottom insets, 1 and 2 at p1.x with
            // the top insets. Vertical: corners 0 and 1 lie at p0.y with the top insets, 2 and 3
            // at p1.y with the bottom insets.
            if (horizontal)
            {
                result = new Point3D[4];
                result[0] = new Point3D(p0.x, p0.y + bottomInsetX, p0.z + bottomInsetZ);
                result[1] = new Point3D(p1.x, p0.y + topInsetX, p1.z - topInsetZ);
                result[2] = new Point3D(p1.x, p1.y - topInsetX, p0.z + topInsetZ);
                result[3] = new Point3D(p0.x, p1.y - bottomInsetX, p1.z - bottomInsetZ);
            }
            else
            {
                result = new Point3D[4];
                result[0] = new Point3D(p0.x + topInsetX, p0.y, p0.z + topInsetZ);
                result[1] = new Point3D(p1.x - topInsetX, p0.y, p1.z - topInsetZ);
                result[2] = new Point3D(p1.x - bottomInsetX, p1.y, p0.z + bottomInsetZ);
                result[3] = new Point3D(p0.x + bottomInsetX, p1.y, p1.z - bottomInsetZ);
            }
            return result;
        } // ComputeOutline

        private void DrawFlatRound(IGraphicsEx g, ref Point3D p0, ref Point3D p1, Brush brush, Pen pen, bool horizontal, bool cone, Point3D[] outline)
        {
            // The gradient runs across the solid: along y for horizontal solids, along x for
            // vertical ones.
            Point start;
            Point end;
            if (horizontal)
            {
                start = new Point(p0.x, p0.y);
                end = new Point(p0.x, p1.y);
            }
            else
            {
                start = new Point(p0.x, p0.y);
                end = new Point(p1.x, p0.y);
            }

            Brush fill = this.GetGradientBrush(start, end, brush);
            // Cones show their tapered outline polygon and cylinders their bounding rectangle,
            // normalised so negative extents still draw.
            if (cone)
            {
                this.Polygon3D(g, outline, outline.Length, fill, pen);
            }
            else
            {
                Rectangle rect = new Rectangle(Math.Min(p0.x, p1.x), Math.Min(p0.y, p1.y), Math.Abs(p1.x - p0.x), Math.Abs(p1.y - p0.y));
                g.FillRectangle(fill, rect);
                if (pen != null)
                    g.DrawRectangle(pen, rect);
            }

            // Only a gradient made by GetGradientBrush is disposed; the caller's brush is left
            // alone.
            if (fill != brush)
                fill.Dispose();
        } // DrawFlatRound

        /// <summary>
        /// Builds the cap at the p0.x end (horizontal) or the p1.y end (vertical) of the outline:
        /// three 3D corners in that plane, projected, plus the rectangle spanning the cap in the
        /// two other axes, which AddEllipseArc maps onto those corners.
        /// </summary>
        public Point[] GetFrontFace(Point3D[] outline, bool horizontal, out Rectangle rect)
        {
            Point3D[] points;
            if (horizontal)
            {
                points = new Point3D[3];
                points[0] = new Point3D(outline[0].x, outline[0].y, outline[0].z);
                points[1] = new Point3D(outline[0].x, outline[0].y, outline[3].z);
                points[2] = new Point3D(outline[0].x, outline[3].y, outline[0].z);
                rect = new Rectangle(outline[0].z, outline[0].y, outline[3].z - outline[0].z, outline[3].y - outline[0].y);
            }
            else
            {
                points = new Point3D[3];
                points[0] = new Point3D(outline[3].x, outline[2].y, outline[3].z);
                points[1] = new Point3D(outline[2].x, outline[2].y, outline[3].z);
                points[2] = new Point3D(outline[3].x, outline[2].y, outline[2].z);
                rect = new Rectangle(outline[3].x, outline[2].z, outline[2].x - outline[3].x, outline[3].z - outline[2].z);
            }
            return this.ProjectPoints(points, 3);
        } // GetFrontFace

        /// <summary>
        /// Same as GetFrontFace for the opposite end: p1.x when horizontal, p0.y when vertical. The
        /// vertical rectangle is one pixel larger each way and uses the absolute depth.
        /// </summary>
        public Point[] GetSideFace(Point3D[] outline, bool horizontal, out Rectangle rect)
        {
            Point3D[] points;
            if (horizontal)
            {
                points = new Point3D[3];
                points[0] = new Point3D(outline[1].x, outline[1].y, outline[2].z);
                points[1] = new Point3D(outline[1].x, outline[1].y, outline[1].z);
                points[2] = new Point3D(outline[1].x, outline[2].y, outline[2].z);
                rect = new Rectangle(outline[2].z, outline[1].y, outline[1].z - outline[2].z, outline[2].y - outline[1].y);
            }
            else
            {
                points = new Point3D[3];
                points[0] = new Point3D(outline[0].x, outline[0].y, outline[1].z);
                points[1] = new Point3D(outline[1].x, outline[0].y, outline[1].z);
                points[2] = new Point3D(outline[0].x, outline[0].y, outline[0].z);
                rect = new Rectangle(outline[0].x, outline[0].z, outline[1].x - outline[0].x + 1, Math.Abs(outline[1].z - outline[0].z) + 1);
            }
            return this.ProjectPoints(points, 3);
        } // GetSideFace

        // Widens or narrows the visible arc of a cone so that its silhouette
        // touches the tangents from the apex.
        private void AdjustConeArc(Point3D p0, Point3D p1, int topOffset, int bottomOffset, Point[] front, bool horizontal, ref float startAngle, ref float sweepAngle)
        {
            // Only rotated views adjust the arc; front faces that are flat or have zero radius are
            // left alone.
            if (!this.attributes.Rotated)
                return;
            if (front[2].Y == front[0].Y)
                return;

            // The radii come from the projected front corners, halved with integer division before
            // conversion to double.
            double radiusX = Math.Abs(front[1].X - front[2].X) / 2;
            double radiusY = Math.Abs(front[0].Y - front[2].Y) / 2;
            if (radiusX == 0d || radiusY == 0d)
                return;

            double middleX = (front[0].X + front[1].X) / 2;
            double middleY = (front[0].Y + front[2].Y) / 2;
            double apexU;
            double apexV;
            bool full;
            if (horizontal)
            {
                // The apex is either the far end of the axis or the point set by the offsets; it
                // is projected and expressed relative to the ellipse centre.
                Point3D apex = new Point3D(topOffset != 0 ? p0.x + topOffset - bottomOffset : p1.x, (p0.y + p1.y) / 2, (p0.z + p1.z) / 2);
                Point projected = this.Project(ref apex);
                apexV = projected.X - middleX;
                apexU = middleY - projected.Y;
                // If the apex projects inside the ellipse along the relevant axis, the whole rim
                // is visible and the arc becomes a full circle. An apex on the centre line divides
                // by zero, which gives infinity in double arithmetic and also selects the full
                // arc.
                full = radiusX * radiusX / (apexU * apexU) >= 1d;
            }
            else
            {
                Point3D apex = new Point3D((p0.x + p1.x) / 2, topOffset != 0 ? p1.y - topOffset + bottomOffset : p0.y, (p0.z + p1.z) / 2);
                Point projected = this.Project(ref apex);
                apexU = projected.X - middleY;
                apexV = middleY - projected.Y;
                full = radiusY * radiusY / (apexV * apexV) >= 1d;
            }

            if (full)
            {
                startAngle = 0f;
                sweepAngle = 360f;
                return;
            }

            // Otherwise the tangent point from the apex is found, turned into an angle, converted
            // with EllipseAngleAtPoint, and mirrored when AngleX exceeds 90.
            double tangentX;
            double tangentY;
            if (horizontal)
            {
                tangentY = radiusY * Math.Sqrt((apexU * apexU - radiusX * radiusX) / (apexU * apexU));
                tangentX = radiusX * radiusX / apexU;
                tangentX *= radiusX / radiusY;
            }
            else
            {
                tangentY = radiusX * Math.Sqrt((apexV * apexV - radiusY * radiusY) / (apexV * apexV));
                tangentX = radiusY * radiusY / apexV;
                tangentY *= radiusY / radiusX;
            }

            double angle = GeometryHelper.ToDegrees(Math.Atan2(tangentX, tangentY));
            angle = GeometryHelper.EllipseAngleAtPoint(angle, radiusX, radiusY, horizontal);
            if (this.attributes.AngleX > 90)
                angle = -angle;
            // The arc is widened by that angle at both ends. Example: 10 degrees turns start -30
            // and sweep 180 into start -40 and sweep 200.
            startAngle -= (float)angle;
            sweepAngle += (float)(angle * 2d);
        } // AdjustConeArc

        private static Matrix AddEllipseArc(GraphicsPath path, Rectangle rect, Point[] points, float startAngle, float sweepAngle, out Point boundsStart, out Point boundsEnd)
        {
            // An arc is used only when the rectangle is larger than 2 pixels each way; smaller
            // ones become a straight line between the first two corners, with its direction chosen
            // by the sign of startAngle.
            Matrix matrix = null;
            if (rect.Width > 2 && rect.Height > 2)
            {
                GraphicsPath arc = new GraphicsPath();
                // The arc is drawn in the unprojected rectangle and mapped by a matrix that sends
                // the rectangle's upper-left, upper-right and lower-left corners to the three
                // projected points, then joined to the open figure.
                arc.AddArc(rect, startAngle, sweepAngle);
                matrix = new Matrix(rect, points);
                arc.Transform(matrix);
                path.AddPath(arc, true);
                arc.Dispose();
            }
            else if (startAngle > 0f)
            {
                path.AddLine(points[0].X, points[0].Y, points[1].X, points[1].Y);
            }
            else
            {
                path.AddLine(points[1].X, points[1].Y, points[0].X, points[0].Y);
            }

            // The bounds cover the whole path built so far, not just this arc. The matrix is
            // returned for cap drawing and must be disposed by the caller; it is null in the
            // straight-line case.
            RectangleF bounds = path.GetBounds();
            boundsStart = new Point((int)bounds.X, (int)bounds.Y);
            boundsEnd = new Point((int)bounds.Right, (int)bounds.Bottom);
            return matrix;
        } // AddEllipseArc

        private Brush GetGradientBrush(Point start, Point end, Brush brush)
        {
            // Returns the caller's brush unchanged when shadows are off or when the gradient would
            // span 2 pixels or less.
            bool shadowed = this.attributes.Shadow != Shadow.None;
            if (!shadowed)
                return brush;
            if (GeometryHelper.PointDistance(start, end) <= 2d)
                return brush;

            Color shade0, shade1, shade2, shade3;
            ChartHelpers.GetFourShades(this.color, out shade0, out shade1, out shade2, out shade3);
            if (this.gradientBlend == null)
            {
                // Blend factors 0, 1, 0 at positions 0, 0.5 and 1: both ends show shade1 and the
                // middle shows this.color.
                this.gradientBlend = new Blend(3);
                this.gradientBlend.Factors[0] = 0f;
                this.gradientBlend.Factors[1] = 1f;
                this.gradientBlend.Factors[2] = 0f;
                this.gradientBlend.Positions[0] = 0f;
                this.gradientBlend.Positions[1] = 0.5f;
                this.gradientBlend.Positions[2] = 1f;
            }
            // A new brush is returned on each call; the caller disposes it when it differs from
            // the brush passed in.
            LinearGradientBrush gradient = new LinearGradientBrush(start, end, shade1, this.color);
            gradient.Blend = this.gradientBlend;
            return gradient;
        } // GetGradientBrush

        private static void DrawTransformedEllipse(IGraphicsEx g, Matrix matrix, Brush brush, Pen pen, Rectangle rect)
        {
            // Without a matrix, as for a pointed cone's far cap, there is nothing to draw.
            if (matrix == null)
                return;

            // The ellipse is drawn in the unprojected rectangle under the cap's matrix, then the
            // previous transform is restored; if the transform cannot be set, nothing is drawn.
            Matrix oldTransform = g.Transform;
            try
            {
                g.Transform = matrix;
            }
            catch
            {
                return;
            }

            if (brush != null)
                g.FillEllipse(brush, rect.X, rect.Y, rect.Width, rect.Height);
            if (pen != null)
                g.DrawEllipse(pen, rect.X, rect.Y, rect.Width, rect.Height);
            g.Transform = oldTransform;
        } // DrawTransformedEllipse

        public void Pyramid(IGraphicsEx g, Point3D p0, Point3D p1, Brush back, Pen pen, Brush colorBrush, Face eff, Flag3D flags, int topOffset, int bottomOffset, int sides)
        {
            // Border effect from the low 16 bits of eff. The original corners are kept, because
            // the horizontal case rotates p0 and p1.
            BorderEffect borderType = (BorderEffect)((int)eff & 65535);
            Point3D original0 = p0;
            Point3D original1 = p1;
            Pen internalPen;
            // Face outlines use the caller's pen only when InternalBorder is set.
            if ((flags & Flag3D.InternalBorder) == 0)
                internalPen = null;
            else
                internalPen = pen;

            Point3D[] basePoints = new Point3D[MaxSides];
            Point3D[] topPoints = new Point3D[MaxSides];
            Point3D[] sideFace = new Point3D[4];
            int cx = (p0.x + p1.x) / 2;
            int cy = (p0.y + p1.y) / 2;
            int cz = (p0.z + p1.z) / 2;
            bool horizontal = (flags & Flag3D.Horizontal) != 0;
            // Records whether the x sum is odd, that is whether cx was truncated; horizontal
            // solids then trim p1.y by one after rotation.
            bool odd = ((p0.x + p1.x) & 1) != 0;

            // Horizontal pyramids are built as vertical ones by turning the box a quarter turn
            // about its centre; each face and cap is turned back before drawing.
            if (horizontal)
            {
                RotatePoint(ref p0, cx, cy);
                RotatePoint(ref p1, cx, cy);
                if (p0.x > p1.x)
                    ChartHelpers.Swap(ref p0.x, ref p1.x);
                if (odd)
                    p1.y--;
            }

            bool reversed = p0.y > p1.y;
            int height = p1.y - p0.y;
            int width = p1.x - p0.x;
            int depth = p1.z - p0.z;
            int radiusX = width / 2;
            int radiusZ = depth / 2;
            bool apex = true;
            double angleStep;
            int count;

            // No top offset: a full-size base at p1.y whose rightmost vertices are snapped to
            // p1.x, with the solid ending in an apex; topPoints copies the base at p0.y.
            if (topOffset == 0)
            {
                count = ComputePolygon(sides, cx, p1.y, cz, radiusX, radiusZ, basePoints, out angleStep, p1.x);
                for (int i = 0; i < count; i++)
                    topPoints[i] = basePoints[i];
                for (int i = 0; i < count; i++)
                    topPoints[i].y = p0.y;
            }
            else
            {
                // With offsets, the base is shrunk by an inset derived with MulDiv and, unless the
                // offsets make the solid pointed, a smaller top polygon is built at p0.y.
                int insetX = ChartHelpers.MulDiv(bottomOffset, radiusX, topOffset);
                int insetZ = ChartHelpers.MulDiv(bottomOffset, radiusZ, topOffset);
                count = ComputePolygon(sides, cx, p1.y, cz, radiusX - insetX, radiusZ - insetZ, basePoints, out angleStep, -1);
                insetX = ChartHelpers.MulDiv(bottomOffset + height, radiusX, topOffset);
                insetZ = ChartHelpers.MulDiv(bottomOffset + height, radiusZ, topOffset);
                if (horizontal)
                    apex = topOffset - bottomOffset == p1.x - p0.x;
                else
                    apex = topOffset - bottomOffset == p1.y - p0.y;
                if (!apex)
                    ComputePolygon(sides, cx, p0.y, cz, radiusX - insetX, radiusZ - insetZ, topPoints, out angleStep, -1);
            }

            // The face walk starts near the middle of the vertex list and, in rotated views, moves
            // by AngleY rounded to whole polygon steps. Example: with 4 sides it starts at 1;
            // AngleY 90 adds floor(1 + 0.5) = 1, so the walk starts at vertex 2.
            int startIndex = (count - 1) / 2;
            if (this.attributes.Rotated)
            {
                startIndex += (int)Math.Floor(GeometryHelper.ToRadians(this.attributes.AngleY) / angleStep + 0.5);
                startIndex %= count;
            }

            // Per-face shading needs 3D on, a non-default shadow mode and no NoShadow flag;
            // otherwise the channels are 0 with alpha 255 and a divisor of 1.
            bool shaded = this.attributes.Enabled && this.attributes.Shadow != default(Shadow) && (flags & Flag3D.NoShadow) == 0;
            Color shade = this.color;
            int red;
            int green;
            int blue;
            int alpha;
            int divisor;
            if (shaded)
            {
                red = shade.R;
                green = shade.G;
                blue = shade.B;
                alpha = shade.A;
                // The divisor is three times the side count when the solid is pointed or offset
                // and twice it otherwise, which sets how fast faces darken.
                divisor = count * (apex || topOffset != 0 ? 3 : 2);
            }
            else
            {
                red = green = blue = 0;
                alpha = 255;
                divisor = 1;
            }
            // half marks where the walk turns back for shading; vertexCount is 3 for apex
            // triangles and 4 for quads.
            int half = count / 2;
            int vertexCount = apex ? 3 : 4;

            Point[] outline = null;
            // With 3D off the silhouette is kept as a 2D outline: base vertices 1 and 3 at p1.y
            // form the bottom edge, and the apex, or top vertices 3 and 1, at p0.y form the top.
            // For horizontal solids the outline is turned back.
            if (!this.attributes.Enabled && (topOffset != 0 || apex))
            {
                outline = new Point[vertexCount];
                outline[0].X = basePoints[1].x;
                outline[0].Y = p1.y;
                outline[1].X = basePoints[3].x;
                outline[1].Y = p1.y;
                outline[2].Y = p0.y;
                if (apex)
                {
                    outline[2].X = (p0.x + p1.x) / 2;
                }
                else
                {
                    outline[2].X = topPoints[3].x;
                    outline[3].X = topPoints[1].x;
                    outline[3].Y = p0.y;
                }
                if (horizontal)
                {
                    for (int i = 0; i < vertexCount; i++)
                        RotatePoint(ref outline[i], cx, cy);
                }
            }

            Point3D normal;
            // Side faces are drawn only when the solid has height, walking all count faces from
            // startIndex and wrapping around.
            if (p1.y != p0.y)
            {
                int current = startIndex;
                for (int step = 0; step < count; step++)
                {
                    int next = (current + 1) % count;
                    // For reversed solids the two indices trade places, so the face winds the
                    // other way and IsPlaneVisible still works. The swap already leaves the old
                    // next index in current, so it is not advanced again at the end of the step.
                    if (reversed)
                        ChartHelpers.Swap(ref current, ref next);

                    BuildSideFace(apex, sideFace, ref p0, ref p1, basePoints, topPoints, current, next);
                    if (horizontal)
                    {
                        for (int i = 0; i < vertexCount; i++)
                            RotatePoint(ref sideFace[i], cx, cy);
                    }

                    // Shaded faces get a solid brush and pen in their own shade, disposed after
                    // drawing. Unshaded ones use the caller's brush with internalPen, or with a
                    // temporary pen made from that brush.
                    if (this.IsPlaneVisible(ref sideFace, out normal))
                    {
                        if (shaded)
                        {
                            shade = ComputeShade(step, alpha, red, green, blue, count, half, divisor);
                            Brush faceBrush = new SolidBrush(shade);
                            Pen facePen = new Pen(shade);
                            this.DrawFace(g, sideFace, vertexCount, faceBrush, facePen, internalPen, default(Face));
                            facePen.Dispose();
                            faceBrush.Dispose();
                        }
                        else
                        {
                            Pen outlinePen = internalPen != null ? internalPen : new Pen(back);
                            this.Polygon3D(g, sideFace, vertexCount, back, outlinePen);
                            if (internalPen == null)
                                outlinePen.Dispose();
                        }
                    }

                    if (!reversed)
                        current = next;
                }
            }

            // With 3D off and no internal borders, an outline is drawn when there is a border
            // effect or a visible pen: left edge, optional top edge, right edge and optional
            // bottom edge. A raised border draws the right and bottom edges with a shaded clone of
            // the pen, disposed afterwards.
            if (!this.attributes.Enabled && (flags & Flag3D.InternalBorder) == 0 && (borderType != default(BorderEffect) || pen.Color != Color.Transparent))
            {
                if (outline != null)
                {
                    Pen edgePen;
                    if (borderType != BorderEffect.Raised)
                    {
                        edgePen = pen;
                    }
                    else
                    {
                        shade = ComputeShade(count / 4, alpha, red, green, blue, count, half, divisor);
                        edgePen = ChartHelpers.CloneWithEffectColor(pen, shade, borderType);
                    }
                    g.DrawLine(pen, outline[0].X, outline[0].Y, outline[vertexCount - 1].X, outline[vertexCount - 1].Y);
                    if ((eff & Face.Top) != 0 && !apex)
                        g.DrawLine(pen, outline[2].X, outline[2].Y, outline[3].X, outline[3].Y);
                    g.DrawLine(edgePen, outline[1].X, outline[1].Y, outline[2].X, outline[2].Y);
                    if ((eff & Face.Bottom) != 0)
                        g.DrawLine(edgePen, outline[0].X, outline[0].Y, outline[1].X, outline[1].Y);
                    if (borderType == BorderEffect.Raised)
                        edgePen.Dispose();
                }
                else
                {
                    // Uses the corners as passed in, since p0 and p1 may have been rotated.
                    this.DrawFlatRectangle(g, ref original0, ref original1, null, pen, eff, flags, borderType);
                }
            }

            // Caps are drawn only in 3D.
            if (!this.attributes.Enabled)
                return;

            Brush capBrush = shaded ? (colorBrush != null ? colorBrush : this.topBrush) : back;
            // The eff bits that enable the top and base caps swap when the solid is reversed.
            Face topCap = (Face)(reversed ? 2097152 : 1048576);
            Face baseCap = (Face)(reversed ? 1048576 : 2097152);

            bool visible;
            // The axis direction decides which cap faces the viewer; for horizontal solids only
            // that cap's vertices are turned back, in place.
            if (horizontal)
            {
                visible = this.IsVisible(reversed ? -100 : 100, 0, 0, out normal);
                Point3D[] cap = visible ? topPoints : basePoints;
                for (int i = 0; i < count; i++)
                    RotatePoint(ref cap[i], cx, cy);
            }
            else
            {
                visible = this.IsVisible(0, reversed ? -100 : 100, 0, out normal);
            }

            // A visible top is drawn only when the solid is not pointed; otherwise the base is
            // drawn if its flag is set.
            if (visible)
            {
                if ((eff & topCap) != 0 && !apex)
                    this.Polygon3D(g, topPoints, count, capBrush, internalPen);
            }
            else if ((eff & baseCap) != 0)
            {
                this.Polygon3D(g, basePoints, count, capBrush, internalPen);
            }
        } // Pyramid

        // Computes the vertices of a regular polygon in the XZ plane. When
        // markValue is not -1, the points with the largest x get that value.
        private static int ComputePolygon(int sides, int xCoord, int yCoord, int zCoord, int radiusX, int radiusZ, Point3D[] p, out double angleIncrement, int markValue)
        {
            // The side count is made positive and clamped to 2..MaxSides, so p needs room for
            // MaxSides points.
            sides = Math.Max(Math.Abs(sides), 2);
            sides = Math.Min(sides, MaxSides);
            double increment = 2 * Math.PI / sides;

            double sinIncrement = Math.Sin(increment);
            double cosIncrement = Math.Cos(increment);

            // Walks the unit circle with a rotation recurrence rather than calling sin and cos per
            // vertex: vertex k lands at x = xCoord - radiusX*sin(k*step) and z = zCoord +
            // radiusZ*cos(k*step), rounded. Example: 4 sides with radii 10 and 6 around x 50, z 20
            // give (50, 26), (40, 20), (50, 14), (60, 20).
            double tX = 1.0;
            double tY = 0.0;

            for (int pointIndex = 0; pointIndex < sides; pointIndex++)
            {
                p[pointIndex].y = yCoord;
                p[pointIndex].x = xCoord + (int)Math.Floor(radiusX * tY + 0.5);
                p[pointIndex].z = zCoord + (int)Math.Floor(radiusZ * tX + 0.5);
                double tmp = tX * cosIncrement + tY * sinIncrement;
                tY = tY * cosIncrement - tX * sinIncrement;
                tX = tmp;
            }
            angleIncrement = increment;

            // -1 means no marking; any other value replaces x on every vertex tied for the largest
            // x.
            if (markValue == -1)
                return sides;

            // Find the point with the maximum x coordinate
            int maxX = int.MinValue;
            int maxIndex = -1;
            for (int pointIndex = 0; pointIndex < sides; pointIndex++)
            {
                if (p[pointIndex].x > maxX)
                {
                    maxIndex = pointIndex;
                    maxX = p[pointIndex].x;
                }
            }
            if (maxIndex == -1)
                return sides;

            for (int pointIndex = 0; pointIndex < sides; pointIndex++)
            {
                if (p[pointIndex].x == maxX)
                    p[pointIndex].x = markValue;
            }
            return sides;
        } // ComputePolygon

        private static void BuildSideFace(bool apex, Point3D[] m, ref Point3D p0, ref Point3D p1, Point3D[] basePoints, Point3D[] topPoints, int i, int j)
        {
            // Apex faces are triangles from the apex (centre x and z, at p0.y) to base vertices j
            // and i at p1.y; other faces are quads in the order top j, base j, base i, top i.
            // Listing j before i keeps every face wound alike for IsPlaneVisible.
            if (apex)
            {
                m[0].y = p0.y;
                m[0].x = (p0.x + p1.x) / 2;
                m[0].z = (p0.z + p1.z) / 2;
                m[1].y = m[2].y = p1.y;
                m[1].x = basePoints[j].x;
                m[1].z = basePoints[j].z;
                m[2].x = basePoints[i].x;
                m[2].z = basePoints[i].z;
                return;
            }
            m[0].y = p0.y;
            m[1].y = p1.y;
            m[2].y = p1.y;
            m[3].y = p0.y;
            m[0].x = topPoints[j].x;
            m[1].x = basePoints[j].x;
            m[2].x = basePoints[i].x;
            m[3].x = topPoints[i].x;
            m[0].z = topPoints[j].z;
            m[1].z = basePoints[j].z;
            m[2].z = basePoints[i].z;
            m[3].z = topPoints[i].z;
        } // BuildSideFace

        private static Color ComputeShade(int index, int alpha, int red, int green, int blue, int count, int half, int divisor)
        {
            int distance;
            // Faces darken with their distance from the start of the walk, counted both ways
            // round. Example: 4 sides, divisor 12 and red 200 give 200 at step 0, 200 - 800/12 =
            // 134 at steps 1 and 3, and 200 - 1600/12 = 67 at step 2.
            if (index < half)
                distance = index;
            else
                distance = count - index;
            return ChartHelpers.FromArgbClamped(alpha, red - distance * red * 4 / divisor, green - distance * green * 4 / divisor, blue - distance * blue * 4 / divisor);
        } // ComputeShade

        public void Sphere(IGraphicsEx g, Point3D center, int radius, Brush brush, Pen pen)
        {
            // A zero radius draws nothing; the radius is used in device pixels and is not
            // projected.
            if (radius == 0)
                return;
            Point projected = this.Project(ref center);
            // Shading depends on whether SelectColor built a top brush.
            bool shaded = this.topBrush != null;
            DrawShadedSphere(g, projected.X - radius, projected.Y - radius, radius * 2, radius * 2, brush, pen, shaded, this.color);
        } // Sphere

        public static void DrawShadedSphere(IGraphicsEx g, int x, int y, int width, int height, Brush brush, Pen pen, bool shaded, Color color)
        {
            if (!shaded)
            {
                g.FillEllipse(brush, x, y, width, height);
                g.DrawEllipse(pen, x, y, width, height);
                return;
            }

            // Shaded: a radial gradient from shade3, at a point one third of the way down the
            // centre line, to shade1 at the rim.
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(x, y, width, height);
            PathGradientBrush gradient = new PathGradientBrush(path);
            path.Dispose();
            Color shade0, shade1, shade2, shade3;
            ChartHelpers.GetFourShades(color, out shade0, out shade1, out shade2, out shade3);
            gradient.CenterColor = shade3;
            gradient.CenterPoint = new Point(x + width / 2, y + height / 3);
            gradient.SurroundColors = new Color[] { shade1 };
            g.FillEllipse(gradient, x, y, width, height);
            g.DrawEllipse(pen, x, y, width, height);
            gradient.Dispose();
        } // DrawShadedSphere

        private static GraphicsPath DrawPieOutline(IGraphicsEx g, ref Rectangle rect, double startAngle, double sweepAngle, Pen pen, Brush brush, Flag3D flags, ref Rectangle innerRect)
        {
            // Returns the path for the caller to dispose; PieSlice also reads its points to place
            // the cut walls.
            GraphicsPath path = new GraphicsPath();
            // Without a hole a plain pie is filled; InternalBorder outlines it fully, otherwise
            // only the outer arc is stroked. An OutOfMemoryException while stroking is caught and
            // ignored, leaving the fill in place.
            if ((flags & Flag3D.PieHole) == 0)
            {
                path.AddPie(rect, (float)startAngle, (float)sweepAngle);
                g.FillPath(brush, path);
                try
                {
                    if ((flags & Flag3D.InternalBorder) != 0)
                        g.DrawPath(pen, path);
                    else
                        g.DrawArc(pen, rect.Left, rect.Top, rect.Width, rect.Height, startAngle, sweepAngle);
                }
                catch (OutOfMemoryException)
                {
                }
            }
            else
            {
                // With a hole the slice is a ring sector: the outer arc forward, then the inner
                // arc back, closed.
                path.AddArc(rect, (float)startAngle, (float)sweepAngle);
                path.AddArc(innerRect, (float)(startAngle + sweepAngle), (float)(-sweepAngle));
                path.CloseFigure();
                g.FillPath(brush, path);
                try
                {
                    if ((flags & Flag3D.InternalBorder) != 0)
                    {
                        g.DrawPath(pen, path);
                    }
                    else
                    {
                        g.DrawArc(pen, rect.Left, rect.Top, rect.Width, rect.Height, startAngle, sweepAngle);
                        g.DrawArc(pen, innerRect.Left, innerRect.Top, innerRect.Width, innerRect.Height, startAngle + sweepAngle, -sweepAngle);
                    }
                }
                catch (OutOfMemoryException)
                {
                }
            }
            return path;
        } // DrawPieOutline

        public void PieSlice(IGraphicsEx g, ref Rectangle rect, double startAngle, double sweepAngle, Brush brush, Pen pen, Flag3D flags, int depth, ref Rectangle innerRect, bool drawWalls, bool shaded)
        {
            Color shade0, shade1, shade2, shade3;
            // Sets the caller's pen to inset alignment, a change that stays in effect after the
            // call.
            ChartHelpers.GetFourShades(this.color, out shade0, out shade1, out shade2, out shade3);
            pen.Alignment = PenAlignment.Inset;
            GraphicsPath path;
            Blend blend;

            // With 3D off, an unshaded slice is just the outline; a shaded one gets a radial
            // gradient over the whole ellipse.
            if (!this.attributes.Enabled)
            {
                if (!shaded)
                {
                    path = DrawPieOutline(g, ref rect, startAngle, sweepAngle, pen, brush, flags, ref innerRect);
                    path.Dispose();
                    return;
                }

                path = new GraphicsPath();
                path.AddEllipse(rect);
                PathGradientBrush gradient = new PathGradientBrush(path);
                path.Dispose();
                if ((flags & Flag3D.PieHole) == 0)
                {
                    // Path gradient blend positions run from the rim (0) toward the centre (1):
                    // shade1 at the rim, fading to this.color by 0.2.
                    blend = new Blend(3);
                    blend.Factors[0] = 1f;
                    blend.Factors[1] = 0f;
                    blend.Factors[2] = 0f;
                    blend.Positions[0] = 0f;
                    blend.Positions[1] = 0.2f;
                    blend.Positions[2] = 1f;
                }
                else
                {
                    blend = new Blend(5);
                    // holeRatio is the ring thickness as a fraction of the outer radius. Example:
                    // width 200 with an inner width of 100 gives 0.5, so the gradient goes from
                    // shade1 at the rim to this.color at 0.2 and 0.301, and back to shade1 at the
                    // hole edge.
                    float holeRatio = ((float)rect.Width - (float)innerRect.Width) / rect.Width;
                    blend.Factors[0] = 1f;
                    blend.Factors[1] = 0f;
                    blend.Factors[2] = 0f;
                    blend.Factors[3] = 1f;
                    blend.Factors[4] = 1f;
                    blend.Positions[0] = 0f;
                    blend.Positions[1] = holeRatio / 2.5f;
                    blend.Positions[2] = holeRatio / 1.66f;
                    blend.Positions[3] = holeRatio;
                    blend.Positions[4] = 1f;
                }
                gradient.Blend = blend;
                gradient.CenterColor = shade1;
                gradient.SurroundColors = new Color[] { this.color };
                path = DrawPieOutline(g, ref rect, startAngle, sweepAngle, pen, gradient, flags, ref innerRect);
                gradient.Dispose();
                path.Dispose();
                return;
            }

            // Both angles go through NormalizeAngle before the wall tests compare them with 180.
            // Angles run clockwise from the x axis with y down, so 0..180 is the lower, front half
            // of the ellipse.
            double start = startAngle;
            double end = startAngle + sweepAngle;
            GeometryHelper.NormalizeAngle(ref start);
            GeometryHelper.NormalizeAngle(ref end);
            LinearGradientBrush linear = null;
            Brush wallBrush;
            // Walls use the flat side brush when there are no shadows, otherwise a horizontal
            // gradient from shade1 to this.color across the slice rectangle.
            if (this.attributes.Shadow == default(Shadow))
            {
                wallBrush = this.sideBrush;
            }
            else
            {
                linear = new LinearGradientBrush(rect, shade1, this.color, LinearGradientMode.Horizontal);
                wallBrush = linear;
            }

            // inner wall of the hole
            if ((flags & Flag3D.PieHole) != 0 && (start > 180d || end > 180d || Math.Abs(sweepAngle) > 180d))
            {
                // The inner wall is needed only when the slice reaches past 180 degrees into the
                // back half, where the far side of the hole shows. Its gradient has this.color at
                // both ends and shade1 in the middle.
                if (linear != null)
                {
                    blend = new Blend(3);
                    blend.Factors[0] = 1f;
                    blend.Factors[1] = 0f;
                    blend.Factors[2] = 1f;
                    blend.Positions[0] = 0f;
                    blend.Positions[1] = 0.5f;
                    blend.Positions[2] = 1f;
                    linear.Blend = blend;
                }
                // The wall joins the arc on the hole's rim, enlarged by one pixel, to the same arc
                // shifted down by depth.
                Rectangle innerBottom = new Rectangle(new Point(innerRect.Left, innerRect.Top + depth), innerRect.Size);
                path = new GraphicsPath();
                path.AddArc(innerRect.Left - 1, innerRect.Top - 1, innerRect.Width + 2, innerRect.Height + 2, (float)startAngle, (float)sweepAngle);
                path.AddArc(innerBottom.Left - 1, innerBottom.Top - 1, innerBottom.Width + 2, innerBottom.Height + 2, (float)(startAngle + sweepAngle), (float)(-sweepAngle));
                path.CloseFigure();
                if ((flags & Flag3D.InternalBorder) != 0)
                {
                    g.DrawPath(pen, path);
                }
                else
                {
                    g.DrawArc(pen, rect.Left, rect.Top, rect.Width, rect.Height, startAngle, sweepAngle);
                    g.DrawArc(pen, innerRect.Left, innerRect.Top, innerRect.Width, innerRect.Height, startAngle + sweepAngle, -sweepAngle);
                }
                g.FillPath(wallBrush, path);
                path.Dispose();
            }

            // outer wall
            if (start < 180d || end < 180d || Math.Abs(sweepAngle) > 180d)
            {
                // The outer wall shows on the front half (below 180 degrees) or for sweeps over
                // 180; its gradient has shade1 at the edges and this.color in the middle.
                if (linear != null)
                {
                    blend = new Blend(3);
                    blend.Factors[0] = 0f;
                    blend.Factors[1] = 1f;
                    blend.Factors[2] = 0f;
                    blend.Positions[0] = 0f;
                    blend.Positions[1] = 0.5f;
                    blend.Positions[2] = 1f;
                    linear.Blend = blend;
                }
                Rectangle bottomRect = new Rectangle(new Point(rect.Left, rect.Top + depth), rect.Size);
                int passes = 1;
                bool split = false;
                // A sweep over 180 whose ends both lie in the front half wraps round the back, so
                // the front wall is drawn in two passes: one arc ending at 0 degrees and one
                // starting at 180.
                if (Math.Abs(sweepAngle) > 180d && start < 180d && end < 180d)
                {
                    passes = 2;
                    split = true;
                }

                while (passes-- != 0)
                {
                    float arcStart = (float)start;
                    float arcEnd = (float)end;
                    if (split)
                    {
                        if (passes == 1)
                        {
                            if (sweepAngle > 0d)
                                arcEnd = 0f;
                            else
                                arcStart = 180f;
                        }
                        else
                        {
                            if (sweepAngle < 0d)
                                arcEnd = 0f;
                            else
                                arcStart = 180f;
                        }
                    }
                    // Ends in the back half are clamped to 0 or 180, depending on the sweep
                    // direction. Example: start 150 with sweep 60 ends at 210, which is clamped to
                    // 180, so the wall covers 150..180 and a vertical edge is drawn on the left
                    // side.
                    if (arcStart > 180f)
                        arcStart = sweepAngle < 0d ? 180f : 0f;
                    if (arcEnd > 180f)
                        arcEnd = sweepAngle < 0d ? 0f : 180f;

                    // Wall outline: the arc on the top ellipse, then the same arc on the ellipse
                    // shifted down by depth, traced back and closed.
                    path = new GraphicsPath();
                    path.AddArc(rect.Left, rect.Top, rect.Width, rect.Height, arcStart, arcEnd - arcStart);
                    path.AddArc(bottomRect.Left, bottomRect.Top, bottomRect.Width, bottomRect.Height, arcEnd, arcStart - arcEnd);
                    path.CloseFigure();
                    path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
                    g.FillPath(wallBrush, path);
                    if ((flags & Flag3D.InternalBorder) != 0)
                    {
                        g.DrawPath(pen, path);
                    }
                    else
                    {
                        g.DrawArc(pen, rect.Left, rect.Top, rect.Width, rect.Height, (double)arcStart, (double)(arcEnd - arcStart));
                        g.DrawArc(pen, bottomRect.Left, bottomRect.Top, rect.Width, rect.Height, (double)arcEnd, (double)(arcStart - arcEnd));
                        // Where a wall reaches 0 or 180 degrees, the ellipse's right or left
                        // extreme, a vertical line closes that side over the depth.
                        int middleY = (rect.Y + rect.Bottom) / 2;
                        if (arcEnd == 0f || arcStart == 0f)
                            g.DrawLine(pen, rect.Right, middleY, rect.Right, middleY + depth + 1);
                        if (arcEnd == 180f || arcStart == 180f)
                            g.DrawLine(pen, rect.X, middleY, rect.X, middleY + depth + 1);
                    }
                    path.Dispose();
                }
            }

            if (linear != null)
                linear.Dispose();

            // The top surface is drawn after the walls so it covers their upper edges.
            path = DrawPieOutline(g, ref rect, startAngle, sweepAngle, pen, brush, flags, ref innerRect);
            if (drawWalls)
            {
                // Collects corner points from the top path into four slots: each start point, both
                // ends of each straight segment, and the closing point.
                int cornerIndex = 0;
                Point[] corners = new Point[4];
                PointF[] pathPoints = path.PathPoints;
                for (int i = 0; i < pathPoints.Length; i++)
                {
                    PointF point = pathPoints[i];
                    if (path.PathTypes[i] == (byte)PathPointType.Start)
                    {
                        corners[cornerIndex].X = (int)point.X;
                        corners[cornerIndex++].Y = (int)point.Y;
                    }
                    else if (path.PathTypes[i] == (byte)PathPointType.Line)
                    {
                        corners[cornerIndex].X = (int)path.PathPoints[i - 1].X;
                        corners[cornerIndex++].Y = (int)path.PathPoints[i - 1].Y;
                        corners[cornerIndex].X = (int)point.X;
                        corners[cornerIndex++].Y = (int)point.Y;
                    }
                    else if ((path.PathTypes[i] & (byte)PathPointType.CloseSubpath) != 0)
                    {
                        corners[cornerIndex].X = (int)point.X;
                        corners[cornerIndex++].Y = (int)point.Y;
                    }
                }

                Point[] wall = new Point[4];
                // Each cut wall is drawn only when its two corners are more than a pixel apart in
                // x, in the sweep's direction; it is extruded down by depth and filled with the
                // side brush.
                if ((sweepAngle > 0d && corners[0].X + 1 < corners[3].X) || (sweepAngle < 0d && corners[0].X > corners[3].X + 1))
                {
                    wall[0] = corners[0];
                    wall[1] = corners[3];
                    wall[2] = corners[3];
                    wall[2].Y += depth;
                    wall[3] = corners[0];
                    wall[3].Y += depth;
                    g.FillPolygon(this.sideBrush, wall);
                    g.DrawPolygon(pen, wall);
                }
                if ((sweepAngle > 0d && corners[2].X + 1 < corners[1].X) || (sweepAngle < 0d && corners[2].X > corners[1].X + 1))
                {
                    wall[0] = corners[1];
                    wall[1] = corners[2];
                    wall[2] = corners[2];
                    wall[2].Y += depth;
                    wall[3] = corners[1];
                    wall[3].Y += depth;
                    g.FillPolygon(this.sideBrush, wall);
                    g.DrawPolygon(pen, wall);
                }
            }
            path.Dispose();
        } // PieSlice
    }
}
