using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public delegate void ConditionalAttributesEventHandler(object sender, ConditionalAttributesEventArgs e);
}
