/*
 * Contract for a control that yields an action result and carries a settable dirty flag.
 */
using System.Windows.Forms;
using System.Resources;
using System.Security;
using System.Web;
using System.Web.UI;
using System.Security.Authentication;

using SysaVo.WebForms.Internal.Ajax;
namespace SysaVo.WebForms.Internal
{
	public interface IDependencyControl
	{
    ActionResultItem GetActionResult();
    bool Dirty { get; set;}
	}
}
