/*
 * Class attribute holding a product name; GetName returns an empty string when the name is null.
 */
using System;

namespace DravoTec.WinForms.Internal
{
	[AttributeUsage(AttributeTargets.Class)]
	internal sealed class ProductNameAttribute : Attribute
	{

		public ProductNameAttribute(string name)
		{
			this.name = name;
		}

		public string GetName()
		{
			if (this.name == null)
			{
				return string.Empty;
			}
			return this.name;
		}

		private readonly string name;
	}
}
