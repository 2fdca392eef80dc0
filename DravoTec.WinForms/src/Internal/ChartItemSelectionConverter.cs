using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Offers the items of the chart behind the object a property grid edits, and finds an item
    /// again by its text.
    /// </summary>
    public abstract class ChartItemSelectionConverter : TypeConverter
    {
        /// <summary>Adds the items offered for the chart, in order.</summary>
        protected abstract void AddItems(Chart chart, ArrayList items);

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
            return new StandardValuesCollection(GetItems(context));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
                return base.ConvertFrom(context, culture, value);
            foreach (object item in GetItems(context))
            {
                if (item != null && item.ToString() == text)
                    return item;
            }
            return null;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? string.Empty : value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        ArrayList GetItems(ITypeDescriptorContext context)
        {
            ArrayList items = new ArrayList();
            Chart chart = GetChart(context);
            if (chart != null)
                AddItems(chart, items);
            return items;
        }

        /// <summary>Finds the chart behind the object a property grid edits.</summary>
        internal static Chart GetChart(ITypeDescriptorContext context)
        {
            if (context == null)
                return null;
            PointAttributes attributes = context.Instance as PointAttributes;
            if (attributes != null)
                return attributes.Ambient as Chart;
            return context.Instance as Chart;
        }
    }
}
