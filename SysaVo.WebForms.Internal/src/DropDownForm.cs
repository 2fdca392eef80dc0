using System.Web.UI;
using System.Web.UI.WebControls;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// A floating, initially hidden panel that the client script positions and shows (context
	/// menus and drop-down editors).
	/// </summary>
	public class DropDownForm : WebControl
	{
		public DropDownForm() : base(HtmlTextWriterTag.Div)
		{
		}

		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			if (string.IsNullOrEmpty(CssClass))
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "ELDEVEXRoot ELDEVEXDropDownForm");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			base.AddAttributesToRender(writer);
		}
	}
}
