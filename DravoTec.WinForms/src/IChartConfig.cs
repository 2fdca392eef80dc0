using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    public interface IChartConfig
    {
        void RaiseMouseDown(HitTestEventArgs e);
        void RaiseMouseUp(HitTestEventArgs e);
        void RaiseMouseMove(HitTestEventArgs e);
        void RaiseMouseClick(HitTestEventArgs e);
        void RaiseMouseDoubleClick(HitTestEventArgs e);
    }
}
