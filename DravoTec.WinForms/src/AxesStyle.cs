using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum AxesStyle
    {
        None,
        Math,
        FlatFrame,
        Frame3D
    }
}
