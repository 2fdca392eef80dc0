using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>
    /// What the user may change interactively. All is a bit of its own: setting it turns on every
    /// permission (the AllowChanges property stores int.MaxValue).
    /// </summary>
    [Flags]
    public enum AllowChanges
    {
        AllowDrag = 0x1,
        Titles = 0x2,
        View3D = 0x4,
        Rotate = 0x8,
        Fonts = 0x10,
        Clipboard = 0x20,
        Print = 0x40,
        ResizePanes = 0x80,
        LogarithmicScale = 0x100,
        AxisStep = 0x200,
        AxisScale = 0x400,
        SeriesGallery = 0x800,
        All = 0x40000000,
        Default = AllowDrag | Titles | View3D | Rotate | Fonts | Clipboard | Print | ResizePanes | LogarithmicScale | AxisStep | AxisScale | SeriesGallery
    }
}
