using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using DravoTec.Designer;
using Xunit;

namespace Chart.Tests
{
    // The chart's design-time parts (001) that reach the chart assembly by name.
    public class DesignerTests
    {
        // The About verb starts with ProductInfo.InitializeFromComponent(chart type), which loads
        // DravoTec.WinForms.Internal.ProductInfoExternal by name; the wizard loader's file fallback
        // then asks it for the assembly path (no install key here: bin under an empty install path).
        [Fact]
        public void AboutFindsTheChartsProductInfo()
        {
            Type productInfo = typeof(WinFormsDesigner).Assembly.GetType("SysaVo.Designer.ProductInfo");
            object instance = productInfo.GetProperty("Instance").GetValue(null, null);
            productInfo.GetMethod("InitializeFromComponent").Invoke(instance, new object[] { typeof(DravoTec.WinForms.Chart) });
            object path = productInfo.GetMethod("GetAssemblyPath", new[] { typeof(string) }).Invoke(instance, new object[] { "W.dll" });
            Assert.Equal(Path.Combine("bin", "W.dll"), path);
        }

        // Palette's [Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, ...")] resolves to
        // the designer's editor, a modal one (it opens the chart's wizard).
        [Fact]
        public void ChartPropertiesGetTheExternalEditor()
        {
            PropertyDescriptor palette = TypeDescriptor.GetProperties(typeof(DravoTec.WinForms.Chart))["Palette"];
            UITypeEditor editor = Assert.IsType<ExternalEditor>(palette.GetEditor(typeof(UITypeEditor)));
            Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(null));
        }
    }
}
