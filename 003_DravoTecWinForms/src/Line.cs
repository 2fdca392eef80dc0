// chunk 3
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public class Line
    {
    }
}
