using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the ProcessUrl event: the object whose link was followed.</summary>
    public class ProcessUrlEventArgs : EventArgs
    {
        private IUIObject uiObject;
        private bool handled;

        public ProcessUrlEventArgs(IUIObject uiObject)
        {
            this.uiObject = uiObject;
        }

        public object Object { get { return uiObject; } }

        public string Url { get { return uiObject != null ? uiObject.GetValue(UIValue.Url) as string : null; } }

        public bool Handled { get { return handled; } set { handled = value; } }
    }
}
