<%@ Page Language="C#" %>
<%@ Import Namespace="SysaVo.MVC" %>
<%@ Import Namespace="SysaVo.WebForms.Internal" %>
<script runat="server">
	// The page's one control: a text box whose styles, scripts and client object the page writes.
	class TextBox : ISupportMVC
	{
		public void RegisterStyles(WebResourceManager manager) { manager.StyleSheets.AddReference(BuiltInStyleSheets.AjaxCore); }
		public void RegisterScripts(WebResourceManager manager) { manager.Scripts.AddReference(BuiltInScripts.AjaxCoreUI); }
		public void Render(HtmlTextWriter writer) { writer.Write("<input id=\"name\" type=\"text\" />"); }
		public void RenderInitializationScript(HtmlTextWriter writer, bool generateUniqueIDs) { writer.Write(AjaxUtils.GetJSInitCodeSnippetForGUIControl("TextBox"), "name", "name", "name", "", 0); }
	}
	TextBox box = new TextBox();
</script>
<% ELDEVEXContext.Current.RegisterControl(box); %>
<!DOCTYPE html>
<html>
<head><title>SysaVo MVC page</title><%= MVCHelper.GetStyles() %></head>
<body><%= MVCHelper.Render(box) %><%= MVCHelper.GetScript() %></body>
</html>
