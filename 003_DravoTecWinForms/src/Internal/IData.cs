// chunk 6
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IData
    {
        IDataArray X { get; }
        IDataArray Y { get; }
        IDataArray YFrom { get; }
        int Points { get; }
        int Series { get; }
        int RealTimeDataOffset { get; }
        int RealTimeLabelOffset { get; }
        ILabelCollection GetValuesLegend(bool horizontal);
        ILabelCollection GetSeriesAttributes();
        double GetSeriesTotal(int series, out double min, out double max);
        double GetPointTotal(int point, out double min, out double max);
        void SuspendUpdate();
        void ResumeUpdate();
    }
}
