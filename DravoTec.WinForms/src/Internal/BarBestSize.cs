using System.Drawing;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Bar's calcBestSize args.
	/// </summary>
	public sealed class BarBestSize
	{
		/// <summary>
		/// The best size that you're proposing for the control
		/// </summary>
		public Size size;
		/// <summary>
		/// The size of the space that is available
		/// </summary>
		public Size sizeAvail;
		/// <summary>
		/// The dock position that you are proposing for the control
		/// </summary>
		public DockArea nDockPos;
		/// <summary>
		/// The control's current dock position
		/// </summary>
		public DockArea nCurrDockPos;
		/// <summary>
		/// The total usable area
		/// </summary>
		public Rectangle rTotal;
		/// <summary>
		/// The graphics object
		/// </summary>
		public IGraphicsEx Graphics;
		/// <summary>
		/// Flag to indicate sizing for a printer instead of for the screen
		/// </summary>
		public bool printing;
	}
}
