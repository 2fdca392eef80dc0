using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the UserScroll event.</summary>
    public class AxisEventArgs : EventArgs
    {
        private Axis axis;

        public AxisEventArgs(Axis axis)
        {
            this.axis = axis;
        }

        public Axis Axis { get { return axis; } }
    }
}
