// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public class ColorBlender
    {
    }
}
