using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// The edge a <see cref="SimpleBorder"/> draws. The types after Light are three-dimensional.
	/// </summary>
	public enum SimpleBorderType
	{
		/// <summary>No edge.</summary>
		None,
		/// <summary>A one-pixel line in the border color.</summary>
		Color,
		/// <summary>A one-pixel line darker than the border color.</summary>
		Dark,
		/// <summary>A one-pixel line lighter than the border color.</summary>
		Light,
		/// <summary>The outer line of a sunken edge.</summary>
		SunkenOuter,
		/// <summary>The inner line of a sunken edge.</summary>
		SunkenInner,
		/// <summary>The outer line of a raised edge.</summary>
		RaisedOuter,
		/// <summary>The inner line of a raised edge.</summary>
		RaisedInner,
		/// <summary>A two-line raised edge.</summary>
		Raised,
		/// <summary>A two-line groove.</summary>
		Etched,
		/// <summary>A two-line ridge.</summary>
		Bump,
		/// <summary>A two-line sunken edge.</summary>
		Sunken,
		/// <summary>A thin (one-line) raised edge, the same as RaisedInner.</summary>
		ThinEmboss = RaisedInner
	}
}
