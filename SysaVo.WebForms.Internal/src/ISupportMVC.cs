/*
 * Lets a control work outside Web Forms pages. It registers its styles and scripts, writes its
 * markup and writes its initialization script.
 */
using System.Web.UI;

namespace SysaVo.WebForms.Internal
{
    public interface ISupportMVC : Internal.ISupportMVCBase
    {

        void RegisterStyles(WebResourceManager manager);
        void RegisterScripts(WebResourceManager manager);
        void Render(HtmlTextWriter writer);
        void RenderInitializationScript(HtmlTextWriter writer, bool generateUniqueIDs);
    }


}
