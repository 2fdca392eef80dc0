using System;
using System.Drawing;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    public interface IDataAmbient : IAmbient
    {
        bool FitNewValue(Axis axis, int series, int point, double value);
        void DataSizeChanged(IData data);
        void DataChanged(IData data);
        void AdjustAxesScale();
        void ResetAxesScale();
        SeriesAttributesCollection GetSeriesAttributes(IData data);
        ILabelCollection GetValuesLegend(IData data, bool horizontal);
        void ReadFromDataProvider(IDataProvider provider);
        void SetData(DataValues data);
        ISite Site { get; }
        void ChangeDataSourceAtDesignTime();
        void InvalidatePoint(int index, GalleryProp prop, bool invalidateLayout, bool resizeAxes, int lastPoint);
        void ScrollPlotArea(int index, bool scrollToIndex, bool tryMove);
        System.ComponentModel.PropertyDescriptorCollection CurrentDataSourceColumns { get; }
        System.ComponentModel.PropertyDescriptorCollection GetDataSourceColumns(object dataSource);
    }
}
