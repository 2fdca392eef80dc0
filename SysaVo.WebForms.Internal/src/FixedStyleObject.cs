/*
 * Styled component that reports no class name and a single fixed style, "*".
 */
#region Using Directives

using System.Web.UI;

#endregion

namespace SysaVo.WebForms.Internal {
	public class FixedStyleObject : IStyledComponent {
	
		string IStyledComponent.Class {
			get {
				return string.Empty;
			}
		}
	
		string[] IStyledComponent.FixedStyles {
			get {
				// A new array is built on every read.
				return new string[] { "*" };
			}
		}
	}
}
