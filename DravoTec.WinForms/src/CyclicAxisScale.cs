/*
 * Generates axis ticks whose spacing repeats through a fixed list of intervals instead of one
 * constant step, and uses the base calculator when no list is given. NextLabelValue finds the
 * first tick at or after a value and leaves index on the interval that follows it. OffsetValue
 * then takes intervals from that index, so it must run after NextLabelValue for later ticks to
 * line up.
 */
namespace DravoTec.WinForms {
    internal class CyclicAxisScale : AxisTickCalculator {

        double[] intervals;
        int index;

        public CyclicAxisScale(Axis axis, double[] intervals) : base(axis, null, 0) {
            this.intervals = intervals;
        }

        public override double NextLabelValue(double value, double start, double step, ref bool formatLabels) {
            double num;
            if (this.intervals != null) {
                num = start;
                this.index = 0;
                // Walks from start one interval at a time: with intervals {1, 2}, start 0 and
                // value 2.5 it reaches 3 with index back at 0, and returns 0.5.
                while (num < value) {
                    num += this.intervals[this.index];
                    this.index = (this.index + 1) % this.intervals.Length;
                }
                return num - value;
            }
            return base.NextLabelValue(value, start, step, ref formatLabels);
        }

        public override double ComputeMinorTick(double value, double max, out bool hasData, out bool isMajor, ref double next) {
            isMajor = true;
            hasData = true;
            if (this.intervals != null) {
                return (this.OffsetValue(value) - value);
            }
            return base.ComputeMinorTick(value, max, out hasData, out isMajor, ref next);
        }

        protected override double OffsetValue(double value) {
            if (this.intervals != null) {
                // Keeps the sign of the current step, so a descending axis steps backwards through
                // the same intervals.
                this.stepSize = (this.stepSize < 0.0) ? -this.intervals[this.index] : this.intervals[this.index];
                this.index = ((this.index + 1) % this.intervals.Length);
            }
            return (value + this.stepSize);
        }

    }
}
