using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// An entry of the legend box that stands for no series or point: a text with a marker of
    /// the given shape and color. A transparent color shows the text only.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CustomLegendItem : IPersistable, ILegendBoxItem
    {
        private string text;
        private Color color;
        private MarkerShape markerShape;

        public CustomLegendItem()
        {
            color = Color.Empty;
            markerShape = MarkerShape.Rect;
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            persist.Serialize("Text", ref text);
            persist.Serialize("Color", ref color);
            markerShape = (MarkerShape)persist.Serialize("MarkerShape", (Enum)markerShape, (Enum)MarkerShape.Rect);
        }

        /// <summary>Gets or sets the text shown for the item.</summary>
        [DefaultValue(null), NotifyParentProperty(true), EldevexDescription("CustomLegendItem.Text")]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>Gets or sets the color of the marker.</summary>
        [NotifyParentProperty(true), EldevexDescription("CustomLegendItem.Color")]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>Gets or sets the shape of the marker.</summary>
        [DefaultValue(MarkerShape.Rect), NotifyParentProperty(true), EldevexDescription("CustomLegendItem.MarkerShape")]
        public MarkerShape MarkerShape
        {
            get { return markerShape; }
            set { markerShape = value; }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(text) ? "Custom Item" : text;
        }
    }
}
