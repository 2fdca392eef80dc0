using System;

namespace DravoTec.WinForms.Adornments
{
	[Flags]
	internal enum BorderFlags
	{
		None = 0,
		/// <summary>The inner (plot area) rectangle is being painted.</summary>
		Internal = 0x1,
		/// <summary>The widest corners of each row are recorded.</summary>
		TrackCorners = 0x2
	}
}
