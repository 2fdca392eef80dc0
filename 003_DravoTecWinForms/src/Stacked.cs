// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum Stacked
    {
        No,
        Stacked100,
        Normal,
        Yes
    }
}
