using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum OpenHighLowClose
    {
        Low,
        Open,
        Close,
        High
    }
}
