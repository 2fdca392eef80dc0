using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The line settings of a series or point. Values are kept in the owner's attribute table, so
    /// an unset value reads the chart-wide default.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LineAttributes
    {
        private PointAttributes owner;

        internal LineAttributes(PointAttributes owner)
        {
            this.owner = owner;
        }

        /// <summary>Gets or sets the width of the line.</summary>
        [NotifyParentProperty(true), EldevexDescription("LineAttributes.Width")]
        public short Width
        {
            get { return (short)owner.GetAttribute(AttributeCode.Line_Width, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Line_Width, value);
                owner.Repaint(RepaintFlags.RedrawPlot);
            }
        }

        /// <summary>Gets or sets the dash style of the line.</summary>
        [NotifyParentProperty(true), EldevexDescription("LineAttributes.Style")]
        public DashStyle Style
        {
            get { return (DashStyle)owner.GetAttribute(AttributeCode.Line_Style, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Line_Style, value);
                owner.Repaint(RepaintFlags.UpdateDataAndWindow);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidth() { return owner.GetAttribute(AttributeCode.Line_Width, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStyle() { return owner.GetAttribute(AttributeCode.Line_Style, false) != null; }

        public override string ToString()
        {
            return "Line";
        }
    }
}
