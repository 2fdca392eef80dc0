using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IDualData
    {
        IDataEx Data { get; }
        IDataEx RawData { get; }
        bool DualData { get; set; }
        bool RecalculateScaleIfNeeded();
        void PrepareRandomDataIfNeeded();
    }
}
