/*
 * Contract for writing content for a named resource to the given HTTP context, with an extra
 * parameter string.
 */
using System.Drawing.Imaging;
using System.Resources;
using System.Xml.Schema;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.Compilation;
using System.Web.SessionState;

namespace SysaVo.WebForms.Internal
{
	public interface IDynamicResourceProvider
	{
    void OutputContent(HttpContext context, string name, string param);
	}
}
