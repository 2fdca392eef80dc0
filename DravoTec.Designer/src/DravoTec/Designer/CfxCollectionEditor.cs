using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DravoTec.Designer
{
    /// <summary>
    /// Editor of the chart's collections (series, titles, panes...): once the user closes it, the
    /// collection finishes the edit through its ICollectionEditable (in design mode the random
    /// data follows the series count, series lose a removed pane).
    /// </summary>
    public class CfxCollectionEditor : CollectionEditor
    {
        public CfxCollectionEditor(Type type)
            : base(type)
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object result = base.EditValue(context, provider, value);
            UtilsDesign.InvokeInterfaceMethod(result, "ICollectionEditable", "EndEdit", null);
            return result;
        }
    }

    /// <summary>
    /// Editor of an axis' collections (custom grid lines, sections).
    /// </summary>
    public class BratetoCollectionEditor : CfxCollectionEditor
    {
        public BratetoCollectionEditor(Type type)
            : base(type)
        {
        }
    }
}
