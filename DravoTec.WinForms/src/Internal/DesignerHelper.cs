/*
 * Design-time helpers: one cuts a substring out of text, one sets a chart object on components
 * while telling the designer's change service, and one looks up types by name in a designer
 * assembly. Only the cached assembly field is shared between them.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Design;

namespace DravoTec.WinForms.Internal
{
	internal struct DesignerHelper
	{
		internal const double MaxValue = double.MaxValue;

		private static System.Reflection.Assembly designerAssembly;

		/// <summary>
		/// Returns the text after start, up to the next delimiter. With a null start the search
		/// begins at 0. If start is not found, the result is empty; if no delimiter follows, the
		/// rest of the text is returned. For example, "a=1;b" with "a=" and ';' gives n=2 and n2=3,
		/// which yields "1".
		/// </summary>
		internal static string ExtractBetween(string text, string start, char delimiter)
		{
			int n = 0;
			if (start != null) {
				n = text.IndexOf(start);
				if (n == -1)
					return string.Empty;
				n += start.Length;
			}
			int n2 = text.IndexOf(delimiter, n);
			if (n2 == -1)
				return text.Substring(n);
			return text.Substring(n, n2 - n);
		}

		/// <summary>
		/// A missing Chart setter is ignored, but the changing and changed notifications and the
		/// refresh still run for that component.
		/// </summary>
		internal static void ChangeComponents(System.ComponentModel.IComponent[] components, object chart)
		{
			foreach (System.ComponentModel.IComponent item in components) {
				System.ComponentModel.IComponent component = item;
				System.ComponentModel.Design.IComponentChangeService changeService = null;
				if (component.Site != null) {
					changeService = (System.ComponentModel.Design.IComponentChangeService)component.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
					if (changeService != null) {
						changeService.OnComponentChanging(component, null);
					}
				}
				try {
					component.GetType().InvokeMember("Chart", System.Reflection.BindingFlags.SetProperty, null, component, new object[] {chart});
				} catch (System.MissingMethodException) {
				}
				if (component.Site != null) {
					if (changeService != null) {
						changeService.OnComponentChanged(component, null, null, null);
					}
				}
				System.ComponentModel.TypeDescriptor.Refresh(component);
			}
		}

		public static System.Type GetDesignerType(string typeName)
		{
			try {
				// The loaded assembly is cached. If a load throws, the exception is caught, null
				// is returned, and the load is tried again on the next call.
				if (designerAssembly == null) {
					designerAssembly = System.Reflection.Assembly.Load("DravoTec.Designer, Version=7.0.4721.17387");
				}
				if (designerAssembly == null)
					return null;
				string fullName = "DravoTec.Designer." + typeName;
				return designerAssembly.GetType(fullName);
			} catch {
				return null;
			}
		}
	}
}
