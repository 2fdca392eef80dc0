// chunk 3
using System;
using System.Drawing;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    public class MinMaxConverter : TypeConverter
    {
    }
}
