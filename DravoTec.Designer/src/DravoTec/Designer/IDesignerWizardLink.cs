/*
 * Contract a chart designer offers its wizard. It covers the prefix, getting and setting the data
 * source split by WinForms versus other platforms, and saving or loading a component as a memory
 * stream for a chart type. It also serializes cross-tab providers and exposes the host service,
 * designer, preview and design-time components, bounds and preview form. OnComponentChanging hands
 * back the change service through an out parameter.
 */
using System;
using System.Drawing;
using SysaVo.Wizard;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DravoTec.Designer
{
    internal interface IDesignerWizardLink
    {
        string Prefix { get; }
        void RefreshExtensions();
        void RefreshActionList();
        object GetDataSource(bool isWinForms);
        void SetDataSource(IComponent component, bool isWinForms, string componentPlatform, object dataSource);
        void CreateObjectDelegate(object sender, EventArgs args);
        MemoryStream SaveComponent(IComponent component, Type chartType);
        void LoadComponent(IComponent component, Type chartType, MemoryStream stream);
        MemoryStream GetCrossTabProvider();
        void SetCrossTabProvider(MemoryStream serializedProvider, bool isWinForms, object dataSource, string componentPlatform);
        ISFXDesignerHostService DesignerHost { get; }
        ComponentDesigner Designer { get; }
        IComponent PreviewComponent { get; }
        IComponent DesignTimeComponent { get; }
        Rectangle ComponentBounds { get; }
        Form PreviewForm { get; }
        bool OnComponentChanging(PropertyDescriptor propertyDescriptor, out IComponentChangeService service);
        void ShowError(Exception e);
    }
}
