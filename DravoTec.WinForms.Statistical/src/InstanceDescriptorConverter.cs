/*
 * Converts values to InstanceDescriptor so the designer can write constructor calls for them into
 * generated source. A Study is described by its single-int constructor, given its ID when
 * IsAnalysis() is true and -1 otherwise. Any other value is described by its parameterless
 * constructor, and other destination types go to the expandable object converter base.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Provides conversion information for studies and other children for codedom source serialization
	/// </summary>
	public class InstanceDescriptorConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context,Type destinationType)
		{
			// Answering true for InstanceDescriptor lets code serialization ask this converter for
			// constructor descriptions.
			return destinationType == typeof( InstanceDescriptor ) || base.CanConvertTo(context, destinationType);
		}
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if( destinationType == typeof( InstanceDescriptor ) )
			{
				if( value is Study )
				{
					Study element = (Study)value;
					Type t = value.GetType( );
					ConstructorInfo dataConstructor;
					dataConstructor = t.GetConstructor( new Type[] { typeof(int) } );
					if( element.IsAnalysis( ) )
						return new InstanceDescriptor( dataConstructor, new object[]{ element.ID }, false );
					return new InstanceDescriptor( dataConstructor, new object[]{ -1 }, false );
				}
				ConstructorInfo constructor = value.GetType().GetConstructor( new Type[]{} );
				return new InstanceDescriptor( constructor, new object[]{}, false );
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}
}
