using System;
using System.ComponentModel;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The point label settings of a series or point. Values are kept in the owner's attribute
    /// table, so an unset value reads the chart-wide default.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PointLabelAttributes
    {
        private PointAttributes owner;

        internal PointLabelAttributes(PointAttributes owner)
        {
            this.owner = owner;
        }

        /// <summary>Gets or sets whether the point labels are shown.</summary>
        [NotifyParentProperty(true), EldevexDescription("PointLabelAttributes.Visible")]
        public bool Visible
        {
            get { return (bool)owner.GetAttribute(AttributeCode.PointLabels_Visible, true); }
            set
            {
                owner.SetAttribute(AttributeCode.PointLabels_Visible, value);
                owner.Repaint(RepaintFlags.RedrawPlot);
            }
        }

        /// <summary>Gets or sets the format of the label text, for example "%L" for the point text.</summary>
        [NotifyParentProperty(true), EldevexDescription("PointLabelAttributes.Format")]
        public string Format
        {
            get { return (string)owner.GetAttribute(AttributeCode.PointLabels_Format, true); }
            set
            {
                owner.SetAttribute(AttributeCode.PointLabels_Format, value);
                owner.Repaint(RepaintFlags.RedrawPlot);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisible() { return owner.GetAttribute(AttributeCode.PointLabels_Visible, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormat() { return owner.GetAttribute(AttributeCode.PointLabels_Format, false) != null; }

        public override string ToString()
        {
            return "Point Labels";
        }
    }
}
