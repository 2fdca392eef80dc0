/*
 * Highlights one axis section. Data values inside the section's From to To range are lit and
 * others dimmed. The section and its text are lit only for the same section instance, and plain
 * axes are always dimmed. The bounds are copied when the resolver is built, and every other item
 * type falls through to the AxisValueResolver base. AxisSectionTest is the item that pairs an axis
 * with a section for these checks.
 */
using System;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal.Highlight {
    /// <summary>
    /// Resolves axis section.
    /// </summary>
    public class AxisSectionResolver : AxisValueResolver {
        /// <summary>
        /// Bounds are copied at construction, so later edits to the section's From or To are not
        /// seen by CheckDataValue.
        /// </summary>
        double from, to;
        AxisSection section;

        public override bool Equals(object obj) {
            AxisSectionResolver asr = obj as AxisSectionResolver;
            return asr == null ? false : Object.ReferenceEquals(asr.section, this.section);
        }

        public override int GetHashCode() {
            // Matches Equals, which also compares only the section.
            return section.GetHashCode();
        }

        /// <summary>
        /// Constructs a new AxisSectionResolver object.
        /// </summary>
        /// <param name="chart">The chart being resolved.</param>
        /// <param name="axis">The axis.</param>
        /// <param name="section">The axis section.</param>
        public AxisSectionResolver(Chart chart, Axis axis, AxisSection section) :
        base(chart, axis, 0, HighlightCondition.GreaterThan, false) {
            this.from = section.From;
            this.to = section.To;
            this.section = section;
        }

        protected override HighlightState CheckDataValue(double value) {
            bool b;
            // Both ends are inclusive: with From 10 and To 20, values 10 and 20 are lit and 25 is
            // dimmed. With shift held the test flips, so 25 is lit and 15 is dimmed.
            if (value >= from)
                b = value <= to;
            else b = false;

            if (this.shiftHeld)
                b = !b;

            if (b)
                return HighlightState.Highlighted;
            else
                return HighlightState.Dimmed;
        }

        public override HighlightState GetState(HighlightType itemType, object item) {
            switch(itemType) {
                case HighlightType.Axis: {
                    return HighlightState.Dimmed;
                }
                case HighlightType.AxisSection:
                case HighlightType.AxisSectionText: {
                    AxisSectionTest ast = (AxisSectionTest)item;
                    // The casts to object force a reference comparison, so only this exact section
                    // instance is lit.
                    if ((object)ast.Section == (object)this.section)
                        return HighlightState.Highlighted;
                    else return HighlightState.Dimmed;
                }
                default: {
                    return base.GetState(itemType, item);
                }
            }
        }
    }

    /// <summary>
    /// Axis section test.
    /// </summary>
    public sealed class AxisSectionTest {
        Axis axis;
        AxisSection section;

        public AxisSectionTest(Axis axis, AxisSection section) {
            this.axis = axis;
            this.section = section;
        }

        public AxisSection Section {
            get {
                return section;
            }
        }

        public Axis Axis {
            get {
                return this.axis;
            }
        }
    }
}
