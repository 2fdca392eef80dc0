using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The grid lines of an axis or axis section: major lines at the labels, minor lines between
    /// them, and the optional interlaced bands between major lines.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Grids : IPersistable, IRequiresAmbient
    {
        private AxisSectionBase owner;
        private IAmbient ambient;
        private GridLine major;
        private GridLine minor;
        private bool interlaced;
        private AmbientColor interlacedColor;

        internal Grids(AxisSectionBase owner)
        {
            this.owner = owner;
            this.major = new GridLine(TickMark.Outside);
            this.minor = new GridLine(TickMark.None);
            this.interlacedColor = new AmbientColor(ElementColor.GridChart);
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
            AmbientUtils.SetAmbient(this.major, ambient);
            AmbientUtils.SetAmbient(this.minor, ambient);
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            this.major = (GridLine)persist.Serialize("Major", this.major, "GridLine", ObjFlags.Existing);
            this.minor = (GridLine)persist.Serialize("Minor", this.minor, "GridLine", ObjFlags.Existing);
            persist.Serialize("Interlaced", ref this.interlaced, false);
            this.interlacedColor.Serialize("InterlacedColor", persist);
        }

        private void Repaint()
        {
            if (this.owner != null)
                this.owner.Repaint();
        }

        /// <summary>
        /// Gets the grid lines drawn at every label.
        /// </summary>
        [NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), EldevexDescription("Grids.Major")]
        public GridLine Major
        {
            get { return this.major; }
        }

        /// <summary>
        /// Gets the grid lines drawn at every minor step.
        /// </summary>
        [NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), EldevexDescription("Grids.Minor")]
        public GridLine Minor
        {
            get { return this.minor; }
        }

        /// <summary>
        /// Gets or sets whether every other band between major grid lines is shaded.
        /// </summary>
        [DefaultValue(false), NotifyParentProperty(true), EldevexDescription("Grids.Interlaced")]
        public bool Interlaced
        {
            get { return this.interlaced; }
            set
            {
                this.interlaced = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the interlaced bands; an unset colour follows the chart.
        /// </summary>
        [NotifyParentProperty(true), EldevexDescription("Grids.InterlacedColor")]
        public Color InterlacedColor
        {
            get { return this.interlacedColor.Get(this.ambient as IAmbientDisplay); }
            set
            {
                this.interlacedColor.Set(value);
                this.Repaint();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeInterlacedColor()
        {
            return !this.interlacedColor.IsFromAmbient;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetInterlacedColor()
        {
            this.InterlacedColor = Color.Empty;
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
