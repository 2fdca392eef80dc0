using System.Drawing;

namespace DravoTec.WinForms.Internal
{

	/// <summary>
	/// Sent to the owner of the control in order to allow the owner to draw the content of a command button.
	/// </summary>
	public class DrawItemCmdEventArgs : System.EventArgs
	{
		private Graphics m_g;
		private int m_nIndex;
		private Rectangle m_r;
		private DrawItemCmdState m_nState;
		private int m_nSubIndex;
		private int m_nParam;
		private Font m_font;

		/// <summary>
		/// Constructor for creating draw item args
		/// </summary>
		/// <param name="g">The Graphics surface</param>
		/// <param name="font">The font created for the text</param>
		/// <param name="r">The Rectangle</param>
		/// <param name="nIndex">Index of the command</param>
		/// <param name="nState">State, if tracking, selected, etc.</param>
		/// <param name="nSubIndex">This is the SubIndex attribute for the IElement code</param>
		/// <param name="nParam">The command parameter.</param>
		public DrawItemCmdEventArgs(Graphics g, Font font, Rectangle r, int nIndex, DrawItemCmdState nState, int nSubIndex, int nParam)
		{
			// The graphics and font are handed in by the caller and only passed on; these args do
			// not own or dispose them.
			this.m_g = g;
			this.m_nIndex = nIndex;
			this.m_r = r;
			this.m_nState = nState;
			this.m_nSubIndex = nSubIndex;
			this.m_nParam = nParam;
			this.m_font = font;
		}
		/// <summary>
		/// The Graphics surface
		/// </summary>
		public Graphics Graphics {
			get { return this.m_g; }
		}
		/// <summary>
		/// The index of the control
		/// </summary>
		public int Index {
			get { return this.m_nIndex; }
		}
		/// <summary>
		/// The rectangle that holds the item to be drawn
		/// </summary>
		public Rectangle Bounds {
			get { return this.m_r; }
		}
		/// <summary>
		/// Holds the state of the command button, such as Selected - Tracked - Down
		/// </summary>
		public DrawItemCmdState State {
			get { return this.m_nState; }
		}
		/// <summary>
		/// The sub index of the control.
		/// </summary>
		public int SubIndex {
			get { return this.m_nSubIndex; }
		}

		/// <summary>
		/// The command parameter.
		/// </summary>
		public int Param {
			get { return this.m_nParam; }
		}

		/// <summary>
		/// The font created for the text
		/// </summary>
		public Font Font {
			get { return this.m_font; }
		}
	}

	/// <summary>
	/// This event argument holds the width and height of a command button entry.  This allows
	/// an owner draw command button to indicate its size.
	/// </summary>
	public sealed class MeasureItemCmdEventArgs : System.EventArgs
	{
		private Graphics m_g;
		private int m_nIndex;
		private int m_nItemWidth;
		private int m_nItemHeight;
		/// <summary>
		/// Unlike the other fields this one is internal, so code in the same assembly can swap the
		/// font after construction.
		/// </summary>
		internal Font font;
		private int m_nSubIndex;

		/// <summary>
		/// Constructor for creating draw MeasureItemCmdEventArgs.
		/// </summary>
		/// <param name="g">The Graphics surface over which the item will be measured</param>
		/// <param name="font">The item's font</param>
		/// <param name="nIndex">The item's index</param>
		/// <param name="nSubIndex">SubIndex of the item</param>
		public MeasureItemCmdEventArgs(Graphics g, Font font, int nIndex, int nSubIndex)
		{
			// ItemWidth and ItemHeight start at zero and remain zero unless a handler sets them.
			this.m_g = g;
			this.m_nIndex = nIndex;
			this.font = font;
			this.m_nSubIndex = nSubIndex;
		}

		/// <summary>
		/// Gets or sets the Graphics
		/// </summary>
		public Graphics Graphics {
			get { return this.m_g; }
		}

		/// <summary>
		/// Gets or sets the index of the item
		/// </summary>
		public int Index {
			get { return this.m_nIndex; }
		}

		/// <summary>
		/// Set by the event receiver to the width of the item in pixels.
		/// </summary>
		public int ItemWidth {
			get { return this.m_nItemWidth; }
			set { this.m_nItemWidth = value; }
		}

		/// <summary>
		/// Set by the event receiver to the height of the item in pixels.
		/// </summary>
		public int ItemHeight {
			get { return this.m_nItemHeight; }
			set { this.m_nItemHeight = value; }
		}

		/// <summary>
		/// The font
		/// </summary>
		public Font Font {
			get { return this.font; }
		}

		/// <summary>
		/// The SubIndex of the command button
		/// </summary>
		public int SubIndex {
			get { return this.m_nSubIndex; }
		}
	}

	/// <summary>
	/// Hanlder can change the textText and iconURI
	/// </summary>
	public sealed class RenderItemCmdEventArgs : System.EventArgs
	{
		/// <summary>
		/// Every field starts as null or zero; the handler fills in what it wants to change.
		/// </summary>
		private string m_textText;
		private int m_nIndex;
		private int m_nSubIndex;
		private string m_iconURI;
		
		/// <summary>
		/// Constructor for creating a render item args
		/// </summary>
		public RenderItemCmdEventArgs()
		{
		}

		/// <summary>
		/// The inner HTML can be changed
		/// </summary>
		public string InnerHtml {
			// InnerHtml reads and writes the same stored text value.
			get { return this.m_textText; }
			set { this.m_textText = value; }
		}

		/// <summary>
		/// The index of the left right command button
		/// </summary>
		public int Index {
			get { return this.m_nIndex; }
			set { this.m_nIndex = value; }
		}

		/// <summary>
		/// The sub index of the command button
		/// </summary>
		public int SubIndex {
			get { return this.m_nSubIndex; }
			set { this.m_nSubIndex = value; }
		}

		/// <summary>
		/// The image name of the command
		/// </summary>
		public string ImageName {
			get { return this.m_iconURI; }
			set { this.m_iconURI = value; }
		}
	}

}
