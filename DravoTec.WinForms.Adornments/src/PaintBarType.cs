using System;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// The PaintBar bits GradientBackground reads: the client (plot area) is painted, and the
	/// paint comes from the frame, at the frame origin (the bars' own positions hold).
	/// </summary>
	internal static class PaintBarType
	{
		internal const PaintBar CLIENT = PaintBar.Client;
		internal const PaintBar CLIPPED_CLIENT = PaintBar.InFrame;
	}

	/// <summary>
	/// The same PaintBar bits under the names ImageBackground reads them.
	/// </summary>
	internal static class PaintBarInfo
	{
		internal const PaintBar PlotArea = PaintBar.Client;
		internal const PaintBar IgnoreOffset = PaintBar.InFrame;
	}
}
