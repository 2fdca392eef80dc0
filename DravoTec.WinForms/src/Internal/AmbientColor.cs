using System.Drawing;
using System.ComponentModel.Design.Serialization;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Represent a Color that can be the Ambient one if it is not set explicitly
	/// </summary>
	public struct AmbientColor
	{
		/// <summary>
		/// Create an AmbientColor for the specified element
		/// </summary>
		public AmbientColor(ElementColor element)
		{
			// Start with no explicit colour, so Get falls back to the ambient colour for this
			// element.
			_element = element;
			_color = Color.Empty;
		}

		/// <summary>
		/// Get the ElementColor around which this object is based upon
		/// </summary>
		public ElementColor Element
		{
			get
			{
				return _element;
			}
			set
			{
				_element = value;
			}
		}

		/// <summary>
		/// True if the color is actually using the ambient one
		/// </summary>
		public bool IsFromAmbient
		{
			get
			{
				return _color.IsEmpty;
			}
		}

		/// <summary>
		/// Get the color, checking if it is the ambient one
		/// </summary>
		public Color Get(IAmbientDisplay ambient)
		{
			// An explicit colour always wins. Without an ambient display, an unset colour stays
			// Color.Empty.
			if (!_color.IsEmpty)
				return _color;
			if (ambient == null)
				return Color.Empty;
			else
				return ambient.GetElementColor(_element);
		}

		/// <summary>
		/// Set the color to be independent from ambient
		/// </summary>
		public void Set(Color color)
		{
			// Passing Color.Empty makes the colour follow the ambient one again.
			_color = color;
		}

		public void Serialize(string tagName, IPersistBase pers)
		{
			pers.Serialize(tagName, ref _color);
		}

		Color _color;
		ElementColor _element;
	}
}
