using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Settings handed to an adornment when it draws: the host, the back and external colors,
    /// the background adornment (and the one outside this one), the background rectangle and
    /// the offset of the painting origin, the dock border of the bar and a parameter (the dock
    /// area of the bar being drawn).
    /// </summary>
    public struct AdornmentInfo
    {
        public IAdornmentHost host;
        public Color clrBack;
        public Color clrExternal;
        public IAdornment adornmentBack;
        public IAdornment adornmentOutside;
        public Rectangle rBack;
        public Point ptOffset;
        public DockBorder dockBorder;
        public int nParam;
        public bool bNoBack;
        public bool bNoAdornment;
    }
}
