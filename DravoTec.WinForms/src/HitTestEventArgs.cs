using System;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the chart's mouse events: the element under the mouse.</summary>
    public class HitTestEventArgs : EventArgs
    {
        private IHitTestElement hitElement;
        private MouseEventArgs mouseArgs;
        private bool handled;

        public HitTestEventArgs(IHitTestElement hitElement)
        {
            this.hitElement = hitElement;
        }

        public HitTestEventArgs(MouseEventArgs mouseArgs, Control control, IHitTestElement hitElement)
        {
            this.mouseArgs = mouseArgs;
            this.hitElement = hitElement;
        }

        public bool Handled { get { return handled; } set { handled = value; } }

        /// <summary>The element hit, or null.</summary>
        public object Object { get { return hitElement; } }

        public HitType HitType { get { return hitElement != null ? hitElement.HitType : HitType.None; } }

        public MouseButtons Button { get { return mouseArgs != null ? mouseArgs.Button : MouseButtons.None; } }

        public int X { get { return mouseArgs != null ? mouseArgs.X : 0; } }

        public int Y { get { return mouseArgs != null ? mouseArgs.Y : 0; } }
    }
}
