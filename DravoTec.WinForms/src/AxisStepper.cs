using System;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Common part of the axis walkers. On the primary X axis of a chart whose X values are not
    /// the scale, the axis positions are point numbers (point i sits at i + 1) and the labels
    /// show the X value of the point; the walker then moves from point to point by X value.
    /// Without such data the positions are the values themselves.
    /// </summary>
    public abstract class AxisStepper
    {
        private Axis ownerAxis;
        private IDataArray data;
        private int count;
        // The point the walk stands on and the axis position it was reached from.
        private int index;
        private double position;
        protected double stepSize;

        protected AxisStepper(Axis axis, IDataArray data, int count)
        {
            this.ownerAxis = axis;
            this.data = data;
            this.count = count;
        }

        protected Axis OwnerAxis
        {
            get { return this.ownerAxis; }
        }

        /// <summary>
        /// Starts a new walk.
        /// </summary>
        protected void Initialize()
        {
            this.index = 0;
            this.position = 0;
        }

        protected bool HasData()
        {
            return this.data != null && this.count > 0 && this.data.HasData;
        }

        public bool UsesDataRange()
        {
            return this.HasData();
        }

        private int PointAt(double value)
        {
            int point = (int)Math.Floor(value + 0.5) - 1;
            return Math.Max(0, Math.Min(point, this.count - 1));
        }

        /// <summary>
        /// Moves the walk to the point at position value, not before start, and returns its X value.
        /// </summary>
        protected double SeekIndex(double value, double start)
        {
            if (!this.HasData())
                return value;
            this.position = Math.Max(value, start);
            this.index = this.PointAt(this.position);
            return this.data[this.index];
        }

        /// <summary>
        /// Returns the X value of the point at position value, which becomes the current one.
        /// </summary>
        protected double GetAdjustedValue(double value)
        {
            if (!this.HasData())
                return value;
            this.position = value;
            this.index = this.PointAt(value);
            return this.data[this.index];
        }

        /// <summary>
        /// Turns a distance in values into a distance in axis positions. With data, the walk moves
        /// to the first point whose X value reaches the current one plus delta (the current point
        /// counts only for the first tick), next receives the current X value, and the distance to
        /// that point is returned. Without data, delta is the distance.
        /// </summary>
        protected double FindNextValue(bool first, double delta, ref double next)
        {
            if (!this.HasData())
                return delta;
            double current = this.data[this.index];
            double target = current + delta;
            next = current;
            int point = first ? this.index : this.index + 1;
            while (point < this.count && this.data[point] < target)
                point++;
            double distance = (point + 1) - this.position;
            this.index = Math.Min(point, this.count - 1);
            this.position = point + 1;
            return distance;
        }

        /// <summary>
        /// Returns the value one step after value.
        /// </summary>
        protected abstract double OffsetValue(double value);
    }
}
