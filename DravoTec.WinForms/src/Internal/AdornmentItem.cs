using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum AdornmentItem
    {
        None,
        Inner,
        Frame,
        BackgroudImage,
        OwnerControl,
        NonText,
        Bar,
        Internal,
        External,
        Adornment,
        Data
    }
}
