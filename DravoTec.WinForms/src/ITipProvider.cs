using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// What BarTooltip asks the control it shows tips for: the tip at a point, and whether the
    /// mouse may show one now.
    /// </summary>
    public interface ITipProvider
    {
        string GetToolTip(Point point);
        bool CheckMouse();
    }
}
