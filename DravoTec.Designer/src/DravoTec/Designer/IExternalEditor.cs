/*
 * Property editor contract: Init takes the context, the editor service and the starting value, and
 * GetCurrentValue returns the edited value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace DravoTec.Designer
{
    public interface IExternalEditor
    {
        bool Init(ITypeDescriptorContext context, IWindowsFormsEditorService editorService, object value);

        object GetCurrentValue(ITypeDescriptorContext context, IServiceProvider provider, object value);
    }
}
