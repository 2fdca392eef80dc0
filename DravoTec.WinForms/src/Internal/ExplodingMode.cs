using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum ExplodingMode
    {
        None,
        First,
        Last,
        All
    }
}
