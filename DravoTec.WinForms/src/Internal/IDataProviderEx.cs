using System;
using System.Drawing;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    public interface IDataProviderEx : IDataProvider
    {
        FieldMapCollection TransformFieldMap(FieldMapCollection fieldMap);
        PropertyDescriptorCollection PostColumnItems();
        bool DynamicSeriesIndex { get; }
        IDataProvider DataProvider { get; }
        FieldUsage CurrentFieldUsage { get; set; }
        bool ForceRandomData { get; set; }
        object GetDataSource(Chart chart);
        void SetDataSource(object source);
        int Series { get; set; }
        int Points { get; set; }
    }
}
