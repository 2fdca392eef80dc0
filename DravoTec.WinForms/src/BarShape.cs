using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum BarShape
    {
        Rectangle,
        Cylinder,
        Cone,
        Pyramid,
        // the series editor's name for the plain box
        Square = Rectangle
    }
}
