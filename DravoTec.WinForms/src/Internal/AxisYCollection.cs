using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The Y axes of a pane; the main Y axis of the pane is always the first.
    /// </summary>
    public class AxisYCollection : AxisCollection
    {
        private Pane pane;

        public AxisYCollection()
            : this(null, null)
        {
        }

        internal AxisYCollection(IAmbient ambient, Pane pane)
            : base(ambient)
        {
            this.pane = pane;
            // The main axis was added by the base constructor, before the pane was known.
            ((AxisY)base[0]).SetPane(pane);
        }

        protected override Axis NewMainAxis()
        {
            return new AxisY(true);
        }

        protected override object NewItem()
        {
            return new AxisY(false);
        }

        protected override void PrepareItemBeforeAdding(object item, int index)
        {
            base.PrepareItemBeforeAdding(item, index);
            ((AxisY)item).SetPane(this.pane);
        }

        public new AxisY this[int index]
        {
            get { return (AxisY)base[index]; }
        }

        public void Add(AxisY axis)
        {
            base.Add(axis);
        }
    }
}
