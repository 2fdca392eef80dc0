using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the GetTip event; a handler may replace Text.</summary>
    public class GetTipEventArgs : EventArgs
    {
        private IUIObject uiObject;
        private string text;

        public GetTipEventArgs(IUIObject uiObject, string text)
        {
            this.uiObject = uiObject;
            this.text = text;
        }

        public string Text { get { return text; } set { text = value; } }

        public object Object { get { return uiObject; } }

        public HitType HitType { get { return uiObject != null ? uiObject.HitType : HitType.None; } }

        /// <summary>Series under the mouse, or -1.</summary>
        public int Series { get { return GetIndex(UIValue.Serie); } }

        /// <summary>Point under the mouse, or -1.</summary>
        public int Point { get { return GetIndex(UIValue.Point); } }

        private int GetIndex(UIValue element)
        {
            object value = uiObject != null ? uiObject.GetValue(element) : null;
            return value is int ? (int)value : -1;
        }
    }
}
