/*
 * Draws a text annotation as a rounded box that points at a spot in one of two ways: a triangular
 * tail cut into one corner, or, when UseArrow is set, a separate line from near a box corner to
 * the endpoint in arrowRect, ending in an arrow cap. arrowRect's X and Y hold the endpoint, and
 * its Width and Height are recomputed by BuildAttachmentInfo from BaseBounds, tailCorner and the
 * corner radius. Move, resize, rotate and flip overrides keep tailCorner and that span in step
 * with the box. ResizeTo saves a snapshot that RestoreBounds puts back, and Serialize persists the
 * settings and endpoint, then rebuilds the span on load.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using DravoTec.WinForms;

namespace DravoTec.WinForms.Annotation
{
	/// <summary>
	/// Annotation object that represents a text rectangle with a pointer at one of
	/// its corners.
	/// </summary>
	public sealed class AnnotationBalloon : AnnotationText
	{
		int balloonCornerRadius;
		int balloonShadow;
		int balloonTailFactor;
		/// <summary>
		/// Snapshot of corner radius, shadow and arrowRect, taken by ResizeTo and put back by
		/// RestoreBounds.
		/// </summary>
		int referenceDepth;
		int referenceShadow;
		SerializableArrowCap arrowCap;
		/// <summary>
		/// X and Y are the arrow endpoint; Width and Height reach from it to the line's start near
		/// a box corner, so Right and Bottom give that start.
		/// </summary>
		Rectangle arrowRect;
		Rectangle referenceRect;
		BalloonTailCorner tailCorner;
		bool useArrow;

		public AnnotationBalloon()
		{
			balloonTailFactor = 12;
			balloonCornerRadius = 5;
			balloonShadow = 3;
			arrowRect.X = 0;
			arrowRect.Y = 0;
			tailCorner = BalloonTailCorner.TopLeft;
			arrowCap = new SerializableArrowCap(new AdjustableArrowCap(5, 5));
			BuildAttachmentInfo();
			useArrow = false;
		}

		/// <summary>
		/// Gets/sets the relative scaling factor of the balloon tail.  Higher
		/// factors make smaller tails.
		/// </summary>
		public int TailFactor
		{
			get
			{
				return this.balloonTailFactor;
			}

			set
			{
				this.balloonTailFactor = value;
			}
		}

		/// <summary>
		/// Gets/sets the radius of the corners of the balloon.
		/// </summary>
		public int CornerRadius
		{
			get
			{
				return this.balloonCornerRadius;
			}

			set
			{
				this.balloonCornerRadius = value;
			}
		}

		/// <summary>
		/// Gets/sets the distance that the shadow is offset in both x and y directions.
		/// </summary>
		public int Shadow
		{
			get
			{
				return this.balloonShadow;
			}

			set
			{
				this.balloonShadow = value;
			}
		}

		/// <summary>
		/// Gets/sets the x coordinate of the balloon arrow endpoint.
		/// </summary>
		public int ArrowX
		{
			get
			{
				return this.arrowRect.X;
			}

			set
			{
				this.arrowRect.X = value;
			}
		}

		/// <summary>
		/// Gets/sets the y coordinate of the balloon arrow endpoint.
		/// </summary>
		public int ArrowY
		{
			get
			{
				return this.arrowRect.Y;
			}

			set
			{
				this.arrowRect.Y = value;
			}
		}

		/// <summary>
		/// Gets/sets which corner of the balloon the arrow is attached.
		/// </summary>
		public BalloonTailCorner TailCorner
		{
			get
			{
				return this.tailCorner;
			}

			set
			{
				this.tailCorner = value;
			}
		}

		/// <summary>
		/// Gets/sets the arrow style for the balloon.
		/// </summary>
		public AdjustableArrowCap ArrowCap
		{
			get
			{
				return this.arrowCap.arrowCap;
			}

			set
			{
				this.arrowCap = new SerializableArrowCap(value);
			}
		}

		/// <summary>
		/// Gets/sets whether the balloon points to the arrow endpoint with an arrow line
		/// instead of a tail.
		/// </summary>
		public bool UseArrow
		{
			get
			{
				return this.useArrow;
			}

			set
			{
				this.useArrow = value;
			}
		}

		/// <summary>
		/// Shrinks the bounds by border width and shadow. With a tail it also gives up 1/TailFactor
		/// of each side and shifts away from the tail corner. For example, width 120 and factor 12
		/// give newWidth 10 and width 110, and TopLeft moves X right by 10. It then insets by one
		/// less than the corner radius. With a tail, TailFactor must be nonzero or the division
		/// throws.
		/// </summary>
		protected override Rectangle TextRect
		{
			get
			{
				Rectangle textRect = this.BaseBounds;
				GeometryHelper.InflateRectangle(ref textRect, -BorderLine.Width, -BorderLine.Width);
				GeometryHelper.InflateRectangle(ref textRect, -balloonShadow, -balloonShadow);
				textRect = NormalizeRectangle(textRect);
				if(!useArrow)
				{
					int newWidth	= textRect.Width / balloonTailFactor;
					int newHeight	= textRect.Height / balloonTailFactor;
					textRect.Width	= textRect.Width - newWidth;
					textRect.Height = textRect.Height - newHeight;

					switch(tailCorner)
					{
						case BalloonTailCorner.TopRight: textRect.Y += newHeight;
							break;

						case BalloonTailCorner.BottomRight: break;

						case BalloonTailCorner.TopLeft:
							textRect.X += newWidth;
							textRect.Y += newHeight;
							break;

						case BalloonTailCorner.BottomLeft: textRect.X += newWidth;
							break;
					}
				}
			
				GeometryHelper.InflateRectangle(ref textRect, -(balloonCornerRadius - 1), -(balloonCornerRadius - 1));
				return textRect;
			}
		}

		protected override void CommitBounds(bool fromAttach)
		{
			// The base commits the new bounds first, so the arrow span is rebuilt against them.
			base.CommitBounds(fromAttach);
			BuildAttachmentInfo();
		}

		protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
		{
			if(useArrow)
			{
				if(arrowCap != null) OutlinePen.CustomEndCap = arrowCap.arrowCap;
				// The line runs from the start near the box to the endpoint, so the end cap lands
				// on the endpoint.
				gx.DrawLine(OutlinePen, arrowRect.Right, arrowRect.Bottom, arrowRect.Left, arrowRect.Top);
				// The same pen outlines the box next, so the cap is cleared before that.
				OutlinePen.EndCap = LineCap.NoAnchor;
			}

			GeometryHelper.InflateRectangle(ref r, -balloonShadow, -balloonShadow);
			r = NormalizeRectangle(r);

			// The shadow is a half-transparent black copy offset by the shadow distance. It is
			// drawn first so the body covers all but its offset edge, and it is skipped for hit
			// tests and transparent fills.
			if(!hitTest && balloonShadow > 0 && this.FillColor != Color.Transparent)
			{
				using(Brush shadowBrush = new SolidBrush(Color.FromArgb(128, 0, 0, 0)))
				{
					DrawNiceBalloon(gx, shadowBrush, null, new Rectangle(r.X + balloonShadow, r.Y + balloonShadow, r.Width, r.Height), balloonCornerRadius, balloonCornerRadius);
				}
			}

			DrawNiceBalloon(gx, FillBrush, OutlinePen, r, balloonCornerRadius, balloonCornerRadius);

			if(!hitTest && TextContent != null)
			{
				DrawTextContent(gx);
			}
		}

		protected override void SizeToFit(Graphics g)
		{
			base.SizeToFit(g);
			Rectangle rect = BaseBounds;
			GeometryHelper.InflateRectangle(ref rect, balloonCornerRadius, balloonCornerRadius);
			GeometryHelper.InflateRectangle(ref rect, balloonShadow, balloonShadow);
			if(!useArrow)
			{
				// Scales the size by factor/(factor-1) so that TextRect's removal of 1/factor
				// gives the measured size back. For example, width 110 with factor 12 gives
				// ceil(110*12/11) = 120, and 120 - 120/12 = 110.
				rect.Width = (int)Math.Ceiling(rect.Width * ((double)balloonTailFactor / (double)(balloonTailFactor - 1)));
				rect.Height = (int)Math.Ceiling(rect.Height * ((double)balloonTailFactor / (double)(balloonTailFactor - 1)));
			}
			BaseBounds = rect;
			CommitBounds(false);
		}

		internal override void InvalidateView()
		{
			base.InvalidateView();
			// The arrow line can lie outside the box, so its span is invalidated as well.
			if(useArrow && ContainerHost != null)
			{
				ContainerHost.Invalidate(this.arrowRect);
			}
		}

		internal override bool ResizeTo(Point multiplier, Point divisor)
		{
			// The snapshot is taken before scaling so RestoreBounds can undo even a partly applied
			// resize.
			referenceDepth = balloonCornerRadius;
			referenceShadow = balloonShadow;
			referenceRect = arrowRect;
			if(base.ResizeTo(multiplier, divisor))
			{
				// Radius and shadow follow only the vertical ratio, and integer division
				// truncates.
				balloonCornerRadius = balloonCornerRadius * multiplier.Y / divisor.Y;
				balloonShadow = balloonShadow * multiplier.Y / divisor.Y;

				// Scales the endpoint and reduces the width by the same shift, so Right, the
				// line's start, stays put. For example, X 40 at 3/2 becomes 60 with dx 20, and the
				// width drops by 20.
				int newWidth = arrowRect.X * multiplier.X / divisor.X;
				int dx = newWidth - arrowRect.X;
				arrowRect.X = newWidth;
				arrowRect.Width -= dx;

				int newHeight = arrowRect.Y * multiplier.Y / divisor.Y;
				int dy = newHeight - arrowRect.Y;
				arrowRect.Y = newHeight;
				arrowRect.Height	-= dy;
				return true;
			}
			return false;
		}

		internal override void RestoreBounds()
		{
			// The balloon fields are restored before the base restores its bounds.
			balloonCornerRadius = referenceDepth;
			balloonShadow = referenceShadow;
			arrowRect = referenceRect;
			base.RestoreBounds();
		}
		
		internal override void MoveBy(int dx, int dy, bool commit, bool reAttach)
		{
			base.MoveBy(dx, dy, commit, reAttach);
			// When the move is committed, the arrow span is left as it is; otherwise it is
			// rebuilt to match the new box.
			if(!commit)
			{
				BuildAttachmentInfo();
			}
		}

		internal override void MoveBy(int xIncrement, int yIncrement)
		{
			// Shifting the whole arrowRect moves the endpoint with the box while keeping the span
			// unchanged.
			base.MoveBy (xIncrement, yIncrement);
			this.arrowRect.Offset(xIncrement, yIncrement);
		}

		internal override void ResizeBy(int dx, int dy, bool commit, HitFlag hit, bool reAttach)
		{
			base.ResizeBy(dx, dy, commit, hit, reAttach);

			if(!commit)
			{
				BuildAttachmentInfo();
				return;
			}

			// When the resize is committed, the tail follows the drag direction. A negative width
			// or height means the box was dragged past its opposite edge.
			if(!useArrow)
			{
				// Width 0 or more with height 0 or more gives TopLeft, and each negative sign
				// flips the tail to the matching opposite side.
				if(BaseBounds.Width >= 0)
				{
					if(BaseBounds.Height>=0)
					{
						tailCorner = BalloonTailCorner.TopLeft;
					}
					else
					{
						tailCorner = BalloonTailCorner.BottomLeft;
					}
				}else
				{
					if (BaseBounds.Height >= 0)
					{
						tailCorner = BalloonTailCorner.TopRight;
					}
					else
					{
						tailCorner = BalloonTailCorner.BottomRight;
					}
				}
			}
			BuildAttachmentInfo();
		}


		/// <summary>
		/// Clockwise steps the corner's enum value up by one modulo 4. Counter-clockwise adds 3
		/// instead of subtracting 1, so the value stays non-negative: 0 becomes 3.
		/// </summary>
		internal override void RotateAround(bool clockwise, Point focalPoint)
		{
			base.RotateAround (clockwise, focalPoint);
			
			// we need to rotate the tailCorner as well
			if(clockwise)
			{
				tailCorner = (BalloonTailCorner)(((int)tailCorner + 1) % 4);
			}
			else
			{
				tailCorner = (BalloonTailCorner)(((int)tailCorner + 4 - 1) % 4);
			}
		}

		internal override void FlipAround(bool horizontalAxis, int axisPosition)
		{
			base.FlipAround(horizontalAxis, axisPosition);

			// we need to update the tailCorner
			// if horizontalAxis == true, we need to reflect the corner horizontally
			switch(this.tailCorner)
			{
				case BalloonTailCorner.TopLeft:
					this.tailCorner = horizontalAxis ? BalloonTailCorner.BottomLeft : BalloonTailCorner.TopRight;
					break;
				case BalloonTailCorner.TopRight:
					this.tailCorner = horizontalAxis ? BalloonTailCorner.BottomRight : BalloonTailCorner.TopLeft;
					break;
				case BalloonTailCorner.BottomRight:
					this.tailCorner = horizontalAxis ? BalloonTailCorner.TopRight : BalloonTailCorner.BottomLeft;
					break;
				case BalloonTailCorner.BottomLeft:
					this.tailCorner = horizontalAxis ? BalloonTailCorner.TopLeft : BalloonTailCorner.BottomRight;
					break;
			}

			// re-build the attachment info
			BuildAttachmentInfo();
		}

		internal override void SetBounds(Rectangle bounds, bool commit)
		{
			base.SetBounds (bounds, commit);
			// Committed bounds keep the current arrow span.
			if(!commit)
			{
				// re-build the attachment info
				BuildAttachmentInfo();
			}
		}

		/// <summary>
		/// In arrow mode the bounds cover the normalized arrow span and grow by the cap's width and
		/// height, so the arrowhead is included.
		/// </summary>
		internal override Rectangle Bounds
		{
			get
			{
				Rectangle rect = base.Bounds;
				if(useArrow)
				{
					rect = Rectangle.Union(NormalizeRectangle(this.arrowRect), rect);
					if(arrowCap != null)
					{
						rect.Inflate((int)this.arrowCap.arrowCap.Width, (int)this.arrowCap.arrowCap.Height);
					}
				}
				return rect;
			}
		}

		/// <summary>
		/// Only acts in arrow mode. The start is set one corner radius in from a box corner, with
		/// the offset's sign taken from the box's width and height so it points inward. For
		/// example, with bounds (10,20,100,50), radius 5, TopLeft and endpoint (0,0), Width is 105
		/// and Height 25, so the line starts at (105,25).
		/// </summary>
		void BuildAttachmentInfo()
		{
			if(useArrow)
			{
				Rectangle lastBounds = BaseBounds;
				int xBR = (lastBounds.Width<0?-1:1) * balloonCornerRadius;
				int yBR = (lastBounds.Height<0?-1:1) * balloonCornerRadius;
				switch(tailCorner)
				{
					case BalloonTailCorner.TopRight:
						arrowRect.Width = lastBounds.X - arrowRect.X + xBR;
						arrowRect.Height = lastBounds.Y - arrowRect.Y + yBR;
						break;
					case BalloonTailCorner.TopLeft:
						arrowRect.Width = lastBounds.Right - arrowRect.X - xBR;
						arrowRect.Height = lastBounds.Y - arrowRect.Y + yBR;
						break;
					case BalloonTailCorner.BottomRight:
						arrowRect.Width = lastBounds.X - arrowRect.X + xBR;
						arrowRect.Height = lastBounds.Bottom - arrowRect.Y - yBR;
						break;
					case BalloonTailCorner.BottomLeft:
						arrowRect.Width = lastBounds.Right - arrowRect.X - xBR;
						arrowRect.Height = lastBounds.Bottom - arrowRect.Y - yBR;
						break;
				}
			}
		}

		/// <summary>
		/// Builds one closed path: the tail points first, when there is a tail, then the corner
		/// arcs. GraphicsPath joins each piece to the last with a straight line, which forms the
		/// straight edges. The path is filled if a brush is given and outlined if a pen is given.
		/// </summary>
		void DrawNiceBalloon(IGraphicsEx gx, Brush brush, Pen pen, Rectangle cornerRect, int radiusX, int radiusY)
		{
			GraphicsPath balloonPath = new GraphicsPath();
			balloonPath.StartFigure();

			if(!useArrow)
			{
				// PathBalloon also shrinks cornerRect to the body, so the arcs below are placed
				// inside the tail's share.
				Point[] thirdPoint = PathBalloon(ref cornerRect);
				for(int index = 1; index < thirdPoint.Length; index++)
				{
					balloonPath.AddLine(thirdPoint[index - 1], thirdPoint[index]);
				}
			}

			// The arcs are at index 0 top-left, 1 top-right, 2 bottom-right and 3 bottom-left,
			// each sweeping 90 degrees clockwise.
			BalloonArc[] balloonCornerArcs = new BalloonArc[4];
			balloonCornerArcs[0] = new BalloonArc(cornerRect.Left, cornerRect.Top,
				2 * radiusX, 2 * radiusY, 180, 90);
			balloonCornerArcs[1] = new BalloonArc(cornerRect.Right - 2 * radiusX, cornerRect.Top,
				2 * radiusX, 2 * radiusY, 270, 90);
			balloonCornerArcs[2] = new BalloonArc(cornerRect.Right - 2 * radiusX, cornerRect.Bottom - 2 * radiusY,
				2 * radiusX, 2 * radiusY, 0, 90);
			balloonCornerArcs[3] = new BalloonArc(cornerRect.Left, cornerRect.Bottom - 2 * radiusY,
				2 * radiusX, 2 * radiusY, 90, 90);

			// with a tail, the corner that holds the tail gets no arc
			int arcCount = useArrow ? 4 : 3;
			// The counter is advanced before each use. With a tail it starts at the corner's
			// value, so that arc is never added; with an arrow, all four are added starting at
			// index 1.
			int counter = useArrow ? 0 : (int)this.tailCorner;
			for (int count = 0; count < arcCount; count++)
			{
				counter = (counter + 1) % 4;
				balloonCornerArcs[counter].AddToPath(balloonPath);
			}
			balloonPath.CloseFigure();

			if(brush != null)
			{
				gx.FillPath(brush, balloonPath);
			}

			if(pen != null)
			{
				gx.DrawPath(pen, balloonPath);
			}
			balloonPath.Dispose();
		}

		/// <summary>
		/// Returns three points: an edge point, the tail tip at the original corner, and the other
		/// edge point. They are ordered so the path runs on to the next arc. The body is cut by
		/// 1/TailFactor of each side. For example, rect (0,0,120,60) with factor 12, radius 5 and
		/// TopLeft gives tip (0,0), body (10,5,110,55), and points (10,10) and (15,5).
		/// </summary>
		Point[] PathBalloon(ref Rectangle cornerPoints)
		{
			// Signed radius offsets keep the tail's base points inside the body when the width or
			// height is negative.
			int xOff = (cornerPoints.Width<0?-1:1) * balloonCornerRadius;
			int yOff = (cornerPoints.Height<0?-1:1) * balloonCornerRadius;

			int xIncrement = (cornerPoints.Right - cornerPoints.Left) / balloonTailFactor;
			int yIncrement = (cornerPoints.Bottom - cornerPoints.Top) / balloonTailFactor;
			Point[] triPoints = new Point[3];

			switch(tailCorner)
			{
				case BalloonTailCorner.TopLeft:	triPoints[1].X = cornerPoints.Left;
					triPoints[1].Y = cornerPoints.Top;

					cornerPoints.X += xIncrement;
					cornerPoints.Width -= xIncrement;
					cornerPoints.Y += yIncrement;
					cornerPoints.Height -= yIncrement;

					triPoints[0].X = cornerPoints.Left;
					triPoints[0].Y = cornerPoints.Top + yOff;

					triPoints[2].X = cornerPoints.Left + xOff;
					triPoints[2].Y = cornerPoints.Top;
					break;

				case BalloonTailCorner.TopRight:triPoints[1].X = cornerPoints.Right;
					triPoints[1].Y = cornerPoints.Top;

					cornerPoints.Width -= xIncrement;
					cornerPoints.Y += yIncrement;
					cornerPoints.Height -= yIncrement;

					triPoints[2].X = cornerPoints.Right;
					triPoints[2].Y = cornerPoints.Top + yOff;

					triPoints[0].X = cornerPoints.Right - xOff;
					triPoints[0].Y = cornerPoints.Top;
					break;

				case BalloonTailCorner.BottomRight:	triPoints[1].X = cornerPoints.Right;
					triPoints[1].Y = cornerPoints.Bottom;

					cornerPoints.Width -= xIncrement;
					cornerPoints.Height -= yIncrement;

					triPoints[0].X = cornerPoints.Right;
					triPoints[0].Y = cornerPoints.Bottom - yOff;

					triPoints[2].X = cornerPoints.Right - xOff;
					triPoints[2].Y = cornerPoints.Bottom;
					break;

				case BalloonTailCorner.BottomLeft:	triPoints[1].X = cornerPoints.Left;
					triPoints[1].Y = cornerPoints.Bottom;

					cornerPoints.X += xIncrement;
					cornerPoints.Width -= xIncrement;
					cornerPoints.Height -= yIncrement;

					triPoints[2].X = cornerPoints.Left;
					triPoints[2].Y = cornerPoints.Bottom - yOff;

					triPoints[0].X = cornerPoints.Left + xOff;
					triPoints[0].Y = cornerPoints.Bottom;
					break;
			}
			return triPoints;
		}
	
		/// <summary>
		/// One routine both saves and loads, and the defaults match the constructor's values.
		/// </summary>
		protected override void Serialize(bool saving, Internal.IPersistBase pers)
		{
			// Rectangle.X and Y are properties, which cannot be passed by ref, so locals carry the
			// endpoint.
			int areaX = 0;
			int areaY = 0;

			base.Serialize(saving, pers);

			pers.Serialize("TailFactor",	ref balloonTailFactor,	    12);
			pers.Serialize("CornerRadius",	ref balloonCornerRadius,	5);
			pers.Serialize("Shadow",		ref balloonShadow,			3);
			pers.Serialize("UseArrow",		ref useArrow,				false);
			tailCorner = (BalloonTailCorner)pers.Serialize("TailCorner", tailCorner, BalloonTailCorner.TopLeft);

			if(saving)
			{
				areaX = arrowRect.X;
				areaY = arrowRect.Y;
			}

			pers.Serialize("ArrowX", ref areaX, 0);
			pers.Serialize("ArrowY", ref areaY, 0);

			if(!saving)
			{
				arrowRect.X = areaX;
				arrowRect.Y = areaY;

				// Runs after UseArrow, TailCorner and CornerRadius are read, since the span
				// depends on them.
				BuildAttachmentInfo();
			}
			arrowCap = (SerializableArrowCap)pers.Serialize("ArrowCap", this.arrowCap, null, default(Internal.ObjFlags));
		}

		/* ARROW HELPER STRUCTURE **********************************/
		struct BalloonArc
		{
			int startAngle;
			int sweepAngle;
			Rectangle reg;

			public BalloonArc(int x, int y, int width, int height, int nStartAngle, int nSweepAngle)
			{
				reg = new Rectangle(x, y, width, height);
				this.startAngle = nStartAngle;
				this.sweepAngle = nSweepAngle;
			}

			/// <summary>
			/// A zero width or height adds a single point at the arc's location instead of an arc,
			/// so a zero radius still gives the path a corner point.
			/// </summary>
			public void AddToPath(GraphicsPath path)
			{
				if(reg.Width!=0)
				{
					if(reg.Height!=0)
					{
						path.AddArc(reg, startAngle, sweepAngle);
					}else
					{
						path.AddLine(reg.Location, reg.Location);
					}
				}else
				{
					path.AddLine(reg.Location, reg.Location);
				}
			}
		};
	}
}
