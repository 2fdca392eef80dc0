using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the GetAxisLabel event.</summary>
    public class AxisLabelEventArgs : EventArgs
    {
        private Axis axis;
        private string text;
        private bool textChanged;

        public AxisLabelEventArgs(Axis axis, string text)
        {
            this.axis = axis;
            this.text = text;
        }

        public Axis Axis { get { return axis; } }
        public string Text { get { return text; } set { text = value; textChanged = true; } }
        public bool TextChanged { get { return textChanged; } }
    }
}
