using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The X axes of a chart; the main X axis is always the first.
    /// </summary>
    public class AxisXCollection : AxisCollection
    {
        internal AxisXCollection(IAmbient ambient)
            : base(ambient)
        {
        }

        protected override Axis NewMainAxis()
        {
            return new AxisX(true);
        }

        protected override object NewItem()
        {
            return new AxisX(false);
        }

        public new AxisX this[int index]
        {
            get { return (AxisX)base[index]; }
        }

        public void Add(AxisX axis)
        {
            base.Add(axis);
        }

        /// <summary>
        /// Lays out every X axis over the whole plot width and height.
        /// </summary>
        internal void LayoutAll(ScaleInfoBase scaleInfo, IGraphicsEx gx, int width, int height)
        {
            foreach (Axis axis in this)
                axis.LayoutAxis(scaleInfo, gx, width, height, 0, 0);
        }
    }
}
