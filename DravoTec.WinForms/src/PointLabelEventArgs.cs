using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the GetPointLabel and DataChangedByUser events.</summary>
    public class PointLabelEventArgs : EventArgs
    {
        private string text;
        private int series;
        private int point;
        private Axis axis;
        private bool textChanged;
        private bool handled;

        public PointLabelEventArgs(string text, int series, int point, Axis axis)
        {
            this.text = text;
            this.series = series;
            this.point = point;
            this.axis = axis;
        }

        public string Text { get { return text; } set { text = value; textChanged = true; } }
        public bool TextChanged { get { return textChanged; } }
        public int Series { get { return series; } }
        public int Point { get { return point; } }
        public Axis Axis { get { return axis; } }
        public bool Handled { get { return handled; } set { handled = value; } }
    }
}
