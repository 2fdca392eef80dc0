/*
 * Provides do-nothing defaults for the bind, validate and apply steps of a property-dialog tab
 * page.
 */
namespace DravoTec.WinForms.Internal.UI
{
	internal class EditorPageBase : System.Windows.Forms.TabPage
	{
		public virtual void ApplySettings()
		{
		}
		public virtual bool IsValid()
		{
			return true;
		}
		public virtual void Bind(object sender, IUIObject uio, PropertiesDialog uid)
		{
		}
	}
}
