using System;
using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
    public interface IDockableBar : IHitTest
    {
        void RecalcLayout(BarLayoutEventArgs args);
        bool Paint(PaintBar paintBar, ref PaintInfo paintInfo);
        bool PaintTest(PaintBar paintBar);
        int BarEvent(BarEvent barEvent, object param);
        object Control { get; }
        void AddToFrame(IFrame newFrame);
        int ExternalGap { get; }
        IFrame Frame { get; }
        bool Visible { get; set; }
        int ZOrder { get; }
        DockArea Dock { get; }
    }
}
