using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the PrePaint and PostPaint events.</summary>
    public class CustomPaintEventArgs : EventArgs
    {
        private Graphics graphics;
        private int width;
        private int height;
        private bool handled;

        public CustomPaintEventArgs(Graphics graphics, int width, int height)
        {
            this.graphics = graphics;
            this.width = width;
            this.height = height;
        }

        public Graphics Graphics { get { return graphics; } }
        public int Width { get { return width; } }
        public int Height { get { return height; } }
        public bool Handled { get { return handled; } set { handled = value; } }
    }
}
