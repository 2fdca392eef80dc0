using System;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Internal.Highlight
{
    public interface IHighlightManager
    {
        void HighlightItem(object item, HighlightEventArgs e);
        void OnMouseMove(int x, int y, IHighlightSource source);
        void OnMouseHover(object controlS, IHighlightSource source);
        void OnMouseLeave(IHighlightSource source);
        void OnMouseEnter(IHighlightSource source);
        IHighlightResolver Resolver { get; }
        HighlightState GetState(HighlightType type, object index);
        Highlightable CanHighlight(HighlightType type, object index);
        HighlightModes Mode { get; }
        bool Enabled { get; }
        void ApplyHighlight(AttributesBase a);
        void Ignore(IHighlightSource source);
        IUIObject GetUIObject(HighlightEventArgs e);
        int Lock(int locking);
        void GenerateEvent(HighlightEvent e, IUIObject uiObj);
        event HighlightEventHandler Highlighted;
        void ShowHighlightedObject(IHitTestElement test, MouseButtons mb);
        void ClearHighlight(object sender);
    }
}
