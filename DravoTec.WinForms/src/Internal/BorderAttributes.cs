using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The border settings of a series or point. Values are kept in the owner's attribute table, so
    /// an unset value reads the chart-wide default.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BorderAttributes
    {
        private PointAttributes owner;

        internal BorderAttributes(PointAttributes owner)
        {
            this.owner = owner;
        }

        /// <summary>Gets or sets the width of the border.</summary>
        [NotifyParentProperty(true), EldevexDescription("BorderAttributes.Width")]
        public short Width
        {
            get { return (short)owner.GetAttribute(AttributeCode.Border_Width, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Border_Width, value);
                owner.Repaint(RepaintFlags.RedrawPlot);
            }
        }

        /// <summary>Gets or sets the dash style of the border.</summary>
        [NotifyParentProperty(true), EldevexDescription("BorderAttributes.Style")]
        public DashStyle Style
        {
            get { return (DashStyle)owner.GetAttribute(AttributeCode.Border_Style, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Border_Style, value);
                owner.Repaint(RepaintFlags.RedrawPlot);
            }
        }

        /// <summary>Gets or sets the color of the border; an empty color returns to the default.</summary>
        [NotifyParentProperty(true), EldevexDescription("BorderAttributes.Color")]
        public Color Color
        {
            get { return (Color)owner.GetAttribute(AttributeCode.Border_Color, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Border_Color, value.IsEmpty ? null : (object)value);
                owner.Repaint(RepaintFlags.UpdateDataAndWindow);
            }
        }

        /// <summary>Gets or sets the effect (raised, dark...) used to derive the border color.</summary>
        [NotifyParentProperty(true), EldevexDescription("BorderAttributes.Effect")]
        public BorderEffect Effect
        {
            get { return (BorderEffect)owner.GetAttribute(AttributeCode.Border_Effect, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Border_Effect, value);
                owner.Repaint(RepaintFlags.UpdateDataAndWindow);
            }
        }

        /// <summary>Gets or sets whether the border is drawn.</summary>
        [NotifyParentProperty(true), EldevexDescription("BorderAttributes.Visible")]
        public bool Visible
        {
            get { return (bool)owner.GetAttribute(AttributeCode.Border_Visible, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Border_Visible, value);
                owner.Repaint(RepaintFlags.UpdateDataAndWindow);
            }
        }

        /// <summary>Gets or sets whether line galleries draw their lines with the border settings.</summary>
        [NotifyParentProperty(true), EldevexDescription("BorderAttributes.UseForLines")]
        public bool UseForLines
        {
            get { return (bool)owner.GetAttribute(AttributeCode.Border_UseForLines, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Border_UseForLines, value);
                owner.Repaint(RepaintFlags.UpdateDataAndWindow);
            }
        }

        /// <summary>Gets or sets whether a border is drawn between the segments (pie slices, stacked bars).</summary>
        [NotifyParentProperty(true), EldevexDescription("BorderAttributes.BetweenSegments")]
        public bool BetweenSegments
        {
            get { return (bool)owner.GetAttribute(AttributeCode.Border_BetweenSegments, true); }
            set
            {
                owner.SetAttribute(AttributeCode.Border_BetweenSegments, value);
                owner.Repaint(RepaintFlags.UpdateDataAndWindow);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidth() { return owner.GetAttribute(AttributeCode.Border_Width, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStyle() { return owner.GetAttribute(AttributeCode.Border_Style, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor() { return owner.GetAttribute(AttributeCode.Border_Color, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeEffect() { return owner.GetAttribute(AttributeCode.Border_Effect, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisible() { return owner.GetAttribute(AttributeCode.Border_Visible, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseForLines() { return owner.GetAttribute(AttributeCode.Border_UseForLines, false) != null; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBetweenSegments() { return owner.GetAttribute(AttributeCode.Border_BetweenSegments, false) != null; }

        public override string ToString()
        {
            return "Border";
        }
    }
}
