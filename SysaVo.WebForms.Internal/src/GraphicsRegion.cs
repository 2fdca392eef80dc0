/*
 * Abstract base whose virtual Dispose does nothing until a subclass overrides it.
 */
using System.Web.UI;

namespace SysaVo.WebForms.Internal
{
	public abstract class GraphicsRegion
	{
		public virtual void Dispose() {}
	}
}
