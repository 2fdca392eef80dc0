using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
    /// <summary>
    /// A range of an axis, from <see cref="From"/> to <see cref="To"/>, shown as a coloured band
    /// with its own text, text colour, font style and grid lines.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class AxisSection : AxisSectionBase, IRequiresAmbient, IPersistable, ICollectionOwner, IUIObject, IHighlightObject, ILegendBoxItem
    {
        private double from;
        private double to;
        private int series;
        private int point;
        private string text;
        private AmbientColor backColor;
        private FontStyle fontStyle;
        private bool visible;
        private Axis axis;
        private Axis fallBackUIObject;
        private AttributeCollection container;
        // Set by the axis hit test: true when the section was hit through its text in the axis
        // area, false when its band in the plot area was hit.
        internal bool textHit;

        /// <summary>
        /// Creates an empty section.
        /// </summary>
        public AxisSection()
        {
            this.series = -1;
            this.point = -1;
            this.text = string.Empty;
            this.backColor = new AmbientColor(ElementColor.Background);
            this.visible = true;
            this.Grids.Major.Visible = true;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.SetAmbient(ambient);
        }

        void ICollectionOwner.SetCollection(AttributeCollection owner)
        {
            this.container = owner;
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            FileContents contents = (FileContents)persist.FileContents;
            if ((contents & FileContents.Scale) != 0)
            {
                persist.Serialize("From", ref this.from, 0.0);
                persist.Serialize("To", ref this.to, 0.0);
            }
            if ((contents & (FileContents.Text | FileContents.General)) != 0)
                persist.Serialize("Text", ref this.text);
            if ((contents & FileContents.General) != 0)
            {
                persist.Serialize("Series", ref this.series, -1);
                persist.Serialize("Point", ref this.point, -1);
                persist.Serialize("Visible", ref this.visible, true);
                this.fontStyle = (FontStyle)persist.Serialize("FontStyle", this.fontStyle, FontStyle.Regular);
            }
            if ((contents & FileContents.ColorsAndStyles) != 0)
                this.backColor.Serialize("BackColor", persist);
            this.SerializeSectionBase(persist);
        }

        /// <summary>
        /// Gets or sets the value where the section starts.
        /// </summary>
        [DefaultValue(0d), NotifyParentProperty(true), EldevexDescription("AxisSection.From")]
        public double From
        {
            get { return this.from; }
            set
            {
                this.from = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the value where the section ends.
        /// </summary>
        [DefaultValue(0d), NotifyParentProperty(true), EldevexDescription("AxisSection.To")]
        public double To
        {
            get { return this.to; }
            set
            {
                this.to = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the series the section stands for when highlighting; -1 for none.
        /// </summary>
        [DefaultValue(-1), NotifyParentProperty(true), EldevexDescription("AxisSection.Series")]
        public int Series
        {
            get { return this.series; }
            set { this.series = value; }
        }

        /// <summary>
        /// Gets or sets the point the section stands for when highlighting; -1 for none.
        /// </summary>
        [DefaultValue(-1), NotifyParentProperty(true), EldevexDescription("AxisSection.Point")]
        public int Point
        {
            get { return this.point; }
            set { this.point = value; }
        }

        /// <summary>
        /// Gets or sets the text shown for the section in the legend.
        /// </summary>
        [DefaultValue(""), NotifyParentProperty(true), EldevexDescription("AxisSection.Text")]
        public string Text
        {
            get { return this.text; }
            set
            {
                // The collection is told before the text changes, so it can compare old and new.
                if (this.container != null)
                    this.container.UpdateText(((IList)this.container).IndexOf(this), value);
                this.text = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the band; an unset colour follows the chart background.
        /// </summary>
        [NotifyParentProperty(true), EldevexDescription("AxisSection.BackColor")]
        public Color BackColor
        {
            get { return this.backColor.Get(this.Ambient as IAmbientDisplay); }
            set
            {
                this.backColor.Set(value);
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the labels inside the section; an unset colour keeps the
        /// axis colour.
        /// </summary>
        public override Color TextColor
        {
            get { return this.ShouldSerializeTextColor() ? base.TextColor : Color.Empty; }
        }

        /// <summary>
        /// Gets or sets the font style of the labels inside the section.
        /// </summary>
        [DefaultValue(FontStyle.Regular), NotifyParentProperty(true), EldevexDescription("AxisSection.FontStyle")]
        public FontStyle FontStyle
        {
            get { return this.fontStyle; }
            set
            {
                this.fontStyle = value;
                this.Repaint();
            }
        }

        /// <summary>
        /// Gets or sets whether the section is drawn.
        /// </summary>
        [DefaultValue(true), NotifyParentProperty(true), EldevexDescription("AxisSection.Visible")]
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
        /// Gets the axis the section belongs to.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Axis Axis
        {
            get { return this.axis; }
            internal set { this.axis = value; }
        }

        /// <summary>
        /// The axis that answers the menus and commands the section leaves alone.
        /// </summary>
        internal Axis FallBackUIObject
        {
            set { this.fallBackUIObject = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            return !this.backColor.IsFromAmbient;
        }

        /// <summary>
        /// Works out the state of the band and of its text from the chart's highlight.
        /// </summary>
        internal void GetHighlightState(GalleryPaintMark paint, out HighlightState state, out HighlightState textState)
        {
            state = textState = HighlightState.Normal;
            if (paint.m_modeHighlight == HighlightModes.None)
                return;
            AxisSectionTest test = new AxisSectionTest(this.axis, this);
            IHighlightResolver resolver = paint.m_highlightManager.Resolver;
            state = resolver.GetState(HighlightType.AxisSection, test);
            textState = resolver.GetState(HighlightType.AxisSectionText, test);
        }

        /// <summary>
        /// Fills the band of the section across the plot area.
        /// </summary>
        internal void Paint(GalleryPaintMark paint, Axis axis, HighlightState state)
        {
            if (!this.visible)
                return;
            Color color = paint.IsStyle(ChartStyles.Monochrome) ? Color.Transparent : this.BackColor;
            if (color.A == 0)
                return;
            color = paint.ResolveColor(color, state);
            object old = paint.m_gx.CurrentObject;
            paint.m_gx.CurrentObject = this;
            using (Brush brush = new SolidBrush(color))
                paint.FillAxisBand(brush, color, this.from, this.to, axis);
            paint.m_gx.CurrentObject = old;
        }

        #region IUIObject Members

        HitType IHitTestElement.HitType
        {
            get { return HitType.Axis; }
        }

        object IHitTestElement.ContextData
        {
            get { return null; }
        }

        int IUIObject.GetCommandMenu()
        {
            // A hit on the section text in the axis area shows the axis menu; the band itself
            // has no menu.
            if (this.textHit && this.fallBackUIObject != null)
                return ((IUIObject)this.fallBackUIObject).GetCommandMenu();
            return -1;
        }

        void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool isModified)
        {
            switch ((CommandId)e.nID)
            {
                case CommandId.Color:
                    this.BackColor = Color.FromArgb(this.BackColor.A, this.Ambient.GetPaletteColor(e.nID2));
                    break;
                case CommandId.TextColor:
                case CommandId.AxisGrid:
                    this.OnCommandEvent(sender, e);
                    break;
                default:
                    if (this.fallBackUIObject != null)
                        ((IUIObject)this.fallBackUIObject).OnCommandEvent(sender, e, ref isModified);
                    else
                        e.bContinue = true;
                    break;
            }
        }

        string IUIObject.GetString(UIString id)
        {
            switch (id)
            {
                case UIString.Name:
                case UIString.Caption:
                case UIString.HitPointLabel:
                    return this.text;
            }
            if (this.fallBackUIObject != null)
                return ((IUIObject)this.fallBackUIObject).GetString(id);
            return null;
        }

        object IUIObject.GetValue(UIValue element)
        {
            switch (element)
            {
                case UIValue.BackColor:
                case UIValue.FillColor:
                    return this.BackColor;
                case UIValue.TextColor:
                    return this.TextColor;
            }
            return null;
        }

        bool IUIObject.MouseTrack(int xMouse, int yMouse)
        {
            return false;
        }

        #endregion IUIObject Members

        bool IHighlightObject.IsHighlight(Chart chart, object hitPoint, HighlightEventArgs e)
        {
            e.Resolver = new AxisSectionResolver(chart, this.axis, this);
            e.Mode |= HighlightModes.Immediate;
            return true;
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.text))
                return this.text;
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Section {0} - {1}", this.from, this.to);
        }
    }
}
