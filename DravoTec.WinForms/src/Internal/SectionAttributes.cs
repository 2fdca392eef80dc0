using System.Drawing;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Sums up the attributes of the bar's sections.
	/// </summary>
	public struct SectionAttributes : System.IDisposable
	{
		/// <summary>
		/// Font for the labels. Null if showLabel is false.
		/// </summary>
		public Font font;
		/// <summary>
		/// UDT for the formatting of the labels.
		/// </summary>
		public DrawText TextDrawer;
		/// <summary>
		/// Color of interlaced bands. Zero alpha if interlaced is false.
		/// </summary>
		public Color colorInterlaced;
		/// <summary>
		/// Set to true to display the grid, false otherwise.
		/// </summary>
		public bool showGrid;
		/// <summary>
		/// Gridline pen. Null if showGrid is false.
		/// </summary>
		public Pen penGrid;
		/// <summary>
		/// Where to draw the grid line with reference at the traditional labels.
		/// </summary>
		public TickMark tickMark;
		/// <summary>
		/// This is a major section.
		/// </summary>
		public bool major;
		/// <summary>
		/// If relevant, true if interlaced bands must be drawn.
		/// </summary>
		public bool interlaced;
		/// <summary>
		/// True if gridline and/or ticks should use dashes.
		/// </summary>
		public bool dashLine;

		/// <summary>
		/// Helper for reading the BarGridLine info.
		/// </summary>
		/// <param name="pms">The painter mark.</param>
		/// <param name="gridLine">Gridline's attributes.</param>
		/// <param name="highlightState">Highlighting flags.</param>
		public void ReadGridInfo(PaintMarkBase pms, GridLine gridLine, HighlightState highlightState)
		{
			ReadLineInfo(pms, gridLine, gridLine.TickMark, gridLine.Visible, highlightState);
		}

		/// <summary>
		/// Helper for reading the bar's line info.
		/// </summary>
		/// <param name="pms">The painter mark.</param>
		/// <param name="line">Adornment line's attributes.</param>
		/// <param name="tick">Ticks's attributes.</param>
		/// <param name="visible">Drawing flags.</param>
		/// <param name="highlightState">Highlighting flags.</param>
		public void ReadLineInfo(PaintMarkBase pms, Line line, TickMark tick, bool visible, HighlightState highlightState)
		{
			tickMark = tick;
			showGrid = visible;
			// The created pen belongs to this struct and is released in Dispose; a pen from an
			// earlier call is replaced without being disposed.
			penGrid = pms.CreatePenWithDimming(line, highlightState);
			// Dashes are used only when 3D is off; the pen test is made after the pen has been
			// created.
			dashLine = !pms.IsFlag(AttributesFlags.Show3D) && ChartHelpers.IsDashed(penGrid);
		}

		/// <summary>
		/// Helper for releasing the owned objects.
		/// </summary>
		public void Dispose()
		{
			// colorInterlaced and tickMark own nothing, so only the font, text drawer and pen need
			// releasing.
			if (font != null) {
				font.Dispose();
				font = null;
			}
			if (TextDrawer != null) {
				TextDrawer.Dispose();
				TextDrawer = null;
			}
			if (penGrid != null) {
				penGrid.Dispose();
				penGrid = null;
			}
		}
	}
}
