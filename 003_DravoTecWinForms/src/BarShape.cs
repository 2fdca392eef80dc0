// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum BarShape
    {
        Cone,
        Rectangle,
        Cylinder,
        Pyramid,
        Square
    }
}
