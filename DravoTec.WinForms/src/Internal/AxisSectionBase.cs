using System;
using System.ComponentModel;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// What an axis and an axis section share: the chart they belong to, their grid lines and the
    /// colour of their text.
    /// </summary>
    public abstract class AxisSectionBase
    {
        private IAmbient ambient;
        private Grids grids;
        private AmbientColor textColor;
        private int repaintDisable;

        protected AxisSectionBase()
        {
            this.grids = new Grids(this);
            this.textColor = new AmbientColor(ElementColor.Text);
        }

        /// <summary>
        /// The chart this object belongs to; null until it is added to one.
        /// </summary>
        protected internal IAmbient Ambient
        {
            get { return this.ambient; }
        }

        protected void SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
            AmbientUtils.SetAmbient(this.grids, ambient);
        }

        /// <summary>
        /// While this count is not zero, changes are stored without repainting the chart.
        /// </summary>
        internal int RepaintDisable
        {
            get { return this.repaintDisable; }
            set { this.repaintDisable = value; }
        }

        protected internal void Repaint()
        {
            this.Repaint(RepaintFlags.RepaintAxis | RepaintFlags.RepaintObjects);
        }

        protected internal void Repaint(RepaintFlags flags)
        {
            if (this.ambient != null && this.repaintDisable == 0)
                this.ambient.Repaint(flags);
        }

        /// <summary>
        /// Gets the major and minor grid lines and the interlaced bands.
        /// </summary>
        [NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), EldevexDescription("Axis.Grids")]
        public Grids Grids
        {
            get { return this.grids; }
        }

        /// <summary>
        /// Gets or sets the colour of the labels; an unset colour follows the chart.
        /// </summary>
        [NotifyParentProperty(true), EldevexDescription("Axis.TextColor")]
        public virtual Color TextColor
        {
            get { return this.textColor.Get(this.ambient as IAmbientDisplay); }
            set
            {
                this.textColor.Set(value);
                this.Repaint();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTextColor()
        {
            return !this.textColor.IsFromAmbient;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTextColor()
        {
            this.TextColor = Color.Empty;
        }

        /// <summary>
        /// Reads or writes the grids and the text colour.
        /// </summary>
        protected void SerializeSectionBase(IPersistBase persist)
        {
            FileContents contents = (FileContents)persist.FileContents;
            if ((contents & FileContents.ColorsAndStyles) != 0)
                this.textColor.Serialize("TextColor", persist);
            this.grids = (Grids)persist.Serialize("Grids", this.grids, "Grids", ObjFlags.Existing);
        }

        /// <summary>
        /// Handles the menu commands the axis and its sections have in common.
        /// </summary>
        protected virtual void OnCommandEvent(object sender, CommandsEventArgs e)
        {
            switch ((CommandId)e.nID)
            {
                case CommandId.AxisGrid:
                    this.grids.Major.Visible = !this.grids.Major.Visible;
                    break;
                case CommandId.TextColor:
                    this.TextColor = Color.FromArgb(this.TextColor.A, this.ambient.GetPaletteColor(e.nID2));
                    break;
                default:
                    // Commands not handled here are passed on to other handlers.
                    e.bContinue = true;
                    break;
            }
        }
    }
}
