using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Projects chart geometry into device space and paints 3D solids.
    /// </summary>
    public interface IEngine3D
    {
        int AngleX { get; }
        int AngleY { get; }
        bool Rotated { get; }
        Shadow Shadow { get; }
        Point Project(ref Point3D point);
        void Transform(ref Point3D point);
        void Resize(ref RECT max, int xmin, int ymin, int zmin);
        void SelectView(ref RECT total, ref RECT selected, int zmin, int zmax);
        bool IsVisible(int x, int y, int z, out Point3D point);
        void BeginPaint();
        void EndPaint();
        void SelectColor(IGraphicsEx g, Brush def, Color c, BorderEffect eff);
        void EraseBkgnd(IGraphicsEx g, Color back);
        void Plane(IGraphicsEx g, Point3D[] m, int nm, Brush back, Pen fore);
        void Polygon3D(IGraphicsEx g, Point3D[] pnt, int numVertices, Brush brush, Pen pen);
        void DrawLine(IGraphicsEx gx, Pen pen, int x1, int y1, int z1, int x2, int y2, int z2);
        void MoveTo3D(IGraphicsEx g, int x, int y, int z);
        void LineTo3D(IGraphicsEx g, Pen pen, int x, int y, int z);
        void Cuboid(IGraphicsEx g, Point3D p0, Point3D p1, Brush back, Pen pen, Brush colorBrush, Face eff, Flag3D flags);
        void Trapezoid(IGraphicsEx g, Point3D p0, Point3D p1, Brush back, Pen pen, Brush colorBrush, Face eff, Flag3D flags, int topOffset, int bottomOffset);
        void Cylinder(IGraphicsEx g, Point3D p0, Point3D p1, Brush brush, Pen pen, Brush colorBrush, Face eff, Flag3D flags);
        void Cone(IGraphicsEx g, Point3D p0, Point3D p1, Brush brush, Pen pen, Brush colorBrush, Face eff, Flag3D flags, int topOffset, int bottomOffset);
        void Pyramid(IGraphicsEx g, Point3D p0, Point3D p1, Brush back, Pen pen, Brush colorBrush, Face eff, Flag3D flags, int topOffset, int bottomOffset, int sides);
        void PieSlice(IGraphicsEx g, ref Rectangle rect, double startAngle, double sweepAngle, Brush brush, Pen pen, Flag3D flags, int depth, ref Rectangle innerRect, bool drawWalls, bool shaded);
    }
}
