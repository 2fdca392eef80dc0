/*
 * Parses the width part of a vector element: Width or W set the size unit, MinWidth sets the
 * minimum size, and other names go to the base class.
 */
namespace SysaVo.WebForms.Internal.Vector
{
	internal class WidthElement : VectorElement, IXamlObject
	{
		public WidthElement()
		{
		}

		public override bool ParseValue(string name, string value)
		{
			switch (name)
			{
			case "Width":
			case "W":
				size = Unit.Parse(value);
				break;
			case "MinWidth":
				minSize = VectorUtils.ParseFloat(value);
				break;
			default:
				return base.ParseValue(name, value);
			}
			return true;
		}

		bool IXamlObject.ParseValue(string name, string value)
		{
			return ParseValue(name, value);
		}
	}
}
