using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the PrePaintMarker and PaintMarker events.</summary>
    public class PaintMarkerEventArgs : EventArgs
    {
        private Graphics graphics;
        private int series;
        private int point;
        private System.Drawing.Point location;
        private bool handled;

        public PaintMarkerEventArgs(Graphics graphics, int series, int point, System.Drawing.Point location)
        {
            this.graphics = graphics;
            this.series = series;
            this.point = point;
            this.location = location;
        }

        public Graphics Graphics { get { return graphics; } }
        public int Series { get { return series; } }
        public int Point { get { return point; } }
        public System.Drawing.Point Location { get { return location; } }
        public bool Handled { get { return handled; } set { handled = value; } }
    }
}
