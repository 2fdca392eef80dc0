// chunk 5
using System;
using System.Drawing;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    public class AxisSelectionConverter : TypeConverter
    {
    }
}
