#if !COMPACT_FRAMEWORK

using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;

namespace DravoTec.WinForms.Internal
{
	public sealed class DropDownEditor : UITypeEditor
	{
		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && provider != null && context.Instance != null)
			{
				if (provider != null)
				{
					var editorService = (IWindowsFormsEditorService) provider.GetService (typeof (IWindowsFormsEditorService));
					if (editorService != null)
					{
						var editorControl = new DropDownEditorControl ((IComponent) context.Instance);
						if (editorControl.EditValueHelper (context, editorService, value))
						{
							editorControl.Height = 80;
							editorControl.Visible = true;
							editorService.DropDownControl (editorControl);
							value = editorControl.EditValueHelper (context, value);
						}
					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}
	}
}

#endif
