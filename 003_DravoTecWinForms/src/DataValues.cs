// chunk 6
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public class DataValues
    {
    }
}
