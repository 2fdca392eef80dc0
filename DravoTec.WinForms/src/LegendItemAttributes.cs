using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// How the legend box shows one of its collections or one item of a collection: hidden,
    /// listed in reverse, or with its own text color and font style.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LegendItemAttributes : IPersistable
    {
        /// <summary>
        /// A font style of -1 keeps the legend's font.
        /// </summary>
        internal const FontStyle NoFontStyle = (FontStyle)(-1);

        private bool visible;
        private bool inverted;
        private Color textColor;
        private FontStyle fontStyle;
        private LegendItemAttributesCollection owner;

        public LegendItemAttributes()
        {
            visible = true;
            textColor = Color.Empty;
            fontStyle = NoFontStyle;
        }

        /// <summary>
        /// The collection the attributes were stored in; changes made afterwards go through it to
        /// the legend.
        /// </summary>
        internal LegendItemAttributesCollection Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            persist.Serialize("Visible", ref visible, true);
            persist.Serialize("Inverted", ref inverted, false);
            persist.Serialize("TextColor", ref textColor);
            fontStyle = (FontStyle)persist.Serialize("FontStyle", (Enum)fontStyle, (Enum)NoFontStyle);
        }

        void Changed()
        {
            if (owner != null)
                owner.Changed();
        }

        /// <summary>Gets or sets whether the collection or item is listed in the legend box.</summary>
        [DefaultValue(true), NotifyParentProperty(true), EldevexDescription("LegendItemAttributes.Visible")]
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                Changed();
            }
        }

        /// <summary>Gets or sets whether the items of the collection are listed in reverse order.</summary>
        [DefaultValue(false), NotifyParentProperty(true), EldevexDescription("LegendItemAttributes.Inverted")]
        public bool Inverted
        {
            get { return inverted; }
            set
            {
                inverted = value;
                Changed();
            }
        }

        /// <summary>Gets or sets the text color; an empty color keeps the legend's text color.</summary>
        [NotifyParentProperty(true), EldevexDescription("LegendItemAttributes.TextColor")]
        public Color TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                Changed();
            }
        }

        /// <summary>Gets or sets the font style of the text.</summary>
        [NotifyParentProperty(true), EldevexDescription("LegendItemAttributes.FontStyle")]
        public FontStyle FontStyle
        {
            get { return fontStyle; }
            set
            {
                fontStyle = value;
                Changed();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTextColor() { return !textColor.IsEmpty; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFontStyle() { return fontStyle != NoFontStyle; }

        public override string ToString()
        {
            return "Legend Item Attributes";
        }
    }
}
