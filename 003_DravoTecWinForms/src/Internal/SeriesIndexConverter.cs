// chunk 5
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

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
            Chart chart = SelectionConverterHelper.GetChart(context);
            if (chart != null)
            {
                int count = chart.Data.Series;
                for (int i = 0; i < count; i++)
                    values.Add(i);
            }
            return new StandardValuesCollection(values);
        }
    }

    /// <summary>
    /// Finds the chart behind the object a property grid edits.
    /// </summary>
    internal static class SelectionConverterHelper
    {
        internal static Chart GetChart(ITypeDescriptorContext context)
        {
            if (context == null)
                return null;
            PointAttributes attributes = context.Instance as PointAttributes;
            if (attributes != null)
                return attributes.Ambient as Chart;
            return context.Instance as Chart;
        }

        internal static object FromString(ICollection values, string text)
        {
            foreach (object value in values)
            {
                if (value != null && value.ToString() == text)
                    return value;
            }
            return null;
        }
    }
}
