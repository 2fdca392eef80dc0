using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Flags of an image border skin, read by name from the first line of its layout text.
	/// </summary>
	[Flags]
	internal enum PainterFlags
	{
		None = 0,
		/// <summary>The skin masks the area outside its frame itself.</summary>
		MaskExternal = 0x1,
		/// <summary>Docked bars are separated by a line reaching the far edge of the bar.</summary>
		InternalLine = 0x2,
		/// <summary>The plot area gets an inner rectangle.</summary>
		InternalRect = 0x4,
		/// <summary>The inner rectangle has its own edge pieces.</summary>
		InternalRectExtra = 0x8,
		/// <summary>The inner rectangle uses the square stock corner images.</summary>
		SquareRectStock = 0x10,
		/// <summary>The inner rectangle is a simple border (the layout names its type).</summary>
		InternalRectObj = 0x20,
		/// <summary>The inner rectangle uses the round stock corner images.</summary>
		RoundedRectStock = 0x40,
		/// <summary>The layout gives the color of the skin.</summary>
		BorderColor = 0x80,
		/// <summary>The layout lists gradient frames painted under the border.</summary>
		GradientList = 0x100,
		/// <summary>The corners of the mask are painted in the external color.</summary>
		ExternalCorners = 0x200,
		/// <summary>Every piece is copied into its own bitmap.</summary>
		ExtractBitmaps = 0x400,
		/// <summary>Mask edges are tiled rather than stretched.</summary>
		MaskScale = 0x800,
		AdvancedDib = 0x1000,
		/// <summary>With ColorGroups1: the skin's color source is reported to the host.</summary>
		ColorGroups0 = 0x1000000,
		ColorGroups1 = 0x2000000
	}
}
