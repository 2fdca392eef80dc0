/*
 * Lets the designer's code serializer describe an object by its type's public parameterless
 * constructor. It also keeps the expandable property grid behaviour of the base converter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DravoTec.WinForms;

[ComVisible(false)]
public class InstanceDescriptorConverter : ExpandableObjectConverter
{
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor))
		{
			return true;
		}
		return base.CanConvertTo(context, destinationType);
	}

	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		if (destinationType == typeof(InstanceDescriptor))
		{
			ConstructorInfo constructor = value.GetType().GetConstructor(Type.EmptyTypes);
			// Passing isComplete false tells the serializer the constructor call alone does not
			// rebuild the object, so it must also write the object's properties.
			return new InstanceDescriptor(constructor, null, isComplete: false);
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}
}
