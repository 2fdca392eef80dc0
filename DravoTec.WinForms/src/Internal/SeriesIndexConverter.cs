using System;
using System.Collections;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Offers the series indexes of the chart that owns the edited attributes, -1 meaning all
    /// series.
    /// </summary>
    public class SeriesIndexConverter : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList values = new ArrayList();
            values.Add(-1);
            Chart chart = ChartItemSelectionConverter.GetChart(context);
            if (chart != null)
            {
                int count = chart.Data.Series;
                for (int i = 0; i < count; i++)
                    values.Add(i);
            }
            return new StandardValuesCollection(values);
        }
    }
}
