using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Reflection;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Designer code for a <see cref="SimpleBorder"/>: the constructor taking its type and color
	/// (the two properties the designer does not write), then its other properties.
	/// </summary>
	public class SimpleBorderConverter : InstanceDescriptorConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			SimpleBorder border = value as SimpleBorder;
			if (destinationType == typeof(InstanceDescriptor) && border != null)
			{
				ConstructorInfo constructor = typeof(SimpleBorder).GetConstructor(new Type[] { typeof(SimpleBorderType), typeof(Color) });
				Color color = border.ShouldSerializeColor() ? border.Color : Color.Empty;
				return new InstanceDescriptor(constructor, new object[] { border.Type, color }, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
