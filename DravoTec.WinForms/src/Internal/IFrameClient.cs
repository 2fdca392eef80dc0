using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IFrameClient : IFrameAmbient
    {
        void GetAdornmentInfo(ref AdornmentInfo info);
        void PaintClient(PaintBar paintBar, IGraphicsEx g, ref Rectangle clipRect);
        void LayoutClient(BarLayoutEventArgs args, LayoutClientState state);
    }
}
