using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// How an <see cref="ImageBackground"/> places its image.
	/// </summary>
	public enum ImageMode
	{
		/// <summary>The image is stretched over the area.</summary>
		Stretch,
		/// <summary>The image is repeated over the area.</summary>
		Tile,
		/// <summary>The image is centered in the area.</summary>
		Center,
		/// <summary>The image is centered and faded.</summary>
		Watermark,
		/// <summary>The image is drawn at its size from the top-left corner, clipped to the area.</summary>
		Clipped
	}
}
