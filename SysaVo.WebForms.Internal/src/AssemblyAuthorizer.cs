using System;
using System.Reflection;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Decides which assemblies the resolver may load and where menu control types come from:
	/// only the product's own assemblies, i.e. those carrying this library's public key token
	/// or, for unsigned builds, one of its name prefixes.
	/// </summary>
	internal static class AssemblyAuthorizer
	{
		private static readonly string[] ProductPrefixes = { "SysaVo.", "DravoTec." };

		public static bool IsAuthorized(AssemblyName name)
		{
			byte[] own = typeof(AssemblyAuthorizer).Assembly.GetName().GetPublicKeyToken();
			byte[] token = name.GetPublicKeyToken();
			if (own != null && own.Length > 0)
				return token != null && Convert.ToBase64String(token) == Convert.ToBase64String(own);
			foreach (string prefix in ProductPrefixes)
			{
				if (name.Name != null && name.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns "TypeName, AssemblyName" for a control type given with or without its assembly;
		/// a bare name is looked up in the loaded assemblies, then taken to be in this library.
		/// </summary>
		public static string ResolveControlType(string controlTypeName)
		{
			if (controlTypeName.IndexOf(',') >= 0)
				return controlTypeName;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.GetType(controlTypeName, false) != null)
					return controlTypeName + ", " + assembly.GetName().Name;
			}
			return controlTypeName + ", " + typeof(AssemblyAuthorizer).Assembly.GetName().Name;
		}
	}
}
