namespace SysaVo.WebForms.Internal.Ajax
{
	using System;

	/// <summary>
	/// Represents a client behavior that highlights its context.
	/// </summary>
	public class HighlightBehavior : AjaxBehavior
	{
		#region Fields

		/// <summary>
		/// The speed on the highlight effect.
		/// </summary>
		public Int32 speed;
		/// <summary>
		/// An array of contexts to ignore when highlighting this context.
		/// </summary>
		public Char[] ignoredContexts;

		#endregion
	}
}
