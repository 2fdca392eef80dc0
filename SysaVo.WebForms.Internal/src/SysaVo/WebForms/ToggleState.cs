/*
 * Two-value toggle, Off then On, so Off is zero and is the value of an uninitialized field.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Web.SessionState;
using System.Web.Script.Serialization;

using SysaVo.WebForms;
using SysaVo.WebForms.Internal;
using SysaVo.WebForms.Internal.Ajax;

namespace SysaVo.WebForms
{
  internal enum ToggleState
	{
    Off,
    On,
	}
}
