using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IUIObjectTrack : IUIObject
    {
        UITrackDirection BeginMouseTrack(int xMouse, int yMouse);
        void MouseTracking(int xMouse, int yMouse);
        void EndMouseTrack(int xMouse, int yMouse);
    }
}
