using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The attributes of a line: colour, width and dash style. An unset colour follows the chart's
    /// colour for the element the line belongs to.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Line : IPersistable, IRequiresAmbient
    {
        private IAmbient ambient;
        private AmbientColor color;
        private int width;
        private DashStyle style;

        /// <summary>
        /// Creates a line whose colour follows the chart's line colour.
        /// </summary>
        public Line()
            : this(ElementColor.LinesAndBorders)
        {
        }

        /// <summary>
        /// Creates a line whose colour follows the chart's colour for the given element.
        /// </summary>
        public Line(ElementColor element)
        {
            this.color = new AmbientColor(element);
            this.width = 1;
            this.style = DashStyle.Solid;
        }

        internal Line(IAmbient ambient, ElementColor element)
            : this(element)
        {
            this.ambient = ambient;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.SetAmbient(ambient);
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            this.Serialize(persist);
        }

        /// <summary>
        /// Reads or writes the colour, width and style.
        /// </summary>
        protected internal void Serialize(IPersistBase persist)
        {
            this.color.Serialize("Color", persist);
            persist.Serialize("Width", ref this.width, 1);
            this.style = (DashStyle)persist.Serialize("Style", this.style, DashStyle.Solid);
        }

        /// <summary>
        /// The chart this line belongs to; null until it is added to one.
        /// </summary>
        protected internal IAmbient Ambient
        {
            get { return this.ambient; }
        }

        protected void SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
        }

        protected void Repaint()
        {
            if (this.ambient != null)
                this.ambient.Repaint(RepaintFlags.Repaint);
        }

        /// <summary>
        /// Gets or sets the colour of the line.
        /// </summary>
        [NotifyParentProperty(true), EldevexDescription("Line.Color")]
        public Color Color
        {
            get { return this.color.Get(this.ambient as IAmbientDisplay); }
            set
            {
                this.color.Set(value);
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the width of the line in pixels.
        /// </summary>
        [DefaultValue(1), NotifyParentProperty(true), EldevexDescription("Line.Width")]
        public int Width
        {
            get { return this.width; }
            set
            {
                this.width = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the dash style of the line.
        /// </summary>
        [DefaultValue(DashStyle.Solid), NotifyParentProperty(true), EldevexDescription("Line.Style")]
        public DashStyle Style
        {
            get { return this.style; }
            set
            {
                this.style = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Creates a pen with the line's width and style; an empty colour uses the line's own colour.
        /// The caller disposes the pen.
        /// </summary>
        public Pen CreatePen(Color color)
        {
            if (color.IsEmpty)
                color = this.Color;
            Pen pen = new Pen(color, this.width);
            pen.DashStyle = this.style;
            return pen;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeColor()
        {
            return !this.color.IsFromAmbient;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetColor()
        {
            this.Color = Color.Empty;
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
