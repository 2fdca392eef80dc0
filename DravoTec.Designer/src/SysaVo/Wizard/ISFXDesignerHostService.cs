/*
 * Services that the host supplies to the wizard: design-time data tables, a data-source type
 * converter with out flags for create-new and none, license reading, paths, wizard placement, a
 * preview-control callback and style flags.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;


namespace SysaVo.Wizard
{
    /// <summary>
    /// None is 0, and the values 1 and 2 can be combined.
    /// </summary>
    [Flags]
    public enum DesignerHostStyles
    {
        None = 0,
        ResetCrosstab = 1,
        DisableWizardInThread = 2
    }
    public interface ISFXDesignerHostService
    {
        Assembly WizardXmlAssembly { get; }
        DataTable BuildDesignHostDataTable(object id);
        TypeConverter GetDataSourceTypeConverter(out bool createNew, out bool allowNone);
        LicenseInfo ReadLicense();
        string AssemblyFolder { get; }
        DesignerHostStyles Style { get; }
        Point ModifyWizardLocation(Point p);
        void OnCreatedPreviewControl(Control control);
        string ProjectPath { get; }
    }
}
