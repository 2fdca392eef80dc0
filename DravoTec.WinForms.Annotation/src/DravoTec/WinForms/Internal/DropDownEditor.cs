/*
 * This is a property-grid editor for a component instance. When it gets a context with an instance
 * and a provider that offers IWindowsFormsEditorService, it shows a ChartDropDown built for that
 * instance as a drop-down. It then returns whatever pValue yields. In every other case the
 * incoming value is returned unchanged.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace DravoTec.WinForms.Internal
{
	public sealed class DropDownEditor : System.Drawing.Design.UITypeEditor
	{
		public override System.Object EditValue(ITypeDescriptorContext context,IServiceProvider provider,System.Object value)
		{
			IWindowsFormsEditorService edSvc=null;
			ChartDropDown imgEd=null;
			if (context!=null && context.Instance!=null && provider!=null)
			{
				edSvc=(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc!=null)
				{
					imgEd=new ChartDropDown((System.ComponentModel.IComponent)context.Instance);
					{
						// The drop-down opens only if pActive accepts the context, service and
						// value; otherwise the original value is returned untouched.
						if (imgEd.pActive(context,edSvc,value))
						{
							imgEd.Height=80;
							imgEd.Visible=true;
							edSvc.DropDownControl(imgEd);
							value=imgEd.pValue(context,value);
						}
					}
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The drop-down arrow is offered only when an instance is being edited, which matches
			// the check EditValue makes.
			if (context!=null && context.Instance!=null)
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle (context);
		}
	}
}
