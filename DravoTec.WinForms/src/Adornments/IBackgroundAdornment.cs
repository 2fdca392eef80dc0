using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
    public interface IBackgroundAdornment
    {
    }
}
