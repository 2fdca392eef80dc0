using System;
using System.ComponentModel;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// A grid line of an axis: the line attributes plus whether it is shown and where its tick
    /// mark goes.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridLine : Line, IPersistable
    {
        private bool visible;
        private TickMark tickMark;
        private TickMark defaultTickMark;

        internal GridLine(TickMark tickMark)
            : base(ElementColor.Grid)
        {
            this.tickMark = this.defaultTickMark = tickMark;
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            persist.Serialize("Visible", ref this.visible, false);
            this.tickMark = (TickMark)persist.Serialize("TickMark", this.tickMark, this.defaultTickMark);
            this.Serialize(persist);
        }

        /// <summary>
        /// Gets or sets whether the grid line is drawn across the plot area.
        /// </summary>
        [DefaultValue(false), NotifyParentProperty(true), EldevexDescription("GridLine.Visible")]
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                this.visible = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets where the tick mark is drawn relative to the axis line.
        /// </summary>
        [NotifyParentProperty(true), EldevexDescription("GridLine.TickMark")]
        public TickMark TickMark
        {
            get { return this.tickMark; }
            set
            {
                this.tickMark = value;
                this.Repaint();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTickMark()
        {
            return this.tickMark != this.defaultTickMark;
        }
    }
}
