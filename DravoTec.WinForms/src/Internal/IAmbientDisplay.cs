using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IAmbientDisplay
    {
        System.Drawing.Font AmbientFont { get; }
        Color GetElementColor(ElementColor element);
        void Repaint();
        int LogicalToPhysical(int value);
        void RecalcLayout();
        void ShowContextMenu(System.Drawing.Point location, IUIObject hitTest, bool flex);
    }
}
