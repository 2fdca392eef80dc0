/*
 * Chart wizard contract. It sets the designer, data source, design-time component, platform,
 * bounds, prefix and start node, and loads config XML from an assembly. It loads and unloads a
 * preview from a stream with an object-creation callback and shows itself modally. Results come
 * back through FinalState, GetPreviewStream(accepted) and RaiseComponentChanged(accepted). As an
 * IDisposable, it must be disposed by its owner.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml.XPath;
using System.Reflection;

namespace SysaVo.Wizard
{
    public interface IWizard : IDisposable
    {
        object ComponentDesigner { get; set; }
        object FinalState { get; }

        string InitDataString { get; }
        object DataSource { get; set; }
        System.ComponentModel.IComponent DesignTimeComponent { get; set; }
        string ComponentPlatform { get; set; }
        /// <summary>
        /// This property is write-only, so bounds can be set but never read back.
        /// </summary>
        Rectangle ComponentRectangle { set; }
        string StartNodeName { get; set; }
        void Initialize(Form externalPreviewForm);

        bool RaiseComponentChanged(bool accepted);
        void SetPrefix(string prefix);

        void LoadConfigFile(string configXml, Assembly wizardXmlAssembly);

        void LoadPreview(MemoryStream stream, EventHandler createObjectDelegate);
        void UnLoadPreview();
        MemoryStream GetPreviewStream(bool accepted);
        void ReloadCurrentPage();
        void CloseComponentPreview();
        ISFXDesignerHostService ELDEVEXDesignerHost { get; set; }
        bool ShowModal(IWin32Window owner);
       

        Point Location { get; set; }
    }
}
