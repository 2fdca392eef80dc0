using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    public interface IDataArray
    {
        bool HasData { get; }
        bool Shared { get; set; }
        double this[int series, int point] { get; set; }
        double this[int index] { get; set; }
    }
}
