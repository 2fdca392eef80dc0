// chunk 5
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public class ConditionalHighlightAttributes
    {
    }
}
