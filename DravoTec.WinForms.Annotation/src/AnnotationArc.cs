/*
 * Draws a quarter-ellipse annotation inside its rectangle and fills the wedge when a fill colour
 * is set. The signs of the rectangle's width and height choose which corner the curve bows toward,
 * by moving the ellipse and changing the start angle.
 */
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms.Annotation;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Annotation
{
	public sealed class AnnotationArc : AnnotationObject
	{
		protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
		{
			double startAngle = 90.0;
			if (GeometryHelper.IsDegenerate(r))
			{
				return;
			}
			Rectangle arcRect = NormalizeRectangle(r);
			int width = arcRect.Width;
			int height = arcRect.Height;
			// The ellipse is made twice the size of r so that one 90-degree quarter of it spans r;
			// e.g. normalized (10,10,20,30) with positive sizes becomes (10,-20,40,60) after the
			// shift, and its quarter from 90 to 180 degrees runs from (30,40) to (10,10).
			arcRect.Width = 2 * width;
			arcRect.Height = 2 * height;
			if (r.Width >= 0)
			{
				if (r.Height >= 0)
				{
					arcRect.Y -= height;
				}
				else
				{
					startAngle = 180.0;
				}
			}
			else
			{
				arcRect.X -= width;
				if (r.Height >= 0)
				{
					arcRect.Y -= height;
					startAngle = 0.0;
				}
				else
				{
					startAngle = 270.0;
				}
			}
			if (this.FillColor != Color.Transparent)
			{
				gx.FillPie(this.FillBrush, arcRect, startAngle, 90.0);
			}
			gx.DrawArc(this.OutlinePen, arcRect.X, arcRect.Y, arcRect.Width, arcRect.Height, startAngle, 90.0);
		}

		public AnnotationArc()
			: base()
		{
		}
	}
}
