using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum ContentLayout
    {
        Spread,
        Center,
        Far,
        Near
    }
}
