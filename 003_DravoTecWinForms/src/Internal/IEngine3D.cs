// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IEngine3D
    {
        int AngleX { get; }
        int AngleY { get; }
        bool Rotated { get; }
        Shadow Shadow { get; }
        bool IsVisible(int x, int y, int z, out Point3D point);
        Point Project(ref Point3D point);
        void DrawLine(IGraphicsEx gx, Pen pen, int x1, int y1, int z1, int x2, int y2, int z2);
    }
}
