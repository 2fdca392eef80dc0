using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public enum CheckGlyph
    {
        Arrow,
        Check
    }
}
