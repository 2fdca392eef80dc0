// chunk 1
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public static class ChartHelpers
    {
    }
}
