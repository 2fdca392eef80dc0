using System.Drawing;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Events arguments for BarLayout events.
	/// </summary>
	public sealed class BarLayoutEventArgs : System.EventArgs
	{
		#region Public fields

		/// <summary>
		/// An adornment involved in the operation - mainly for the edges hit-test calculation.
		/// </summary>
		public IAdornment m_adornment;
		/// <summary>
		/// The toolbar object.
		/// </summary>
		public IAdornmentHost m_host;
		/// <summary>
		/// The bounding rectangle around the bar area
		/// </summary>
		public Rectangle m_rect;
		/// <summary>
		/// Rectangle of background
		/// </summary>
		public Rectangle m_rectBack;
		/// <summary>
		/// The rectangle of the frame and decoration
		/// </summary>
		public Rectangle m_rectFull;
		/// <summary>
		/// Draw rectangle
		/// </summary>
		public Rectangle m_rectDraw;
		/// <summary>
		/// Graphics object
		/// </summary>
		public IGraphicsEx graphics;
		/// <summary>
		/// Rectangle of the last bar visible
		/// </summary>
		public Rectangle m_rectLastBar;
		/// <summary>
		/// Rectangle of the last client bar visible
		/// </summary>
		public Rectangle m_rectLastBarClient;
		/// <summary>
		/// To recalc draw coordinates
		/// </summary>
		public bool m_bCalcDraw;
		/// <summary>
		/// True if draw-rect should be fixed
		/// </summary>
		public bool m_bFixDraw;
		/// <summary>
		/// The draw flags.
		/// </summary>
		public LayoutFlag m_flags;

		#endregion Public fields
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="adornment">Adornment involved in the operation.</param>
		/// <param name="host">Toolbar.</param>
		/// <param name="r">Layout rectangle.</param>
		/// <param name="gx">Graphics object.</param>
		/// <param name="flags">Draw flags.</param>
		public BarLayoutEventArgs(IAdornment adornment, IAdornmentHost host, ref Rectangle r, IGraphicsEx gx, LayoutFlag flags)
		{
			m_adornment = adornment;
			m_host = host;
			// All three rectangles start out equal to the layout rectangle; later layout steps
			// then change them independently.
			m_rectDraw = r;
			m_rect = r;
			m_rectFull = r;
			graphics = gx;
			m_bFixDraw = true;
			m_bCalcDraw = true;
			m_flags = flags;
		}

		internal void RecalcAdornmentLayout()
		{
			// The draw rectangle is reset to the current bounds before the adornment may change
			// m_rect, so it keeps the bounds that held before this layout pass.
			m_rectDraw = m_rect;
			m_bCalcDraw = false;
			if (!m_bFixDraw)
				return;
			if (m_adornment != null) {
				// A separate copy is passed as the second rectangle so that the adornment's
				// changes to it are thrown away.
				Rectangle r = m_rect;
				m_adornment.RecalcLayout(AdornmentItem.None, ref m_rect, ref r, 1);
			}
		}
  }
}
