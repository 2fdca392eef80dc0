using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum Stacked
    {
        No,
        Normal,
        Stacked100,
        // a series stacks on the previous one
        Yes = Normal
    }
}
