using System.Drawing;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	// the helper structure for combined adornment painting
	internal sealed class AdornmentElementRenderer
	{
		internal Rectangle Bounds;
		internal AdornmentElement Element;

		public AdornmentElementRenderer(IResourceProvider pref)
		{
			Element = (AdornmentElement) pref.InstanceCreate();
			Bounds = Adornment.ReadRectangle(pref);
		}
		
		public void Draw(IAdornmentHost host)
		{
			// here painting information is constructed with empty clip rectangle.
			// Independend drawing means out of control paint cycle. Stand-alone adornment
			Rectangle rectClip = new Rectangle(0,0,0,0);
			// A null graphics object and an empty clip rectangle are passed because this draws
			// outside any paint cycle.
			host.DrawElement(null, Element, ref rectClip);
		}

		public void DrawWithOffset(IAdornmentHost host, IGraphicsEx gx, ref Rectangle rectClipRef)
		{
			// A copy is used so that the caller's rectangle is not changed by the offset.
			Rectangle rectClip = rectClipRef;
			
			// here painting information is constructed with [possibly] the same clip rectangle
			rectClip.X += Bounds.X;
			rectClip.Y += Bounds.Y;
			if(Bounds.Width >= 0) {
				rectClip.Width = Bounds.Width;
			} else {
				// A negative size is read as an inset from the host's extent; e.g. host width 200
				// and Bounds.Width -10 give 190.
				rectClip.Width += Bounds.Width;
			}

			if(Bounds.Height >= 0) {
				rectClip.Height = Bounds.Height;
			} else {
				rectClip.Height += Bounds.Height;
			}
			
			host.DrawElement(gx, Element, ref rectClip);
		}
	}
}
