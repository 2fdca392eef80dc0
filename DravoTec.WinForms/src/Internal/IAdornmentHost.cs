using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IAdornmentHost
    {
        object GetElementInfo(IGraphicsEx g, AdornmentElement element);
        void SetElementInfo(AdornmentElement element, object value);
        void DrawElement(IGraphicsEx g, AdornmentElement element, ref Rectangle rc);
        void PaintBackground(ref PaintInfo pi, ref Rectangle rc, DockBorder iDockBorderVisible);
        IFrameAmbient FrameAmbient { get; }
        void OnAdornmentDirty(bool dirty, bool recalcLayout);
        void RecalcLayout(bool recalc);
    }
}
