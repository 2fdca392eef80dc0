using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Read access to a chart data store: values by series and point, counts, totals and the
    /// real-time buffer position.
    /// </summary>
    public interface IData
    {
        IDataArray X { get; }
        IDataArray Y { get; }
        IDataArray YFrom { get; }
        /// <summary>The same array as <see cref="X"/>.</summary>
        IDataArray XValues { get; }
        /// <summary>The same array as <see cref="Y"/>.</summary>
        IDataArray YValues { get; }
        int Points { get; }
        int Series { get; }
        int RealTimeDataOffset { get; }
        int RealTimeLabelOffset { get; }
        int RealTimeHeadPosition { get; }
        bool InterpolateHidden { get; }
        bool IsHidden(int series, int point);
        int GetPointIndex(int point);
        ILabelCollection GetValuesLegend(bool horizontal);
        SeriesAttributesCollection GetSeriesAttributes();
        double GetSeriesTotal(int series, out double min, out double max);
        double GetPointTotal(int point, out double min, out double max);
        void SuspendUpdate();
        void ResumeUpdate();
    }
}
