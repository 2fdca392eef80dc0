using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public class ValidationColumnInfo
    {
    }
}
