using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum DataElement
    {
        YValue,
        XValue,
        IniValue
    }
}
