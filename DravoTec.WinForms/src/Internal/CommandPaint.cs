using System.Drawing;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// A helper for passing drawing attributes of a command button.
	/// </summary>
	public struct CommandPaint : System.IDisposable
	{
		/// <summary>Background painter to paint the BoundRectangle background. Can be null.</summary>
		public IPainter painterBack;
		/// <summary>Brush for the background.</summary>
		public Brush brushBack;
		/// <summary>Pen for the dark separator.</summary>
		public Pen penSeparatorDark;
		/// <summary>Pen for the light separator.</summary>
		public Pen penSeparatorLight;
		/// <summary>Brush for the text.</summary>
		public Brush brushText;
		/// <summary>Brush for the disabled text. Only used when CmdButton.CmdStyle == ED_CmdStyle.Text.</summary>
		public SolidBrush brushTextDisabled;
		/// <summary>Font used for text. Assumed to be at CmdButton.scale_all scale.</summary>
		public Font fontText;
		/// <summary>Horizontal gap between the image and the text.</summary>
		public int xGapText;
		/// <summary>Command style.</summary>
		public CommandStyles cmdStyle;
		/// <summary>Number of pixels between left edge of the image and text.</summary>
		public int imageGap;

		/// <summary>
		/// Paints the background of a CmdButton.
		/// </summary>
		/// <param name="gx">Graphics object to paint into.</param>
		/// <param name="r">Rectangle to fill.</param>
		public void DrawBackground(IGraphicsEx gx, Rectangle r)
		{
			// A painter, when set, takes priority; otherwise brushBack must be non-null for the
			// fill to work.
			if (painterBack != null)
				painterBack.Paint(gx, r);
			else
				gx.FillRectangle(brushBack, r);
		}

		/// <summary>Helper function to release the objects owned by this structure.</summary>
		public void Dispose()
		{
			#region Dispose of pens

			// Each field is set to null after Dispose so that a second Dispose on the same copy
			// does nothing; copies of this struct still hold the old references.
			if (penSeparatorDark != null) {
				penSeparatorDark.Dispose();
				penSeparatorDark = null;
			}

			if (penSeparatorLight != null) {
				penSeparatorLight.Dispose();
				penSeparatorLight = null;
			}

			#endregion Dispose of pens

			#region Dispose of brushes

			// brushText, fontText and painterBack are not released here, so whoever created them
			// must dispose of them.
			if (brushBack != null) 
			{
				brushBack.Dispose();
				brushBack = null;
			}

			if (brushTextDisabled != null) {
				brushTextDisabled.Dispose();
				brushTextDisabled = null;
			}

			#endregion Dispose of brushes
		}
	}
}
