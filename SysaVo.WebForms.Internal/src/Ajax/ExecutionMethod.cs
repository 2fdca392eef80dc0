/*
 * Names four ways an Ajax action can run: in the client, by callback, by postback or through an
 * HTTP handler.
 */
namespace SysaVo.WebForms.Internal.Ajax
{
    public enum ExecutionMethod
    {
        Client,
        CallBack,
        PostBack,
        HttpHandler
    }
}
