/*
 * Holds the sizing data for width and height elements: a size unit and a minimum set by subclass
 * parsing, plus X and Y offsets that anyone can write.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	internal class VectorElement : XamlObject
	{
		protected Unit		size;
		private float		offsetX;
		private float		offsetY;
		protected float		minSize;

		public VectorElement()
		{
		}

		public Unit Size
		{
			get { return size; }
		}

		public float OffsetX
		{
			get { return offsetX; }
			set { offsetX = value; }
		}

		public float OffsetY
		{
			get { return offsetY; }
			set { offsetY = value; }
		}

		public float MinSize
		{
			get { return minSize; }
		}
	}
}
