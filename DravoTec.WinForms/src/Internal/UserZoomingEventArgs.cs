using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>Provides data for the UserZooming event; Handled cancels the zoom.</summary>
    public class UserZoomingEventArgs : EventArgs
    {
        private int left, top, right, bottom;
        private bool handled;

        public UserZoomingEventArgs(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        public int Left { get { return left; } }
        public int Top { get { return top; } }
        public int Right { get { return right; } }
        public int Bottom { get { return bottom; } }
        public bool Handled { get { return handled; } set { handled = value; } }
    }
}
