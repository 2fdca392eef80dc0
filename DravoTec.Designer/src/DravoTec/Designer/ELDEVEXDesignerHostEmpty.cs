/*
 * Implements ISFXDesignerHostService with neutral answers: null for the data table, type
 * converter, assembly folder and wizard XML assembly, no styles, an empty project path, an
 * unchanged wizard location, and a preview-control callback that does nothing. Only ReadLicense
 * does real work, filling user name and company from ProductInfo. CreateWizard recognizes this
 * type and does not hand it to the wizard.
 */
using SysaVo.Wizard;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Web.UI.WebControls;
using System.Reflection;
using SysaVo.Designer;
using System.Web.UI;

namespace DravoTec.Designer
{
    /// <summary>
    /// Empty design host
    /// </summary>
    public class ELDEVEXDesignerHostEmpty : ISFXDesignerHostService
    {
        DataTable ISFXDesignerHostService.BuildDesignHostDataTable(object id)
        {
            return null;
        }

        TypeConverter ISFXDesignerHostService.GetDataSourceTypeConverter(out bool createNew, out bool allowNone)
        {
            createNew = allowNone = false;
            return null;
        }

        LicenseInfo ISFXDesignerHostService.ReadLicense()
        {
            LicenseInfo info = new LicenseInfo();
            // Fills the two fields of the new LicenseInfo directly through out parameters.
            ProductInfo.Instance.ReadUserInfo(out info.UserName, out info.Company);
            return info;
        }

        string ISFXDesignerHostService.AssemblyFolder
        {
            get { return null; }
        }

        DesignerHostStyles ISFXDesignerHostService.Style
        {
            get { return DesignerHostStyles.None; }
        }

        Point ISFXDesignerHostService.ModifyWizardLocation(Point p)
        {
            return p;
        }

        void ISFXDesignerHostService.OnCreatedPreviewControl(System.Windows.Forms.Control control)
        {
        }

        string ISFXDesignerHostService.ProjectPath
        {
            get { return string.Empty; }
        }

        Assembly ISFXDesignerHostService.WizardXmlAssembly
        {
            get { return null; }
        }
    }
}
