using System;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal.Highlight
{
	/// <summary>
	/// Occurs when the chart highlighting state changes.
	/// </summary>
	public class HighlightEventArgs : EventArgs
	{
		/// <summary>
		/// Defaults to the first enum value when the parameterless constructor is used; callers may
		/// set it afterwards through Mode.
		/// </summary>
		HighlightModes mode;
		/// <summary>
		/// Stays null until assigned; handlers must allow for no resolver being attached.
		/// </summary>
		IHighlightResolver resolver;
		/// <summary>
		/// Stays MouseButtons.None unless set, for example when the change came from the keyboard.
		/// </summary>
		MouseButtons button;

		/// <summary>
		/// Constructs a HighlightEventArgs object.
		/// </summary>
		public HighlightEventArgs () {}

		/// <summary>
		/// Constructs a HighlightEventArgs object.
		/// </summary>
		public HighlightEventArgs (HighlightModes mode)
		{
			this.mode = mode;
		}

		/// <summary>
		/// Returns a mode of the highlighted element.
		/// </summary>
		public HighlightModes Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}

		/// <summary>
		/// Returns tester object for the highlighted element.
		/// </summary>
		public IHighlightResolver Resolver
		{
			get
			{
				return resolver;
			}
			set
			{
				resolver = value;
			}
		}

		/// <summary>
		/// Gets mouse button pressed while the highlighting state changed.
		/// </summary>
		public MouseButtons MouseButton
		{
			get
			{
				return button;
			}
			set
			{
				button = value;
			}
		}

	}
}
