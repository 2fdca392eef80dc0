/*
 * Contract for a control that writes its client initialization script, given a rich control id and
 * a container type name, and that exposes its execution method.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Web.SessionState;
using System.Web.Script.Serialization;

using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms.Internal
{
	public interface IClientScriptControl
	{
    void RenderInitializationScript(HtmlTextWriter writer, string richControlId, string containerTypeName);
    ExecutionMethod ExecutionMethod { get; set; }
	}
}
