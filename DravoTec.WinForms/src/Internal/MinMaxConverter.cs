using System;
using System.ComponentModel;
using System.Globalization;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Shows an axis Min or Max that is not set (double.MaxValue or its negative) as "Auto", and
    /// reads "Auto" or an empty text back as not set.
    /// </summary>
    public class MinMaxConverter : DoubleConverter
    {
        private const string AutoText = "Auto";

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                if (text.Length == 0 || string.Compare(text, AutoText, StringComparison.OrdinalIgnoreCase) == 0)
                    return double.MaxValue;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                double number = (double)value;
                if (number == double.MaxValue || number == -double.MaxValue)
                    return AutoText;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
