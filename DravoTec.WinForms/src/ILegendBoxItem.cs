using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    public interface ILegendBoxItem
    {
    }
}
