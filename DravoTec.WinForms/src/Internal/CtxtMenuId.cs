using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Context menu ids (the command holding the menu's items). The other elements return theirs
    /// as literals: series 33, pane 34, axis 35, title 36, custom grid line 39, data grid 99.
    /// </summary>
    public enum CtxtMenuId
    {
        LegendBox = 37
    }
}
