namespace SysaVo.WebForms.Internal.Ajax
{
	/// <summary>
	/// Represents a client behavior that show a context menu.
	/// </summary>
	public class ContextMenuBehavior : AjaxBehavior
	{
	}
}
