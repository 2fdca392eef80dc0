using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// The chart's helpers under the names the borders call them, and the custom skin provider.
	/// </summary>
	internal static class BorderHelper
	{
		internal static bool IsVertical(DockArea dockArea)
		{
			return ChartHelpers.IsVertical(dockArea);
		}

		/// <summary>
		/// Right and bottom docks lie on the far side of the chart.
		/// </summary>
		internal static bool IsFarSide(DockArea dockArea)
		{
			return dockArea == DockArea.Right || dockArea == DockArea.Bottom;
		}

		internal static void FillBackground(ref PaintInfo pi, ref Rectangle r, IAdornment adornmentBack, Color clrBack)
		{
			ChartHelpers.FillBackground(ref pi, ref r, adornmentBack, clrBack);
		}

		/// <summary>
		/// The provider a border.txt names: the .resources file of that name.
		/// </summary>
		internal static IResourceProvider OpenCustom(IResourceProvider res, string name)
		{
			return new ResourceFile(null, name);
		}
	}
}
