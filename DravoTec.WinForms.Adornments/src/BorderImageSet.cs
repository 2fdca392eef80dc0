/*
 * Loads one named stock border bitmap and its mask, with black made transparent.
 */
using System.Drawing;

namespace DravoTec.WinForms.Adornments
{
	internal sealed class BorderImageSet
	{
		#region Internal Members

		internal Bitmap Border;
		internal Bitmap Mask;
		internal Rectangle[] Parts;

		#endregion

		#region Constructors
	
		public BorderImageSet(IResourceProvider res, string bt)
		{
			this.Border = (Bitmap) res.GetObject(string.Format("ImgBorder{0}.bmp", bt));
			this.Mask = (Bitmap) res.GetObject(string.Format("ImgMask{0}.bmp", bt));
			this.Mask.MakeTransparent(Color.Black);
			// Reads the part rectangles from the same resource stream, in the ReadParts layout.
			this.Parts = BorderSprites.ReadParts(res);
		}

		#endregion
	}
}
