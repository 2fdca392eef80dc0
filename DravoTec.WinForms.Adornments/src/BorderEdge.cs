using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// How a gradient frame or fill segment of a skin is placed in the rectangle it is laid out
	/// in: a anchors it at the left, b at the top; c stretches it to an inset from the right, d to
	/// an inset from the bottom.
	/// </summary>
	[Flags]
	internal enum BorderEdge
	{
		a = 0x1,
		b = 0x2,
		c = 0x4,
		d = 0x8
	}
}
