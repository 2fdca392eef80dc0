using System.Drawing;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms 
{
	public sealed partial class DataGrid
	{
		/// <summary>
		/// What one paint pass of the grid shares between its cells: the paint objects, the
		/// current font and text color, the highlight state and the text styles of the cells
		/// being painted (headers, series headers or values).
		/// </summary>
		private partial struct GridCellState
		{
			internal GalleryPaintMark paint;
			internal IGraphicsEx graphics;
			internal DataGrid grid;
			internal Font font;
			internal Font defaultFont;
			internal Color textColor;
			internal bool monochrome;
			internal int insetX;
			internal int insetY;
			internal HighlightPaintState highlight;
			internal SeriesPointInfo pointInfo;
			internal HighlightType highlightType;
			/// <summary>The text style of the cells; secondaryText is the one of alternate
			/// (interlaced) cells and is the same object when there is no alternate color.</summary>
			internal DrawText primaryText;
			internal DrawText secondaryText;

			/// <summary>
			/// Starts a group of cells: what their highlight state is looked up as, and their text
			/// colors and alignment. An empty alternate color gives the alternate cells the
			/// normal style. Monochrome paints all text black.
			/// </summary>
			internal void SetTextStyle( HighlightType type, Color color, Color alternateColor, StringAlignment alignment ) {
				ReleaseBrushes();
				this.highlightType = type;
				if ( this.monochrome ) {
					color = Color.Black;
					if ( !alternateColor.IsEmpty )
						alternateColor = Color.Black;
				}
				this.primaryText = new DrawText( color, alignment, StringAlignment.Center );
				if ( alternateColor.IsEmpty )
					this.secondaryText = this.primaryText;
				else
					this.secondaryText = new DrawText( this.primaryText, alternateColor );
			}
		}
	}
}
