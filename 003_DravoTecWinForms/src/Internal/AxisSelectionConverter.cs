// chunk 5
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Lists the Y axes of every pane of the chart, so a series can be moved to another axis from
    /// the property grid.
    /// </summary>
    public class AxisSelectionConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(GetAxes(context));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
                return SelectionConverterHelper.FromString(GetAxes(context), text);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? string.Empty : value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        static ArrayList GetAxes(ITypeDescriptorContext context)
        {
            ArrayList axes = new ArrayList();
            Chart chart = SelectionConverterHelper.GetChart(context);
            if (chart != null)
            {
                PaneCollection panes = chart.Panes;
                for (int i = 0; i < panes.Count; i++)
                {
                    AxisYCollection paneAxes = panes[i].Axes;
                    for (int j = 0; j < paneAxes.Count; j++)
                        axes.Add(paneAxes[j]);
                }
            }
            return axes;
        }
    }
}
