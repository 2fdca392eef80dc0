using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DravoTec.Designer
{
    /// <summary>
    /// The property-grid editor the chart names for Palette, Border, Background and
    /// GalleryAttributes (the designer's Gallery): it opens the chart's wizard, through the chart's
    /// designer, at the page named after the property, and hands back the value the chart holds
    /// afterwards.
    /// </summary>
    public class ExternalEditor : UITypeEditor, IExternalEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (!Init(context, editorService, value))
                return value;
            return GetCurrentValue(context, provider, value);
        }

        /// <summary>
        /// False when the instance has no chart designer or the wizard was cancelled.
        /// </summary>
        public bool Init(ITypeDescriptorContext context, IWindowsFormsEditorService editorService, object value)
        {
            IDesignerHost host = (IDesignerHost)context.GetService(typeof(IDesignerHost));
            WinFormsDesigner designer = host == null ? null : host.GetDesigner((IComponent)context.Instance) as WinFormsDesigner;
            return designer != null && designer.ShowWizard(context.PropertyDescriptor.Name);
        }

        /// <summary>
        /// The wizard loads its result into the chart, so the current value is the chart's.
        /// </summary>
        public object GetCurrentValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return context.PropertyDescriptor.GetValue(context.Instance);
        }
    }
}
