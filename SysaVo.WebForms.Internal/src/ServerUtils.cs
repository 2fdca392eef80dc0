using System.Web;

namespace SysaVo.WebForms.Internal
{
	internal static class ServerUtils
	{
		/// <summary>
		/// The name of the authenticated user of the current request, or an empty string.
		/// </summary>
		public static string GetAutenticatedUser()
		{
			HttpContext context = HttpContext.Current;
			if (context == null || context.User == null || context.User.Identity == null || !context.User.Identity.IsAuthenticated)
				return string.Empty;
			return context.User.Identity.Name ?? string.Empty;
		}
	}
}
