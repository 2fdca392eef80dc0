namespace SysaVo.WebForms.Internal.Ajax
{
	using System;

	/// <summary>
	/// Represents a client behavior with a tooltip.
	/// </summary>
	public class ToolTipBehavior : AjaxBehavior
	{
		/// <summary>
		/// Delimiter used in the Json data.
		/// </summary>
		public const String ValueSeparator = "|$|";
		/// <summary>
		/// Constant that represents the default tooltip format.
		/// </summary>
		public const String UseDefault = "__UseDefault__";

		#region Fields

		/// <summary>
		/// The delay before displaying a tool tip..
		/// </summary>
		public Int32 showDelay;
		/// <summary>
		/// The format of the tooltip.
		/// </summary>
		public String format;
		/// <summary>
		/// True if the tooltip should be requested from the server.
		/// </summary>
		public Boolean useCallback;
		#endregion
	}
}
