using System;
using System.ComponentModel;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The margins around the plot area, in pixels. A zero side is automatic: the chart sizes it to
    /// what the axes and titles need.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Margins : IPersistable, IRequiresAmbient
    {
        private IAmbient ambient;
        private int left;
        private int top;
        private int right;
        private int bottom;

        public Margins()
        {
        }

        internal Margins(IAmbient ambient)
        {
            this.ambient = ambient;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            persist.Serialize("Left", ref this.left, 0);
            persist.Serialize("Top", ref this.top, 0);
            persist.Serialize("Right", ref this.right, 0);
            persist.Serialize("Bottom", ref this.bottom, 0);
        }

        private void Repaint()
        {
            if (this.ambient != null)
                this.ambient.Repaint(RepaintFlags.MarginLeft | RepaintFlags.MarginTop | RepaintFlags.MarginRight | RepaintFlags.MarginBottom | RepaintFlags.Size);
        }

        [DefaultValue(0), NotifyParentProperty(true), EldevexDescription("Margins.Left")]
        public int Left
        {
            get { return this.left; }
            set
            {
                this.left = value;
                this.Repaint();
            }
        }

        [DefaultValue(0), NotifyParentProperty(true), EldevexDescription("Margins.Top")]
        public int Top
        {
            get { return this.top; }
            set
            {
                this.top = value;
                this.Repaint();
            }
        }

        [DefaultValue(0), NotifyParentProperty(true), EldevexDescription("Margins.Right")]
        public int Right
        {
            get { return this.right; }
            set
            {
                this.right = value;
                this.Repaint();
            }
        }

        [DefaultValue(0), NotifyParentProperty(true), EldevexDescription("Margins.Bottom")]
        public int Bottom
        {
            get { return this.bottom; }
            set
            {
                this.bottom = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// True when every side is automatic.
        /// </summary>
        [Browsable(false)]
        public bool Auto
        {
            get { return this.left == 0 && this.top == 0 && this.right == 0 && this.bottom == 0; }
        }

        /// <summary>
        /// Makes every side automatic again.
        /// </summary>
        public void Reset()
        {
            this.left = this.top = this.right = this.bottom = 0;
            this.Repaint();
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}; {1}; {2}; {3}", this.left, this.top, this.right, this.bottom);
        }
    }
}
