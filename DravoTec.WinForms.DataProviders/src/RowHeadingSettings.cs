using System.Xml.XPath;
using DravoTec.WinForms.Internal;


namespace DravoTec.WinForms.DataProviders {
	/// <summary>
	/// Specifies how row headings are used.
	/// </summary>
	public enum RowHeadingSettings {
		/// <summary>
		/// Row headings are handled automatically.
		/// </summary>
		Auto = 0,
		/// <summary>
		/// Dates are used as labels.
		/// </summary>
		DatesAsLabels = 1,
		/// <summary>
		/// Row headings are used as X values.
		/// </summary>
		XValues = 2,
		/// <summary>
		/// Row headings are used as compressed X values.
		/// </summary>
		CompressedXValues = 3,
	}

}
