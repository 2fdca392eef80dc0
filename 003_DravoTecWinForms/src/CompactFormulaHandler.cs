// chunk 2
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public class CompactFormulaHandler
    {
    }
}
