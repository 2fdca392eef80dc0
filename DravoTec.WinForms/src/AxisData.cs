using System;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Walks an axis from tick to tick: rounds the scale and the step, finds the first tick and
    /// each next one, and formats the labels.
    /// </summary>
    public interface AxisData
    {
        /// <summary>
        /// Widens an automatic scale, given with min not above max, to the values it shows.
        /// </summary>
        void ClampRange(ref double min, ref double max);

        /// <summary>
        /// Rounds the smallest step that fits the labels up to a step the axis shows, and gives its
        /// minor step.
        /// </summary>
        void ComputeStep(double range, ref double step, ref double minorStep);

        /// <summary>
        /// Returns the distance from value to the first tick.
        /// </summary>
        double GetNextLabelTick(double value, double start, double step, ref bool formatLabels);

        /// <summary>
        /// Returns the distance from the tick at value to the next one; next receives the value the
        /// label of this tick shows.
        /// </summary>
        double ProcessTicks(double value, double max, out bool hasData, out bool isMajor, ref double next);

        string FormatLabel(double value, ValueFormat format);

        /// <summary>
        /// True when the step is computed over the data values rather than the axis range.
        /// </summary>
        bool UsesDataRange();
    }
}
