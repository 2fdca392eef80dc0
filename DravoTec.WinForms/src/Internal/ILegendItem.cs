using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface ILegendItem
    {
        PointAttributes Attributes { get; }
    }
}
