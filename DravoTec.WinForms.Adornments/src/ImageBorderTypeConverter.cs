using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Designer code for an <see cref="ImageBorder"/>: the constructor taking its type (the
	/// property the designer does not write), then its other properties.
	/// </summary>
	public class ImageBorderTypeConverter : InstanceDescriptorConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			ImageBorder border = value as ImageBorder;
			if (destinationType == typeof(InstanceDescriptor) && border != null)
			{
				ConstructorInfo constructor = typeof(ImageBorder).GetConstructor(new Type[] { typeof(ImageBorderType) });
				return new InstanceDescriptor(constructor, new object[] { border.Type }, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
