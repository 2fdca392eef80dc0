<%@ Application Language="C#" %>
<script runat="server">
	// The MVC site's start: "sysavo/<name>.axd" is routed to SysaVo.MVC's controller.
	void Application_Start()
	{
		SysaVo.MVC.MVCHelper.InstallRedirectRoutes(System.Web.Routing.RouteTable.Routes);
	}
</script>
