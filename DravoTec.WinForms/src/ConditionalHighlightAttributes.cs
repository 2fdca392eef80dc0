using System;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Highlight settings of an element that stands for a value on an axis, like a custom grid line:
    /// which side of the value is highlighted and which series the test is restricted to.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ConditionalHighlightAttributes : IPersistable
    {
        private HighlightCondition condition;
        private int series;

        public ConditionalHighlightAttributes()
        {
            condition = HighlightCondition.None;
            series = -1;
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            condition = (HighlightCondition)persist.Serialize("Condition", (Enum)condition, (Enum)HighlightCondition.None);
            persist.Serialize("Series", ref series, -1);
        }

        /// <summary>
        /// Gets or sets which points are highlighted against the value: the ones above it, the ones
        /// below it, or none (only the element itself).
        /// </summary>
        [DefaultValue(HighlightCondition.None), NotifyParentProperty(true), EldevexDescription("ConditionalHighlightAttributes.Condition")]
        public HighlightCondition Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        /// <summary>
        /// Gets or sets the series the test is restricted to; -1 tests every series.
        /// </summary>
        [DefaultValue(-1), NotifyParentProperty(true), EldevexDescription("ConditionalHighlightAttributes.Series")]
        public int Series
        {
            get { return series; }
            set { series = value; }
        }

        public override string ToString()
        {
            return "Highlight";
        }
    }
}
