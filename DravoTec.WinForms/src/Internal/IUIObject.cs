using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IUIObject : IHitTestElement
    {
        int GetCommandMenu();
        void OnCommandEvent(object sender, CommandsEventArgs e, ref bool isModified);
        string GetString(UIString id);
        bool MouseTrack(int xMouse, int yMouse);
        object GetValue(UIValue element);
    }
}
