using System;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Walks a numeric axis in equal steps of round values.
    /// </summary>
    public class AxisTickCalculator : AxisStepper, AxisData
    {
        public AxisTickCalculator(Axis axis, IDataArray data, int count)
            : base(axis, data, count)
        {
        }

        /// <summary>
        /// Rounds value up to 1, 2 or 5 times a power of ten: 0.3 gives 0.5, 7 gives 10, 130 gives
        /// 200.
        /// </summary>
        private static double RoundUp(double value)
        {
            double power = Math.Pow(10, Math.Floor(Math.Log10(value)));
            double mantissa = value / power;
            if (mantissa <= 1.0000001)
                return power;
            if (mantissa <= 2.0000001)
                return 2 * power;
            if (mantissa <= 5.0000001)
                return 5 * power;
            return 10 * power;
        }

        /// <summary>
        /// With ForceZero the scale reaches zero; the ends are then moved out to whole steps of a
        /// round step that divides the range in about ten: 3..47 becomes 0..50. A log scale goes
        /// to whole powers of its base instead.
        /// </summary>
        public void ClampRange(ref double min, ref double max)
        {
            // Walking the points of the data, the axis shows point positions; the X values keep
            // their own range.
            if (this.HasData())
                return;
            double logBase = this.OwnerAxis.LogBase;
            if (logBase != 0)
            {
                if (min > 0)
                    min = Math.Pow(logBase, Math.Floor(Math.Log(min, logBase)));
                if (max > 0)
                    max = Math.Pow(logBase, Math.Ceiling(Math.Log(max, logBase)));
                return;
            }
            if (this.OwnerAxis.ForceZero)
            {
                if (min > 0)
                    min = 0;
                if (max < 0)
                    max = 0;
            }
            double range = max - min;
            if (range == 0)
            {
                // A single value gets a tenth of itself (1 for zero) of room on each side.
                double room = min == 0 ? 1 : Math.Abs(min) / 10;
                min -= room;
                max += room;
                range = max - min;
            }
            double step = RoundUp(range / 10);
            min = GeometryHelper.FloorTolerant(min / step) * step;
            max = GeometryHelper.CeilingTolerant(max / step) * step;
        }

        /// <summary>
        /// The step goes up to a round value; with AutoMinorStep the minor step divides it in five
        /// (four for steps starting with 2).
        /// </summary>
        public void ComputeStep(double range, ref double step, ref double minorStep)
        {
            if (step <= 0)
                return;
            step = RoundUp(step);
            if ((this.OwnerAxis.Style & AxisStyles.AutoMinorStep) == 0)
            {
                minorStep = 0;
                return;
            }
            double power = Math.Pow(10, Math.Floor(Math.Log10(step) + 1e-9));
            minorStep = (Math.Round(step / power) == 2) ? step / 4 : step / 5;
        }

        public double GetNextLabelTick(double value, double start, double step, ref bool formatLabels)
        {
            return this.NextLabelValue(value, start, step, ref formatLabels);
        }

        public double ProcessTicks(double value, double max, out bool hasData, out bool isMajor, ref double next)
        {
            return this.ComputeMinorTick(value, max, out hasData, out isMajor, ref next);
        }

        /// <summary>
        /// Returns the distance from value to the first tick, which falls on a whole number of steps
        /// from start (with data, on a whole number of steps of the X values).
        /// </summary>
        public virtual double NextLabelValue(double value, double start, double step, ref bool formatLabels)
        {
            this.Initialize();
            this.stepSize = Math.Abs(step);
            if (this.stepSize == 0)
                return 0;
            if (this.HasData())
            {
                value = this.SeekIndex(value, start);
                double tick = GeometryHelper.CeilingTolerant(value / this.stepSize) * this.stepSize;
                return this.FindNextValue(true, tick - value, ref tick);
            }
            double first = start + GeometryHelper.CeilingTolerant((value - start) / this.stepSize) * this.stepSize;
            return first - value;
        }

        /// <summary>
        /// Returns the distance to the tick after the one at value; every tick is major.
        /// </summary>
        public virtual double ComputeMinorTick(double value, double max, out bool hasData, out bool isMajor, ref double next)
        {
            isMajor = true;
            hasData = this.HasData();
            if (!hasData)
                return this.OffsetValue(value) - value;
            // Past the end the walk stops; the label shows the X value of the last point.
            if (value >= max)
            {
                next = this.GetAdjustedValue(value);
                return 1;
            }
            value = this.GetAdjustedValue(value);
            return this.FindNextValue(false, this.OffsetValue(value) - value, ref next);
        }

        protected override double OffsetValue(double value)
        {
            return value + this.stepSize;
        }

        public string FormatLabel(double value, ValueFormat format)
        {
            return format.FormatNumber(value);
        }
    }
}
