using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IFrameAmbient : IAmbientDisplay
    {
        void UpdateMargin(RepaintFlags flags);
        void GetMargins(ref Size topLeft, ref Size bottomRight);
        bool IsSerializing { get; }
    }
}
